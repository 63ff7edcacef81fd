/*
 * Builds the property sheet for one device control setting. The constructor creates the panel
 * manager from the tree node and the setting and links it to this dialog both ways. It then sets
 * the title and loads the five pages listed in PanelXML. MakeReadOnly may be called afterwards to
 * block saving.
 */
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
	/// <summary>
	/// The property sheet of one device control setting: general settings, storage volumes,
	/// media drives, other devices and shadow copy, driven by DeviceControlSettingsPanelManager.
	/// </summary>
	public class DeviceControlSettingsForm : ldPropertySheetDialog
	{
		/// <summary>The pages, as the manager selects them.</summary>
		public enum Panels
		{
			/// <summary>
			/// Listed in the same order as the page classes in PanelXML, with Volumes for the
			/// storage page and Devices for the other-devices page.
			/// </summary>
			GeneralSettings,
			Volumes,
			MediaDrives,
			Devices,
			ShadowCopy
		}

		/// <summary>
		/// Each Collection names a page class and the assembly that holds it.
		/// </summary>
		private const string PanelXML =
@"<?xml version=""1.0"" encoding=""utf-8""?>
<ldPropertySheet xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">
<Collection class=""CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.GeneralSettingsPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.StorageDevicesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.MediaDrivesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.OtherDevicesPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
<Collection class=""CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.ShadowCopyPanel"" assemblyName=""PatchManagement"" assemblyPath=""PatchManagement.dll""></Collection>
</ldPropertySheet>
";

		public DeviceControlSettingsForm(TreeListNode alternateParentNode, CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl deviceControl)
		{
			// The manager receives this form in its constructor and again through Dialog, and is
			// set as panelManager before LoadXML so it is in place when the pages are built.
			DeviceControlSettingsPanelManager manager = new DeviceControlSettingsPanelManager(alternateParentNode, deviceControl, this);
			manager.Dialog = this;
			this.panelManager = manager;
			// For a setting named Laptops, the title reads as the node name text followed by
			// (Laptops).
			this.DialogTitle = string.Format("{0} ({1})", PatchResources.GetString("DeviceControl.SettingsNodeName"), deviceControl.Name);
			this.HideHeaderPanels();
			this.HideTitlePanel();
			this.LoadXML(PanelXML);
		}

		/// <summary>
		/// A setting the user may not change: only Cancel closes the sheet.
		/// </summary>
		public void MakeReadOnly()
		{
			// Only OK is disabled; Cancel and the page controls are left as they are.
			okButton.Enabled = false;
		}
	}
}
