using System;
using System.Text;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class LaunchPadDeliveryMethod
    {
        public LaunchPadDeliveryMethod()
        {
        }

        /// <summary>
        /// Find or create a canned pull method for launch pad. Do not use this if the caller expects the delivery method to have an offline policy or custom 
        /// APM settings since the delivery method returned may not be prepared to populate those attributes. The general launch pad delivery method should be 
        /// used in situations where it will not be customized.
        /// </summary>
        public static int GetDeliveryMethodId(string name, string description)
        {
            DeliveryMethod dm;
            try
            {
                // The lookup by name throws DeliveryMethodNotFoundException when absent; only that
                // exception leads to creation, and any other propagates.
                dm = new DeliveryMethod(Database.DBCache.db.ConnectionString, name, 1);//if it didn't exist it throws an exception
            }
            catch (DeliveryMethodNotFoundException)
            {
                // A new delivery method gets fixed pull defaults and is committed at once, so
                // later calls with the same name find it instead of creating another.
                dm = new DeliveryMethod(Database.DBCache.db.ConnectionString);//create a new one
                dm.Name = name;
                dm.Description = description;
                dm.Type = DELIVERY_METHODS.PULL;
                dm.RebootOption = REBOOT_OPTIONS.IF_NEEDED;
                dm.UseMulticast = false;
                dm.BandwidthOption = BANDWIDTH.WAN;

                //APM Settings
                //if they later use these delivery methods with APM, they'll want to specify offline policy, so the delivery method
                //will be rebuilt anyway
                dm.APMType = CyviVia.ManagementSuite.Data.APMAPI_POLICY_TYPE.ONLY_ONCE;
                dm.APMFrequency = CyviVia.ManagementSuite.Data.APMAPI_FREQUENCY.PERIODIC;
                // 86400 seconds, so the periodic policy runs once per day.
                dm.APMPeriodicPeriod = 86400;

                dm.HideAllFeedback = false;
                dm.AllowCancel = false;
                dm.DisplayResultToUser = false;
                // Created delivery methods are owned by console user 1.
                dm.ConsoleUserIdn = 1;
                dm.ClientDowngrade = false;
                dm.Commit();
            }
            return dm.Id;
        }

        /// <summary>
        /// Find or create a canned pull method for launch pad with the default name and description. Do not use this method if the caller expects the delivery
        /// method to have an offline policy or custom APM settings since the delivery method returned may not be prepared to populate those attributes. The 
        /// general launch pad delivery method should be used in situations where it will not be customized.
        /// </summary>
        public static int GetDeliveryMethodId()
        {
            // Name and description come from localized strings, so the lookup name depends on the
            // running console's language.
            return GetDeliveryMethodId(L10n.GetString("CannedLPDeliveryMethod.Name"), L10n.GetString("CannedLPDeliveryMethod.Description"));
        }
    }
}
