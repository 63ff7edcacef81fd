/*
 * Creates and saves return-code templates for MSI, PowerShell or other packages. Each public
 * method only picks the package type and delegates, with the "other" kind stored under the generic
 * EXE type.
 */
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ReturnCodeTemplateFactory
    {
        public static IReturnCodeTemplate CreateNewMSIReturnCodeTemplate(String name, String description, bool defaultToSuccess, string defaultActionMessage)
        {
            return CreateNewReturnCodeTemplate(TYPES.MSI, name, description, defaultToSuccess, defaultActionMessage);
        }
        public static IReturnCodeTemplate CreateNewPowerShellReturnCodeTemplate(String name, String description, bool defaultToSuccess, string defaultActionMessage)
        {
            return CreateNewReturnCodeTemplate(TYPES.POWERSHELL, name, description, defaultToSuccess, defaultActionMessage);
        }
        public static IReturnCodeTemplate CreateNewOtherReturnCodeTemplate(String name, String description, bool defaultToSuccess, string defaultActionMessage)
        {
            return CreateNewReturnCodeTemplate(TYPES.GENERIC_EXE, name, description, defaultToSuccess, defaultActionMessage);
        }

        /// <summary>
        /// Gets a fresh item from ReturnCodeTemplateItem.GetInstance, fills in type, name and
        /// description, stamps LastSavedDate with the local time, and sets the default action. It
        /// then saves the item and returns that same object, whose ID is set by the template during
        /// the save.
        /// </summary>
        private static IReturnCodeTemplate CreateNewReturnCodeTemplate(TYPES packageType, String name, String description, bool defaultToSuccess, string defaultActionMessage)
        {
            var retVal = ReturnCodeTemplateItem.GetInstance();

            retVal.Type = packageType;
            retVal.Name = name;
            retVal.Description = description;
            retVal.LastSavedDate = DateTime.Now;
            retVal.ID = -1; //Let the template set its ID after commit

            // With defaultToSuccess false, unlisted return codes map to a failure status.
            retVal.DefaultAction = defaultToSuccess ? ManagementSuite.Data.MACSTATUS.SUCCESS : ManagementSuite.Data.MACSTATUS.FAILED;
            // The message is stored exactly as given, with no check for null or empty.
            retVal.DefaultActionMessage = defaultActionMessage;

            // Save is the only place the template is persisted; the object returned is the one
            // that was saved.
            retVal.Save();

            return retVal;
        }

    }
}
