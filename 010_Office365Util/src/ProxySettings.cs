/*
 * Holds the optional WebProxy that the downloader assigns to each web client. It stays null when
 * the proxy flag is off or when the parameterless constructor is used.
 */
using System.Net;

namespace Office365Util
{
    public class ProxySettings
    {
        private WebProxy _proxyServer;

        public WebProxy ProxyServer {
            get { return _proxyServer; }
        }

        public ProxySettings(bool useProxyServer, string proxyServerAddress, string proxyServerPort, bool httpSquidProxy, 
                            bool requiresLogin, string proxyServerUserName, string proxyServerPassword)
        {
            if (useProxyServer)
            {
                var webProxy = new WebProxy("http://" + proxyServerAddress + ":" + proxyServerPort, true) { BypassProxyOnLocal = true };
                if (requiresLogin)
                {
                    webProxy.Credentials = new NetworkCredential(proxyServerUserName, proxyServerPassword);
                }
                else
                {
                    // With no login required, the process's default credentials are sent to the
                    // proxy.
                    webProxy.Credentials = CredentialCache.DefaultCredentials;
                }
                _proxyServer = webProxy;
            }
            else {
                _proxyServer = null;
            }
        }

        public ProxySettings()
        {
            _proxyServer = null;
        }
    }
}
