/*
 * Static helpers for return-code mapping. They convert between the localized success and failed
 * captions and MACSTATUS integers, recognise and split colon-separated ranges, parse and format
 * the numbers, and convert among filter captions, package TYPES and the combo box filter enum.
 * InternalReturnCodeMappingItem relies on IsRangeSelection, SplitRange and ParseValue for its
 * parsing, and FormatRangeField writes the same "from:to" form back.
 * EnableReturnCodeTemplateModification caches a permission check in Utilities and refreshes it
 * when Utilities reports a core or user change.
 */
using System;
using System.Linq;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class RCHelpers
    {
        /// <summary>
        /// Application and key names passed to Utilities.CanUserModify for the
        /// template-modification permission.
        /// </summary>
        const string _templateManagerEnableApp = "ReturnCodeTemplateManager";
        const string _templateManagerEnableKey = "EnableAdministratorMode";

        // map state to code
        public static int MapStateToCode(string strState)
        {
            // Null or empty state means not started. Any other text counts as failure unless it
            // equals the success caption, compared case-insensitively.
            if (String.IsNullOrEmpty(strState))
                return (int)MACSTATUS.MAC_NOTSTARTED;

            if(strState.ToLower() == SharedResources.SuccessString.ToLower())
                return (int)MACSTATUS.MAC_SUCCESS;
            else
                return (int)MACSTATUS.MAC_FAILED;
        }

        // map code to state
        public static String MapCodeToState(int state)
        {
            // Every code other than the MAC_SUCCESS value, including the not-started value, maps
            // to the failed caption, so a round trip through MapStateToCode keeps only success and
            // failure.
            if(state == (int)MACSTATUS.MAC_SUCCESS)
                return SharedResources.SuccessString;

            return SharedResources.FailedString;
        }


        // check for a range seletion
        public static Boolean IsRangeSelection(String strRetCode)
        {
            if (String.IsNullOrEmpty(strRetCode))
                return false;

            // A colon anywhere marks a range, so text such as "a:b" is accepted here and fails
            // later in ParseValue.
            return strRetCode.Contains(":");
        }

        // split the range
        public static string[] SplitRange(String strRetCode)
        {
            if (false == IsRangeSelection(strRetCode))
                return null;

            // Splits on every colon without a limit, so "-5:10" gives "-5" and "10", and "1:2:3"
            // gives three parts.
            string[] result = strRetCode.Split(':');   
            return result;
        }
        

        // convert a string to an integer value
        public static int ParseValue(String strValue)
        {
            int iValue = 0;
            try
            {
                // Int32.Parse uses the current culture. It throws FormatException for empty or
                // non-numeric text and OverflowException outside the Int32 range, and the catch
                // passes these exceptions on to the caller.
                iValue = Int32.Parse(strValue);
            }
            catch(Exception ex)
            {
                throw ex;
            }

            return iValue;
        }

        // convert from an item to the raw string
        public static String FormatRangeField(InternalReturnCodeMappingItem item)
        {
            if (item == null)
                return String.Empty;

            // Writes the colon form that IsRangeSelection and SplitRange accept. For example, 2
            // and 9 give "2:9"; the values are written in the order stored, without reordering.
            return String.Format("{0}:{1}", item.RangeFrom.ToString(), item.RangeTo.ToString());
        }

        // convert from an item to the raw string
        public static String FormatRangeField(int from, int to)
        {
            // Builds a temporary item only to reuse the item overload.
            InternalReturnCodeMappingItem item = InternalReturnCodeMappingItem.GetInstance();
            item.RangeFrom = from;
            item.RangeTo = to;

            return RCHelpers.FormatRangeField(item);
        }

        // check administrator rights
        public static Boolean EnableReturnCodeTemplateModification
        {
            get
            {
                // Recomputes when no cached value exists or Utilities signals a core or user
                // change, and otherwise returns the cached result. The cache is a field of
                // Utilities, so other code reading that field sees the same value.
                if (Utilities.bEnableReturnCodeTemplateModification == null ||
                    Utilities.IsCoreOrUserChanged)
                {
                    Utilities.bEnableReturnCodeTemplateModification =
                        Utilities.CanUserModify(_templateManagerEnableApp, _templateManagerEnableKey);
                }

                return (Boolean)Utilities.bEnableReturnCodeTemplateModification;
            }
        }

        public static TYPES FilterTypeToPackageType(string filterType)
        {
            // The comparisons are exact and case-sensitive. Any unmatched text, including the All
            // and Other captions and null, falls back to GENERIC_EXE.
            if (filterType == SharedResources.FilterTypeMSI)
                return TYPES.MSI;
            else if (filterType == SharedResources.FilterTypePowerShell)
                return TYPES.POWERSHELL;
            else if (filterType == SharedResources.FilterTypeVPP)
                return TYPES.MAC_VPP;

            else
                return TYPES.GENERIC_EXE;
        }

        public static string PackageTypeToFilterType(TYPES type)
        {
            // This is not an exact inverse of FilterTypeToPackageType. GENERIC_EXE and any
            // unlisted TYPES value map to the Other caption, which maps back to GENERIC_EXE, and
            // ALL maps to the All caption, which also maps back to GENERIC_EXE.
            switch (type)
            {
                case TYPES.MSI:
                    return SharedResources.FilterTypeMSI;

                case TYPES.POWERSHELL:
                    return SharedResources.FilterTypePowerShell;

                case TYPES.MAC_VPP:
                    return SharedResources.FilterTypeVPP;

                case TYPES.ALL:
                    return SharedResources.FilterTypeAll;

                default:
                    return SharedResources.FilterTypeOther;
            }
        }

        public static SoftwareDistribution.Business.SharedResources.ComboboxFilterType FilterTypeToCombaboxFilterType(string filterType)
        {
            // Null is treated like the All caption, and unmatched text becomes Other.
            if (filterType == null || filterType == SharedResources.FilterTypeAll)
                return SharedResources.ComboboxFilterType.All;
            else if (filterType == SharedResources.FilterTypeMSI)
                return SharedResources.ComboboxFilterType.MSI;
            else if (filterType == SharedResources.FilterTypePowerShell)
                return SharedResources.ComboboxFilterType.PowerShell;
            else if (filterType == SharedResources.FilterTypeVPP)
                return SharedResources.ComboboxFilterType.VPP;
            else
                return SharedResources.ComboboxFilterType.Other;
        }
    }
}
