/*
 * Plain property bag describing one computer by ID, display name, user, IP address, host name,
 * location and email address, with no logic.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ComputerSummary
    {
        public int ID { get; set; }
        public string DisplayName { get; set; }
        public string UserName { get; set; }
        public string IPAddress { get; set; }
        public string HostName { get; set; }
        public string Location { get; set; }
        public string EmailAddress { get; set; }
    }
}
