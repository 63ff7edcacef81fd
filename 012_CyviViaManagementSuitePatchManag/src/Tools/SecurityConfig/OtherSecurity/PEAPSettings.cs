/*
 * Holds the PEAP authentication options as public fields. The parameterless constructor starts
 * every flag at false and every string at empty. The other constructor and Update take values from
 * a caller or another instance. Neither accepts a certificate file name; both derive it from the
 * path with Path.GetFileName, so a path ending in "root.cer" yields "root.cer".
 */
using System.IO;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
    public class PEAPSettings
    {
        public bool ValidateServer;
        public bool ConnectToServers;
        public string ServerNames;
        public string TrustedRootCertPath;
        /// <summary>
        /// Always derived from TrustedRootCertPath by the constructors and Update, so it matches
        /// the path's last segment.
        /// </summary>
        public string TrustedRootCertFilename;
        public string TrustedRootCertFormattedName;
        public string TrustedRootCertThumbPrint;
        public bool NoPrompt;
        public bool UseWinowAuthentication;
        public bool FastReconnectEnabled;

        /// <summary>
        /// The strings start empty rather than null, so Path.GetFileName and string comparisons on
        /// a default instance see "".
        /// </summary>
        public PEAPSettings()
        {
            ValidateServer = false;
            ConnectToServers = false;
            ServerNames = "";
            TrustedRootCertPath = "";
            TrustedRootCertFilename = "";
            TrustedRootCertFormattedName = "";
            TrustedRootCertThumbPrint = "";
            NoPrompt = false;
            UseWinowAuthentication = false;
            FastReconnectEnabled = false;
        }

        /// <summary>
        /// There is no file name parameter; it is computed from trustedRootCertPath. A null path
        /// gives a null file name.
        /// </summary>
        public PEAPSettings(bool validateServer, bool connectToServer, string serverNames, string trustedRootCertPath, string trustedRootCertFormattedName, string trustedRootCertThumbPrint, bool noPrompt, bool useWinowsAuthentication, bool fastReconnectEnabled)
        {
            ValidateServer = validateServer;
            ConnectToServers = connectToServer;
            ServerNames = serverNames;
            TrustedRootCertPath = trustedRootCertPath;
            TrustedRootCertFilename = Path.GetFileName(TrustedRootCertPath);
            TrustedRootCertFormattedName = trustedRootCertFormattedName;
            TrustedRootCertThumbPrint = trustedRootCertThumbPrint;
            NoPrompt = noPrompt;
            UseWinowAuthentication = useWinowsAuthentication;
            FastReconnectEnabled = fastReconnectEnabled;
        }

        /// <summary>
        /// Copies every value into this existing instance instead of replacing it, so any code
        /// holding a reference to it sees the new settings. A null p throws on the first access.
        /// </summary>
        public void Update(PEAPSettings p)
        {
            ValidateServer = p.ValidateServer;
            ConnectToServers = p.ConnectToServers;
            ServerNames = p.ServerNames;
            TrustedRootCertPath = p.TrustedRootCertPath;
            TrustedRootCertFilename = Path.GetFileName(p.TrustedRootCertPath);
            TrustedRootCertFormattedName = p.TrustedRootCertFormattedName;
            TrustedRootCertThumbPrint = p.TrustedRootCertThumbPrint;
            NoPrompt = p.NoPrompt;
            UseWinowAuthentication = p.UseWinowAuthentication;
            FastReconnectEnabled = p.FastReconnectEnabled; 
        }
    }
}
