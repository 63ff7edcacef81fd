using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// An IPv6 range is kept as a network address plus a prefix length. Overlaps, Merge and
    /// Validate do no checks.
    /// </summary>
    public class IPV6AddressRange
    {
        protected string _prefix;
        protected string __networkAddress;

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }
        public string NetworkAddress
        {
            get { return __networkAddress; }
            set { __networkAddress = value; }
        }

        public IPV6AddressRange()
        {
            _prefix = "";
            __networkAddress = "";
        }

        public IPV6AddressRange(string prefix, string networkAddress)
        {
            Prefix = prefix;
            NetworkAddress = networkAddress;
        }

        public bool Overlaps(IPV6AddressRange range)
        {
            return false;
        }

        /// <summary>
        ///     A check of an IPV6 address is contained within the specified address and prefix
        /// </summary>
        private static bool IsIPV6AddressInRange(string baseAddress, string prefix, string targetAddress)
        {
            var networkAddress = int.Parse(prefix);
            // A prefix of 0 matches every address, even one from another address family.
            if (networkAddress == 0)
                return true;

            var ipAddress = IPAddress.Parse(baseAddress);
            var ipTargetAddress = IPAddress.Parse(targetAddress);
            var targetBytes = ipAddress.GetAddressBytes();
            var networkIPBytes = ipTargetAddress.GetAddressBytes();

            // Both addresses must be of the same family
            if (targetBytes.Length != networkIPBytes.Length)
                return false;

            // For example, prefix 50 compares 6 whole bytes and then the top 2 bits of byte 6.
            var byteAddress = networkAddress / 8;
            var bits = networkAddress % 8;
            
            for (int i = 0; i < byteAddress; i++)
            {
                if (targetBytes[i] != networkIPBytes[i])
                {
                    return false;
                }
            }

            if (bits == 0)
                return true;

            //Create a "byte" having the same bits as your network
            // and padded with zeros
            var mask = (byte)(255 << (8 - bits));

            //We keep only the bits that we are interessted on the 
            // network, to see if they do match.
            return (targetBytes[byteAddress] & mask) == (networkIPBytes[byteAddress] & mask);
        }

        public bool Contains(string address)
        {
            return IsIPV6AddressInRange(NetworkAddress, Prefix, address);
        }

        public IPV6AddressRange Merge(IPV6AddressRange range)
        {
            IPV6AddressRange newRange = new IPV6AddressRange(Prefix, NetworkAddress);
            return newRange;
        }

        public void Validate()
        {
        }
    }
}
