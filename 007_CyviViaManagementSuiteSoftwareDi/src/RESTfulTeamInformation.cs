/*
 * Plain holder pairing a team name with its integer team ID.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class RESTfulTeamInformation
    {
        public string TeamName { get; set; }
        public int TeamId { get; set; }
    }
}
