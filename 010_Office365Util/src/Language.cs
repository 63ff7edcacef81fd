namespace Office365Util
{
    /// <summary>
    /// A language of the configuration file: its culture id (e.g. "en-us"), its Windows locale id (e.g.
    /// "1033", which names the language's cab) and the name the language list shows.
    /// </summary>
    public class Language
    {
        public string Id { get; set; }
        public string lcid { get; set; }
        public string Display { get; set; }

        public override string ToString()
        {
            return Display;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Language;
            return other != null && Id == other.Id && lcid == other.lcid && Display == other.Display;
        }

        public override int GetHashCode()
        {
            return (Id ?? string.Empty).GetHashCode();
        }
    }
}
