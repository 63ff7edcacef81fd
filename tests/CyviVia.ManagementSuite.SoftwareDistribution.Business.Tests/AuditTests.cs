/*
 * Checks the audit XML written for delivery methods: a change lists only the properties that
 * differ, each with its old and new values XML-escaped, and a single method's audit starts with
 * its type element.
 */
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// The audit entries the console writes when a delivery method is made or changed.
    /// </summary>
    public class AuditTests : CoreDatabase
    {
        [Fact]
        public void ChangedDeliveryMethodListsOnlyWhatChanged()
        {
            DeliveryMethod before = (DeliveryMethod)DeliveryMethodFactory.CreatePushMethod("Push <fast>");
            // Loading the same method back by Id gives two objects with equal values, so only the
            // two properties set below differ in the audit.
            DeliveryMethod after = (DeliveryMethod)DeliveryMethodFactory.LoadDeliveryMethod(before.Id);
            after.Name = "Push & slow";
            after.MaxDistThreads = before.MaxDistThreads + 1;

            string xml = SWDAudit.getDeliveryAuditXML(before, after);

            // The expected text shows the escaping: < and > in the old name become &lt; and &gt;,
            // and & in the new name becomes &amp;.
            Assert.StartsWith("<Name oldValue=\"Push &lt;fast&gt;\" newValue=\"Push &amp; slow\" /><MaxDistThreads oldValue=\"" + before.MaxDistThreads + "\" newValue=\"" + after.MaxDistThreads + "\" />", xml);
            Assert.DoesNotContain("<Description", xml);
            Assert.StartsWith("<Type>PUSH</Type>", SWDAudit.getDeliveryAuditXML(after));
        }
    }
}
