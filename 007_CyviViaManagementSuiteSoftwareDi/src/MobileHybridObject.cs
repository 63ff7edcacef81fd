/*
 * Plain data holder for an ID, a device type and an authority string.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class MobileHybridObject
    {
        public int ID { get; set; }
        public string DeviceType { get; set; }
        public string Authority { get; set; }
    }
}
