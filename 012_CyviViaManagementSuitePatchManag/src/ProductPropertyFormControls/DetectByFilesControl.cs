/*
 * Edits the list of files that identify an installed product, each entry carrying a path, a
 * minimum version and an optional maximum version. LoadData fills the list box from the product's
 * DetectedByFiles list. Selecting an entry copies its fields into three text boxes, and edits
 * there reach the entry only when the update button applies them. The update button's enabled
 * state doubles as the pending-changes flag used by ChangesPending, the add prompt and UpdateData.
 * UpdateData rebuilds the product's list from the list box, and GetPathForFile with its helpers
 * can expand registry and environment macros in a path.
 */
#region Imports
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.IO;

using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
	[DesignerCategory("UserControl")]
	public class DetectByFilesControl : ProductPropertyControl
	{
		private System.Windows.Forms.Button buttonRemoveFile;
		private System.Windows.Forms.Button buttonAddFile;
		private System.Windows.Forms.ListBox listBoxFiles;
		private System.Windows.Forms.Label labelFiles;
		private System.Windows.Forms.Button buttonUpdateFile;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.Label labelHeader;
		private System.Windows.Forms.Label labelPath;
		private System.Windows.Forms.Label labelMinVersion;
		private System.Windows.Forms.Label labelMaxVersion;
		private TextBox textBoxMinVersion;
		private TextBox textBoxMaxVersion;
		private TextBox textBoxFilePath;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Holds what DetectedByFiles returned in LoadData; UpdateData empties and refills it, or
		/// creates it and attaches it to the product when it was null and there are entries to
		/// save.
		/// </summary>
		ArrayList _fileList;		// list the PatchProductFileXML objects for the detection section

		/// <summary>
		/// All three field properties trim their text box, so comparisons and saves never see
		/// leading or trailing spaces.
		/// </summary>
		private string FilePath
		{
			get
			{
				return textBoxFilePath.Text.Trim();
			}
		}

		private string MinVersion
		{
			get
			{
				return textBoxMinVersion.Text.Trim();
			}
		}

		private string MaxVersion
		{
			get
			{
				return textBoxMaxVersion.Text.Trim();
			}
		}

		private System.Windows.Forms.GroupBox groupBoxFile;

		public DetectByFilesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            this.helpID = HelpIDs.ProductPropertyFormDetectionByFile;

			//Assign context menu
			textBoxFilePath.ContextMenu = new ContextMenu(CommandDetailsTextBox.GetMacroMenuItems(new EventHandler(FilePathTextBoxMenuItem_Click)));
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
            this.buttonRemoveFile = new System.Windows.Forms.Button();
            this.buttonAddFile = new System.Windows.Forms.Button();
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.labelFiles = new System.Windows.Forms.Label();
            this.buttonUpdateFile = new System.Windows.Forms.Button();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.labelHeader = new System.Windows.Forms.Label();
            this.labelPath = new System.Windows.Forms.Label();
            this.labelMinVersion = new System.Windows.Forms.Label();
            this.labelMaxVersion = new System.Windows.Forms.Label();
            this.textBoxFilePath = new System.Windows.Forms.TextBox();
            this.textBoxMinVersion = new System.Windows.Forms.TextBox();
            this.textBoxMaxVersion = new System.Windows.Forms.TextBox();
            this.groupBoxFile = new System.Windows.Forms.GroupBox();
            this.SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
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
            // labelFiles
            // 
            resources.ApplyResources(this.labelFiles, "labelFiles");
            this.labelFiles.Name = "labelFiles";
            // 
            // buttonUpdateFile
            // 
            resources.ApplyResources(this.buttonUpdateFile, "buttonUpdateFile");
            this.buttonUpdateFile.Name = "buttonUpdateFile";
            this.buttonUpdateFile.Click += new System.EventHandler(this.buttonUpdateFile_Click);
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
            // labelPath
            // 
            resources.ApplyResources(this.labelPath, "labelPath");
            this.labelPath.Name = "labelPath";
            // 
            // labelMinVersion
            // 
            resources.ApplyResources(this.labelMinVersion, "labelMinVersion");
            this.labelMinVersion.Name = "labelMinVersion";
            // 
            // labelMaxVersion
            // 
            resources.ApplyResources(this.labelMaxVersion, "labelMaxVersion");
            this.labelMaxVersion.Name = "labelMaxVersion";
            // 
            // textBoxFilePath
            // 
            resources.ApplyResources(this.textBoxFilePath, "textBoxFilePath");
            this.textBoxFilePath.Name = "textBoxFilePath";
            this.textBoxFilePath.ReadOnly = true;
            this.textBoxFilePath.TextChanged += new System.EventHandler(this.EnableFileUpdateButton);
            // 
            // textBoxMinVersion
            // 
            resources.ApplyResources(this.textBoxMinVersion, "textBoxMinVersion");
            this.textBoxMinVersion.Name = "textBoxMinVersion";
            this.textBoxMinVersion.ReadOnly = true;
            this.textBoxMinVersion.TextChanged += new System.EventHandler(this.EnableFileUpdateButton);
            // 
            // textBoxMaxVersion
            // 
            resources.ApplyResources(this.textBoxMaxVersion, "textBoxMaxVersion");
            this.textBoxMaxVersion.Name = "textBoxMaxVersion";
            this.textBoxMaxVersion.ReadOnly = true;
            this.textBoxMaxVersion.TextChanged += new System.EventHandler(this.EnableFileUpdateButton);
            // 
            // groupBoxFile
            // 
            resources.ApplyResources(this.groupBoxFile, "groupBoxFile");
            this.groupBoxFile.Name = "groupBoxFile";
            this.groupBoxFile.TabStop = false;
            // 
            // DetectByFilesControl
            // 
            this.Controls.Add(this.textBoxMaxVersion);
            this.Controls.Add(this.textBoxMinVersion);
            this.Controls.Add(this.textBoxFilePath);
            this.Controls.Add(this.labelMaxVersion);
            this.Controls.Add(this.labelMinVersion);
            this.Controls.Add(this.labelPath);
            this.Controls.Add(this.labelHeader);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.buttonRemoveFile);
            this.Controls.Add(this.buttonAddFile);
            this.Controls.Add(this.listBoxFiles);
            this.Controls.Add(this.labelFiles);
            this.Controls.Add(this.buttonUpdateFile);
            this.Controls.Add(this.groupBoxFile);
            this.Name = "DetectByFilesControl";
            this.Load += new System.EventHandler(this.DetectByFilesControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        //Respond to context menu item click by inserting text at
        //the beginning of text/caret in the file path textbox
        void FilePathTextBoxMenuItem_Click(object sender, EventArgs e)
        {
            MenuItem menuClicked = (MenuItem)sender;
            TextBox textBox = textBoxFilePath;

            // Worked example: text abc with the second character selected and a menu item %X%
            // gives a%X%c, with the caret at 4, just after the inserted text.
            int pos = textBox.SelectionStart;
            if (textBox.SelectionLength == 0)
                textBox.Text = textBox.Text.Insert(pos, menuClicked.Text);
            else  //overwrite selected text with inserted text
            {
                int length = textBox.SelectionLength;
                // Each assignment to Text raises TextChanged, which re-runs
                // EnableFileUpdateButton.
                textBox.Text = textBox.Text.Remove(pos, length);
                textBox.Text = textBox.Text.Insert(pos, menuClicked.Text);
            }
            textBox.SelectionLength = 0;
            textBox.SelectionStart = pos + menuClicked.Text.Length;
        }

		private void DetectByFilesControl_Load(object sender, EventArgs e)
		{
			// Passing null is fine because neither handler reads its arguments; this sets up the
			// text boxes and the update button when the control first loads.
			listBoxFiles_SelectedIndexChanged(null, null);
			EnableFileUpdateButton(null, null);
		}

		public override void LoadData(PatchProductXML productXML)
		{
			base.LoadData(productXML);  // loads _productXML with a reference to the XML data or a new XML doc

			_fileList = _productXML.DetectedByFiles;

			// populate data
			listBoxFiles.Items.Clear();

			PopulateFileInfo();		// call the populate to zero out the boxes

			if (_fileList == null)
				return;

			// From here on the page edits the list box items, not _fileList, until UpdateData
			// copies them back.
			foreach (PatchProductFileXML filedata in _fileList)
			{
				listBoxFiles.Items.Add(filedata._f);
			}

			// select the first item to display they're not just blank
			if (listBoxFiles.Items.Count > 0)
				listBoxFiles.SetSelected(0, true);
		}

		private void listBoxFiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PopulateFileInfo();
		}

		private void PopulateFileInfo()
		{
			// Every list box item is cast to PatchProductFile, so anything added to the list must
			// be of that type.
			if (listBoxFiles.Items.Count > 0 && listBoxFiles.SelectedItem != null)
			{
				PatchProductFile data = (PatchProductFile) listBoxFiles.SelectedItem;

				textBoxFilePath.Text = data.filename;
				textBoxMinVersion.Text = data.minVersion;
				textBoxMaxVersion.Text = data.maxVersion;				
				// The boxes are unlocked only while the page is editable; SetEditable does not
				// touch them, so their lock state follows the next selection change.
				if (Editable) 
				{
					textBoxFilePath.ReadOnly = false;
					textBoxMaxVersion.ReadOnly = false;
					textBoxMinVersion.ReadOnly = false;
				}
			}
			else
			{
				textBoxFilePath.Text = "";
				textBoxMinVersion.Text = "";
				textBoxMaxVersion.Text = "";

				textBoxFilePath.ReadOnly = true;
				textBoxMaxVersion.ReadOnly = true;
				textBoxMinVersion.ReadOnly = true;
			}
	
			// Filling the boxes raises TextChanged, which can enable the update button. Disabling
			// it last means only later user edits leave it on, so a freshly shown entry never
			// counts as a pending change.
			buttonUpdateFile.Enabled = false;
		}

		private void buttonAddFile_Click(object sender, System.EventArgs e)
		{
			// With unapplied edits the user chooses: Yes applies them and rebuilds the product's
			// list, No drops them because selecting the new entry repopulates the boxes, and
			// Cancel adds nothing.
			if (ChangesPending())
			{
				DialogResult result = StyledMessageBox.Show(PatchResources.GetString("Prompt.CommitFileChanges"), 
					PatchResources.GetString("Patch.PatchManager"), 
					MessageBoxButtons.YesNoCancel, 
					MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
				
				if (result == DialogResult.Cancel)
					return;

				if (result == DialogResult.Yes)
					UpdateData(true);
			}

			PatchProductFile file = new PatchProductFile();
			file.filename = PatchResources.GetString("NewFilePathPlaceHolder");
			file.minVersion = "1.0.0.0";
			int index = listBoxFiles.Items.Add(file);
			listBoxFiles.SetSelected(index, true);

			textBoxFilePath.Focus();
		}
		
		private void buttonRemoveFile_Click(object sender, System.EventArgs e)
		{
			int index =listBoxFiles.SelectedIndex;
			if (index < 0 || listBoxFiles.Items.Count == 0)
				return;

			listBoxFiles.Items.RemoveAt(index);
			// Keeps the selection at the same position, or on the new last entry: removing index 2
			// of 3 selects index 1, and removing the only entry gives -1, which clears the
			// selection and blanks the boxes.
			if (index >= listBoxFiles.Items.Count)
				index = listBoxFiles.Items.Count - 1;
			listBoxFiles.SelectedIndex = index;
		}

		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);

			// Buttons are hidden, not only disabled; the update button's enabled state is left to
			// EnableFileUpdateButton and PopulateFileInfo.
			if (editable)
			{
				this.buttonAddFile.Show();
				this.buttonRemoveFile.Show();
				this.buttonUpdateFile.Show();
			}
			else
			{
				this.buttonAddFile.Hide();
				this.buttonRemoveFile.Hide();
				this.buttonUpdateFile.Hide();
			}
			this.buttonAddFile.Enabled = editable;
			this.buttonRemoveFile.Enabled = editable;
		}

		private void buttonUpdateFile_Click(object sender, System.EventArgs e)
		{
			UpdateSelectedFileEntry();
		}

		private void UpdateSelectedFileEntry()
		{
			PatchProductFile data  = listBoxFiles.SelectedItem as PatchProductFile;
			if (data == null)
				return;

			//if they're the same no need to update
			if ((data.filename == this.FilePath) && (data.minVersion == this.MinVersion) && (data.maxVersion == this.MaxVersion))
				return;

			// The entry object is changed in place, so the list box keeps the same instance.
			data.filename = FilePath;
			data.minVersion = MinVersion;
			data.maxVersion = MaxVersion;
			
			//The objects are treated as pointers, so this shouldn't really be necessary, 
			//but we do it here for more readable code.
			this.listBoxFiles.Items[listBoxFiles.SelectedIndex] = data;
		}
	    
        private void EnableFileUpdateButton(object sender, System.EventArgs e)
		{                                    
			bool enable = false;
			// Only the path and the minimum version are required; the maximum version may stay
			// empty.
			if (FilePath.Length > 0 && MinVersion.Length > 0) 
			{
				enable = true;
			}
			buttonUpdateFile.Enabled = enable;
		}

		public override void UpdateData(bool includePendingChanges)
		{
			// A read-only page never writes back, so its list box contents cannot change the
			// product.
			if (!Editable)
				return;

			// A pending edit in the boxes is applied to the selected entry first, so it is
			// included in the rebuilt list.
			if (includePendingChanges && ChangesPending())
				buttonUpdateFile_Click(null, null);

			// When there is no existing list, an empty list box leaves DetectedByFiles untouched
			// instead of creating an empty list.
			if (_fileList == null)
			{
				if (listBoxFiles.Items.Count == 0)
					return;
				_fileList = new ArrayList();
				_productXML.DetectedByFiles = _fileList;
			}

			//Clear the upper  file list before rebuilding
			_fileList.Clear();

			// Rebuilt in place, in display order, wrapping each entry in a new
			// PatchProductFileXML.
			foreach (PatchProductFile patchFile in listBoxFiles.Items)
			{
				PatchProductFileXML patchFileXML = new PatchProductFileXML(patchFile);
				_fileList.Add(patchFileXML);
			}
		}

		public override bool ChangesPending()
		{
			// The update button is only enabled after a user edit with a path and minimum version,
			// so it serves as the dirty flag for the selected entry's text boxes.
			return (buttonUpdateFile.Enabled && Editable);
		}

		//convert a filename into a full filepath
		private string GetPathForFile(string inFilename)
		{
			// Turns a detection file name into a path: the literal OSVERSION passes through,
			// registry macros are expanded first, a name containing a backslash only gets
			// environment variables expanded, and a bare name is looked up under App Paths in
			// HKLM.
			string filepath = inFilename;

			// if it's OSVERSION leave it and go
			if (filepath == "OSVERSION")
				return filepath;

			// check for registry entries before going any further,  the function will not do
			// anything if there are no registry references
			ReplaceRegVariables(ref filepath);

			// do no progessing if there are path chars in it
			if (filepath.IndexOf(@"\")>=0)		// see if we have a path in this filename
			{
				// Example: %windir%\system\foo.dll becomes %windir%\system32\foo.dll before
				// expansion; the match is case-sensitive.
				string pathSys = @"%windir%\system\";
				string pathReplace = @"%windir%\system32\";

				filepath = filepath.Replace(pathSys, pathReplace);
				filepath = System.Environment.ExpandEnvironmentVariables(filepath);
				return filepath;		// if there are path chars return it and go
			}

			// find this asubkey and get the associated keys
			Microsoft.Win32.RegistryKey appPath = null;
			appPath = Microsoft.Win32.Registry.LocalMachine;
			
			// The bare file name is appended to the App Paths key path, and the key is opened
			// read-only.
			appPath = appPath.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\App Paths\" + filepath, false);

			if (appPath == null)	// return the bare file it will have to be in the req. path for this to work
				return filepath;
			
			// get the path from the registry
			object pathStr = appPath.GetValue(null);

			// GetValue(null) reads the key's default value; an empty value falls back to the bare
			// name just as a missing key does.
			if (pathStr == null || pathStr.ToString() == "")
				return filepath;

			// TRim the quotes
			filepath = pathStr.ToString().Trim( '\"');
            
			// Environment variables are expanded after the surrounding quotes are trimmed.
			filepath = System.Environment.ExpandEnvironmentVariables(filepath);

			int pathLen = filepath.Length;

			if ((pathLen < filepath.Length) || 
                (filepath.Substring(pathLen).ToLower().CompareTo(filepath.ToLower()) == 0))
				filepath = System.IO.Path.Combine(filepath, filepath);

			return filepath;
		}

		private void menuItemFileContextMenu_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem) sender;

			// Inserts at the caret without replacing any selected text, unlike
			// FilePathTextBoxMenuItem_Click.
			this.textBoxFilePath.Text = textBoxFilePath.Text.Insert(textBoxFilePath.SelectionStart, item.Text);
		}

		//Look for patch based registry calls
		private void ReplaceRegVariables(ref string sValue)
		{
			int startLoc;
			int endLoc;
			string funcParam;

			// %regpath(...)% is expanded first and keeps only the folder part of the value read,
			// so C:\App\app.exe becomes C:\App\; after that, %regval(...)% is replaced by the full
			// value. Each loop runs until no complete token is left.
			while (SplitApartFunction(sValue, "%regpath(", ")%", out startLoc, out endLoc, out funcParam) == true)
			{
				string regVal = ReadRegValue(funcParam);

				// if it's a file we want to strip off the filename, in case that's part of what it was sent for
				int lastSlash = regVal.LastIndexOf (@"\");
				// Because the test is lastSlash > 0, a value whose only backslash is its first
				// character is kept whole.
				if (lastSlash > 0)
					regVal = regVal.Substring(0, lastSlash + 1);

				// endLoc points just past the closing )%, so the whole token is replaced.
				sValue = sValue.Substring(0, startLoc) + regVal + sValue.Substring(endLoc);
			}
			while (SplitApartFunction(sValue, "%regval(", ")%", out startLoc, out endLoc, out funcParam) == true)
			{
				string regVal = ReadRegValue(funcParam);

				sValue = sValue.Substring(0, startLoc) + regVal + sValue.Substring(endLoc);
			}
		}

		//Used in ReplaceRegVariables to parse out a single function call
		//See ReplaceRegVariables
		private bool SplitApartFunction(string sValue, string csFuncStart, string csFuncEnd, 
			out int funcStartLoc, out int funcEndLoc, out string param)
		{
			// Finds the first opening marker and the first closing marker after it. For
			// %regval(HKLM\X\Y)%\a.dll it returns start 0, param HKLM\X\Y, and end 18, the index
			// just past )%.
			funcStartLoc = sValue.IndexOf(csFuncStart);
			funcEndLoc = 0;
			param = "";

			if (funcStartLoc < 0 || sValue.Length == 0)
				return false;

			// move the funcstart past the func call and find the end
			int funcParamLoc = funcStartLoc + csFuncStart.Length;
			int funcEndStart = sValue.IndexOf(csFuncEnd, funcParamLoc);
			
			// Without a closing marker the token stays as it is, and the caller's loop stops.
			if (funcEndStart < 0)
				return false;

			funcEndLoc = funcEndStart + csFuncEnd.Length; // include the closing delimiter
			param = sValue.Substring(funcParamLoc, funcEndStart - funcParamLoc);

			return true;
		}

		//Used in ReplaceRegVariables to read a value in the registry
		//See ReplaceRegVariables
		private string ReadRegValue(string sPath)
		{
			string value = "";

			//Now break this apart in to key, subkey, and return value
			int lastSlash = sPath.LastIndexOf(@"\");
			// The path is split at its last backslash into the value name and at its first into
			// hive and subkey: HKLM\Software\Foo\InstallDir gives hive HKLM, subkey Software\Foo
			// and value InstallDir.
			if (lastSlash < 0)
				return value;

			string endValue = sPath.Substring(lastSlash + 1);
			sPath = sPath.Substring(0, lastSlash);

			int firstSlash = sPath.IndexOf(@"\");
			if (firstSlash < 0)
				return value;

			string key = sPath.Substring(0, firstSlash);
			sPath = sPath.Substring(firstSlash + 1);

			Microsoft.Win32.RegistryKey regKey = null;

			// Only HKLM is read, compared case-insensitively; any other hive, a missing key or a
			// missing value gives an empty string.
			if (key.ToLower().CompareTo("hklm") == 0)
			{
				regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(sPath, false);				
				if (regKey == null)
					return value;

				object regVal = regKey.GetValue(endValue);
				if (regVal == null)
					return value;

				// Surrounding double quotes are trimmed from the value before it is returned.
				value = regVal.ToString().Trim('"');
			}

			return value;
		}
	}
}
