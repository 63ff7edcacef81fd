/*
 * Lets the user build and edit a list of file checks kept in a patch's associated-files list, or
 * in its uninstall info's list. Each check is a path plus a must-exist code, flags, and one test:
 * existence, file or product version, date, size and checksum, or an MSI product GUID. LoadData
 * copies the stored entries into the list box. Selecting an entry runs PopulateFileInfo, which
 * infers the check type from the entry's filled fields and shows the matching sub-control. Edits
 * enable the Update button, which writes the visible values back into the selected VA_File;
 * UpdateData then rebuilds the stored list from the list box. The Gather Data buttons read a
 * version, date, size or CRC32 from a file picked in a dialog, and use version.dll and registry
 * lookups to resolve the suggested path.
 */
namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	using CyviVia.ManagementSuite.PatchBiz;
	using CyviVia.ManagementSuite.PatchBiz.XML;
	using System;
	using System.CodeDom.Compiler;
	using System.Collections;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Windows.Forms;
	using CyviVia.ManagementSuite.WinConsole.Help;
	using CyviVia.ManagementSuite.StyledForm;
	using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls;

	/// <summary>
	/// The verify-method combo box index selects the check type throughout this class: 0 existence,
	/// 1 file version, 2 product version, 3 date, 4 size and checksum, 5 "MSI", 6 "NOTMSI", and -1
	/// when no entry is selected.
	/// </summary>
	[System.ComponentModel.DesignerCategory("UserControl")]
	public class DetectByFilesControl : CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.PatchPropertyControl
	{
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Button buttonRemoveFile;
		private System.Windows.Forms.Button buttonAddFile;
		private System.Windows.Forms.ListBox listBoxFiles;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbVerifyMethod;
		private System.Windows.Forms.Button btnUpdateFile;
		private System.Windows.Forms.Label labelDescription;
		private System.ComponentModel.Container components = null;

		/// <summary>
		///  Gets or sets the description displayed at the top of the file grid control.
		/// </summary>

		public string Description
		{
			get
			{
				return labelDescription.Text;
			}
			set
			{
				labelDescription.Text = value;
			}
		}

		/// <summary>
		/// This is the same ArrayList object as the patch list chosen in LoadData, so the Clear and
		/// Add calls in UpdateData change the patch data in place.
		/// </summary>
		private ArrayList _fileList;

        /// <summary>
        /// Fills infoBuffer with the version resource of sFileName; GetFileVersion sizes the buffer
        /// with GetFileVersionInfoSize first.
        /// </summary>
        [DllImport("version.dll")]
        public static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);
        /// <summary>
        /// Retrieves the size of the file version resource information.
        /// </summary>
        /// <param name="sFileName">The file name. </param>
        /// <param name="handle">The size of the resource information (in bytes)</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        [DllImport("version.dll")]
        public static extern int GetFileVersionInfoSize(string sFileName, out int handle);
        /// <summary>
        /// Retrieves the specified version-information resource.
        /// </summary>
        /// <param name="pBlock">The buffer to be filled with the version information. An application must call GetFileVersionInfoSize and GetFileVersionInfo to retrieve this data. The version-information resource is returned as an array of VS_VERSIONINFO structures.</param>
        /// <param name="pSubBlock">The subblock to be retrieved. An application uses VerQueryValue to retrieve version-information values from pBlock. See Specifying the Subblock for more information.</param>
        /// <param name="pValue">ppBuffer</param>
        /// <param name="len">pLen</param>
        /// <returns>If the subblock is found in the version-information resource, the return value points to the subblock. Otherwise, it is set to NULL.</returns>
        [DllImport("version.dll")]
        public static extern unsafe bool VerQueryValue(byte[] pBlock, string pSubBlock, out uint* pValue, out uint len);

		

        /// <summary>
        /// Recursive flag, must-exist index and path last seen in a file-based sub-control.
        /// VerifyTypeChanged copies them into the newly chosen sub-control, so switching the check
        /// type keeps what was entered.
        /// </summary>
        private bool _lastRecursiveState;

        private int _lastFileMustExistIndex;

        /// <summary>
        /// The getter reads the recursive box of the current type's sub-control; types 1 and 2
        /// share the version sub-control, and the MSI types and no selection give false. The setter
        /// writes all four file-based sub-controls, so they stay in step whichever one is shown
        /// next.
        /// </summary>
        private bool recursiveState
        {
            get
            {
                switch (cbVerifyMethod.SelectedIndex)
                {
                    case 0: return verifyUsingFileExistence1.cbRecursive.Checked;
                    case 1: return verifyUsingVersion1.cbRecursive.Checked;
                    case 2: return verifyUsingVersion1.cbRecursive.Checked;
                    case 3: return verifyUsingDate1.cbRecursive.Checked;
                    case 4: return verifyUsingSizeChecksum1.cbRecursive.Checked;
                    case 5: return false;
                    case 6: return false;
                    default: return false;
                }
            }
            set
            {
                verifyUsingDate1.cbRecursive.Checked = value;
                verifyUsingFileExistence1.cbRecursive.Checked = value;
                verifyUsingSizeChecksum1.cbRecursive.Checked = value;
                verifyUsingVersion1.cbRecursive.Checked = value;
            }
        }
        /// <summary>
        /// Must-exist index 0, 1 or 2, stored as CommandID "c", "d" or "e". The getter reads the
        /// current sub-control's combo box; MSI gives 0 and NOTMSI gives 1. The setter writes every
        /// sub-control, except that 2 goes to the existence sub-control as 0. A value of -1 clears
        /// every selection.
        /// </summary>
        private int fileMustExistIndex
        {
            get
            {
                switch (cbVerifyMethod.SelectedIndex)
                {
                    case 0: return verifyUsingFileExistence1.cbFileMustExist.SelectedIndex;
                    case 1: return verifyUsingVersion1.cbFileMustExist.SelectedIndex;
                    case 2: return verifyUsingVersion1.cbFileMustExist.SelectedIndex;
                    case 3: return verifyUsingDate1.cbFileMustExist.SelectedIndex;
                    case 4: return verifyUsingSizeChecksum1.cbFileMustExist.SelectedIndex;
                    case 5: return 0;
                    case 6: return 1;
                    default: return 0;
                }
            }
            set
            {
                verifyUsingDate1.cbFileMustExist.SelectedIndex = value;
                verifyUsingFileExistence1.cbFileMustExist.SelectedIndex = (value == 2 ? 0 : value);
                verifyUsingSizeChecksum1.cbFileMustExist.SelectedIndex = value;
                verifyUsingVersion1.cbFileMustExist.SelectedIndex = value;
            }
        }
        /// <summary>
        /// Path text box of the current type; it is null for the MSI types and when nothing is
        /// selected, so it is only usable while a file-based type is shown.
        /// </summary>
        private TextBox filePathControl
        {
            get
            {
                switch (cbVerifyMethod.SelectedIndex)
                {
                    case 0: return verifyUsingFileExistence1.textBoxFilePath;
                    case 1: return verifyUsingVersion1.textBoxFilePath;
                    case 2: return verifyUsingVersion1.textBoxFilePath;
                    case 3: return verifyUsingDate1.textBoxFilePath;
                    case 4: return verifyUsingSizeChecksum1.textBoxFilePath;
                    default: return null;
                }
            }
        }
        /// <summary>
        /// The getter returns the fixed markers "MSI" and "NOTMSI" for types 5 and 6, and
        /// UpdateSelectedFileEntry stores these as the entry's path. The setter writes only for
        /// file-based types.
        /// </summary>
        private string filePath
        {
            get
            {
                switch (cbVerifyMethod.SelectedIndex)
                {
                    case 0: return verifyUsingFileExistence1.textBoxFilePath.Text;
                    case 1: return verifyUsingVersion1.textBoxFilePath.Text;
                    case 2: return verifyUsingVersion1.textBoxFilePath.Text;
                    case 3: return verifyUsingDate1.textBoxFilePath.Text;
                    case 4: return verifyUsingSizeChecksum1.textBoxFilePath.Text;
                    case 5: return "MSI";
                    case 6: return "NOTMSI";
                    default: return "";
                }
            }
            set
            {
                switch (cbVerifyMethod.SelectedIndex)
                {
                    case 0: verifyUsingFileExistence1.textBoxFilePath.Text = value; return;
                    case 1: verifyUsingVersion1.textBoxFilePath.Text = value; return;
                    case 2: verifyUsingVersion1.textBoxFilePath.Text = value; return;
                    case 3: verifyUsingDate1.textBoxFilePath.Text = value; return;
                    case 4: verifyUsingSizeChecksum1.textBoxFilePath.Text = value; return;
                }

            }
        }

        internal System.Windows.Forms.Label labelHeader;

        private ContextMenu contextMenu1;

        private MenuItem menuItem1;

        private MenuItem menuItem2;

        private MenuItem menuItem3;

        private MenuItem menuItem4;

        private MenuItem menuItem5;

        private VerifyUsingVersion verifyUsingVersion1;

        private VerifyUsingDate verifyUsingDate1;

        private VerifyUsingFileExistence verifyUsingFileExistence1;

        private VerifyUsingSizeChecksum verifyUsingSizeChecksum1;

        private VerifyMSIProductID verifyMSIProductID1;
        
        #region Additional Event Handlers for Sub-Controls
        /// <summary>
        /// The sub-controls' inner controls are wired here, after InitializeComponent. Every value
        /// edit goes to EnableFileUpdateButton. The three Gather Data buttons share one handler
        /// that branches on the current type; the existence and MSI sub-controls have none.
        /// </summary>
        private void AddAdditionalEventHandlersForSubControls()
        {
            verifyUsingDate1.cbFileMustExist.SelectedIndexChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingFileExistence1.cbFileMustExist.SelectedIndexChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingSizeChecksum1.cbFileMustExist.SelectedIndexChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingVersion1.cbFileMustExist.SelectedIndexChanged += new EventHandler(EnableFileUpdateButton);
            verifyMSIProductID1.textBoxGuid.TextChanged += new EventHandler(EnableFileUpdateButton);

            verifyUsingDate1.btnGatherData.Click += new EventHandler(btnGatherData_Click);
            verifyUsingSizeChecksum1.btnGatherData.Click += new EventHandler(btnGatherData_Click);
            verifyUsingVersion1.btnGatherData.Click += new EventHandler(btnGatherData_Click);

            verifyUsingSizeChecksum1.textBoxFileSize.TextChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingDate1.dateTimePicker.ValueChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingVersion1.textBoxFileVersion.TextChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingSizeChecksum1.textBoxFileChecksum.TextChanged += new EventHandler(EnableFileUpdateButton);

            verifyUsingDate1.textBoxFilePath.TextChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingFileExistence1.textBoxFilePath.TextChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingSizeChecksum1.textBoxFilePath.TextChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingVersion1.textBoxFilePath.TextChanged += new EventHandler(EnableFileUpdateButton);

            verifyUsingDate1.cbRecursive.CheckedChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingFileExistence1.cbRecursive.CheckedChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingSizeChecksum1.cbRecursive.CheckedChanged += new EventHandler(EnableFileUpdateButton);
            verifyUsingVersion1.cbRecursive.CheckedChanged += new EventHandler(EnableFileUpdateButton);
        }
        #endregion

        private string _lastChangedFilePath = "";

        /// <summary>
        /// Non-builder controls replace the designer texts with the uninstall description and
        /// header.
        /// </summary>
        public DetectByFilesControl(ControlType type) : base(type)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			helpID = HelpIDs.PatchManager_NewPatchWizard_DetectByFile;

            AddAdditionalEventHandlersForSubControls();
            AddFilePathContextMenusForSubControls();

			if (Type != ControlType.PatchBuilder)
			{
				Description = PatchResources.GetString("PatchUninstall.DetectByFileDescription");
				labelHeader.Text = PatchResources.GetString("PatchUninstall.DetectByFileHeader");
			}
		}


        public DetectByFilesControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            helpID = HelpIDs.PatchManager_NewPatchWizard_DetectByFile;

            AddAdditionalEventHandlersForSubControls();
            AddFilePathContextMenusForSubControls();
        }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetectByFilesControl));
			this.labelDescription = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.buttonRemoveFile = new System.Windows.Forms.Button();
			this.buttonAddFile = new System.Windows.Forms.Button();
			this.listBoxFiles = new System.Windows.Forms.ListBox();
			this.label12 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.cbVerifyMethod = new System.Windows.Forms.ComboBox();
			this.btnUpdateFile = new System.Windows.Forms.Button();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.labelHeader = new System.Windows.Forms.Label();
			this.verifyUsingVersion1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls.VerifyUsingVersion();
			this.verifyUsingDate1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls.VerifyUsingDate();
			this.verifyUsingFileExistence1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls.VerifyUsingFileExistence();
			this.verifyUsingSizeChecksum1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls.VerifyUsingSizeChecksum();
			this.verifyMSIProductID1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls.VerifyMSIProductID();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// label20
			// 
			resources.ApplyResources(this.label20, "label20");
			this.label20.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label20.Name = "label20";
			// 
			// buttonRemoveFile
			// 
			resources.ApplyResources(this.buttonRemoveFile, "buttonRemoveFile");
			this.buttonRemoveFile.Name = "buttonRemoveFile";
			this.buttonRemoveFile.Click += new System.EventHandler(this.buttonRemoveFile_Click);
			// 
			// buttonAddFile
			// 
			resources.ApplyResources(this.buttonAddFile, "buttonAddFile");
			this.buttonAddFile.Name = "buttonAddFile";
			this.buttonAddFile.Click += new System.EventHandler(this.buttonAddFile_Click);
			// 
			// listBoxFiles
			// 
			resources.ApplyResources(this.listBoxFiles, "listBoxFiles");
			this.listBoxFiles.Name = "listBoxFiles";
			this.listBoxFiles.SelectedIndexChanged += new System.EventHandler(this.listBoxFiles_SelectedIndexChanged);
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// cbVerifyMethod
			// 
			resources.ApplyResources(this.cbVerifyMethod, "cbVerifyMethod");
			this.cbVerifyMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbVerifyMethod.Items.AddRange(new object[] {
            resources.GetString("cbVerifyMethod.Items"),
            resources.GetString("cbVerifyMethod.Items1"),
            resources.GetString("cbVerifyMethod.Items2"),
            resources.GetString("cbVerifyMethod.Items3"),
            resources.GetString("cbVerifyMethod.Items4"),
            resources.GetString("cbVerifyMethod.Items5"),
            resources.GetString("cbVerifyMethod.Items6")});
			this.cbVerifyMethod.Name = "cbVerifyMethod";
			this.cbVerifyMethod.SelectedIndexChanged += new System.EventHandler(this.VerifyTypeChanged);
			// 
			// btnUpdateFile
			// 
			resources.ApplyResources(this.btnUpdateFile, "btnUpdateFile");
			this.btnUpdateFile.Name = "btnUpdateFile";
			this.btnUpdateFile.Click += new System.EventHandler(this.btnUpdateFile_Click);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItem2,
            this.menuItem3,
            this.menuItem4,
            this.menuItem5});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			resources.ApplyResources(this.menuItem1, "menuItem1");
			this.menuItem1.Click += new System.EventHandler(this.menuItemFileContextMenu_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			resources.ApplyResources(this.menuItem2, "menuItem2");
			this.menuItem2.Click += new System.EventHandler(this.menuItemFileContextMenu_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 2;
			resources.ApplyResources(this.menuItem3, "menuItem3");
			this.menuItem3.Click += new System.EventHandler(this.menuItemFileContextMenu_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 3;
			resources.ApplyResources(this.menuItem4, "menuItem4");
			this.menuItem4.Click += new System.EventHandler(this.menuItemFileContextMenu_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			resources.ApplyResources(this.menuItem5, "menuItem5");
			this.menuItem5.Click += new System.EventHandler(this.menuItemFileContextMenu_Click);
			// 
			// labelHeader
			// 
			resources.ApplyResources(this.labelHeader, "labelHeader");
			this.labelHeader.Name = "labelHeader";
			// 
			// verifyUsingVersion1
			// 
			resources.ApplyResources(this.verifyUsingVersion1, "verifyUsingVersion1");
			this.verifyUsingVersion1.Name = "verifyUsingVersion1";
			// 
			// verifyUsingDate1
			// 
			resources.ApplyResources(this.verifyUsingDate1, "verifyUsingDate1");
			this.verifyUsingDate1.Name = "verifyUsingDate1";
			// 
			// verifyUsingFileExistence1
			// 
			resources.ApplyResources(this.verifyUsingFileExistence1, "verifyUsingFileExistence1");
			this.verifyUsingFileExistence1.Name = "verifyUsingFileExistence1";
			// 
			// verifyUsingSizeChecksum1
			// 
			resources.ApplyResources(this.verifyUsingSizeChecksum1, "verifyUsingSizeChecksum1");
			this.verifyUsingSizeChecksum1.Name = "verifyUsingSizeChecksum1";
			// 
			// verifyMSIProductID1
			// 
			resources.ApplyResources(this.verifyMSIProductID1, "verifyMSIProductID1");
			this.verifyMSIProductID1.Name = "verifyMSIProductID1";
			// 
			// DetectByFilesControl
			// 
			this.Controls.Add(this.verifyMSIProductID1);
			this.Controls.Add(this.verifyUsingSizeChecksum1);
			this.Controls.Add(this.verifyUsingFileExistence1);
			this.Controls.Add(this.verifyUsingDate1);
			this.Controls.Add(this.verifyUsingVersion1);
			this.Controls.Add(this.labelHeader);
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.label20);
			this.Controls.Add(this.buttonRemoveFile);
			this.Controls.Add(this.buttonAddFile);
			this.Controls.Add(this.listBoxFiles);
			this.Controls.Add(this.label12);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.cbVerifyMethod);
			this.Controls.Add(this.btnUpdateFile);
			this.Name = "DetectByFilesControl";
			this.Load += new System.EventHandler(this.DetectByFilesControl_Load);
			this.VisibleChanged += new System.EventHandler(this.DetectByFilesControl_VisibleChanged);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Gives each path box its own context menu of items from
        /// CommandDetailsTextBox.GetMacroMenuItems, all routed to one handler.
        /// </summary>
        private void AddFilePathContextMenusForSubControls()
        {
            EventHandler ev = new EventHandler(this.SubControlFilePathTextBoxMenuItem_Click);
            verifyUsingFileExistence1.textBoxFilePath.ContextMenu = new ContextMenu(CommandDetailsTextBox.GetMacroMenuItems(ev));
            verifyUsingVersion1.textBoxFilePath.ContextMenu = new ContextMenu(CommandDetailsTextBox.GetMacroMenuItems(ev));
            verifyUsingDate1.textBoxFilePath.ContextMenu = new ContextMenu(CommandDetailsTextBox.GetMacroMenuItems(ev));
            verifyUsingSizeChecksum1.textBoxFilePath.ContextMenu = new ContextMenu(CommandDetailsTextBox.GetMacroMenuItems(ev));
        }
        /// <summary>
        /// Replaces the selection, or inserts at the caret, with the clicked item's text, then puts
        /// the caret after it. It targets filePathControl, the visible path box. Example: text
        /// "abc" with "b" selected and item "%X%" gives "a%X%c" with the caret at 4.
        /// </summary>
        private void SubControlFilePathTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            TextBox targetTextBox = filePathControl;
            int curStart = targetTextBox.SelectionStart;

            if (targetTextBox.SelectionLength == 0)
            {
                targetTextBox.Text = targetTextBox.Text.Insert(curStart, item.Text);
            }
            else
            {
                int curLength = targetTextBox.SelectionLength;
                targetTextBox.Text = targetTextBox.Text.Remove(curStart, curLength);
                targetTextBox.Text = targetTextBox.Text.Insert(curStart, item.Text);
            }

            targetTextBox.SelectionLength = 0;
            targetTextBox.SelectionStart = curStart + item.Text.Length;
        }


		/// <summary>
		/// With nothing selected, this resets the sub-controls to their empty, read-only state.
		/// </summary>
		private void DetectByFilesControl_Load(object sender, System.EventArgs e)
		{
            listBoxFiles_SelectedIndexChanged(null, null);

		}

		/// <summary>
		/// Picks the builder's list or the uninstall info's list, refills the list box from it and
		/// selects the first entry, which raises SelectedIndexChanged and fills the sub-controls.
		/// </summary>
		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			if(Type == ControlType.PatchBuilder)
			{
				// A missing list is replaced on the patch itself by an empty one, so _fileList is
				// non-null from here on and UpdateData can write into it.
				if(_patchXML.AssociatedFiles == null)
					_patchXML.AssociatedFiles = new ArrayList();

				_fileList = _patchXML.AssociatedFiles;
			}
			else
			{
				if(_patchXML.UninstallInfo.AssociatedFiles == null)
					_patchXML.UninstallInfo.AssociatedFiles = new ArrayList();
				_fileList = _patchXML.UninstallInfo.AssociatedFiles;
				// In uninstall mode the whole control is disabled when the patch cannot be
				// repaired; DetectByFilesControl_VisibleChanged applies this again.
				this.Enabled = _patchXML.CanRepair;
			}

			listBoxFiles.Items.Clear();

			// Runs before refilling, so the panel shows the empty state even when the stored list
			// has no entries.
			PopulateFileInfo();
			if(_fileList == null)
				return;
			
			// The list box holds each entry's _f, and the other methods read list items back as
			// VA_File.
			foreach(VA_FileXML entry in _fileList)
			{
				listBoxFiles.Items.Add(entry._f);
			}
			if(listBoxFiles.Items.Count > 0)
                listBoxFiles.SetSelected(0, true);
		}

		private void listBoxFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PopulateFileInfo();
		}
		
		/// <summary>
		/// Copies the selected VA_File into every sub-control and picks its check type, then
		/// enables editing only if Editable. With no selection it clears everything and sets the
		/// type to -1. It ends by disabling Update, because the writes above raise change events
		/// that may have enabled it.
		/// </summary>
		private void PopulateFileInfo()
		{
			bool enableControls = false;
			
			if(listBoxFiles.Items.Count > 0 && listBoxFiles.SelectedItem != null)
			{
				VA_File file = (VA_File)listBoxFiles.SelectedItem;

                // A null or empty CommandID counts as index 1; a first letter other than c, d or e
                // leaves the combo boxes unchanged.
                if ((file.CommandID == null) || (file.CommandID.Length == 0))
                {
                    fileMustExistIndex = 1;
                }
                else
                {
                    switch (file.CommandID[0])
                    {
                        case 'c': fileMustExistIndex = 0; break;
                        case 'd': fileMustExistIndex = 1; break;
                        case 'e': fileMustExistIndex = 2; break;
                    }
                }

                // Flags must be non-null for the 'r' test here and for the 'p' test in
                // GetProperFileCheckType.
                if (file.Flags == null)
                    file.Flags = "";
                recursiveState = (file.Flags.IndexOf("r") >= 0);
                // The setters above wrote every sub-control, so the date sub-control holds the new
                // values. Recording them here means the restore in VerifyTypeChanged, raised when
                // the type changes on the next line, keeps them.
                _lastRecursiveState = verifyUsingDate1.cbRecursive.Checked;
                _lastFileMustExistIndex = verifyUsingDate1.cbFileMustExist.SelectedIndex;

				SelectProperFileCheckType(file);

				// Written after the type is chosen, so the path lands in the now-visible path box
				// and replaces whatever VerifyTypeChanged restored.
				filePath = file.Path;				
				// MSI entries keep the product GUID in Version, so the version box gets a
				// placeholder; other entries put the placeholder in the GUID box instead.
				if (file.Path == "MSI" || file.Path == "NOTMSI")
				{
					verifyUsingVersion1.textBoxFileVersion.Text = "1.0.0.0";
					verifyMSIProductID1.textBoxGuid.Text = file.Version;
				}
				else
				{
					verifyUsingVersion1.textBoxFileVersion.Text = file.Version;
					verifyMSIProductID1.textBoxGuid.Text = "GUID";
				}

				// Dates before 1900-01-01, such as the DateTime.MinValue saved for entries without
				// a date, are raised to 1900-01-01, because the picker cannot hold
				// DateTime.MinValue. Year 1900 is what the rest of the class treats as no date.
				DateTime minDate = new DateTime(1900, 1, 1);
				verifyUsingDate1.dateTimePicker.Value = (DateTime.Compare(file.FileDate, minDate) < 0) ? minDate : file.FileDate;

                // A size of 0 or less, and a checksum of "0", both show as an empty box.
                if (file.FileSize > 0)
                {
                    verifyUsingSizeChecksum1.textBoxFileSize.Text = String.Format("{0}", file.FileSize);
                }
                else
                {
                    verifyUsingSizeChecksum1.textBoxFileSize.Text = "";
                }
                verifyUsingSizeChecksum1.textBoxFileChecksum.Text = "";
                try
                {
                    if (file.Checksum != "0")
                    {
                        verifyUsingSizeChecksum1.textBoxFileChecksum.Text = file.Checksum;
                    }
                }
                catch { }

				enableControls = Editable;
			}
			else
			{
                // No selection: the version sub-control is shown with blank fields, the _last
                // values are reset so a later type switch carries nothing over, and the type and
                // must-exist boxes are cleared.
                ShowFileVersionFields();
                verifyUsingDate1.dateTimePicker.Value = new DateTime(1900, 1, 1, 12, 0, 0);
                verifyUsingSizeChecksum1.textBoxFileChecksum.Text = "";

                filePath = "";
                _lastChangedFilePath = "";
                _lastRecursiveState = false;
                _lastFileMustExistIndex = 0;
                verifyUsingSizeChecksum1.textBoxFileSize.Text = "";
                verifyUsingVersion1.textBoxFileVersion.Text = "";
				cbVerifyMethod.Text = "";
				cbVerifyMethod.SelectedIndex = -1;
                fileMustExistIndex = -1;

			}

			cbVerifyMethod.Enabled = enableControls;
			verifyUsingDate1.ReadOnly = !enableControls;
			verifyUsingSizeChecksum1.ReadOnly = !enableControls;
			verifyMSIProductID1.ReadOnly = !enableControls;
			verifyUsingFileExistence1.ReadOnly = !enableControls;
			verifyUsingVersion1.ReadOnly = !enableControls;

			btnUpdateFile.Enabled = false;
		}

		/// <summary>
		/// Pending edits to the current entry can be committed first (Yes runs UpdateData(true)),
		/// dropped (No), or kept by cancelling the add. The new entry exists only in the list box
		/// until UpdateData copies it into the patch.
		/// </summary>
		private void buttonAddFile_Click(object sender, System.EventArgs e)
		{
            //Check to see if prompt should be displayed (changes were made).
            //If so, prompt the user before continuing
            if (ChangesPending())
            {
                //Prompt Message
                DialogResult promptResult = StyledMessageBox.Show(PatchResources.GetString("Prompt.CommitFileChanges"),
                                                                                                               PatchResources.GetString("Patch.PatchManager"),
                                                                                                               MessageBoxButtons.YesNoCancel,
                                                                                                               MessageBoxIcon.Warning,
                                                                                                               MessageBoxDefaultButton.Button1);

                // if the user clicks cancel: return and don't add the file
                if (promptResult == DialogResult.Cancel) return;

                // if the user selects yes, commit the changes
                if(promptResult == DialogResult.Yes) UpdateData(true);
            }
            
			// The new entry has a version and a non-MSI path, so PopulateFileInfo also picks type
			// 1 for it. That makes the version sub-control, whose path box gets focus below, the
			// visible one.
			cbVerifyMethod.SelectedIndex = 1;
			VA_File file = new VA_File();
            file.Path = PatchResources.GetString("NewFilePathPlaceHolder");
			file.Version = "1.0.0.0";
			file.FileDate = DateTime.Now;
			int newIndex = listBoxFiles.Items.Add(file);
			listBoxFiles.SetSelected(newIndex, true);
            verifyUsingVersion1.textBoxFilePath.Focus();
		}

		/// <summary>
		/// Removes the selected entry and selects a neighbour. Removing index 2 of three entries
		/// selects index 1; removing the only entry leaves nothing selected, which clears the
		/// panel.
		/// </summary>
		private void buttonRemoveFile_Click(object sender, System.EventArgs e)
		{
			int curIndex = listBoxFiles.SelectedIndex;
            if ((curIndex < 0) || (listBoxFiles.Items.Count == 0))
                return;
			listBoxFiles.Items.RemoveAt(curIndex);
            if (curIndex >= listBoxFiles.Items.Count)
                curIndex = listBoxFiles.Items.Count - 1;
			listBoxFiles.SelectedIndex = curIndex;
		}

		/// <summary>
		/// The add, remove and update buttons are shown only when editable, and Update still starts
		/// disabled until an edit enables it.
		/// </summary>
		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			
			if (editable)
			{
				buttonAddFile.Show();
				buttonRemoveFile.Show();
                btnUpdateFile.Show();
			}
			else
			{
				buttonAddFile.Hide();
				buttonRemoveFile.Hide();
                btnUpdateFile.Hide();
			}
			
			buttonAddFile.Enabled = editable;
			buttonRemoveFile.Enabled = editable;
			verifyUsingDate1.ReadOnly = !editable;
			verifyUsingSizeChecksum1.ReadOnly = !editable;
			verifyMSIProductID1.ReadOnly = !editable;
			verifyUsingFileExistence1.ReadOnly = !editable;
			verifyUsingVersion1.ReadOnly = !editable;
			btnUpdateFile.Enabled = false;
		}

        /// <summary>
        /// False until the first VerifyTypeChanged, and again during its restore step, so
        /// EnableFileUpdateButton ignores the change events those writes raise.
        /// </summary>
        private bool notifyOnUpdates = false;

		/// <summary>
		/// Copies the last path, recursive flag and must-exist index into the newly current
		/// sub-control and shows it. It fills a default version or date where that field is blank,
		/// then re-checks the Update button.
		/// </summary>
		private void VerifyTypeChanged(object sender, System.EventArgs e)
		{
            // Switched off so the change events from these writes do not overwrite the _last
            // values mid-restore; after this it stays on.
            notifyOnUpdates = false;
            filePath = _lastChangedFilePath;
            recursiveState = _lastRecursiveState;
            fileMustExistIndex = _lastFileMustExistIndex;
            notifyOnUpdates = true;

			switch(cbVerifyMethod.SelectedIndex)
			{
				case 0:
					ShowFileExistenceFields();
					break;
				case 1:
					if (verifyUsingVersion1.textBoxFileVersion.Text.Length == 0)
						verifyUsingVersion1.textBoxFileVersion.Text = "1.0.0.0";
					ShowFileVersionFields();
					break;
				case 2:
					if (verifyUsingVersion1.textBoxFileVersion.Text.Length == 0)
						verifyUsingVersion1.textBoxFileVersion.Text = "1.0.0.0";
					ShowFileVersionFields();
					break;
				case 3:
					// Year 1900 marks no date, so switching to the date check offers the current
					// time.
					if (verifyUsingDate1.dateTimePicker.Value.Year == 1900)
						verifyUsingDate1.dateTimePicker.Value = DateTime.Now;
					ShowFileDateFields();
					break;
				case 4:
					ShowFileSizeFields();
					break;
				case 5:
					ShowMSIFields();
					break;
				case 6:
					ShowMSIFields();
					break;
					default:
					break;
			}
			EnableFileUpdateButton(null, null);
		}

        /// <summary>
        /// Each Show method hides the other sub-controls and shows one; the Gather Data button
        /// appears only when editable.
        /// </summary>
        private void ShowFileVersionFields()
		{
            verifyMSIProductID1.Hide();
			verifyUsingDate1.Hide();
			verifyUsingFileExistence1.Hide();
			verifyUsingSizeChecksum1.Hide();

            verifyUsingVersion1.Show();

            if (Editable)
                verifyUsingVersion1.btnGatherData.Show();
            else
                verifyUsingVersion1.btnGatherData.Hide();
		}
		private void ShowFileDateFields()
		{
            verifyMSIProductID1.Hide();
			verifyUsingFileExistence1.Hide();
			verifyUsingSizeChecksum1.Hide();
			verifyUsingVersion1.Hide();

            verifyUsingDate1.Show();

            if (Editable)
                verifyUsingDate1.btnGatherData.Show();
            else
                verifyUsingDate1.btnGatherData.Hide();
		}
		private void ShowFileSizeFields()
		{
            verifyMSIProductID1.Hide();
			verifyUsingFileExistence1.Hide();
			verifyUsingVersion1.Hide();
			verifyUsingDate1.Hide();

            verifyUsingSizeChecksum1.Show();

            if (Editable)
                verifyUsingSizeChecksum1.btnGatherData.Show();
            else
                verifyUsingSizeChecksum1.btnGatherData.Hide();
		}
		private void ShowFileExistenceFields()
		{
            verifyMSIProductID1.Hide();
			verifyUsingVersion1.Hide();
			verifyUsingDate1.Hide();
			verifyUsingSizeChecksum1.Hide();

            verifyUsingFileExistence1.Show();
		}
		private void ShowMSIFields()
		{
            verifyUsingVersion1.Hide();
			verifyUsingDate1.Hide();
			verifyUsingSizeChecksum1.Hide();
			verifyUsingFileExistence1.Hide();

            verifyMSIProductID1.Show();
        }
		

		private int GetProperFileCheckType(VA_File file)
		{
			if(file.Version != null && file.Version.Length > 0)
			{
				if(file.Path == "MSI" || file.Path.ToLower().EndsWith("*.msp"))
                    return 5;
				if(file.Path == "NOTMSI")
                    return 6;
				if(file.Flags.Contains("p"))
					return 2;
				return 1;
			}

			// UpdateSelectedFileEntry clears the other types' fields, so a saved date check
			// reaches this test. One saved with a year of 1900 or earlier stores MinValue and
			// comes back as type 0.
			if(file.FileDate > DateTime.MinValue)
				return 3;
			
			if(file.FileSize > 0 || (file.Checksum != null && file.Checksum.Length > 0))
				return 4;

			return 0;
		}
		private void SelectProperFileCheckType(VA_File file)
		{
			cbVerifyMethod.SelectedIndex = GetProperFileCheckType(file);
		}
		
		private void btnUpdateFile_Click(object sender, System.EventArgs e)
		{
			UpdateSelectedFileEntry();
		}

		/// <summary>
		/// Writes the visible values into the selected VA_File in place. It clears all check fields
		/// and then sets only the chosen type's field, so GetProperFileCheckType infers the same
		/// type when the entry is shown again.
		/// </summary>
		private void UpdateSelectedFileEntry()
		{
			int fileCheckType = cbVerifyMethod.SelectedIndex;

			VA_File curFile = listBoxFiles.SelectedItem as VA_File;

			if(curFile == null) return;

			// Index 0, 1 or 2 becomes "c", "d" or "e"; -1 leaves CommandID as it was.
			switch(fileMustExistIndex)
			{
				case 0:
					curFile.CommandID = "c";
                    break;
                case 1:
					curFile.CommandID = "d";
					break;
                case 2:
                    curFile.CommandID = "e";
                    break;
			}
            
            // Flags are rebuilt: 'r' when recursive, plus 'p' below for product-version checks.
            // Any other flag letters are dropped.
            curFile.Flags = "";
            if (recursiveState) curFile.Flags += "r";

			curFile.Path = filePath;

			curFile.Checksum = "";
			curFile.FileSize = 0;
			curFile.Version = "";
			curFile.FileDate = DateTime.MinValue;

			switch(fileCheckType)
			{
				case 1:
					curFile.Version = verifyUsingVersion1.textBoxFileVersion.Text;
					break;
				case 2:
					curFile.Version = verifyUsingVersion1.textBoxFileVersion.Text;
					curFile.Flags += "p";
					break;
				case 3:
					try
					{
						// A year of 1900 or earlier stores DateTime.MinValue. Later dates lose
						// their time of day, so a picked 17:20 is stored as 00:00 on the same day.
						if (verifyUsingDate1.dateTimePicker.Value.Year <= 1900)
						{
							curFile.FileDate = DateTime.MinValue;
						}
						else
						{
							curFile.FileDate = new DateTime(verifyUsingDate1.dateTimePicker.Value.Year, verifyUsingDate1.dateTimePicker.Value.Month, verifyUsingDate1.dateTimePicker.Value.Day, 0, 0, 0, DateTimeKind.Unspecified);
						}
					}
					catch
					{
						curFile.FileDate = DateTime.MinValue;
					}
					break;
				case 4:
					curFile.Checksum = verifyUsingSizeChecksum1.textBoxFileChecksum.Text;
					try
					{
						// Text that Convert.ToInt32 cannot parse, such as "12a" or an empty box,
						// stores size 0.
						curFile.FileSize = Convert.ToInt32(verifyUsingSizeChecksum1.textBoxFileSize.Text);
					}
					catch
					{
						curFile.FileSize = 0;
					}
					break;
				// The MSI types overwrite the path set above with the fixed marker and keep the
				// GUID text in Version.
				case 5:
					curFile.Path = "MSI";
					curFile.Version = verifyMSIProductID1.textBoxGuid.Text;
					break;
				case 6:
					curFile.Path = "NOTMSI";
					curFile.Version = verifyMSIProductID1.textBoxGuid.Text;
					break;
				default:
					break;
			}
			// Assigning the same object back to its slot makes the list box show the entry's
			// updated text.
			listBoxFiles.Items[listBoxFiles.SelectedIndex] = curFile;
		}


		/// <summary>
		/// Enables Update only when the current type has enough data: a path for 0; a path and a
		/// year of 1900 or later for 3; a path and version for 1 and 2; a GUID for 5 and 6. For 4
		/// it needs a path with a checksum, or a size that parses as Int32 even with no path, so
		/// "4096" enables and "4k" does not. File-based types also record their values for the next
		/// type switch.
		/// </summary>
		private void EnableFileUpdateButton(object sender, System.EventArgs e)
		{
            if (!notifyOnUpdates) return;
			bool enable = false;

			switch(cbVerifyMethod.SelectedIndex)
			{
				case 0:
                    _lastChangedFilePath = filePath;
                    _lastRecursiveState = recursiveState;
                    _lastFileMustExistIndex = fileMustExistIndex;
					if (_lastChangedFilePath.Length > 0)
						enable = true;
					break;
				case 1:
					_lastChangedFilePath = filePath;
					_lastRecursiveState = recursiveState;
					_lastFileMustExistIndex = fileMustExistIndex;
					if (_lastChangedFilePath.Length > 0 && verifyUsingVersion1.textBoxFileVersion.Text.Length > 0)
						enable = true;
					break;
				case 2:
					_lastChangedFilePath = filePath;
					_lastRecursiveState = recursiveState;
					_lastFileMustExistIndex = fileMustExistIndex;
					if (_lastChangedFilePath.Length > 0 && verifyUsingVersion1.textBoxFileVersion.Text.Length > 0)
						enable = true;
					break;
				case 3:
					_lastChangedFilePath = filePath;
					_lastRecursiveState = recursiveState;
					_lastFileMustExistIndex = fileMustExistIndex;
					if (_lastChangedFilePath.Length > 0)
					{
						if(verifyUsingDate1.dateTimePicker.Value.Year >= 1900)
							enable = true;
					}
					break;
				case 4:
					_lastChangedFilePath = filePath;
					_lastRecursiveState = recursiveState;
					_lastFileMustExistIndex = fileMustExistIndex;
					if(_lastChangedFilePath.Length > 0 && verifyUsingSizeChecksum1.textBoxFileChecksum.Text.Length > 0)
						enable = true;
					else if (verifyUsingSizeChecksum1.textBoxFileSize.Text.Length > 0)
					{
						try
						{
							Convert.ToInt32(verifyUsingSizeChecksum1.textBoxFileSize.Text);
							enable = true;
						}
						catch
						{
							enable = false;
						}
					}
					break;
				case 5:
					if (verifyMSIProductID1.textBoxGuid.Text.Length > 0)
						enable = true;
					break;
				case 6:
					if (verifyMSIProductID1.textBoxGuid.Text.Length > 0)
						enable = true;
					break;
			}
			btnUpdateFile.Enabled = enable;
		}

		/// <summary>
		/// Rebuilds the patch's file list from the list box, first applying pending edits when
		/// asked. It does nothing when not editable. In uninstall mode, a patch that cannot be
		/// repaired ends with an empty list.
		/// </summary>
		public override void UpdateData(bool includePendingChanges)
        {
            if (!Editable)
                return;
            if(includePendingChanges && ChangesPending())
            {
                btnUpdateFile_Click(null, null);
            }
			_fileList.Clear();
			if (Type != ControlType.PatchUninstall || _patchXML.CanRepair)
			{
				foreach(VA_File entry in listBoxFiles.Items)
				{
					VA_FileXML tempFile = new VA_FileXML(entry);
					_fileList.Add(tempFile);
				}
			}
        }

		/// <summary>
		/// An enabled Update button is the only record of unsaved edits; buttonAddFile_Click and
		/// UpdateData rely on it.
		/// </summary>
		public override bool ChangesPending()
		{
            bool unsavedFileData = btnUpdateFile.Enabled && Editable;
			return unsavedFileData;
		}
		
		/// <summary>
		/// Turns a stored path into a real one to suggest in the Gather Data dialog. "OSVERSION" is
		/// returned as is, and registry macros are expanded. A path with a backslash has its
		/// environment variables expanded; a bare name is looked up under App Paths in HKLM.
		/// </summary>
		private string GetPathForFile(string inFilename)
		{
			string filename = inFilename;
			if (filename == "OSVERSION")
				return filename;
				
			ReplaceRegVariables(ref filename);
			// if the file has a path, start the path populate with it, 
			// if not, check for it in the registry.
			if (filename.IndexOf("\\") >= 0)
			{
				// "%windir%\system\" is mapped to the system32 folder first; with windir
				// C:\Windows, "%windir%\system\a.dll" becomes "C:\Windows\system32\a.dll".
				filename = filename.Replace(@"%windir%\system\", @"%windir%\system32\");
				filename = Environment.ExpandEnvironmentVariables(filename);
				return filename;
			}

			// A missing key, or an empty default value, leaves the bare file name.
			Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + filename, false);
			if (key == null)
				return filename;
			object defaultKeyValue = key.GetValue(null);
			if (defaultKeyValue == null || defaultKeyValue.ToString() == "")
				return filename;
			filename = defaultKeyValue.ToString().Trim(new char[] { '"' });
			filename = Environment.ExpandEnvironmentVariables(filename);
			int lessLength = filename.Length;
			if (filename.Length < lessLength || (filename.Substring(lessLength).ToLower().CompareTo(filename.ToLower()) == 0))
				filename = Path.Combine(filename, filename);			
			return filename;
		}
		
		/// <summary>
		/// Falls back to the year-1900 no-date value when the last write time cannot be set.
		/// </summary>
		private void PopulateDate(string realFilePath)
		{
			FileInfo fi = new FileInfo(realFilePath);
			try
			{
				verifyUsingDate1.dateTimePicker.Value = fi.LastWriteTime;
			}
			catch
			{
				verifyUsingDate1.dateTimePicker.Value = new DateTime(1900, 1, 1, 12, 0, 0);
			}
		}

		/// <summary>
		/// Shows the size from FileInfo.Length and the CRC32 of the whole file as a decimal number;
		/// a read failure empties the checksum box.
		/// </summary>
		private void PopulateSizeAndChecksum(string realFilePath)
		{
			FileInfo fi = new FileInfo(realFilePath);
			verifyUsingSizeChecksum1.textBoxFileSize.Text = fi.Length.ToString();
			CRC32 crc = new CRC32();
			try
			{
				using (FileStream stream = new FileStream(realFilePath, FileMode.Open, FileAccess.Read))
				{
					byte[] resultBytes = crc.ComputeHash(stream);
					// Result bytes are read low byte first: 0x78, 0x56, 0x34, 0x12 give
					// 0x12345678, shown as 305419896.
					UInt32 checksum = (UInt32)((resultBytes[0]) + (resultBytes[1] << 8) + (resultBytes[2] << 16) + (resultBytes[3] << 24));
					verifyUsingSizeChecksum1.textBoxFileChecksum.Text = checksum.ToString();
				}
			}
			catch 
			{
				verifyUsingSizeChecksum1.textBoxFileChecksum.Text = "";
			}
		}


        /// <summary>
        /// Sizes a buffer, fills it, then asks VerQueryValue for the root block, which is the fixed
        /// VS_FIXEDFILEINFO structure. Returns false, with all four parts 0, if any step fails or
        /// throws.
        /// </summary>
        public static unsafe bool GetFileVersion(string path, out UInt32[] verArray, bool wantProductVersion)
        {
            verArray = new UInt32[4] { 0, 0, 0, 0 };
            //Get size, allocate, and read the file version resources
            try
            {
                int handle;
                int fileSize = GetFileVersionInfoSize(path, out handle);
                if (fileSize == 0)
                    return false;
                byte[] verInfo = new byte[fileSize];
                if (!GetFileVersionInfo(path, handle, fileSize, verInfo))
                    return false;
                UInt32 len;
                UInt32* pBufVal;
                if (!VerQueryValue(verInfo, @"\", out pBufVal, out len))
                    return false;
                int offset = 2;     // 2 is file version resource, 4 is product version resource
                if (wantProductVersion)
                    offset = 4;

                // Each DWORD holds two parts, high word first: 0x00010002 and then 0x00030004 give
                // 1, 2, 3 and 4.
                verArray[0] = (*(pBufVal + offset)) >> 16;
                verArray[1] = (*(pBufVal + offset)) & 0x0000ffff;
                verArray[2] = (*(pBufVal + offset + 1)) >> 16;
                verArray[3] = (*(pBufVal + offset + 1)) & 0x0000ffff;

                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Returns "" when the version cannot be read, which leaves the version box empty, so
        /// Update stays disabled.
        /// </summary>
        public static string GetVersionAsString(string path, bool wantProductVersion)
        {
            UInt32[] verInfoArray;
            if (!GetFileVersion(path, out verInfoArray, wantProductVersion))
                return "";
            
            return string.Format("{0}.{1}.{2}.{3}", verInfoArray[0], verInfoArray[1], verInfoArray[2], verInfoArray[3]);
        }

		private void PopulateFileVersion(string realFilePath)
		{
            verifyUsingVersion1.textBoxFileVersion.Text = GetVersionAsString(realFilePath, false);
		}

		private void PopulateProductVersion(string realFilePath)
		{
            verifyUsingVersion1.textBoxFileVersion.Text = GetVersionAsString(realFilePath, true);
		}

		/// <summary>
		/// Same choice as the filePath getter, but gives "" for the MSI types instead of the
		/// markers.
		/// </summary>
		private string GetFilePathFromSubControl()
		{
			switch (cbVerifyMethod.SelectedIndex)
			{
				case 0: return verifyUsingFileExistence1.textBoxFilePath.Text;
				case 1: return verifyUsingVersion1.textBoxFilePath.Text;
				case 2: return verifyUsingVersion1.textBoxFilePath.Text;
				case 3: return verifyUsingDate1.textBoxFilePath.Text;
				case 4: return verifyUsingSizeChecksum1.textBoxFilePath.Text;
				default: return "";
			}
		}

		private void btnGatherData_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fileDlg = new OpenFileDialog();
			fileDlg.Multiselect = false;
			fileDlg.Filter = PatchResources.GetString("OpenDialog.AllFilesFltr");
			// The dialog starts from the resolved path; Path methods throw on bad path characters,
			// so the try blocks just skip the preset.
			string fileName = GetPathForFile(GetFilePathFromSubControl());
			fileDlg.Title = String.Format(PatchResources.GetString("Message.SelectFileFromWhichToGatherData"), fileName);
			try
			{
				fileDlg.FileName = Path.GetFileName(fileName);
			}
			catch {}
			try
			{
				fileDlg.InitialDirectory = Path.GetDirectoryName(fileName);
			}
			catch {}
			DialogResult dl = fileDlg.ShowDialog();
			if(dl != DialogResult.OK)
				return;
			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// The fields filled here raise change events, so EnableFileUpdateButton re-checks
			// Update.
			fileName = fileDlg.FileNames[0];
			switch (cbVerifyMethod.SelectedIndex)
			{
				case 1:		PopulateFileVersion(fileName);		break;
				case 2:		PopulateProductVersion(fileName);	break;
				case 3:		PopulateDate(fileName);				break;
				case 4:		PopulateSizeAndChecksum(fileName);	break;
			}
			Cursor.Current = oldCursor;
		}

		private void menuItemFileContextMenu_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// Inserts the item text into the current path at the caret of the current path box.
			filePath = filePath.Insert(filePathControl.SelectionStart, item.Text);
		}


		/// <summary>
		/// Expands every %regpath(...)% first, then every %regval(...)%. regval inserts the
		/// registry value. regpath keeps the value up to and including its last backslash, so
		/// "C:\Apps\Tool\tool.exe" becomes "C:\Apps\Tool\". A value that cannot be read becomes "".
		/// </summary>
		private void ReplaceRegVariables(ref string sValue)
		{
			int s, e = 0;
			string param;
			while (SplitApartFunction(sValue, "%regpath(", ")%", out s, out e, out param))
			{
				// we have a %regpath(hklm\Software\Microsoft\Windows\CurrentVersion\App Paths\iexplore.exe\pass)%
				string sFullPath = ReadRegValue(param);
				int pass = sFullPath.LastIndexOf(@"\");
				if (pass > 0)
					sFullPath = sFullPath.Substring(0, pass+1);
				sValue = sValue.Substring(0, s) + sFullPath + sValue.Substring(e);
			}
			while (SplitApartFunction(sValue, "%regval(", ")%", out s, out e, out param))
			{
				// we have a %regval(hklm\Software\Microsoft\Windows\CurrentVersion\App Paths\iexplore.exe\pass)%
				string sFullPath = ReadRegValue(param);
				sValue = sValue.Substring(0, s) + sFullPath + sValue.Substring(e);
			}

		}

		/// <summary>
		/// Splits "hive\subkey\value" at the first and last backslash and reads the named value.
		/// Only hive hklm (any case) is read; other hives, missing keys or values, or fewer than
		/// two backslashes give "". Example: "hklm\Software\X\Dir" reads "Dir" from "Software\X".
		/// </summary>
		private string ReadRegValue(string sPath)
		{
			string rKey;
			string retVal = "";
			string hive;

			int pos = sPath.LastIndexOf(@"\");
			if (pos < 0)
				return retVal;
			rKey = sPath.Substring(pos + 1);
			sPath = sPath.Substring(0, pos);

			pos = sPath.IndexOf(@"\");
			if (pos < 0)
				return retVal;
			hive = sPath.Substring(0, pos);
			sPath = sPath.Substring(pos + 1);

			Microsoft.Win32.RegistryKey key = null;
			if (hive.ToLower().CompareTo("hklm") == 0)
			{// read the key
				key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sPath, false);
				if (key == null)
					return retVal;
				object defaultKeyValue = key.GetValue(rKey);
				if (defaultKeyValue == null)
					return retVal;
				retVal = defaultKeyValue.ToString().Trim(new char[] { '"' });
			}
			return retVal;
		}
		/// <summary>
		/// Finds the first start marker and the next end marker after it. In "a%regval(X)%b" the
		/// start is 1, the end (just past ")%") is 12 and the parameter is "X"; returns false if
		/// either marker is missing.
		/// </summary>
		private bool SplitApartFunction(string sValue, string csFuncStart, string csFuncEnd, out int funcStartLoc, out int funcEndLoc, out string param)
		{
			funcStartLoc = sValue.IndexOf(csFuncStart);
			funcEndLoc = 0;
			param = "";
			if (funcStartLoc < 0 || sValue.Length == 0)
				return false;
			int paramStart = funcStartLoc + csFuncStart.Length;
			int paramEnd = sValue.IndexOf(csFuncEnd, paramStart);
			if (paramEnd < 0)
				return false;

			funcEndLoc = paramEnd + csFuncEnd.Length;
			param = sValue.Substring(paramStart, paramEnd - paramStart);
			return true;
		}
		
		/// <summary>
		/// Each time an uninstall-mode control becomes visible, Enabled is reset from the loaded
		/// patch's CanRepair.
		/// </summary>
		private void DetectByFilesControl_VisibleChanged(object sender, System.EventArgs e)
		{
			if(Type == PatchPropertyControl.ControlType.PatchUninstall && Visible && _patchXML != null)
				this.Enabled = _patchXML.CanRepair;
		}
	}
}
