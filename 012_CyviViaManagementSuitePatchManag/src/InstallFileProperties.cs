/*
 * Holds the values for one install file: EAP type, two shared keys, two server addresses and
 * ports, a proxy port, a forwarding port and a core server check flag. Every property is a plain
 * get/set over a private field with no validation, and all defaults come from field initializers.
 */
using System;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class InstallFileProperties
    {
        /// <summary>
        /// Defaults: EAP type 4, both keys empty; the remaining fields are declared further down.
        /// </summary>
        int _eapType = 4;
        string _sharedKey = string.Empty;
        string _sharedKey2 = string.Empty;

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public int EapType
        {
            get { return _eapType; }
            set { _eapType = value; }
        }

        public string SharedKey
        {
            get { return _sharedKey; }
            set { _sharedKey = value; }
        }

        public string SharedKey2
        {
            get { return _sharedKey2; }
            set { _sharedKey2 = value; }
        }

        public string ServerIP
        {
            get { return _serverIp; }
            set { _serverIp = value; }
        }

        public string ServerIP2
        {
            get { return _serverIp2; }
            set { _serverIp2 = value; }
        }

        public int ServerPort
        {
            get { return _serverPort; }
            set { _serverPort = value; }
        }

        public int ServerPort2
        {
            get { return _serverPort2; }
            set { _serverPort2 = value; }
        }

        public int ProxyPort
        {
            get { return _proxyPort; }
            set { _proxyPort = value; }
        }

        public int ProxyForwardingPort
        {
            get { return _proxyForwardingPort; }
            set { _proxyForwardingPort = value; }
        }

        bool _bEnableCoreServerCheck = false;
        public bool EnableCoreServerCheck
        {
            get { return _bEnableCoreServerCheck; }
            set { _bEnableCoreServerCheck = value; }
        }

        /// <summary>
        /// Defaults: empty file name and addresses, both server ports and the proxy port 1812,
        /// forwarding port 5001.
        /// </summary>
        string _fileName = String.Empty;
        string _serverIp = string.Empty;
        string _serverIp2 = string.Empty;
        int _serverPort = 1812;
        int _serverPort2 = 1812;
        int _proxyPort = 1812;
        int _proxyForwardingPort = 5001;
        /// <summary>
        /// The body is empty; field initializers have already set every default before it runs.
        /// </summary>
        public InstallFileProperties()
        {
        }
    }
}
