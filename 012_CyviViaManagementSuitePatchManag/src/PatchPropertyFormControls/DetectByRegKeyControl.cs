/*
 * Edits a list of registry detection entries: a list box of entries and, below it, key, value-name
 * and data fields with a 64-bit box. LoadData picks by Type which list of the definition to edit,
 * and changes stay in the list box until UpdateData copies its items back. Selecting an entry
 * fills the fields, editing them enables Update, and Update writes them into that entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// The registry page of a detection rule: the registry values that tell the patch is
	/// installed (the builder's own keys) or that it is gone (the uninstall keys), each a key
	/// under HKLM, a value name and the data it must hold.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class DetectByRegKeyControl : PatchPropertyControl
	{
		private const string Hklm = @"HKLM\";
		private const string Hklm64 = @"HKLM64\";

		private Label labelDescription;
		public Label labelSummary;
		private ListBox listBoxRegistry;
		private Label labelRegKey;
		private TextBox textBoxRegKey;
		private CheckBox checkBoxUse64;
		private Label labelRegName;
		private TextBox textBoxRegName;
		private Label labelRegValue;
		private TextBox textBoxRegValue;
		private Button buttonAddRegistry;
		private Button buttonRemoveRegistry;
		private Button buttonUpdateRegistry;
		private ArrayList _regList;

		public DetectByRegKeyControl() : this(ControlType.PatchUninstall)
		{
		}

		public DetectByRegKeyControl(ControlType type) : base(type)
		{
			InitializeComponent();
			helpID = HelpIDs.PatchPropertiesSheet;
			// Only non-builder pages replace the designer's description text with the resource
			// string.
			if (type != ControlType.PatchBuilder)
				Description = PatchResources.GetString("PatchUninstall.DetectByRegKeyDescription");
		}

		public string Description
		{
			get { return labelDescription.Text; }
			set { labelDescription.Text = value; }
		}

		/// <summary>
		/// The key as the page shows it: without its HKLM hive, the 64-bit hive (HKLM64) telling
		/// isX64.
		/// </summary>
		public static string StripOffHKLM(string regKey, out bool isX64)
		{
			// Examples: HKLM64\Software\A gives Software\A with isX64 true; hklm\Software\A gives
			// Software\A; a key with neither prefix comes back unchanged.
			isX64 = false;
			if (regKey == null)
				return "";
			if (regKey.StartsWith(Hklm64, StringComparison.OrdinalIgnoreCase))
			{
				isX64 = true;
				return regKey.Substring(Hklm64.Length);
			}
			if (regKey.StartsWith(Hklm, StringComparison.OrdinalIgnoreCase))
				return regKey.Substring(Hklm.Length);
			return regKey;
		}

		/// <summary>
		/// The key as it is stored: the page's key under the HKLM hive, or HKLM64 for the 64-bit view.
		/// </summary>
		public static string PrependHKLM(string regKey, bool use64)
		{
			bool ignored;
			// Leading backslashes go first, then any hive the user typed, so the check box alone
			// chooses the hive: \HKLM\Foo with use64 true becomes HKLM64\Foo.
			return (use64 ? Hklm64 : Hklm) + StripOffHKLM((regKey ?? "").TrimStart('\\'), out ignored);
		}

		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			buttonAddRegistry.Enabled = editable;
			buttonRemoveRegistry.Enabled = editable;
			PopulateRegistryInfo();
		}

		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			if (Type == ControlType.PatchBuilder)
			{
				// A missing list is created and stored on the definition first, so _regList and
				// the definition share one list object.
				if (_patchXML.AssociatedRegistryKeys == null)
					_patchXML.AssociatedRegistryKeys = new ArrayList();
				_regList = _patchXML.AssociatedRegistryKeys;
			}
			else
			{
				if (_patchXML.UninstallInfo.AssociatedRegistryKeys == null)
					_patchXML.UninstallInfo.AssociatedRegistryKeys = new ArrayList();
				_regList = _patchXML.UninstallInfo.AssociatedRegistryKeys;
			}

			listBoxRegistry.Items.Clear();
			foreach (RegKeyXML key in _regList)
				listBoxRegistry.Items.Add(key);
			if (listBoxRegistry.Items.Count > 0)
				listBoxRegistry.SetSelected(0, true);
			PopulateRegistryInfo();
		}

		public override void UpdateData(bool includePendingChanges)
		{
			if (!Editable || _regList == null)
				return;
			// When asked, unapplied field edits are written into the selected entry before the
			// list is copied.
			if (includePendingChanges && ChangesPending())
				UpdateSelectedRegistryEntry();
			// The list box is the working copy: added and removed entries reach the definition
			// only here.
			_regList.Clear();
			foreach (RegKeyXML key in listBoxRegistry.Items)
				_regList.Add(key);
		}

		public override bool ChangesPending()
		{
			// The Update button doubles as the unsaved-edits flag: field edits enable it, and
			// applying or repopulating disables it.
			return buttonUpdateRegistry.Enabled && Editable;
		}

		private void PopulateRegistryInfo()
		{
			RegKeyXML key = listBoxRegistry.SelectedItem as RegKeyXML;
			bool editable = key != null && Editable;
			bool isX64 = false;
			textBoxRegKey.Text = key == null ? "" : StripOffHKLM(key.Key, out isX64);
			checkBoxUse64.Checked = isX64;
			textBoxRegName.Text = key == null ? "" : key.Name;
			textBoxRegValue.Text = key == null ? "" : key.Value;
			textBoxRegKey.ReadOnly = textBoxRegName.ReadOnly = textBoxRegValue.ReadOnly = !editable;
			checkBoxUse64.Enabled = editable;
			// Setting the text boxes above fires TextChanged, which enables Update; disabling it
			// last keeps freshly loaded values from counting as pending changes.
			buttonUpdateRegistry.Enabled = false;
		}

		private void UpdateSelectedRegistryEntry()
		{
			RegKeyXML key = listBoxRegistry.SelectedItem as RegKeyXML;
			if (key == null)
				return;
			key.Key = PrependHKLM(textBoxRegKey.Text, checkBoxUse64.Checked);
			key.Name = textBoxRegName.Text;
			key.Value = textBoxRegValue.Text;
			// Reassigning the entry to its own slot makes the list box redraw its Key text.
			listBoxRegistry.Items[listBoxRegistry.SelectedIndex] = key;
			buttonUpdateRegistry.Enabled = false;
		}

		private void buttonAddRegistry_Click(object sender, EventArgs e)
		{
			// Pending edits are applied first, because selecting the new entry repopulates the
			// fields and would discard them.
			if (ChangesPending())
				UpdateSelectedRegistryEntry();
			RegKeyXML key = new RegKeyXML();
			key.Key = PrependHKLM(PatchResources.GetString("NewRegistryKeyPlaceHolder"), false);
			int i = listBoxRegistry.Items.Add(key);
			listBoxRegistry.SetSelected(i, true);
			textBoxRegKey.Focus();
		}

		private void buttonRemoveRegistry_Click(object sender, EventArgs e)
		{
			int i = listBoxRegistry.SelectedIndex;
			if (i < 0)
				return;
			listBoxRegistry.Items.RemoveAt(i);
			// Selection keeps its position or moves to the new last entry: removing index 2 of 3
			// selects index 1. With nothing left, the fields are cleared and locked.
			if (listBoxRegistry.Items.Count > 0)
				listBoxRegistry.SelectedIndex = Math.Min(i, listBoxRegistry.Items.Count - 1);
			else
				PopulateRegistryInfo();
		}

		private void EnableUpdateButton(object sender, EventArgs e)
		{
			// Update needs a selected entry and a non-empty key; name and data may be blank.
			buttonUpdateRegistry.Enabled = Editable && listBoxRegistry.SelectedItem != null && textBoxRegKey.Text.Length > 0;
		}

		private void InitializeComponent()
		{
			labelDescription = new Label();
			labelSummary = new Label();
			listBoxRegistry = new ListBox();
			labelRegKey = new Label();
			textBoxRegKey = new TextBox();
			checkBoxUse64 = new CheckBox();
			labelRegName = new Label();
			textBoxRegName = new TextBox();
			labelRegValue = new Label();
			textBoxRegValue = new TextBox();
			buttonAddRegistry = new Button();
			buttonRemoveRegistry = new Button();
			buttonUpdateRegistry = new Button();
			SuspendLayout();
			labelDescription.Location = new Point(0, 0);
			labelDescription.Size = new Size(420, 30);
			labelDescription.Text = "Registry keys used for detection";
			labelSummary.Location = new Point(0, 32);
			labelSummary.Size = new Size(420, 30);
			listBoxRegistry.DisplayMember = "Key";
			listBoxRegistry.Location = new Point(0, 66);
			listBoxRegistry.Size = new Size(320, 95);
			listBoxRegistry.SelectedIndexChanged += (s, e) => PopulateRegistryInfo();
			buttonAddRegistry.Location = new Point(330, 66);
			buttonAddRegistry.Text = PatchResources.GetMenuString("MenuItem.New");
			buttonAddRegistry.Click += buttonAddRegistry_Click;
			buttonRemoveRegistry.Location = new Point(330, 96);
			buttonRemoveRegistry.Text = PatchResources.GetString("ButtonText.Delete");
			buttonRemoveRegistry.Click += buttonRemoveRegistry_Click;
			labelRegKey.AutoSize = true;
			labelRegKey.Location = new Point(0, 170);
			labelRegKey.Text = @"HKLM\";
			textBoxRegKey.Location = new Point(50, 167);
			textBoxRegKey.Size = new Size(270, 20);
			textBoxRegKey.TextChanged += EnableUpdateButton;
			checkBoxUse64.AutoSize = true;
			checkBoxUse64.Location = new Point(330, 169);
			checkBoxUse64.Text = "64-bit";
			checkBoxUse64.CheckedChanged += EnableUpdateButton;
			labelRegName.AutoSize = true;
			labelRegName.Location = new Point(0, 198);
			labelRegName.Text = PatchResources.GetString("ColumnHeader.Name");
			textBoxRegName.Location = new Point(50, 195);
			textBoxRegName.Size = new Size(270, 20);
			textBoxRegName.TextChanged += EnableUpdateButton;
			labelRegValue.AutoSize = true;
			labelRegValue.Location = new Point(0, 226);
			labelRegValue.Text = PatchResources.GetString("ColumnHeader.Value");
			textBoxRegValue.Location = new Point(50, 223);
			textBoxRegValue.Size = new Size(270, 20);
			textBoxRegValue.TextChanged += EnableUpdateButton;
			buttonUpdateRegistry.Enabled = false;
			buttonUpdateRegistry.Location = new Point(330, 221);
			buttonUpdateRegistry.Text = PatchResources.GetString("ButtonText.Update");
			buttonUpdateRegistry.Click += (s, e) => UpdateSelectedRegistryEntry();
			Controls.AddRange(new Control[] { labelDescription, labelSummary, listBoxRegistry, buttonAddRegistry, buttonRemoveRegistry,
				labelRegKey, textBoxRegKey, checkBoxUse64, labelRegName, textBoxRegName, labelRegValue, textBoxRegValue, buttonUpdateRegistry });
			Name = "DetectByRegKeyControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
