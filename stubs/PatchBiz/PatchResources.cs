// Stand-in for the patch business layer's string table: it has no texts here, so each string is its key.
using System.Globalization;
using System.Threading;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public static class PatchResources
    {
        public static string GetString(string key)
        {
            return key;
        }

        /// <summary>A string without the message the table shows for a missing key.</summary>
        public static string GetStringNoMessage(string key)
        {
            return key;
        }

        /// <summary>A menu item's text.</summary>
        public static string GetMenuString(string key)
        {
            return key;
        }

        public static string Title
        {
            get { return GetString("Title"); }
        }

        /// <summary>The help page of a topic; {0} takes the topic's name.</summary>
        public static string HelpURL
        {
            get { return GetString("HelpURL") + "/{0}"; }
        }

        public static CultureInfo GetCurrentCulture()
        {
            return Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>The language of the console as the definitions name it (ENU, DEU, ...).</summary>
        public static string GetThreeLetterLanguage()
        {
            return GetCurrentCulture().ThreeLetterWindowsLanguageName;
        }
    }
}
