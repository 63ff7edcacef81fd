/*
 * Plain record of a token with alias, expiry text, organization name and uId; ToString returns
 * only the alias, so lists show that.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class VppToken
    {
        public int Id { get; set; }
        public string Alias { get; set; }
        public string Token { get; set; }
        public string ExpDate { get; set; }
        public string OrgName { get; set; }
        public string TokenOpaque { get; set; }
        public int uId { get; set; }
        public override string ToString()
        {
            return this.Alias;
        }
    }
}
