namespace Office365Util
{
    /// <summary>
    /// An update channel of the configuration file: its deployment tool id and the name the channel list shows.
    /// </summary>
    public class Channel
    {
        public string Id { get; set; }
        public string Display { get; set; }

        public override string ToString()
        {
            return Display;
        }

        public override bool Equals(object obj)
        {
            var other = obj as Channel;
            return other != null && Id == other.Id && Display == other.Display;
        }

        public override int GetHashCode()
        {
            return (Id ?? string.Empty).GetHashCode();
        }
    }
}
