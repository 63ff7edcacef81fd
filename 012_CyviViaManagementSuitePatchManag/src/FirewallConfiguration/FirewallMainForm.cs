using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	[DesignerCategory("Form")]
	public class FirewallMainForm : StyledForm.StyledForm
	{
		private static FirewallMainForm firewallMainForm; // used for the ListViewItems property
		private System.ComponentModel.IContainer components;
		private NonCheckingOnDoubleClickListView firewallItems;
		private TextBox textBoxBehaviorName;
		private Label label5;
		private Button buttonHelp;
		private Button buttonCancel;
		private Button buttonOk;
		private Label labelPictureDefaultSetting;
		private Label DefaultSettingText;
		private TextBox labelID;
		private Label labelIDTitle;
		private Label label2;
		private ColumnHeader nameColumn;
		private Button deleteButton;
		private Button editButton;
		private Button addPortButton;
		private Button addProgramButton;

		private AgentBehavior _ab;
		private ComboBox comboBoxUsers;
		private Label label19;
		private bool _originalMakeDefault;
		private SettingsChildNode _alternateParentNode;
		private Label label1;
		private int _originalConsoleUserIdn = -1;
		private CheckBox checkBoxDefault;
		private ErrorProvider errorProviderFw;
		private ImageList imageList1;

		#region XML serialization

		/// <summary>
		/// Items keep the list's order. The list sorts ascending, so the saved order is the
		/// displayed order.
		/// </summary>
		public class FirewallConfigurationXML {
			[XmlArray("Items")]
			[XmlArrayItem("Item", typeof(FirewallItemXML))]
			public FirewallItemXML[] Items;

			public FirewallConfigurationXML() {
			}

			public FirewallConfigurationXML(ListView listView) {
				// An empty list gives an empty array, not null.
				Items = new FirewallItemXML[listView.Items.Count];
				for (int i=0; i < Items.Length; i++) {
					Items[i] = ((FirewallListViewItem)listView.Items[i]).Item;
				}
			}

			public static FirewallConfigurationXML Deserialize(string xmlData) {
				XmlSerializer serializer =
					new XmlSerializer(typeof(FirewallConfigurationXML));
				StringReader sReader = new StringReader(xmlData);
				XmlTextReader xtr = new XmlTextReader(sReader);
				// Prohibiting DTDs makes Deserialize throw on any stored value that carries a
				// DOCTYPE. With a null resolver, no external resource is fetched while the value
				// is read.
				xtr.DtdProcessing = DtdProcessing.Prohibit;
				xtr.XmlResolver = null;
				return serializer.Deserialize(xtr) as FirewallConfigurationXML;
			}

			public string Serialize() {
				try
				{
					XmlSerializer serializer =
						new XmlSerializer(this.GetType());
					StringWriter sWriter = new StringWriter();
					XmlTextWriter textWriter = new XmlTextWriter(sWriter);
					textWriter.Formatting = System.Xml.Formatting.Indented;

					serializer.Serialize(textWriter, this);
					return sWriter.ToString();
				}
				catch (Exception e)
				{
					RollingLog.Log( e.ToString(  ) );
					throw;
				}
			}
		}

		#endregion

		#region viewable list with disabled check boxes on double clicks
		/// This class was provided by Microsoft in their workaround for the "Checkbox on item
		/// double-click" bug in Windows.  To quote them:
		///
		/// "There is a documented bug in Windows, if a user dialog box contains a listview control 
		/// with checkboxes, and one of the items in that listview control is double clicked, then the 
		/// checkbox is changed. This occurs because the listview does not check to see if the window 
		/// handle is the focus window, or the active window prior to handling the double click. The 
		/// issue has been reported, and the fix should be available in a service pack. 
		/// 
		/// In the meantime, there is a workaround. To correct the behavior, subclass the listview 
		/// control and override the WndProc, ignore the double click and check the state while no
		/// checkbox is selected - waiting for the click of the next item."
		/// </summary>
		[DesignerCategory("ListView")]
		public class NonCheckingOnDoubleClickListView : ListView
		{
			// This is the hex value of WM_LBUTTONDBLCLK.
			private const int WM_LBUTTONDBLCLK = 515; // 0x203

			protected override void WndProc(ref Message m)
			{
				// The double-click message never reaches base.WndProc, so the list never sees it
				// and the item's checkbox is not toggled.
				if (m.Msg == WM_LBUTTONDBLCLK)
				{
					// Send this message to the window's OnDoubleClick() method instead.
					this.OnDoubleClick(null);
					return;
				}
				base.WndProc(ref m);
			}
		}
		#endregion

		private enum FirewallType
		{
			WindowsXP,
			Vista
		}

		public FirewallMainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			FixedSized = true;
		}
		
		public FirewallMainForm(TreeListNode alternateParentNode, AgentBehavior ab)
		{
			// Any other node type leaves _alternateParentNode null, and only FirewallNode is
			// refreshed on save.
			if (alternateParentNode is SettingsChildNode)
				_alternateParentNode = (SettingsChildNode) alternateParentNode;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_ab = ab;

			// load existing items
			FirewallConfigurationXML xmlConfig =
				FirewallConfigurationXML.Deserialize(_ab.GetValue("FirewallConfigurationXML"));
			foreach (FirewallItemXML item in xmlConfig.Items)
			{
				firewallItems.Items.Add(new FirewallListViewItem(item));
			}

			// The first item starts selected, but RestoreControls clears that selection on Load.
			if (firewallItems.Items.Count > 0) {
				firewallItems.Items[0].Selected = true;
			}

			// The static is assigned last, after the items are loaded, so ListViewItems sees the
			// full list.
			firewallMainForm = this;
		}

		protected bool MakeDefault {
			get {
				// If it's already default, then we must be saving the behavior AS default!
				return (_originalMakeDefault || checkBoxDefault.Checked);
			}
		}

		/// <summary>
		/// This reads the form most recently built by the two-argument constructor. The
		/// parameterless constructor never sets firewallMainForm.
		/// </summary>
		public static ListView.ListViewItemCollection ListViewItems {
			get {
				return firewallMainForm.firewallItems.Items;
			}
		}
		
		private void addProgramButton_Click(object sender, EventArgs e)
		{
			AddProgramForm addProgramForm = new AddProgramForm();
			if (addProgramForm.ShowDialog() == DialogResult.OK) {
				FirewallItemXML item = FirewallItemXML.CreateApplication(addProgramForm);
				FirewallListViewItem newItem = new FirewallListViewItem(item);
				
				firewallItems.Items.Add(newItem); // add to view
				newItem.Selected = true;
			}
			firewallItems.Focus();
		}

		private void editButton_Click(object sender, EventArgs e)
		{
			if (firewallItems.SelectedIndices.Count > 0) {
				// The index is taken before Edit so the same row can be selected again afterwards.
				int selectedIndex = firewallItems.SelectedIndices[0];

				// We have to do ".Edit()" first because that's what changes the underlying
				// object, firewallItems.SelectedItems[0]
				((FirewallListViewItem)firewallItems.SelectedItems[0]).Edit();
				((FirewallListViewItem)firewallItems.SelectedItems[0]).RefreshFromData();

				// do this so view is updated
				firewallItems.Items[selectedIndex].Selected = true;
				firewallItems.Focus();
			}
		}

		private void addPortButton_Click(object sender, EventArgs e)
		{
			AddPortForm addPortForm = new AddPortForm();
			if (addPortForm.ShowDialog() == DialogResult.OK) {
				FirewallItemXML item = FirewallItemXML.CreatePort(addPortForm);
				FirewallListViewItem newItem = new FirewallListViewItem(item);
				
				firewallItems.Items.Add(newItem); // add to view
				newItem.Selected = true;
			}
			firewallItems.Focus();
		}

		private void deleteButton_Click(object sender, EventArgs e)
		{
			// Items whose CanDelete is false are never removed, whether by button or key.
			if (firewallItems.SelectedIndices.Count > 0 &&
				((FirewallListViewItem)firewallItems.SelectedItems[0]).CanDelete) {
				// ask to delete it first
				if (StyledMessageBox.Show(PatchResources.GetString("Question.ShouldDeleteException"),PatchResources.GetString("Caption.DeleteException"),
					MessageBoxButtons.YesNo,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button1) == DialogResult.Yes) {
					// Example: deleting index 2 of three items leaves two, so the index falls back
					// to 1. Deleting the only item gives -1, and nothing is selected.
					int selectedIndex = firewallItems.SelectedIndices[0];
					firewallItems.SelectedItems[0].Remove();
						
					// try to maintain selection
					if (selectedIndex < firewallItems.Items.Count) {
						firewallItems.Items[selectedIndex].Selected = true;
					} else {
						selectedIndex--;
						if (selectedIndex >= 0 && selectedIndex < firewallItems.Items.Count) {
							firewallItems.Items[selectedIndex].Selected = true;
						}
					}
				}
				firewallItems.Focus();
			}
		}

		private void firewallItems_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			((FirewallListViewItem)firewallItems.Items[e.Index]).Item.Enabled =
				(e.NewValue == CheckState.Checked);
		}


		private void UpdateButtonStates() {
			// The owner combo is reloaded only while it has no selection, so an owner the user
			// picked is kept. When it reports read-only, the whole dialog is locked.
			if (comboBoxUsers.SelectedIndex < 0 &&
				AgentBehaviorForm.LoadOwnerComboBox(comboBoxUsers, _originalConsoleUserIdn))
			{
				MakeReadOnly();
			}

			// Without these rights the default flag cannot be changed here.
			if (!ResolutionFactory.CheckRights(default(DALSALORRights)))
			{
				checkBoxDefault.Enabled = false;
			}

			// This must follow LoadOwnerComboBox, which uses the previous owner value.
			_originalConsoleUserIdn = _ab.OwnerID.Value;

			if (firewallItems.SelectedIndices.Count == 0) {
				deleteButton.Enabled = false;
				editButton.Enabled = false;
			}
			else {
				editButton.Enabled = true;

				// only allow the deletion of standard rules
				deleteButton.Enabled =
						((FirewallListViewItem)firewallItems.SelectedItems[0]).CanDelete;
			}
		}

		private void firewallItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateButtonStates();
		}
		
		private void firewallItems_DoubleClick(object sender, EventArgs e)
		{
			if (firewallItems.SelectedIndices.Count > 0) {
				((FirewallListViewItem)firewallItems.SelectedItems[0]).Edit();
			}
		}

		private void firewallItems_KeyUp(object sender, KeyEventArgs e)
		{
			// Only a bare Delete counts; Shift+Delete and other combinations are ignored.
			if (e.KeyData == Keys.Delete && e.Modifiers == Keys.None) {
				deleteButton_Click(null, null);
			}
		}

		private void FirewallMainForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp(HelpIDs.EditAgentBehaviorForm);
			hlpevent.Handled = true;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpApi.Help.ShowHelp(HelpIDs.EditAgentBehaviorForm);
		}

		/// <summary>
		/// Gets the firewall configuration in XML form.
		/// This will be a string containing the contents of the window
		/// which can be subsequently saved.
		/// </summary>
		public string XmlContents {
			get {
				FirewallConfigurationXML xmlFile = new FirewallConfigurationXML(firewallItems);
				string contents = xmlFile.Serialize();
				// StringWriter reports UTF-16, so the writer declares encoding="utf-16". Only the
				// declaration text is changed here; the string itself is still a .NET string.
				contents = contents.Replace("encoding=\"utf-16\"", "encoding=\"utf-8\"");
				return contents;
			}
		}

		private void firewallItems_SelectedIndexChanged_1(object sender, System.EventArgs e)
		{
		}


		private bool IsBehaviorNameUnique() {
			bool isUnique = true;

			// The temporary behavior carries the edited setting's ID and type along with the
			// entered name for the uniqueness check.
			AgentBehavior ab = (AgentBehavior)EAgentBehavior.New(AgentBehaviorType.Firewall);
			ab.Name = textBoxBehaviorName.Text;
			ab.ID = _ab.ID;
			ab.BehaviorType = _ab.BehaviorType;
			isUnique = ab.IsTitleUnique();
			return isUnique;
		}


		/// <summary>
		/// Checks that the behavior name the user has entered is acceptable
		/// (not empty, not too long, free of invalid chars and unique).
		/// </summary>
		/// <returns>True if successful, False otherwise</returns>
		private bool ValidateBehaviorName()
		{
			bool status = true;
			// These characters are refused on top of the invalid path characters.
			char[] disallowed = { '*', '?', '\\', '/', ':' };
			
			// The trimmed text is written back, so the saved name never has leading or trailing
			// spaces.
			this.textBoxBehaviorName.Text = this.textBoxBehaviorName.Text.Trim();
			if ((this.textBoxBehaviorName.Text == null) || (this.textBoxBehaviorName.Text == "" ))
			{
				errorProviderFw.SetError(this.textBoxBehaviorName, PatchResources.GetString("Antivirus.ErrorBlankName"));
				status = false;
			}
			else if ((this.textBoxBehaviorName.Text.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0 ) ||
				(this.textBoxBehaviorName.Text.IndexOfAny(disallowed) >= 0 ))
			{
				errorProviderFw.SetError(this.textBoxBehaviorName, PatchResources.GetString("MessageText.InvalidBehaviorName"));
				status = false;
			}
			else
			{
				// Check for behavior name > 50 chars long
				if (this.textBoxBehaviorName.Text.Length > 50)
				{
					errorProviderFw.SetError(this.textBoxBehaviorName, PatchResources.GetString("MessageText.BehaviorNameTooLong"));
					return false;
				}	

				// check for duplicate behavior names
				if (!IsBehaviorNameUnique())
				{
					errorProviderFw.SetError(this.textBoxBehaviorName, PatchResources.GetString("EditAgentBehavior.TitleNotUnique"));
					status = false;
				}
			}
			if (! status)
			{
				this.textBoxBehaviorName.Focus();
			}
			return status;
		}	

		/// This method will go through the contols on the dialog
		/// to validate that there aren't any empty, conflicting, or bad values.
		/// If everything is valid we return true, else, return false.
		private bool ValidateControls()
		{
			if(!ValidateBehaviorName())
				return false;
			return true;
		}

		private void FirewallMainForm_Closing(object sender, CancelEventArgs e)
		{
			// Validation runs first. If it fails, the close is cancelled and SaveBehavior is not
			// called. If the save reports false, the form still closes, but with Cancel.
			if (((FirewallMainForm)sender).DialogResult == DialogResult.OK) {
				// validate fields
				if (! ValidateControls()) {
					e.Cancel = true;
				}
				if (!e.Cancel && !SaveBehavior())
				{
					// No error messages because SaveBehavior gives proper ones when 
					// it fails.  
					DialogResult = DialogResult.Cancel;

				}
			}
		}

		/// <summary>
		/// Builds a fresh behavior from the dialog and compares it with the one being edited. If
		/// anything differs, the new values are copied into the original object and that object is
		/// saved, so holders of the original reference see the change. The result stays false when
		/// nothing changed, and also when only the default flag changed; the closing handler then
		/// turns OK into Cancel.
		/// </summary>
		private bool SaveBehavior() {
			// stash the current settings away for comparison later
			AgentBehavior origAb = _ab;
			_ab = (AgentBehavior) EAgentBehavior.New(AgentBehaviorType.Firewall);
			_ab.ID = origAb.ID;
			_ab.Revision = origAb.Revision;
			_ab.Name = textBoxBehaviorName.Text;
			_ab.OSType = origAb.OSType;
			AgentBehaviorForm.GetSelectedUser(comboBoxUsers, _ab);

			_ab.AddPair("FirewallConfigurationXML", XmlContents);
			// OSType goes into the pairs so the list comparison below also covers it.
			_ab.AddPair("OSType", _ab.OSType);	// must add this with the rest of the propertry			

			// An ID of -1 marks a setting that has never been saved.
			bool isNew = (_ab.ID == -1);
			// The first check determines if the behavior is a new behavior, since ID will be -1.
			// If not, then determine if anything changed in the pairs
			bool somethingChanged = (_ab.ID == -1) || (_ab.Name != origAb.Name ) ||
				EAgentBehavior.BehaviorListsAreDifferent(_ab.values, origAb.values);

			// MakeDefault is true whenever the setting started as default, so this only changes
			// when the box is newly checked.
			somethingChanged |= (_originalMakeDefault != MakeDefault);

			// changing the owner counts as a change
			somethingChanged |= (_originalConsoleUserIdn != _ab.OwnerID);

			bool result = false;
			if (somethingChanged) {
				// map the new stuff into the old and save
				origAb.values = _ab.values;
				origAb.Name = _ab.Name;
				origAb.Revision = _ab.Revision;
				origAb.Owner = _ab.Owner;
				origAb.OwnerID = _ab.OwnerID;
				origAb.OSType = _ab.OSType;
				_ab = origAb;
				result = _ab.Save(MakeDefault);
				if (FirewallNode.NodeInstance != null)
				{
					FirewallNode.NodeInstance.Refresh(isNew, _ab);
				}
				// Skips the alternate node when it is the same node as FirewallNode.NodeInstance,
				// so one node is not refreshed twice.
				if (_alternateParentNode != null && _alternateParentNode != FirewallNode.NodeInstance)
				{
					_alternateParentNode.Refresh(isNew, _ab);
				}
			}
			else if (_originalMakeDefault != MakeDefault)
			{
				if (FirewallNode.NodeInstance != null)
				{
					FirewallNode.NodeInstance.Refresh(isNew, _ab);
				}
				if (_alternateParentNode != null && _alternateParentNode != FirewallNode.NodeInstance)
				{
					_alternateParentNode.Refresh(isNew, _ab);
				}
			}	
			return result;
		}



		private void RestoreControls() {
			try {
				// A positive ID means an existing setting. Otherwise the ID field and its title
				// are hidden.
				if(_ab.ID > 0)
				{
					labelID.Text = _ab.Guid;
					textBoxBehaviorName.Text = _ab.Name;
				}
				else
				{
					labelID.Hide();
					labelIDTitle.Hide();
				}
				if(_ab.Default)
				{
					_originalMakeDefault = true;
					// For an existing default firewall setting, the checkbox is replaced by the
					// picture and text, so the flag cannot be unchecked.
					if(_ab.BehaviorType == AgentBehaviorType.Firewall && _ab.ID > 0)
					{
						checkBoxDefault.Checked = true;
						checkBoxDefault.Visible = false;
						labelPictureDefaultSetting.Visible = true;
						DefaultSettingText.Visible = true;
					}
				}
				else
				{
					checkBoxDefault.Checked = false;
					checkBoxDefault.Visible = true;
					labelPictureDefaultSetting.Visible = false;
					DefaultSettingText.Visible = false;
				}
				// This owner is kept so SaveBehavior can count an owner change as a change.
				_originalConsoleUserIdn = _ab.OwnerID.Value;
				if (AgentBehaviorForm.LoadOwnerComboBox(comboBoxUsers, _originalConsoleUserIdn))
				{
					MakeReadOnly();
				}
				if (!ResolutionFactory.CheckRights(default(DALSALORRights)))
				{
					checkBoxDefault.Enabled = false;
				}
				if(_ab.Name != null)
				{
					textBoxBehaviorName.Text = _ab.Name;
				}
				else
				{
					// Generate unique behavior name 
					textBoxBehaviorName.Text = string.Format(PatchResources.GetString("EditFWBehavior.DefaultName"), EAgentBehavior.GetNextID());
				}
				// no selected item by default
				firewallItems.SelectedItems.Clear();
			}
			catch (Exception e) {
				StyledMessageBox.Show(this, e.ToString(), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		private void MakeReadOnly() {
			// This disables every top-level control. The lines below re-enable only Close, Help
			// and the name box, which stays read-only so its text can still be selected.
			foreach (Control c in Controls)
			{
				c.Enabled = false;
			}
			buttonOk.Hide();
			buttonCancel.Text=PatchResources.GetString("ButtonText.Close");
			buttonCancel.Enabled=true;
			buttonHelp.Enabled = true;	// always remember to enable help!

			// ReadOnly together with Enabled leaves the name visible and selectable but not
			// editable.
			textBoxBehaviorName.ReadOnly = true;
			textBoxBehaviorName.Enabled = true;

			// Reset the CheckBoxes, because at the time the loop above disabled the controls, this one was 
			// not loaded, and got disabled 
			firewallItems.CheckBoxes = false;
			firewallItems.CheckBoxes = true;
		}


		private void FirewallMainForm_Load(object sender, EventArgs e)
		{
			RestoreControls();

			// Only hook up the check handler once the controls have been restored.
			firewallItems.ItemCheck += new ItemCheckEventHandler(firewallItems_ItemCheck);
		}

		private void textBoxBehaviorName_TextChanged(object sender, System.EventArgs e)
		{
			// Any edit clears the name error; it is checked again on OK.
			errorProviderFw.SetError(this.textBoxBehaviorName, "");
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirewallMainForm));
            this.textBoxBehaviorName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.comboBoxUsers = new System.Windows.Forms.ComboBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.deleteButton = new System.Windows.Forms.Button();
            this.editButton = new System.Windows.Forms.Button();
            this.addPortButton = new System.Windows.Forms.Button();
            this.addProgramButton = new System.Windows.Forms.Button();
            this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.DefaultSettingText = new System.Windows.Forms.Label();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.errorProviderFw = new System.Windows.Forms.ErrorProvider(this.components);
            this.firewallItems = new CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FirewallMainForm.NonCheckingOnDoubleClickListView();
            this.nameColumn = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFw)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxBehaviorName
            // 
            resources.ApplyResources(this.textBoxBehaviorName, "textBoxBehaviorName");
            this.textBoxBehaviorName.Name = "textBoxBehaviorName";
            this.textBoxBehaviorName.TextChanged += new System.EventHandler(this.textBoxBehaviorName_TextChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Name = "buttonOk";
            // 
            // comboBoxUsers
            // 
            this.comboBoxUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxUsers, "comboBoxUsers");
            this.comboBoxUsers.Items.AddRange(new object[] {
            resources.GetString("comboBoxUsers.Items"),
            resources.GetString("comboBoxUsers.Items1")});
            this.comboBoxUsers.Name = "comboBoxUsers";
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // editButton
            // 
            resources.ApplyResources(this.editButton, "editButton");
            this.editButton.Name = "editButton";
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // addPortButton
            // 
            resources.ApplyResources(this.addPortButton, "addPortButton");
            this.addPortButton.Name = "addPortButton";
            this.addPortButton.Click += new System.EventHandler(this.addPortButton_Click);
            // 
            // addProgramButton
            // 
            resources.ApplyResources(this.addProgramButton, "addProgramButton");
            this.addProgramButton.Name = "addProgramButton";
            this.addProgramButton.Click += new System.EventHandler(this.addProgramButton_Click);
            // 
            // labelPictureDefaultSetting
            // 
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.ImageList = this.imageList1;
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "check.bmp");
            // 
            // DefaultSettingText
            // 
            resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
            this.DefaultSettingText.Name = "DefaultSettingText";
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            // 
            // labelIDTitle
            // 
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.Name = "labelIDTitle";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxDefault
            // 
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            // 
            // errorProviderFw
            // 
            this.errorProviderFw.ContainerControl = this;
            // 
            // firewallItems
            // 
            this.firewallItems.CheckBoxes = true;
            this.firewallItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameColumn});
            this.firewallItems.HideSelection = false;
            resources.ApplyResources(this.firewallItems, "firewallItems");
            this.firewallItems.MultiSelect = false;
            this.firewallItems.Name = "firewallItems";
            this.firewallItems.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.firewallItems.UseCompatibleStateImageBehavior = false;
            this.firewallItems.View = System.Windows.Forms.View.Details;
            this.firewallItems.SelectedIndexChanged += new System.EventHandler(this.firewallItems_SelectedIndexChanged);
            this.firewallItems.DoubleClick += new System.EventHandler(this.firewallItems_DoubleClick);
            this.firewallItems.KeyUp += new System.Windows.Forms.KeyEventHandler(this.firewallItems_KeyUp);
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            // 
            // FirewallMainForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.comboBoxUsers);
            this.Controls.Add(this.textBoxBehaviorName);
            this.Controls.Add(this.label19);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.firewallItems);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.deleteButton);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.editButton);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.addPortButton);
            this.Controls.Add(this.labelIDTitle);
            this.Controls.Add(this.addProgramButton);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.DefaultSettingText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirewallMainForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.FirewallMainForm_Closing);
            this.Load += new System.EventHandler(this.FirewallMainForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.FirewallMainForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(this.errorProviderFw)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
