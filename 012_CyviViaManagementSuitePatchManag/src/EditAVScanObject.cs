/*
 * Edits one antivirus scan exclusion, which is a file path, a folder path or an extension pattern,
 * in a modal dialog and normalizes it before returning. The constructor stores the starting path
 * and the caller's exclusion dictionary. On load, the Type getter picks the radio button, and the
 * radio handler fills the example label. On OK, the text is reshaped by the chosen type, checked
 * and matched against the dictionary; then either Path is overwritten or DialogResult is reset to
 * None so the form stays open. The Error class holds separate helpers that join messages and show
 * them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class EditAVScanObject : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		private System.Windows.Forms.TextBox textBoxObject;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Path as given to the constructor after its leading "." fix; IsEditing reads only this
		/// value, not the current text.
		/// </summary>
		private string _originalPath;
		private int _totalScanFolderLen;
		private System.Windows.Forms.GroupBox groupBoxType;
		private System.Windows.Forms.Button buttonBrowse;
		private System.Windows.Forms.RadioButton radioButtonFile;
		private System.Windows.Forms.RadioButton radioButtonFolder;
		private System.Windows.Forms.ContextMenu macroContextMenu;
		private System.Windows.Forms.Label labelObject;
		private System.Windows.Forms.Button buttonWildcard;
		private System.Windows.Forms.RadioButton radioButtonExtension;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDlg;
		/// <summary>
		/// Lazily filled cache behind _environmentVars; null until the first read.
		/// </summary>
		private string [] _macroVars;

		public string Path
		{
			get {return textBoxObject.Text;}
			set	{textBoxObject.Text = value;}
		}
		
		public int TotalScanFolderLen
		{
			get {return _totalScanFolderLen;}
			set {_totalScanFolderLen = value;}
		}

		public bool IsEditing 
		{
			get {return (_originalPath.Length == 0);}
		}

		/// <summary>
		/// Derived from the current text on each read, not from the radio buttons.
		/// </summary>
		public AVExcludeItemType Type
		{
			get 
			{
				CyviVia.ManagementSuite.Database.RollingLog.Log("Checking for type... path: {0}", Path);
				
				// Empty text counts as a folder, which matches the designer's default checked
				// radio button.
				if(Path.Length == 0)
				{	
					return AVExcludeItemType.Folder;
				}
				else
				if(Path.EndsWith("\\"))
				{
					return AVExcludeItemType.Folder;
				}
				else
				if(Path.StartsWith("*."))
				{
					return AVExcludeItemType.Extension;
				}
				else
				{
					// Extension also applies when the last segment starts with "*.", e.g.
					// "C:\dir\*.txt" gives pos 6 and segment "*.txt"; with no backslash pos is -1
					// and the whole text is tested.
					int pos = Path.LastIndexOf('\\');
					if(Path.Substring(pos+1).StartsWith("*."))
					{
						return AVExcludeItemType.Extension;
					}
				}
				return AVExcludeItemType.File;
			}
		}

		/// <summary>
		/// Replaced by the constructor argument, so the dialog reads the caller's own dictionary
		/// instance.
		/// </summary>
		Dictionary<string, string> _excludedItems = new Dictionary<string, string>();
		PredefinedFolder pdFolder = new PredefinedFolder();
		
		/// <summary>.
		/// Choose AV exclude items.
		/// </summary>
		public EditAVScanObject(string title, string path, Dictionary<string, string> excludedItems)
		{
			InitializeComponent();
			FixedSized = true;

			this.Text = title;
			textBoxObject.ContextMenu = new ContextMenu(GetFileSystemMacroMenuItems());

			// A bare extension is turned into a pattern, e.g. ".txt" becomes "*.txt", so Type
			// later classifies it as Extension.
			if(path.StartsWith("."))
			{
				path = "*" + path;
				CyviVia.ManagementSuite.Database.RollingLog.Log("AVScanObject extension starting with . -> converting to {0}", path);
			}
			_originalPath = path;
			Path = path;
			
			// Only read by ItemAlreadyExists; the dialog never adds to it.
			_excludedItems = excludedItems;
		}

		private void SelectPathType()
		{
			if(Type == AVExcludeItemType.File)
			{
				radioButtonFile.Checked = true;
				// Called directly because setting Checked on the already-checked folder button
				// raises no CheckedChanged, and the label would stay empty.
				radioButton_CheckedChanged(null, null);
			}
			else
			if(AVExcludeItemType.Folder == Type)
			{
				radioButtonFolder.Checked = true;
				radioButton_CheckedChanged(null, null);
			}
			else
			{
				radioButtonExtension.Checked = true;
				radioButton_CheckedChanged(null, null);
			}
		}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditAVScanObject));
			this.textBoxObject = new System.Windows.Forms.TextBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOk = new System.Windows.Forms.Button();
			this.groupBoxType = new System.Windows.Forms.GroupBox();
			this.radioButtonExtension = new System.Windows.Forms.RadioButton();
			this.radioButtonFolder = new System.Windows.Forms.RadioButton();
			this.radioButtonFile = new System.Windows.Forms.RadioButton();
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.macroContextMenu = new System.Windows.Forms.ContextMenu();
			this.folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
			this.labelObject = new System.Windows.Forms.Label();
			this.buttonWildcard = new System.Windows.Forms.Button();
			this.labelDescription = new System.Windows.Forms.Label();
			this.groupBoxType.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxObject
			// 
			resources.ApplyResources(this.textBoxObject, "textBoxObject");
			this.textBoxObject.Name = "textBoxObject";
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
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// groupBoxType
			// 
			this.groupBoxType.Controls.Add(this.radioButtonExtension);
			this.groupBoxType.Controls.Add(this.radioButtonFolder);
			this.groupBoxType.Controls.Add(this.radioButtonFile);
			this.groupBoxType.FlatStyle = System.Windows.Forms.FlatStyle.System;
			resources.ApplyResources(this.groupBoxType, "groupBoxType");
			this.groupBoxType.Name = "groupBoxType";
			this.groupBoxType.TabStop = false;
			// 
			// radioButtonExtension
			// 
			resources.ApplyResources(this.radioButtonExtension, "radioButtonExtension");
			this.radioButtonExtension.Name = "radioButtonExtension";
			this.radioButtonExtension.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonFolder
			// 
			this.radioButtonFolder.Checked = true;
			resources.ApplyResources(this.radioButtonFolder, "radioButtonFolder");
			this.radioButtonFolder.Name = "radioButtonFolder";
			this.radioButtonFolder.TabStop = true;
			this.radioButtonFolder.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonFile
			// 
			resources.ApplyResources(this.radioButtonFile, "radioButtonFile");
			this.radioButtonFile.Name = "radioButtonFile";
			this.radioButtonFile.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// buttonBrowse
			// 
			resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
			// 
			// labelObject
			// 
			resources.ApplyResources(this.labelObject, "labelObject");
			this.labelObject.Name = "labelObject";
			// 
			// buttonWildcard
			// 
			resources.ApplyResources(this.buttonWildcard, "buttonWildcard");
			this.buttonWildcard.Name = "buttonWildcard";
			this.buttonWildcard.Click += new System.EventHandler(this.buttonWildcard_Click);
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// EditAVScanObject
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.labelDescription);
			this.Controls.Add(this.buttonWildcard);
			this.Controls.Add(this.labelObject);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.groupBoxType);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.textBoxObject);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditAVScanObject";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.EditAVScanObject_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditAVScanObject_HelpRequested);
			this.groupBoxType.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Copies PredefinedFolder.MacroList once and appends a backslash to each entry, so an
		/// inserted macro is already followed by a separator.
		/// </summary>
		string [] _environmentVars
		{
			get
			{
				if(_macroVars == null)
				{
					this._macroVars = new string[PredefinedFolder.MacroList.Length];
					PredefinedFolder.MacroList.CopyTo(_macroVars, 0);
					for(int i = 0; i < _macroVars.Length; i++)
					{
						_macroVars[i] = String.Format("{0}\\", _macroVars[i]);
					}
				}
				return this._macroVars;
			}
		}

		private MenuItem[] GetFileSystemMacroMenuItems()
		{
			MenuItem[] items = new MenuItem[_environmentVars.Length];
			for(int i = 0; i < _environmentVars.Length; i++)
			{
				// Each menu item's text is exactly the string inserted into the text box.
				items[i] = new MenuItem(_environmentVars[i]);
				items[i].Click += new EventHandler(textBoxObjectMenuItem_Click);
			}
			return items;
		}

		private void textBoxObjectMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItem item = (MenuItem)sender;

			TextBox textBox = this.textBoxObject;
			// Captured before Text is reassigned, because assigning Text resets the caret and
			// selection.
			int selectionStart = textBox.SelectionStart;

			if(textBox.SelectionLength == 0)
			{
				// With no selection the macro is inserted at the caret; otherwise the selection is
				// replaced.
				textBox.Text = textBox.Text.Insert(selectionStart, item.Text);
			}
			else
			{
				int selectionLength = textBox.SelectionLength;
				textBox.Text = textBox.Text.Remove(selectionStart, selectionLength);
				textBox.Text = textBox.Text.Insert(selectionStart, item.Text);
			}

			textBox.SelectionLength = 0;
			// Puts the caret just after the inserted macro so typing continues from there.
			textBox.SelectionStart = selectionStart + item.Text.Length;
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			if(this.Path.Length == 0)
			{
				DisplayError(PatchBiz.PatchResources.GetString("MessageText.AVScan.ScanFolder"));
				this.textBoxObject.Select();
				return;
			}

			string path = this.Path;
			// Trailing separators are stripped first so the folder branch adds back exactly one,
			// e.g. "C:\a\\" becomes "C:\a\".
			path = path.TrimEnd('\\');

			if(this.radioButtonFolder.Checked)
			{
				if(!path.EndsWith("\\"))
				{
					path += "\\";
				}
				if(!IsValidPathFormat(path))
				{					
					DisplayError(PatchBiz.PatchResources.GetString("EditAVScanObject.InvalidFolderFormat"));
					return;
				}
			}
			else if(this.radioButtonFile.Checked)
			{
				if(!IsValidPathFormat(path))
				{
					DisplayError(PatchBiz.PatchResources.GetString("EditAVScanObject.InvalidFilePathFormat"));
					return;
				}
			}
			else if(this.radioButtonExtension.Checked)
			{
				// A pattern ending in "*.*" is rejected before any splitting.
				if(path.EndsWith("*.*"))
				{
					DisplayError(PatchBiz.PatchResources.GetString("EditAVScanObject.StarDotStarExtensionNotAllowed"));
					return;
				}
				string folderPath = "";
				string extension = "";

				// A drive, UNC or macro prefix means the pattern is scoped to a folder; otherwise
				// it is a global extension.
				if(IsLocalPathUsed(path) || IsVariablePathUsed(path))
				{
					// "C:\dir\txt" splits into "C:\dir" and "txt", and the extension becomes
					// "*.txt".
					folderPath = System.IO.Path.GetDirectoryName(path);
					extension = ApplyExtensionFormat(System.IO.Path.GetFileName(path));
					
					CyviVia.ManagementSuite.Database.RollingLog.Log("Extension selected: folderpath: {0}, extension: {1}", folderPath, extension);
					
					if(!IsValidPathFormat(folderPath))
					{
						DisplayError(PatchBiz.PatchResources.GetString("EditAVScanObject.InvalidFolderFormat"));
						return;
					}
					if(!IsValidExtensionFormat(extension))
					{
						DisplayError(PatchBiz.PatchResources.GetString("EditAVScanObject.InvalidExtensionFormat"));
						return;
					}
				}
				else
				{
					extension = ApplyExtensionFormat(path);
					CyviVia.ManagementSuite.Database.RollingLog.Log("Global extension: {0}", extension);
					
					if(!IsValidExtensionFormat(extension))
					{
						DisplayError(PatchBiz.PatchResources.GetString("EditAVScanObject.InvalidExtensionFormat"));
						return;
					}
				}
				if(folderPath.Length > 0)
				{
					// Rejoins the folder and the normalized extension, e.g. "C:\dir" and "*.txt"
					// give "C:\dir\*.txt".
					path = System.IO.Path.Combine(folderPath, extension);
				}
				else
				{
					path = extension;
				}
				path = path.TrimEnd('\\');
			}

			// Searching from index 1 finds the closing % of a leading macro; "%TEMP%foo" gives 5,
			// and the path becomes "%TEMP%\foo". Any % after the first character is treated the
			// same way.
			int prefixEndPos = path.IndexOf("%", 1);
			if(prefixEndPos > 0)
			{
				string prefix = path.Substring(0, prefixEndPos+1);
				string suffix = path.Substring(prefixEndPos+1);
				// Trimming stops a doubled separator: "%TEMP%\" yields an empty suffix and stays
				// "%TEMP%\".
				suffix = suffix.TrimStart(new char [] {'\\'});
				path = string.Format("{0}\\{1}", prefix, suffix);
			}

			// Check if this item already exists in list
			if(ItemAlreadyExists(path))
			{
				CyviVia.ManagementSuite.StyledForm.StyledMessageBox.Show(this,
					String.Format(PatchBiz.PatchResources.GetString("Patch.Exclude.AlreadyExists"), path), 
					PatchBiz.PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK, 
					MessageBoxIcon.Exclamation, 
					MessageBoxDefaultButton.Button1);
				// Overrides the OK button's DialogResult so the form stays open for correction.
				this.DialogResult = DialogResult.None;
			    return;
			}
			// Only reached when every check passed; the caller then reads the normalized text
			// through Path.
			this.Path = path;
		}

		private void DisplayError(string error)
		{
			CyviVia.ManagementSuite.StyledForm.StyledMessageBox.Show(this, error, 
				PatchBiz.PatchResources.GetString("Patch.PatchManager"),
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error, 
				MessageBoxDefaultButton.Button1);
			// The OK button carries DialogResult.OK, so resetting it here is what keeps the dialog
			// open after an error.
			this.DialogResult = DialogResult.None;
		}

		private bool IsValidPathFormat(string path)
		{
			//for directory
			char[] invalidCharacters1 = new char[] { ':', '/', '?', '"', '<', '>', '|', '*' };
			//for file name
			char[] invalidCharacters2 = new char[] { ':', '/', '?', '"', '<', '>', '|' };
			
			// Upper-cased so the drive regex only needs A–Z; the result is used only for checks.
			path = path.ToUpper();
			int driveletterShift = 0;

			if (System.Text.RegularExpressions.Regex.IsMatch(path, @"^[A-Z]:")) // Drive letter
			{
				// Skips "X:" so its colon is not counted as an invalid directory character.
				driveletterShift = 2;
			}

			// A path must start with a drive letter, "\\" or "%"; relative paths are refused.
			if (!System.Text.RegularExpressions.Regex.IsMatch(path, @"^[A-Z]:") && (!path.StartsWith(@"\\")) && (!path.StartsWith("%")))
			{
				CyviVia.ManagementSuite.Database.RollingLog.Log("{0} is not a valid path", path);
				return false;
			}
			
			string pathWithoutFileName = "";
			string fileNameWithoutPath = "";

			try
			{
				// GetDirectoryName returns null for a root such as "C:\", so the whole path is
				// checked instead.
				pathWithoutFileName = System.IO.Path.GetDirectoryName(path) ?? path;
				fileNameWithoutPath = System.IO.Path.GetFileName(path);
			}
			catch
			{
				CyviVia.ManagementSuite.Database.RollingLog.Log("{0} contains invalid character", path);
				return false;
			}
			// '*' is forbidden in the directory part but allowed in the file-name part, so
			// wildcard file names pass.
			return ((pathWithoutFileName.IndexOfAny(invalidCharacters1, driveletterShift) == -1) &&
				(fileNameWithoutPath.IndexOfAny(invalidCharacters2) == -1));			
		}

		private bool IsValidExtensionFormat(string extension)
		{
			//Invalid Extensions
			char[] invalidCharacters1 = new char[] { '\\', ':', '/', '?', '"', '<', '>', '|' };
                      

			//Only wild chars, i.e., .* is not allowed
			if (extension.IndexOf("*",1) >= 0) 
			{
				return false;
			}
            
			//Only wild chars, i.e., *.* is not allowed
			if (extension.IndexOf(".",2) >= 0) 
			{
				return false;
			}
            
			//Since it starts with *. and and extensions is 3 char long, 
			//empty extension is not allowed
			if (extension.Length < 3) 
			{
				return false;
			}
            
			return ((extension.StartsWith("*.")) 
				&& (extension.IndexOfAny(invalidCharacters1) < 0));
		}

		/// <summary>
		/// Strips leading stars, then leading dots, before prefixing "*.", e.g. "**..txt" becomes
		/// "*.txt"; text already starting with "*." is returned unchanged.
		/// </summary>
		private string ApplyExtensionFormat(string extension)
		{
			if (!extension.StartsWith("*."))
			{
				extension = "*."+extension.TrimStart(new char[] { '*' }).TrimStart(new char[] { '.' });
			}
			return extension;
		}

		private bool IsVariablePathUsed(string path)
		{
			return path.StartsWith("%");
		}

		private bool IsLocalPathUsed(string path)
		{
			return ((System.Text.RegularExpressions.Regex.IsMatch(path.ToUpper(),@"^[A-Z]:"))
				|| (path.StartsWith(@"\\")));
		}

		/// <summary>
		/// Checks if the item already exists in list
		/// </summary>
		private bool ItemAlreadyExists(string path)
		{
			// The lookup uses the upper-cased path, so it matches keys stored in upper case unless
			// the dictionary itself ignores case.
			return _excludedItems.ContainsKey(path.ToUpper());
		}

		private void EditAVScanObject_Load(object sender, System.EventArgs e)
		{
			this.textBoxObject.Text = this.Path;
			this.textBoxObject.SelectionStart = 0;
			this.textBoxObject.SelectionLength = this.textBoxObject.Text.Length;
			this.textBoxObject.Select();
			// Must run after the text is set, because Type is derived from it.
			SelectPathType();
		}


		private void buttonBrowse_Click(object sender, System.EventArgs e)
		{
			// Routes the current text through pdFolder: FullPath seeds the dialog, and MacroPath
			// is written back after a choice.
			pdFolder.FolderPath = this.textBoxObject.Text;
			// Extension mode also browses for a folder; the user then appends the pattern.
			if(radioButtonFolder.Checked || radioButtonExtension.Checked)
			{
				folderBrowserDlg.SelectedPath = pdFolder.FullPath;
				folderBrowserDlg.ShowNewFolderButton = true;
				folderBrowserDlg.Description = PatchBiz.PatchResources.GetString("AVScanObject.SelectFolder.Description");
				DialogResult result = folderBrowserDlg.ShowDialog();
				if(result == DialogResult.OK)
				{
					pdFolder.FolderPath = folderBrowserDlg.SelectedPath;
					this.textBoxObject.Text = pdFolder.MacroPath;
					// The trailing backslash makes Type classify the chosen folder as Folder.
					if(!this.textBoxObject.Text.EndsWith("\\"))
					{
						this.textBoxObject.Text += "\\";
					}
				}
			}
			else
			{
				OpenFileDialog openFileDialog = new OpenFileDialog();
				openFileDialog.Title = PatchBiz.PatchResources.GetString("AVScanObject.SelectFile.Title");
				openFileDialog.InitialDirectory = pdFolder.FullPath;
				openFileDialog.RestoreDirectory = true;
				openFileDialog.Filter = "(*.*)|*.*";
				openFileDialog.FilterIndex = 1;
				DialogResult result = openFileDialog.ShowDialog();
				if(result == DialogResult.OK)
				{
					pdFolder.FolderPath = openFileDialog.FileName;
					this.textBoxObject.Text = pdFolder.MacroPath;
				}
			}
		}

		private void buttonWildcard_Click(object sender, System.EventArgs e)
		{
			// Opens the same macro menu as a right-click, at a fixed offset inside the text box.
			this.textBoxObject.ContextMenu.Show(this.textBoxObject, new System.Drawing.Point(20,20));
			this.textBoxObject.Select();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpApi.Help.ShowHelp((HelpIDs)8909);
		}

		private void EditAVScanObject_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp((HelpIDs)8909);
			// Marked handled so the F1 request is not passed on after the topic is shown.
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Runs for both the unchecked and the newly checked button, and also directly with null
		/// arguments; each run rebuilds the example text from the currently checked button.
		/// </summary>
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			string ProgramFilesDir = PatchBiz.PatchResources.GetString("EditAVScanObject.ProgramFilesDir");
			ProgramFilesDir = ProgramFilesDir.TrimEnd('\\');
			if(radioButtonFile.Checked)
			{
				labelDescription.Text = string.Format(@"{0}\MyPrograms\Program.exe", ProgramFilesDir);
				labelDescription.Text += string.Format("\n%TEMP%\\Temp.tmp");
			}
			else if(radioButtonFolder.Checked)
			{
				labelDescription.Text = string.Format(@"{0}\MyPrograms\", ProgramFilesDir);
				labelDescription.Text += string.Format("\n%TEMP%\\");
				labelDescription.Text += string.Format("\n%SYSTEMDRIVE%\\DataFolder\\");
			}
			else if(radioButtonExtension.Checked)
			{
				labelDescription.Text = PatchBiz.PatchResources.GetString("EditAVScanObject.ExtDescription.Global");
				labelDescription.Text +=  string.Format("\n{0}\\MyPrograms\\*.ext", ProgramFilesDir);
				labelDescription.Text += "\n%WINDIR%\\System32\\*.ext";
			}
			this.textBoxObject.Select();
		}
	}

	public class Error
	{
		/// <summary>
		/// The caption is the window's own text when a window is given, otherwise the resource
		/// caption.
		/// </summary>
		public static void Show(Control window, string msg)
		{
			string s = PatchBiz.PatchResources.GetString("Patch.PatchManager");
			if(window != null)
				s = window.Text;
			CyviVia.ManagementSuite.StyledForm.StyledMessageBox.Show(
				window,
				msg, 
				s,
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error, 
				MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Skips null and empty entries and joins the rest with CRLF, e.g. {"a", null, "", "b"}
		/// gives "a\r\nb".
		/// </summary>
		public static string JoinErrorMessages(string[] msgs)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (string msg in msgs)
			{
				if (msg != null && msg != "")
				{
					if (sb.Length > 0)
						sb.AppendFormat("\r\n{0}", msg);
					else
						sb.Append(msg);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns true only when at least one non-empty message was shown.
		/// </summary>
		public static bool ShowIfNeeded(Control window, string[] msgs)
		{
			string s = Error.JoinErrorMessages(msgs);
			if (s.Length == 0)
				return false;
			Error.Show(window, s);
			return true;
		}
	}
}
