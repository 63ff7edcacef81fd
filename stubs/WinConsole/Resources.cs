// Stand-in for the console's string table: no texts ship here, so a string is its key.
namespace CyviVia.ManagementSuite.WinConsole
{
    public static class Resources
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}
