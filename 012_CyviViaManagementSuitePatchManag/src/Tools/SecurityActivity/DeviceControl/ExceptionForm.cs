/*
 * Dialog that turns one blocked device-control entry into a DeviceException, which the caller
 * reads back through Exception after the dialog closes with OK. The constructor keeps the
 * BlockedDeviceNode and an empty exception. On Load, the node's action code picks which pair of
 * combo boxes is live: the volume pair for the device-class and enumerator codes, or the device
 * pair for the decoy code. Choosing a parameter copies the matching node value into the value box.
 * On OK, the name, parameter, access and value are written into the exception, with parameter and
 * access stored as enum names taken from the selected indexes.
 */
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.StyledForm;
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
	/// <summary>
	/// Summary description for ExceptionForm.
	/// </summary>
	public class ExceptionForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
        
		private Button buttonOK;
		private Button buttonCancel;
		private FolderBrowserDialog folderBrowserDialog;
        private ComboBox comboBoxDeviceParameter;
        private ComboBox comboBoxDeviceAccess;
        private Label labelAccess;
        private Label labelValue;
        private System.Windows.Forms.TextBox textBoxValue;
        private Label labelParameter;
        private System.Windows.Forms.TextBox textBoxName;
        private Label labelName;
		private System.ComponentModel.Container components = null;
        /// <summary>
        /// Source entry for the dialog; its action code picks the layout, and its fields supply the
        /// default name, the config GUID and the value text.
        /// </summary>
        private BlockedDeviceNode _node;
        private ComboBox comboBoxVolumeAccess;
        private ComboBox comboBoxVolumeParameter;
        private Label labelConfigGUID;
        private System.Windows.Forms.TextBox textBoxConfigGUID;

        /// <summary>
        /// Created empty in the constructor and filled only by buttonOK_Click, so reading Exception
        /// after Cancel gives the unfilled object.
        /// </summary>
        private DeviceException _exception;
        public DeviceException Exception
		{
			get
			{
				return _exception;
			}
		}

		/// <summary>
		/// Load and every handler dereference node without a check, so it must not be null.
		/// </summary>
		public ExceptionForm(BlockedDeviceNode node)
		{
            _node = node;
            _exception = new DeviceException();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			FixedSized = true;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only a disposing call releases the designer container; the finalizer path goes
			// straight to the base.
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.comboBoxDeviceParameter = new System.Windows.Forms.ComboBox();
            this.comboBoxDeviceAccess = new System.Windows.Forms.ComboBox();
            this.labelAccess = new System.Windows.Forms.Label();
            this.labelValue = new System.Windows.Forms.Label();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.labelParameter = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.comboBoxVolumeAccess = new System.Windows.Forms.ComboBox();
            this.comboBoxVolumeParameter = new System.Windows.Forms.ComboBox();
            this.labelConfigGUID = new System.Windows.Forms.Label();
            this.textBoxConfigGUID = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // folderBrowserDialog
            // 
            resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
            this.folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // comboBoxDeviceParameter
            // 
            this.comboBoxDeviceParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceParameter.FormattingEnabled = true;
            this.comboBoxDeviceParameter.Items.AddRange(new object[] {
            resources.GetString("comboBoxDeviceParameter.Items"),
            resources.GetString("comboBoxDeviceParameter.Items1"),
            resources.GetString("comboBoxDeviceParameter.Items2"),
            resources.GetString("comboBoxDeviceParameter.Items3"),
            resources.GetString("comboBoxDeviceParameter.Items4"),
            resources.GetString("comboBoxDeviceParameter.Items5"),
            resources.GetString("comboBoxDeviceParameter.Items6")});
            resources.ApplyResources(this.comboBoxDeviceParameter, "comboBoxDeviceParameter");
            this.comboBoxDeviceParameter.Name = "comboBoxDeviceParameter";
            this.comboBoxDeviceParameter.SelectedIndexChanged += new System.EventHandler(this.comboBoxDeviceParameter_SelectedIndexChanged);
            // 
            // comboBoxDeviceAccess
            // 
            this.comboBoxDeviceAccess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeviceAccess.FormattingEnabled = true;
            this.comboBoxDeviceAccess.Items.AddRange(new object[] {
            resources.GetString("comboBoxDeviceAccess.Items"),
            resources.GetString("comboBoxDeviceAccess.Items1")});
            resources.ApplyResources(this.comboBoxDeviceAccess, "comboBoxDeviceAccess");
            this.comboBoxDeviceAccess.Name = "comboBoxDeviceAccess";
            // 
            // labelAccess
            // 
            resources.ApplyResources(this.labelAccess, "labelAccess");
            this.labelAccess.Name = "labelAccess";
            // 
            // labelValue
            // 
            resources.ApplyResources(this.labelValue, "labelValue");
            this.labelValue.Name = "labelValue";
            // 
            // textBoxValue
            // 
            resources.ApplyResources(this.textBoxValue, "textBoxValue");
            this.textBoxValue.Name = "textBoxValue";
            // 
            // labelParameter
            // 
            resources.ApplyResources(this.labelParameter, "labelParameter");
            this.labelParameter.Name = "labelParameter";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // labelName
            // 
            resources.ApplyResources(this.labelName, "labelName");
            this.labelName.Name = "labelName";
            // 
            // comboBoxVolumeAccess
            // 
            this.comboBoxVolumeAccess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVolumeAccess.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxVolumeAccess, "comboBoxVolumeAccess");
            this.comboBoxVolumeAccess.Name = "comboBoxVolumeAccess";
            // 
            // comboBoxVolumeParameter
            // 
            this.comboBoxVolumeParameter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVolumeParameter.FormattingEnabled = true;
            this.comboBoxVolumeParameter.Items.AddRange(new object[] {
            resources.GetString("comboBoxVolumeParameter.Items"),
            resources.GetString("comboBoxVolumeParameter.Items1"),
            resources.GetString("comboBoxVolumeParameter.Items2")});
            resources.ApplyResources(this.comboBoxVolumeParameter, "comboBoxVolumeParameter");
            this.comboBoxVolumeParameter.Name = "comboBoxVolumeParameter";
            this.comboBoxVolumeParameter.SelectedIndexChanged += new System.EventHandler(this.comboBoxVolumeParameter_SelectedIndexChanged);
            // 
            // labelConfigGUID
            // 
            resources.ApplyResources(this.labelConfigGUID, "labelConfigGUID");
            this.labelConfigGUID.Name = "labelConfigGUID";
            // 
            // textBoxConfigGUID
            // 
            resources.ApplyResources(this.textBoxConfigGUID, "textBoxConfigGUID");
            this.textBoxConfigGUID.Name = "textBoxConfigGUID";
            // 
            // ExceptionForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.textBoxConfigGUID);
            this.Controls.Add(this.labelConfigGUID);
            this.Controls.Add(this.comboBoxVolumeParameter);
            this.Controls.Add(this.comboBoxVolumeAccess);
            this.Controls.Add(this.comboBoxDeviceParameter);
            this.Controls.Add(this.comboBoxDeviceAccess);
            this.Controls.Add(this.labelAccess);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.textBoxValue);
            this.Controls.Add(this.labelParameter);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionForm";
            this.Load += new System.EventHandler(this.ExceptionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


        /// <summary>
        /// An index below the numeric value of AlertAllArrival is cast straight to
        /// DeviceIdentifier, so index 2 gives the name of the member whose value is 2. Any index at
        /// or above it gives AlertCustom. The list order therefore has to follow the enum's order.
        /// </summary>
        private string GetAlertDeviceParameter()
        {
            if (comboBoxDeviceParameter.SelectedIndex < (int)DeviceIdentifier.AlertAllArrival)
                return ((DeviceIdentifier)comboBoxDeviceParameter.SelectedIndex).ToString();

            return DeviceIdentifier.AlertCustom.ToString();
        }

        /// <summary>
        /// Runs before the dialog closes, because buttonOK carries DialogResult.OK. It copies the
        /// form into _exception in this order: name, then parameter and access, then value. Access
        /// indexes are cast straight to an enum, so each access list must hold its items in the
        /// order of that enum's values.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            _exception.Name = textBoxName.Text;

            switch (_node.ActionCode)
            {
                case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DEVICE_CLASS_ACTION_CODE:
                case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.ENUMERATOR_ACTION_CODE:
                    {
                        // An index outside 0 to 2, including -1 for no selection, falls back to
                        // VolumeGUID.
                        switch (comboBoxVolumeParameter.SelectedIndex)
                        {
                            case 0: // "Volume GUID
                                _exception.Parameter = VolumeIdentifier.VolumeGUID.ToString();
                                break;
                            case 1: // volume label
                                _exception.Parameter = VolumeIdentifier.VolumeLabel.ToString();
                                break;
                            case 2: // instance path
                                _exception.Parameter = VolumeIdentifier.InstancePath.ToString();
                                break;
                            default:
                                _exception.Parameter = VolumeIdentifier.VolumeGUID.ToString();
                                break;
                        }

                        // Must use the same enum that Load used to fill comboBoxVolumeAccess for
                        // this action code, or the index names the wrong access value.
                        if (_node.ActionCode == CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.ENUMERATOR_ACTION_CODE)
                        {
                            _exception.Access = ((GenericAccess)comboBoxVolumeAccess.SelectedIndex).ToString();
                        }
                        else
                        {
                            _exception.Access = ((VolumeAccess)comboBoxVolumeAccess.SelectedIndex).ToString();
                        }
                    };
                    break;
                // The decoy code uses the device pair: the parameter comes from
                // GetAlertDeviceParameter, and the access is an AllowDenyType name from the two
                // fixed items.
                case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DECOY_DEVICE_CODE:      
                {
                    _exception.Parameter = GetAlertDeviceParameter();
                    _exception.Access = ((AllowDenyType)comboBoxDeviceAccess.SelectedIndex).ToString();
                };
                break;

                // Any other action code leaves Parameter and Access as the DeviceException
                // constructor set them; only Name and Value are written.
                default:
                    break;
            }

            _exception.Value = textBoxValue.Text;
        }

        /// <summary>
        /// Defaults the name to the node's description, or to computer-user-current local time when
        /// the description is empty.
        /// </summary>
        private void ExceptionForm_Load(object sender, EventArgs e)
        {
            textBoxName.Text = _node.Description;
            if (textBoxName.Text.Length == 0)
                textBoxName.Text = string.Format("{0}-{1}-{2}",
                                                 _node.ComputerName,
                                                  _node.UserName,
                                                  DateTime.Now.ToString());
            
            textBoxConfigGUID.Text = _node.ConfigGUID;

            // Disabling the unused pair and sending it to the back leaves only the other pair
            // accepting input. Setting SelectedIndex to 0 on a list with no selection raises
            // SelectedIndexChanged, so the value box is filled with the node's HardwareID here.
            // For an action code not listed, nothing is selected and the value box stays empty.
            switch (_node.ActionCode)
            {
                case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DEVICE_CLASS_ACTION_CODE:
                    // Show volume related controls
                    comboBoxDeviceParameter.SendToBack();
                    comboBoxDeviceParameter.Enabled = false;
                    comboBoxDeviceAccess.SendToBack();
                    comboBoxDeviceAccess.Enabled = false;

                    comboBoxVolumeParameter.SelectedIndex = 0;

                    // Add access options.
                    foreach (VolumeAccess enumValue in Enum.GetValues(typeof(VolumeAccess)))
                        comboBoxVolumeAccess.Items.Add(CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("DeviceControl.Access." + enumValue.ToString()));
                   
                    // The access list is empty until the loop above adds one localized entry per
                    // VolumeAccess value, so index 0 is valid only after it runs.
                    comboBoxVolumeAccess.SelectedIndex = 0;
                    break;
                // Same layout as the device-class case, but the access entries come from
                // GenericAccess, matching the cast in buttonOK_Click.
                case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.ENUMERATOR_ACTION_CODE:
                    // Show volume related controls
                    comboBoxDeviceParameter.SendToBack();
                    comboBoxDeviceParameter.Enabled = false;
                    comboBoxDeviceAccess.SendToBack();
                    comboBoxDeviceAccess.Enabled = false;

                    comboBoxVolumeParameter.SelectedIndex = 0;

                    // Add access options.
                    foreach (GenericAccess enumValue in Enum.GetValues(typeof(GenericAccess)))
                        comboBoxVolumeAccess.Items.Add(CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("DeviceControl.Access." + enumValue.ToString()));

                    comboBoxVolumeAccess.SelectedIndex = 0;
                    break;
                
                case CyviVia.ManagementSuite.PatchBiz.SecurityActionCode.DECOY_DEVICE_CODE:

                    // Show device related controls
                    comboBoxVolumeParameter.SendToBack();
                    comboBoxVolumeParameter.Enabled = false;
                    comboBoxVolumeAccess.SendToBack();
                    comboBoxVolumeAccess.Enabled = false;

                    comboBoxDeviceParameter.SelectedIndex = 0;
                    comboBoxDeviceAccess.SelectedIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Prefills the value for the chosen volume parameter: 0 takes HardwareID, 1 takes
        /// VolumeSerial and 2 takes InstancePath. Other indexes leave the text unchanged.
        /// </summary>
        private void comboBoxVolumeParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (comboBoxVolumeParameter.SelectedIndex)
            {
                case 0:
                    textBoxValue.Text = _node.HardwareID;
                    break;
                case 1:
                    textBoxValue.Text = _node.VolumeSerial;
                    break;
                case 2:
                    textBoxValue.Text = _node.InstancePath;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The box is re-enabled first, so moving away from index 6 unlocks it. Index 6 fills
        /// InstancePath and locks the box; indexes 0 to 5 fill the matching node field and leave it
        /// editable.
        /// </summary>
        private void comboBoxDeviceParameter_SelectedIndexChanged(object sender, EventArgs e)
        {
            textBoxValue.Enabled = true;
            switch (comboBoxDeviceParameter.SelectedIndex)
            {
                case 0:
                    textBoxValue.Text = _node.HardwareID;
                    break;
                case 1:
                    textBoxValue.Text = _node.Service;
                    break;
                case 2:
                    textBoxValue.Text = _node.DeviceClass;
                    break;
                case 3:
                    textBoxValue.Text = _node.Enumerator;
                    break;
                case 4:
                    textBoxValue.Text = _node.VendorID;
                    break;
                case 5:
                    textBoxValue.Text = _node.DeviceID;
                    break;
                case 6:
                    textBoxValue.Text = _node.InstancePath;
                    textBoxValue.Enabled = false;
                    break;
                default:
                    break;
            }
        }
	}
}
