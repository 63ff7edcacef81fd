/*
 * Central source of localized captions and cached default template ids for the return-code mapping
 * code. ComboBoxHandler, DefaultActionHandler and RCHelpers compare and map the success and failed
 * captions. RCHelpers converts the filter captions to and from package TYPES and
 * ComboboxFilterType. Each Default property loads the default template id for one package type
 * from EReturnCodeTemplate on first read and keeps it in a static field until set.
 */
using System.Text;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class SharedResources
    {
        public static string SuccessString
        {
            get
            {
                // Looked up on every read, so comparisons use the current localized text.
                return L10n.GetString("Value.AddReturnCodeMappingSuccess");
            }
        }

        public static string FailedString
        {
            get
            {
                return L10n.GetString("Value.AddReturnCodeMappingFailed");
            }
        }

        private static int defaultMSI = 0;

        public static int DefaultMSI
        {
            get
            {
                // Zero means not loaded. If the lookup itself returns 0 it is repeated on every
                // read, and assigning 0 forces a reload.
                if (defaultMSI == 0)
                {
                    defaultMSI = EReturnCodeTemplate.GetDefaultTemplate((int)TYPES.MSI);
                }
                
                return defaultMSI;
            }
            set
            {
                defaultMSI = value;
            }
        }

        private static int defaultOther = 0;

        public static int DefaultOther
        {
            get
            {
                if (defaultOther == 0)
                {
                    // Same lazy pattern, keyed by GENERIC_EXE, the type RCHelpers assigns to any
                    // unmatched filter caption.
                    defaultOther = EReturnCodeTemplate.GetDefaultTemplate((int)TYPES.GENERIC_EXE);
                }
                return defaultOther;
            }
            set
            {
                defaultOther = value;
            }
        }


        private static int defaultPowerShell = 0;

        public static int DefaultPowerShell
        {
            get
            {
                if (defaultPowerShell == 0)
                {
                    defaultPowerShell = EReturnCodeTemplate.GetDefaultTemplate((int)TYPES.POWERSHELL);
                }
                return defaultPowerShell;
            }
            set
            {
                defaultPowerShell = value;
            }
        }

        private static int defaultVPP = 0;

        public static int DefaultVPP
        {
            get
            {
                if (defaultVPP == 0)
                {
                    defaultVPP = EReturnCodeTemplate.GetDefaultTemplate((int)TYPES.MAC_VPP);
                }
                return defaultVPP;
            }
            set
            {
                defaultVPP = value;
            }
        }
    

        public static string FilterTypeAll
        {
            get
            {
                // RCHelpers compares these captions exactly with ==, so if two captions localize
                // to the same text, the first branch checked wins.
                return L10n.GetString("ComboBox.ReturnCodeMappingTemplateTypeAll");
            }
        }

        public static string FilterTypeMSI
        {
            get
            {
                return L10n.GetString("ComboBox.ReturnCodeMappingTemplateTypeMSI");
            }
        }

        public static string FilterTypePowerShell
        {
            get
            {
                return L10n.GetString("ComboBox.ReturnCodeMappingTemplateTypePowerShell");
            }
        }

        public static string FilterTypeVPP
        {
            get
            {
                return L10n.GetString("ComboBox.ReturnCodeMappingTemplateTypeVpp");
            }
        }

        public static string FilterTypeOther
        {
            get
            {
                return L10n.GetString("ComboBox.ReturnCodeMappingTemplateTypeOther");
            }
        }

        public enum ComboboxFilterType
        {
            /// <summary>
            /// The member order gives the values All 0 through Other 4 when the enum is cast to
            /// int.
            /// </summary>
            All,
            MSI,
            PowerShell,
            VPP,
            Other
        }
    }
}
