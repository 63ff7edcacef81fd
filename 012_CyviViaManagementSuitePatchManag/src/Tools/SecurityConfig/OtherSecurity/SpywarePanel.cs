/*
 * Edits the spyware settings of an other-security behavior through three checkboxes, stored as the
 * Spyware_Enable, Spyware_Notify and Spyware_PromptUnknownApp pairs. OnLoad reads them,
 * OnOkInternal writes them back, and the enable box gates the other two. The page is active only
 * when spyware is licensed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Win32;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
	public partial class SpywarePanel : OtherSecuritySettingsPanelBase
	{
		#region Ivars
		private OtherSecurityPanelManager pm;
		#endregion

		#region Constructors

    public SpywarePanel() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Properties

		protected override string HelpPageString
		{
			get
			{
				return "OtherSecuritySettings_Spyware"; 
			}
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources2.OtherSecurityBehavior_Spyware; 
			}
		}
		#endregion


		#region Methods

		#region Overrides
		public override bool OnLoad()
		{
			pm = (OtherSecurityPanelManager)this.PanelManager;
			// Missing pairs read as false.
			checkBoxEnableSpyware.Checked = pm.Behavior.GetBool("Spyware_Enable", false);
            checkBoxNotifyUser.Checked = pm.Behavior.GetBool("Spyware_Notify", false);
            checkBoxPromptUnknownApp.Checked = pm.Behavior.GetBool("Spyware_PromptUnknownApp", false);
            // Called directly because setting Checked to its current value raises no
            // CheckedChanged, so loading false would otherwise leave the dependent boxes enabled.
            // It also clears the notify and prompt boxes when enable is off, even if their stored
            // pairs were true.
            checkBoxEnableSpyware_CheckedChanged(null, null);
			return true;
		}

		protected override bool OnOkInternal()
		{
			pm.Behavior.AddPair("Spyware_Enable", checkBoxEnableSpyware.Checked);
            pm.Behavior.AddPair("Spyware_Notify", checkBoxNotifyUser.Checked);
            pm.Behavior.AddPair("Spyware_PromptUnknownApp", checkBoxPromptUnknownApp.Checked);
            return true;

		}

		protected override bool ValidateFields()
		{
			return true;
		}

		public override bool IsPanelActive()
		{
			// Ties the page's visibility to the spyware licence reported by the manager.
			return pm.IsSpywareLicensed;
		}

		#endregion

		#region Events
		private void checkBoxEnableSpyware_CheckedChanged(object sender, EventArgs e)
		{
			checkBoxNotifyUser.Enabled = checkBoxEnableSpyware.Checked;
            checkBoxPromptUnknownApp.Enabled = checkBoxEnableSpyware.Checked;
			// Unticking enable clears the dependent boxes, so pressing OK then saves them as
			// false.
			if (!checkBoxEnableSpyware.Checked)
			{
				checkBoxNotifyUser.Checked = false;
                checkBoxPromptUnknownApp.Checked = false;
			}
		}
		#endregion

		#endregion

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

	}
}
