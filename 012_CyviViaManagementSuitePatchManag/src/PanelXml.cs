/*
 * Supplies, for each handled software distribution type, a fixed XML property sheet that lists the
 * panel classes belonging to that package type. GetPanelXml switches on an SWDTYPE value and
 * returns one of nine private static verbatim strings held in this class. It builds nothing at run
 * time and reads no database or file. Each string is an ldPropertySheet document whose Collection
 * elements name a class in the PatchManagement namespace, together with its assembly name and DLL
 * path. Where a DetectionPanel is present, the detection sub-panels are nested under it. There is
 * no instance state, so the lookup is called on the type without creating an object.
 */
using System;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
		
namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Holds only static data and one static lookup. Adding support for another SWDTYPE value takes
    /// both a new string field and a matching case in GetPanelXml. Class names sit inside string
    /// literals, so renaming or moving any listed class is not caught at compile time, and every
    /// literal that names it has to be edited by hand.
    /// </summary>
    public class PanelXml
    {
        /// <summary>
        /// Maps the given type to its sheet with a plain switch. Each case returns at once, so
        /// there is no fall-through and sheets are never combined. For example, SWDTYPE.Tally
        /// returns eswdPanels, whose type-specific panel is ESWDOptions. Any value not matched by
        /// the nine cases drops out of the switch and gets the empty string, never null. That
        /// includes a value cast from an integer outside the enum. Callers therefore have to test
        /// for an empty result before treating it as XML.
        /// </summary>
        public static String GetPanelXml(SWDTYPE type)
        {
            // The switch compares the enum's value against each label, so the order of these cases
            // does not matter and a value can match at most one of them.
            switch (type)
            {
                case SWDTYPE.Lin:
                    return linuxPanels;
                case SWDTYPE.Mac:
                    return macPanels;
                case SWDTYPE.MSI:
                    return msiPanels;
                // The Tally label returns the field named eswdPanels; the label and field names
                // differ, so look up the field name rather than the case label when editing this
                // sheet.
                case SWDTYPE.Tally:
                    return eswdPanels;
                // GenericEXE returns a sheet listing the same Collection elements in the same
                // order as the MSI sheet, but from a separate literal, so an edit to one is not
                // reflected in the other.
                case SWDTYPE.GenericEXE:
                    return genericExePanels;
                case SWDTYPE.BatchFile:
                    return batFilePanels;
                case SWDTYPE.Virtual:
                    return virtualPanels;
                case SWDTYPE.WindowsScript:
                    return windowsScriptPanels;
                case SWDTYPE.PowerShell:
                    return powerShellPanels;

            }
            // Reached only when no case matched; the empty string is this method's way of saying
            // the type has no sheet here.
            return "";
        }

        /// <summary>
        /// Has no body and sets nothing, since every member of the class is static; an instance
        /// gives access to nothing the type itself does not.
        /// </summary>
        public PanelXml()
        {
        }

        /// <summary>
        /// Four top-level panels and no DetectionPanel, ClientQueueOption, AdditionalFiles,
        /// Prerequisites or RunAsOptions. Like every sheet here, it opens with PackageInformation
        /// and InstallOptions and closes with AssignReturnCode. Doubled quotes in the verbatim
        /// literal become single quotes in the value. Nothing in this class reassigns the field, so
        /// GetPanelXml hands back the same string instance on every call, which is harmless because
        /// .NET strings are immutable.
        /// </summary>
        static String linuxPanels =
			@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>";


        /// <summary>
        /// Eleven top-level panels: the common set plus BatchOptions placed straight after
        /// InstallOptions. DetectionPanel here holds DetectByFilesPanel and DetectByRegPanel as
        /// child Collection elements rather than siblings, so the sheet is a two-level tree, not a
        /// flat list. Anything that walks it has to descend into nested Collection elements to
        /// reach those two. Tabs and trailing spaces inside the literal stay in the value, because
        /// a verbatim string keeps its whitespace exactly as written.
        /// </summary>
        static String batFilePanels =
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.BatchOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ClientQueueOption"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.RunAsOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>";

        /// <summary>
        /// Lists the same eleven top-level panels in the same order as batFilePanels, with
        /// ESWDOptions in the slot that BatchOptions takes there. The sheets are separate copies,
        /// not built from shared parts, so a change to a common panel has to be repeated in each
        /// literal that lists it.
        /// </summary>
        static String eswdPanels =
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ESWDOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ClientQueueOption"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.RunAsOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>";

        /// <summary>
        /// Ten top-level panels: the batch layout without any type-specific options panel between
        /// InstallOptions and ClientQueueOption. It is returned for SWDTYPE.GenericEXE and carries
        /// the same Collection elements as msiPanels, nested detection pair included.
        /// </summary>
        static String genericExePanels =
			@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ClientQueueOption"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.RunAsOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>";

        /// <summary>
        /// Four top-level panels, like linuxPanels, but with Prerequisites in the place where the
        /// Linux sheet has Dependencies; neither of the two has detection, run-as or uninstall
        /// panels. Unlike the literals above it, this one and the four after it end with a line
        /// break after the closing root tag. As a result, returned strings can differ in trailing
        /// whitespace even where the markup matches.
        /// </summary>
        static String macPanels =
			@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

        /// <summary>
        /// Returned for SWDTYPE.MSI. Lists the same ten top-level panels in the same order as
        /// genericExePanels, with DetectByFilesPanel and DetectByRegPanel nested inside
        /// DetectionPanel.
        /// </summary>
        static String msiPanels =
			@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ClientQueueOption"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> r
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.RunAsOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

        /// <summary>
        /// Ten top-level panels with ScriptOptions right after InstallOptions. Among the sheets
        /// that contain a DetectionPanel, this is the only one with no RunAsOptions entry, going
        /// straight from DetectionPanel to UninstallAssociation.
        /// </summary>
        static String powerShellPanels =
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ScriptOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ClientQueueOption"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

        /// <summary>
        /// Ten top-level panels. This is the only sheet with ShortcutPage, placed between
        /// DetectionPanel and RunAsOptions. Among the sheets that contain a DetectionPanel, it is
        /// also the only one without ClientQueueOption, so AdditionalFiles follows InstallOptions
        /// directly.
        /// </summary>
        static String virtualPanels =
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ShortcutPage"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.RunAsOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

        /// <summary>
        /// Eleven top-level panels: the powerShellPanels layout, ScriptOptions included, plus
        /// RunAsOptions after DetectionPanel. Both script sheets name the same ScriptOptions class,
        /// so renaming or moving that class means editing both literals. For SWDTYPE.WindowsScript
        /// versus SWDTYPE.PowerShell, the one difference in the returned XML is that single
        /// RunAsOptions element.
        /// </summary>
        static String windowsScriptPanels =
            @"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.PackageInformation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.InstallOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ScriptOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.ClientQueueOption"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AdditionalFiles"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Dependencies"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.Prerequisites"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectionPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll"">
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByFilesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
		<Collection class=""CyviVia.ManagementSuite.PatchManagement.DetectByRegPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection> 
   </Collection> 
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.RunAsOptions"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.UninstallAssociation"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
   <Collection class=""CyviVia.ManagementSuite.PatchManagement.AssignReturnCode"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";


    }
}
