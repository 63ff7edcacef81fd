// Stand-in for the console's help viewer: opens a help topic or URL with the system's viewer, when there is one.
using System;
using System.Diagnostics;

namespace CyviVia.ManagementSuite.WinConsole.Help
{
    public class HtmlHelp
    {
        /// <summary>Shows the help page of a topic ID.</summary>
        public void ShowHelp(HelpIDs topic)
        {
            ShowHelp(topic.ToString());
        }

        /// <summary>Shows a help topic or URL. No help viewer ships here: a URL is handed to the system, a
        /// topic name is only traced, and a failure to start a viewer is traced, never thrown.</summary>
        public void ShowHelp(string topic)
        {
            Trace.WriteLine("Help requested: " + topic);
            if (!Uri.IsWellFormedUriString(topic ?? string.Empty, UriKind.Absolute))
                return;
            try
            {
                Process.Start(new ProcessStartInfo(topic) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                Trace.WriteLine("No help viewer: " + e.Message);
            }
        }
    }

    /// <summary>The console's shared help viewer.</summary>
    public static class HelpApi
    {
        public static readonly HtmlHelp Help = new HtmlHelp();
    }
}
