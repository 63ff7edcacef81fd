namespace Office365Util
{
    /// <summary>
    /// A deployment tool of the configuration file: the version the version list shows and the web page its
    /// installer is found on.
    /// </summary>
    public class DeployTool
    {
        public string Version { get; set; }
        public string RootUrl { get; set; }

        public override string ToString()
        {
            return Version;
        }

        public override bool Equals(object obj)
        {
            var other = obj as DeployTool;
            return other != null && Version == other.Version && RootUrl == other.RootUrl;
        }

        public override int GetHashCode()
        {
            return (Version ?? string.Empty).GetHashCode();
        }
    }
}
