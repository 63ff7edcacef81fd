/*
 * Shows the general page of an other-security behavior: its read-only identifier, its name, and
 * whether it is the default. OnLoad takes the behavior from the panel manager and fills the
 * controls through LoadSettings, and OnOkInternal later saves the behavior using MakeDefault.
 */
using System;
using System.Windows.Forms;


using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
	public partial class GeneralPanel : OtherSecuritySettingsPanelBase
	{
		#region Properties
		/// <summary>
		/// True if the behavior was already the default when loaded or the user has ticked the box,
		/// so this page never takes default status away.
		/// </summary>
		internal bool MakeDefault { get { return _originalMakeDefault || checkBoxDefault.Checked; } }
		#endregion

		#region Ivars
		private OtherSecurityPanelManager pm;
		private bool _originalMakeDefault;
		private int? _originalConsoleUserIdn = -1;
		#endregion

		#region Constructors

		public GeneralPanel() : base()
		{
			InitializeComponent();
		}
		#endregion
		#region Properties
		protected override string HelpPageString
		{
			get	{ return "OtherSecuritySettings_General"; }
		}

		public override string TreeNodeName
		{
			get { return PatchResources2.OtherSecurityBehavior_General; }
		}
		#endregion

		#region Methods
		
		#region Overrides
		public override bool OnLoad()
		{
			pm = (OtherSecurityPanelManager)this.PanelManager;
			configurationName.AgentBehavior = pm.Behavior;
			LoadSettings();
			return true;
		}

		private void LoadSettings()
		{
			// An ID above zero marks a stored behavior, whose Guid is shown; for a new behavior,
			// both ID controls are hidden.
			if (pm.Behavior.ID > 0)
			{
                labelID.Text = pm.Behavior.Guid;
			}
			else
			{
                labelID.Hide();
                labelIDTitle.Hide();
			}
			//default
			if (pm.Behavior.Default)
			{
				// A default behavior shows an indicator label in place of the checkbox, which
				// stays checked but hidden.
				_originalMakeDefault = true;
				checkBoxDefault.Checked = true;
				checkBoxDefault.Visible = false;
				labelPictureDefaultSetting.Visible = true;
				DefaultSettingText.Visible = true;
			}
			else
			{
				// Only users with the AgentSettings_Edit right can tick the box.
				checkBoxDefault.Enabled = ResolutionFactory.CheckRights(DALSALORRights.AgentSettings_Edit);
				checkBoxDefault.Checked = false;
				checkBoxDefault.Visible = true;
				labelPictureDefaultSetting.Visible = false;
				DefaultSettingText.Visible = false;
			}
			_originalConsoleUserIdn = pm.Behavior.OwnerID;
		}

		protected override bool OnOkInternal()
		{
			pm.Behavior.Save(MakeDefault);
			return true;
		}

		protected override bool ValidateFields()
		{
			string message = "";
			// The validation message is discarded, and only the result decides.
			if (!configurationName.ValidateName(out message))
			{
				return false;
			}
			return true;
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
