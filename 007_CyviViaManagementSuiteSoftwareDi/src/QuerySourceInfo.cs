/*
 * Plain data holder for one selectable query source: its id, display name and owner.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class QuerySourceInfo
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Owner { get; set; }
    }
}
