/*
 * Orders IP addresses so that longer byte forms sort first, putting 16-byte IPv6 before 4-byte
 * IPv4. Addresses of equal length compare byte by byte: the first difference decides, otherwise
 * the result is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class IPAddressComparer : IComparer<IPAddress>
    {
        public int Compare(IPAddress ipa, IPAddress ipb)
        {
            var ipav4 = ipa.GetAddressBytes();
            var ipbv4 = ipb.GetAddressBytes();

            var value4 = ipbv4.Length - ipav4.Length;

            if (value4 != 0) return value4;

            return ipav4.Zip(ipbv4, (x, y) => x.CompareTo(y)).FirstOrDefault(i => i != 0);
        }
    }
}
