/*
 * Represents an email address target using a machine row, changing only its icon, its target kind
 * and its display name.
 */
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class TargetEmailAddress : TargetMachine
    {
        public TargetEmailAddress(CyviVia.ManagementSuite.Data.MACHINE_DATA machineData, bool bHasLog, int queryId, string queryName) : base(machineData, bHasLog, queryId, queryName)
        {
        }

        public override int ImageIndex
        {
            get
            {
                return (int)Images.Email;
            }
        }

        public override TargetType TypeOfTarget
        {
            get
            {
                return TargetType.EmailAddress;
            }
        }

        public override string Name
        {
            get
            {
                // Resolved through ClientApi on every read, from Id, which here is the row's
                // object id; the stored display name is not used.
                return ClientApi.GetEmailAddressFromId(this.Id);
            }
        }
     }

}
