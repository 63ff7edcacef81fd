/*
 * Builds a tree of custom groups under the root and checks that BuildGroupInClause expands a group
 * into its own ID and the IDs of all its descendants. It also checks that member lookups follow
 * that expansion and that duplicate members and duplicate sibling names are refused. Both tests
 * start from GetRoot, and NewGroup and NewMember write straight to the database.
 */
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using Xunit;

namespace CyviVia.ManagementSuite.PatchBiz.Tests
{
    /// <summary>Custom definition groups: the in-clause that stands for a group and its subgroups, and their members.</summary>
    public class GroupTests : CoreDatabase
    {
        [Fact]
        public void A_group_stands_for_itself_and_its_subgroups_at_any_depth()
        {
            CustomVulnerabilityGroup root = (CustomVulnerabilityGroup)CustomVulnerabilityGroup.GetRoot();
            CustomVulnerabilityGroup browsers = root.NewGroup("Browsers");
            CustomVulnerabilityGroup firefox = browsers.NewGroup("Firefox");
            CustomVulnerabilityGroup esr = firefox.NewGroup("ESR");
            CustomVulnerabilityGroup other = root.NewGroup("Other");
            int inEsr = AddDefinition("FF-ESR-1", VulnerabilityType.SOFTWARE, Vulnerability.SeverityEnum.High);
            int inOther = AddDefinition("OTHER-1", VulnerabilityType.SOFTWARE, Vulnerability.SeverityEnum.High);
            esr.NewMember(inEsr);
            other.NewMember(inOther);

            // Browsers, Firefox and ESR form three levels, while Other is a sibling and must not
            // appear. The clause is a comma list in no fixed order, so both sides are sorted
            // before comparing.
            Assert.Equal(new[] { browsers.ID, firefox.ID, esr.ID }.OrderBy(i => i), CustomVulnerabilityGroup.BuildGroupInClause(browsers.ID).Split(',').Select(int.Parse).OrderBy(i => i));
            // FF-ESR-1 is a member only of ESR, two levels below Browsers, yet it is returned for
            // Browsers. OTHER-1 is not returned.
            Assert.Equal(new[] { inEsr }, CustomVulnerabilityGroup.GetVulIdnsInGroup(browsers.ID));
            Assert.Equal(new[] { "FF-ESR-1" }, Vulnerability.GetCustomGroupVulnerabilities(browsers.ID, VulnerabilityType.ALL).Select(v => v.Vul_ID));
            // The member is SOFTWARE, so asking for SPYWARE alone leaves the list empty.
            Assert.Empty(Vulnerability.GetCustomGroupVulnerabilities(browsers.ID, VulnerabilityType.SPYWARE));
            Assert.Equal(firefox.ID, CustomVulnerabilityGroup.Find("Firefox").ID);
        }

        [Fact]
        public void No_group_chosen_matches_no_group_and_a_member_or_sibling_name_is_taken_once()
        {
            CustomVulnerabilityGroup root = (CustomVulnerabilityGroup)CustomVulnerabilityGroup.GetRoot();
            CustomVulnerabilityGroup group = root.NewGroup("Scan now");
            int definition = AddDefinition("MS-1", VulnerabilityType.VULNERABILITY, Vulnerability.SeverityEnum.Critical);
            group.NewMember(definition);

            // For -2 the clause is "-1", which still makes a valid IN list; the count below shows
            // that it matches no membership row.
            Assert.Equal("-1", CustomVulnerabilityGroup.BuildGroupInClause(-2));
            Assert.Equal(0, Core.ExecuteScalarP("SELECT COUNT(*) FROM CustomGroupVuln WHERE CustomGroup_Idn IN (" + CustomVulnerabilityGroup.BuildGroupInClause(-2) + ")"));
            // Adding the same definition to the group twice throws DuplicateNameException, and so
            // does a second root group named "Scan now".
            DuplicateNameException member = Assert.Throws<DuplicateNameException>(() => group.NewMember(definition));
            Assert.Contains("duplicate name exception for member id", member.Message);
            Assert.Throws<DuplicateNameException>(() => root.NewGroup("Scan now"));
            // Deleting the group also removes its membership rows, leaving CustomGroupVuln empty.
            Assert.True(group.Delete());
            Assert.Null(CustomVulnerabilityGroup.Find("Scan now"));
            Assert.Equal(0, Core.ExecuteScalarP("SELECT COUNT(*) FROM CustomGroupVuln"));
        }
    }
}
