/*
 * Covers delivery methods against the database reached through Core. A method is created and
 * reloaded with its deferral settings, then found by name, type and console user. Another is
 * exported to XML and imported as a new record, and an old method is upgraded to an agent
 * behavior. Each test writes through the factory or Commit and reads back through the lookup or
 * plain SQL.
 */
using System.Linq;
using System.Xml;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport;
using Xunit;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Tests
{
    /// <summary>
    /// Delivery methods, as the console's delivery method dialogs and the patch API (011) use them; their
    /// export and import.
    /// </summary>
    public class DeliveryMethodTests : CoreDatabase
    {
        [Fact]
        public void CreatedMethodIsFoundByNameAndTypeWithItsSettings()
        {
            IDeliveryMethod created = DeliveryMethodFactory.CreatePullMethod("Policy at logon");
            // Settings are changed on a freshly loaded copy. The lookup below therefore shows that
            // they reached the database, not just the created object.
            DeliveryMethod method = (DeliveryMethod)DeliveryMethodFactory.LoadDeliveryMethod(created.Id);
            method.ConsoleUserIdn = 1;   // public, as the dialog's "public method" makes it
            method.UnlimitedDeferrals = true;
            method.MaximumNumberOfDeferrals = 5;
            Assert.True(method.Commit());

            IDeliveryMethod[] found = DeliveryMethod.GetAllDeliveryMethodsByName("Policy at logon", DELIVERY_METHODS.PULL, 1);
            Assert.Equal(new[] { created.Id }, found.Select(m => m.Id).ToArray());
            // The lookup also filters by type: the same name under PUSH finds nothing.
            Assert.Empty(DeliveryMethod.GetAllDeliveryMethodsByName("Policy at logon", DELIVERY_METHODS.PUSH, 1));
            Assert.Equal(DELIVERY_METHODS.PULL, found[0].Type);
            // The flag is kept beside the number: unlimited deferrals with a limit of five still reads unlimited.
            Assert.True(found[0].UnlimitedDeferrals);
            Assert.Equal(5, found[0].MaximumNumberOfDeferrals);
        }

        [Fact]
        public void ExportedMethodImportsAsANewOne()
        {
            DeliveryMethod method = (DeliveryMethod)DeliveryMethodFactory.CreatePushMethod("Push at night");
            XmlDocument exported;
            // The export is taken before the rename, so the XML still holds the old name.
            Assert.True(DeliveryMethodPorter.MethodsToXml(new[] { method }, out exported, NullPorterCallback.GetInstance()));
            method.Name = "Push at day";
            // Renaming the original frees its name, so a single match below can only be the
            // imported copy.
            Assert.True(method.Commit());

            // The test imports with the third argument false and expects a new record with a new
            // id, not an overwrite of the original.
            Assert.True(DeliveryMethodPorter.XmlToMethods(Core.ConnectionString, exported, false, NullPorterCallback.GetInstance()));

            IDeliveryMethod[] imported = DeliveryMethod.GetAllDeliveryMethodsByName("Push at night", DELIVERY_METHODS.PUSH, 1);
            Assert.Single(imported);
            Assert.NotEqual(method.Id, imported[0].Id);
        }

        [Fact]
        public void UpgradedMethodKeepsItsTasks()
        {
            // An old push method is inserted with the fixed id 900, and a task points at it
            // through that id.
            Core.ExecuteInsert("DeliveryMethod", new[] { "DeliveryMethod_Idn", "Name", "Type", "ConsoleUser_Idn" }, 900, "Old push", (int)DELIVERY_METHODS.PUSH, 1);
            int task = Core.ExecuteInsert("LD_TASK", new[] { "TASK_NAME", "DELIVERYMETHOD_IDN" }, "Install Notepad++", 900);

            // After the upgrade, an agent behavior with the method's name exists. The task's
            // DELIVERYMETHOD_IDN now holds that behavior's id, which is what the assertion
            // compares.
            DeliveryMethodTypes.UpgradeMethodsToBehaviors();

            int upgraded = Core.ExecuteScalarP("select AgentBehavior_Idn from AgentBehavior where Name = ?", "Old push");
            Assert.Equal(upgraded, Core.ExecuteScalarP("select DELIVERYMETHOD_IDN from LD_TASK where LD_TASK_IDN = ?", task));
        }
    }
}
