namespace Office365Util
{
    /// <summary>
    /// An Office product of the configuration file: its deployment tool id, the tool version it is for
    /// ("all", "2013", "2016" or "2021") and the name the product list shows.
    /// </summary>
    public class OfficeProduct
    {
        public string Id { get; set; }
        public string For { get; set; }
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public override bool Equals(object obj)
        {
            var other = obj as OfficeProduct;
            return other != null && Id == other.Id && For == other.For && Name == other.Name;
        }

        public override int GetHashCode()
        {
            return (Id ?? string.Empty).GetHashCode();
        }
    }
}
