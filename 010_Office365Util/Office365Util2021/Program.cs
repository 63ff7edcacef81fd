using System;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;

namespace Office365Util
{
    /// <summary>
    /// Downloads the Office 365 content of every saved configuration and reports how it ended.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            var settings = ConfigurationManager.AppSettings;
            bool useProxy, requiresLogin;
            bool.TryParse(settings["UseProxyServer"], out useProxy);
            bool.TryParse(settings["RequiresLogin"], out requiresLogin);
            var proxySettings = new ProxySettings(useProxy, settings["ProxyServerAddress"], settings["ProxyServerPort"], false,
                requiresLogin, settings["ProxyServerUserName"], settings["ProxyServerPassword"]);

            var downloader = new O365Downloader();
            if (!downloader.NeedToDownload())
            {
                Console.WriteLine("No Office 365 configuration is saved.");
                return 0;
            }
            // The configuration file beside this program is the one in use: there is nothing to fetch first.
            Task.WaitAll(downloader.StartDownload(() => { }, proxySettings).ToArray());
            Console.WriteLine(downloader.LastStatus);
            return downloader.Success ? 0 : 1;
        }
    }
}
