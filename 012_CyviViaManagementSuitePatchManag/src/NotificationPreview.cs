/*
 * Builds the preview menu for one notification type and launches the preview the user picks.
 * SetMenuValues fills a ContextMenuStrip with a notifier entry, which is disabled when the OS
 * check fails, and except for remote control also a legacy entry. Each submenu item carries a
 * BrandingItemTypesEnum tag and is wired to onSubmenuClicked. That handler runs a toast preview
 * class for notifier tags, or maps legacy tags to a command line built by GetLegacyMessages.
 * SetMenuValues must reach its legacy section before a legacy item is clicked, since that is what
 * fills _legacyNotifierMessages.
 */
using CommonAgentSettingsProvider;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PatchResources2 = CyviVia.ManagementSuite.PatchManagement.Properties.Resources;
using System.Management;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class NotificationPreview
	{
		private readonly string _userMessage;
		/// <summary>
		/// Set only by the three-argument constructor and null otherwise; passed unchanged to the
		/// reboot toast and legacy previews.
		/// </summary>
		private readonly string _customCaption;
		private readonly BrandingItemTypesEnum _notificationType;

        /// <summary>
        /// Toast support needs an OS version of at least 10.0.17134, compared as a System.Version
        /// in OSWillSupportToast.
        /// </summary>
        private const int _minSupportedBuildNumber = 17134;
        private const string _osBuildNumberQuery = "select Version from Win32_OperatingSystem";
        private const int _minSupportedMajorVersion = 10;
        private const int _minSupportedMinorVersion = 0;

        /// <summary>
        /// Maps each legacy dialog's display name to its preview command line; null until
        /// GetLegacyMessages runs, and rebuilt on each SetMenuValues call that reaches the legacy
        /// section.
        /// </summary>
        Dictionary<string, string> _legacyNotifierMessages;

		public NotificationPreview(string userMessage, BrandingItemTypesEnum notificationType)
		{
			_notificationType = notificationType;
			_userMessage = userMessage;
		}

		public NotificationPreview(string userMessage, BrandingItemTypesEnum notificationType, string customCaption)
		{
			_notificationType = notificationType;
			_userMessage = userMessage;
			_customCaption = customCaption;
		}

		private void GetLegacyMessages()
		{
			//Repair dialog
			var repairPrompt = PatchResources.GetString("EditAgentBehvior.PromptUser.DefaultUserPrompt");
			// Control characters and quotes in the prompt become bracketed tokens so the text
			// stays inside one double-quoted argument; for example "Done\nIt's" becomes
			// "Done[LF]It[SQUOTE]s".
			var legacyRepairCommand = string.Format("vulscan.exe /preview /ui=repairdlg /RepairPrompt=\"{0}\"",
				repairPrompt
					.Replace("\n", "[LF]")
					.Replace("\r", "[CR]")
					.Replace("\t", "[TAB]")
					.Replace("&", "&amp;")
					.Replace("'", "[SQUOTE]")
					.Replace("\"", "[DQUOTE]"));

			// Status dialog
			var legacyStatusCommand = @"vulscan.exe /preview /ui=statusdlg";

			// Reboot dialog
			var rebootPrompt = PatchResources.GetString("RebootBehavior.DefaultRebootMsg");
			var legacyReboot = string.Format(@"ldreboot.exe /preview /EnableAutoReboot=false /rebootmessage=""{0}""",
				rebootPrompt
					.Replace("\n", "[LF]")
					.Replace("\r", "[CR]")
					.Replace("\t", "[TAB]")
					.Replace("&", "&amp")
					.Replace("'", "[SQUOTE]")
					.Replace("\"", "[DQUOTE]"));
			legacyReboot += @" /AllowUserDeferReboot=true";

			// Keys are display strings, so the menu text and the lookup in onSubmenuClicked must
			// use these same resources.
			_legacyNotifierMessages = new Dictionary<string, string>
			{
				{ PatchResources2.Branding_RepairDialog, legacyRepairCommand },
				{ PatchResources2.Branding_StatusDialog, legacyStatusCommand },
				{ PatchResources2.Branding_RebootDlg, legacyReboot }
			};
		}

        /// <summary>
        /// Reads the Version of the first Win32_OperatingSystem WMI object and compares it with
        /// 10.0.17134; for example 10.0.19045 gives true and 10.0.17133 gives false. An empty query
        /// result counts as supported.
        /// </summary>
        public static bool OSWillSupportToast()
        {
            var osBuildNumberQueryResults = new ManagementObjectSearcher(_osBuildNumberQuery);
            var osBuildNumberQueryService = osBuildNumberQueryResults.Get().Cast<ManagementObject>().FirstOrDefault();

            if(osBuildNumberQueryService == null)
            {
                return true;
            }

            var osBuildNumber = osBuildNumberQueryService.Properties["Version"].Value.ToString();
            var osVersion = Version.Parse(osBuildNumber);
            var toastSupportedOSVersion = new Version(_minSupportedMajorVersion, _minSupportedMinorVersion, _minSupportedBuildNumber);

            return osVersion >= toastSupportedOSVersion;
        }

        /// <summary>
        /// Clears and refills the given strip in place and returns it, with Items[0] as the
        /// notifier entry and Items[1] as the legacy entry. SoftwareDistribution adds legacy repair
        /// and status items, Reboot adds legacy reboot, RemoteControl gets only its notifier item,
        /// and any other type gets both entries with empty submenus.
        /// </summary>
        public ContextMenuStrip SetMenuValues(ContextMenuStrip menu)
		{
			menu.Items.Clear();

			// New Notifier options
			menu.Items.Add(PatchResources2.Branding_Notifier);
            // A disabled parent cannot open its submenu, though the items below are still added.
            if(!OSWillSupportToast())
            {
                menu.Items[0].Enabled = false;
            }

            if (_notificationType == BrandingItemTypesEnum.NotifierSoftwareDistribution)
			{
				var updateDialog = new ToolStripMenuItem(PatchResources2.Branding_SoftwareDistributionDlg, null, onSubmenuClicked);
				updateDialog.Tag = BrandingItemTypesEnum.NotifierSoftwareDistribution;
				(menu.Items[0] as ToolStripMenuItem).DropDownItems.Add(updateDialog);
			}

			if (_notificationType == BrandingItemTypesEnum.NotifierReboot)
			{
				var rebootDialog = new ToolStripMenuItem(PatchResources2.Branding_RebootDlg, null, onSubmenuClicked);
				rebootDialog.Tag = BrandingItemTypesEnum.NotifierReboot;
				(menu.Items[0] as ToolStripMenuItem).DropDownItems.Add(rebootDialog);
			}

			if (_notificationType == BrandingItemTypesEnum.NotifierRemoteControl)
			{
				var remoteControlDialog = new ToolStripMenuItem(PatchResources2.Branding_RemoteControl, null, onSubmenuClicked);
				remoteControlDialog.Tag = BrandingItemTypesEnum.NotifierRemoteControl;
				(menu.Items[0] as ToolStripMenuItem).DropDownItems.Add(remoteControlDialog);

				// Remote control has no legacy counterpart, so the menu ends here and
				// _legacyNotifierMessages is left as it was.
				return menu;
			}

			// Legacy options
			menu.Items.Add(PatchResources2.Branding_Legacy);
            GetLegacyMessages();

			// All three legacy keys are visited, but only those matching the notification type are
			// added to the menu.
			foreach (string dialogType in _legacyNotifierMessages.Keys)
			{
				var menuItem = new ToolStripMenuItem(dialogType, null, onSubmenuClicked);

				if (dialogType == PatchResources2.Branding_RepairDialog && _notificationType == BrandingItemTypesEnum.NotifierSoftwareDistribution)
				{
					menuItem.Tag = BrandingItemTypesEnum.LegacyRepair;
					(menu.Items[1] as ToolStripMenuItem).DropDownItems.Add(menuItem);
				}

				if (dialogType == PatchResources2.Branding_RebootDlg && _notificationType == BrandingItemTypesEnum.NotifierReboot)
				{
					menuItem.Tag = BrandingItemTypesEnum.LegacyReboot;
					(menu.Items[1] as ToolStripMenuItem).DropDownItems.Add(menuItem);
				}

				if (dialogType == PatchResources2.Branding_StatusDialog && _notificationType == BrandingItemTypesEnum.NotifierSoftwareDistribution)
				{
					menuItem.Tag = BrandingItemTypesEnum.LegacyStatus;
					(menu.Items[1] as ToolStripMenuItem).DropDownItems.Add(menuItem);
				}
			}

			return menu;
		}

		/// <summary>
		/// Notifier tags start a toast preview and return. Legacy tags map to a display name, then
		/// to a command line, which LegacyPreviewRunner starts with the caption, message and
		/// clicked item. Any exception is logged and not rethrown.
		/// </summary>
		private void onSubmenuClicked(Object sender, EventArgs e)
		{
			try
			{
				var menuItem = sender as ToolStripMenuItem;

				if (BrandingItemTypesEnum.NotifierSoftwareDistribution == (BrandingItemTypesEnum) menuItem.Tag)
				{
					var previewToast = new PatchManagement.ToastDistAndPatchPreview(_userMessage);
					previewToast.RunPreview();
					return;
				}

				if (BrandingItemTypesEnum.NotifierReboot == (BrandingItemTypesEnum) menuItem.Tag)
				{
					var previewToast = new PatchManagement.ToastRebootPreview(_userMessage, _customCaption);
					previewToast.RunPreview();
					return;
				}

				if (BrandingItemTypesEnum.NotifierRemoteControl == (BrandingItemTypesEnum) menuItem.Tag)
				{
					var previewToast = new PatchManagement.ToastRemoteControlPreview(_userMessage);
					previewToast.RunPreview();
					return;
				}

                var legacyMenuItems = new Dictionary<BrandingItemTypesEnum, string>
                {
                    { BrandingItemTypesEnum.LegacyReboot, PatchResources2.Branding_RebootDlg },
                    { BrandingItemTypesEnum.LegacyRepair, PatchResources2.Branding_RepairDialog },
                    { BrandingItemTypesEnum.LegacyStatus, PatchResources2.Branding_StatusDialog },
                    { BrandingItemTypesEnum.Unknown , string.Empty}
                };

                legacyMenuItems.TryGetValue((BrandingItemTypesEnum) menuItem.Tag, out var legacyNotifierKey);
                _legacyNotifierMessages.TryGetValue(legacyNotifierKey, out var legacyCommandLineArgs);

                // An unmatched tag leaves the command null, which is logged instead of started.
                if (!String.IsNullOrEmpty(legacyCommandLineArgs))
                {
                    var legacyPreviewRunner = new LegacyPreviewRunner(_customCaption, _userMessage, menuItem);
                    legacyPreviewRunner.StartPreview(legacyCommandLineArgs);
                }
                else
                {
                    RollingLog.Log($"BrandingControl.onSubmenuClicked: Unable to show branding preview, invalid command line.");
                }
			}
			catch (Exception err)
			{
				RollingLog.Log($"BrandingControl.onSubmenuClicked: Error handling submenu item click, error was: {err.Message}");
			}
			
		}

	}
}
