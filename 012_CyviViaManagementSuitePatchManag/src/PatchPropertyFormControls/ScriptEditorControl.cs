/*
 * A user control that edits one script and an optional description, and helps the user build it by
 * inserting sample scripts and helper-method templates at the caret. The Methods menu is filled
 * once, on Load, from the static methods table, filtered by ScriptType. The sample-script menu
 * items also choose their text by ScriptType, so ScriptType should be set before the control
 * loads. The static UpdateFilename and FillMethodDropdown take the editor or menu as a parameter,
 * so other code can use them with its own controls. UpdateFilename is registered with the embedded
 * TextEditor, which keeps its suggested filename in step with an "EXTERNAL APPLICATION" header in
 * the content.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Controls;
using CyviVia.ManagementSuite.WinConsole.Utility;
using PatchAutomation;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Control for editing a script and its description.
	/// </summary>
	public class ScriptEditorControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel panelDescription;
		private System.Windows.Forms.Panel panelScript;
		private System.Windows.Forms.TextBox textBoxScriptDescription;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label labelScriptContent;
		private System.Windows.Forms.Button buttonMethod;
		private System.Windows.Forms.Button buttonScript;
		private CyviVia.ManagementSuite.WinConsole.Controls.TextEditor textEditor;
		private System.Windows.Forms.ContextMenuStrip contextMenuMethod;
		private System.Windows.Forms.ContextMenuStrip contextMenuScript;
		private System.Windows.Forms.ToolStripMenuItem insertVbscriptToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuInsertPowershell;
		private System.Windows.Forms.ToolStripMenuItem insertBatchFileToolStripMenuItem;

		private int panelScriptOriginalYPosition;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ScriptEditorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Captured once, after the designer has laid out the panels, so ShowDescription can
			// put the script panel back at its designed height after hiding the description.
			panelScriptOriginalYPosition = panelScript.Location.Y;

			// Default suggested name until UpdateFilename finds a filename line in an
			// external-application header.
			textEditor.Filename = "customScript.vbs";
			// Hands UpdateFilename to the editor as its about-to-edit callback, so the suggested
			// name is rebuilt from whatever content is present at that time.
			textEditor.RegisterForAboutToEdit( new TextEditor.AboutToEditDelegate( UpdateFilename ) );
		}

		// this only updates the suggested filename for editing
		// not the filename attribute (necessary for saving)
		internal static void UpdateFilename( TextEditor editor )
		{
			// Reset first, so content that no longer has a filename header falls back to the
			// default name.
			editor.Filename = "customScript.vbs";
			string strContent = editor.Content;
			if (strContent.StartsWith( "EXTERNAL APPLICATION" ))
			{
				// Header lines are read until the first blank line, which ends the header block.
				// The "EXTERNAL APPLICATION" line itself is scanned too, but it never matches the
				// key check.
				string[] strLines = strContent.Split( '\n' );
				foreach ( string rawstrLine in strLines )
				{
					string strLine = rawstrLine.Trim();
					if ( strLine.Length == 0 )
					{
						break;
					}

					// Either ':' or '=' separates key and value. For "filename: setup.cmd" this
					// gives ["filename", " setup.cmd"], and the suggested name becomes
					// "setup.cmd". The key is compared untrimmed and case-sensitively, so
					// "filename" must sit directly before the separator.
					string[] strNVPair = strLine.Split( ':','=' );
					if ( strNVPair.Length >= 2 && string.Compare( strNVPair[0], "filename" )==0 )
					{
						// Only the text between the first separator and the next one is used, and
						// only its file-name part is kept.
						editor.Filename = System.IO.Path.GetFileName( strNVPair[1].Trim() );
						return;
					}
				}
			}
		}

		/// <summary>
		/// Chooses which Report* methods appear in the Methods menu and which sample script each
		/// insert command uses.
		/// </summary>
		internal enum ScriptTypeEnum
		{
			Detect,
			Repair,
			Product,
			Other
		}

		internal ScriptTypeEnum ScriptType
		{
			get
			{
				return _scriptType;
			}
			set
			{
				_scriptType = value;
			}
		}
		/// <summary>
		/// Other is the most restrictive choice, since it hides all three Report methods.
		/// </summary>
		ScriptTypeEnum _scriptType = ScriptTypeEnum.Other;

		/// <summary>
		/// Shows or hides the description text box.
		/// </summary>
		public bool ShowDescription
		{
			get
			{
				return panelDescription.Visible;
			}
			set
			{
				panelDescription.Visible = value;
				// When shown, the script panel returns to its designed Y position. When hidden, it
				// moves up to take the description panel's place.
				if ( value )
				{
					panelScript.Location = new System.Drawing.Point( panelDescription.Location.X, panelScriptOriginalYPosition );
				}
				else
				{
					panelScript.Location = new System.Drawing.Point( panelDescription.Location.X, panelDescription.Location.Y );
				}
				// Whichever way it moved, the script panel is stretched to fill the client area
				// below its new top edge.
				panelScript.Size = new System.Drawing.Size( panelScript.Width, ClientRectangle.Height - panelScript.Location.Y );
			}
		}
		
		/// <summary>
		/// Gets / Sets the description of the script.
		/// </summary>
		public string Description
		{
			get
			{
				return textBoxScriptDescription.Text;
			}
			set
			{
				textBoxScriptDescription.Text = value;
			}
		}

		/// <summary>
		/// Gets / Sets the content of the script.
		/// </summary>
		public string Script
		{
			get
			{
				return textEditor.Content;
			}
			set
			{
				textEditor.Content = value;
			}
		}

		/// <summary>
		/// Gets / Sets read only mode.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				// Only the editor's state is reported; the setter also drives the description box
				// and buttons.
				return textEditor.ReadOnly;
			}
			set
			{
				textEditor.ReadOnly = value;
				textBoxScriptDescription.ReadOnly = value;
				// Locking the label and both insert buttons keeps menu actions from changing
				// read-only content.
				labelScriptContent.Enabled = !value;
				buttonMethod.Enabled = !value;
				buttonScript.Enabled = !value;
			}
		}

		/// <summary>
		/// Fills the Methods dropdown with the list of PatchScript methods.
		/// </summary>
		private void FillMethodDropdown()
		{
            FillMethodDropdown( ScriptType, contextMenuMethod );
		}

        internal static void FillMethodDropdown( ScriptTypeEnum ScriptType, ContextMenuStrip contextMenuMethod )
        {
			// The menu is filled only once. A later Load, or a change to ScriptType, does not
			// rebuild it.
			if(contextMenuMethod.Items.Count > 0)
                return;

			//Lets only add the ones allowed in that category.
			foreach(string strItem in methods)
			{
				// Entries mark the method name between asterisks. For "path = *AppDataDir*()" the
				// split gives ["path = ", "AppDataDir", "()"], and the middle part is both the
				// menu text and the category used by the filter below.
				string [] strItems = strItem.Split('*');
				if(strItems.Length  < 3)
				{
					StyledForm.StyledMessageBox.Show(string.Format("Item doesn't have enough '*' delimiters: {0}",strItem));
				}
				string strCatCheck = strItems[1];			
				// Each script type keeps just the report method that fits it. Detect keeps Report,
				// Repair keeps ReportRepairResult, and Product keeps ReportProduct. Every other
				// method is offered to all types.
				switch(ScriptType)
				{
					case ScriptTypeEnum.Detect:
						if(strCatCheck == "ReportProduct")
							continue;
						if(strCatCheck == "ReportRepairResult")
							continue;
						break;
					case ScriptTypeEnum.Repair:
						if(strCatCheck == "Report")
							continue;
						if(strCatCheck == "ReportProduct")
							continue;
						break;
					case ScriptTypeEnum.Product:
						if(strCatCheck == "Report")
							continue;
						if(strCatCheck == "ReportRepairResult")
							continue;
						break;
					case ScriptTypeEnum.Other:
						if(strCatCheck == "Report" ||
							strCatCheck == "ReportRepairResult" ||
							strCatCheck == "ReportProduct")
							continue;
						break;
				}

				ToolStripItem item = contextMenuMethod.Items.Add(strItems[1]);
				// The tag holds the whole template with the asterisks removed, for example "path =
				// AppDataDir()", and this is the text inserted when the item is clicked.
				item.Tag = strItem.Replace("*", "");
			}
		}

		private void buttonScript_Click(object sender, System.EventArgs e)
		{
			// Opens one pixel above the button's bottom edge, so the menu drops down flush under
			// the button.
			contextMenuScript.Show(buttonScript, 0,buttonScript.Height-1);
		}

		private void buttonMethod_Click(object sender, System.EventArgs e)
		{
			contextMenuMethod.Show(buttonMethod, 0,buttonMethod.Height -1);
		}

		private void contextMenuMethod_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// Inserts the template stored in the item's tag at the editor's position, then returns
			// focus so typing can continue there.
			textEditor.InsertText(e.ClickedItem.Tag as string);
            textEditor.Focus();
		}

		private void insertVbscriptToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			string str;
			// Any ScriptType other than Detect, Repair or Product gets the Other sample. The same
			// mapping is used for the PowerShell and batch inserts below.
			switch(ScriptType)
			{
				case ScriptTypeEnum.Detect:
					str = PatchResources2.SampleVBScriptDetect;
					break;
				case ScriptTypeEnum.Repair:
					str = PatchResources2.SampleVBScriptRepair;
					break;
				case ScriptTypeEnum.Product:
					str = PatchResources2.SampleVBScriptProduct;
					break;
				case ScriptTypeEnum.Other:
				default:
					str = PatchResources2.SampleVBScriptOther;
					break;
			}				
			textEditor.InsertText( str );
            textEditor.Focus();
		}

		private void menuInsertPowershell_Click(object sender, System.EventArgs e)
		{
			string str;
			// Same type-to-sample mapping as the VBScript insert, using the PowerShell resources.
			switch(ScriptType)
			{
				case ScriptTypeEnum.Detect:
					str = PatchResources2.SamplePowershellDetectScript;
					break;
				case ScriptTypeEnum.Repair:
					str = PatchResources2.SamplePowershellRepairScript;
					break;
				case ScriptTypeEnum.Product:
					str = PatchResources2.SamplePowershellProduct;
					break;
				case ScriptTypeEnum.Other:
				default:
					str = PatchResources2.SamplePowershellOther;
					break;
			}				
			textEditor.InsertText( str );
            textEditor.Focus();
		}

		private void insertBatchFileToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			string str;
			// Same type-to-sample mapping as the VBScript insert, using the batch-file resources.
			switch(ScriptType)
			{
				case ScriptTypeEnum.Detect:
					str = PatchResources2.SampleBatchFileDetect;
					break;
				case ScriptTypeEnum.Repair:
					str = PatchResources2.SampleBatchFileRepair;
					break;
				case ScriptTypeEnum.Product:
					str = PatchResources2.SampleBatchFileProduct;
					break;
				case ScriptTypeEnum.Other:
				default:
					str = PatchResources2.SampleBatchFileOther;
					break;
			}				
			textEditor.InsertText( str );
            textEditor.Focus();
		}

		private void ScriptEditorControl_Load(object sender, System.EventArgs e)
		{
			// Filling on Load rather than in the constructor lets a ScriptType set after
			// construction take effect.
			FillMethodDropdown();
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptEditorControl));
			CyviVia.ManagementSuite.WinConsole.Utility.ExternalEditor externalEditor1 = new CyviVia.ManagementSuite.WinConsole.Utility.ExternalEditor();
			this.panelDescription = new System.Windows.Forms.Panel();
			this.textBoxScriptDescription = new System.Windows.Forms.TextBox();
			this.label30 = new System.Windows.Forms.Label();
			this.panelScript = new System.Windows.Forms.Panel();
			this.labelScriptContent = new System.Windows.Forms.Label();
			this.buttonMethod = new System.Windows.Forms.Button();
			this.buttonScript = new System.Windows.Forms.Button();
			this.textEditor = new CyviVia.ManagementSuite.WinConsole.Controls.TextEditor();
			this.contextMenuMethod = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextMenuScript = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.insertVbscriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuInsertPowershell = new System.Windows.Forms.ToolStripMenuItem();
			this.insertBatchFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panelDescription.SuspendLayout();
			this.panelScript.SuspendLayout();
			this.contextMenuScript.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelDescription
			// 
			resources.ApplyResources(this.panelDescription, "panelDescription");
			this.panelDescription.Controls.Add(this.textBoxScriptDescription);
			this.panelDescription.Controls.Add(this.label30);
			this.panelDescription.Name = "panelDescription";
			// 
			// textBoxScriptDescription
			// 
			this.textBoxScriptDescription.AcceptsReturn = true;
			this.textBoxScriptDescription.AcceptsTab = true;
			resources.ApplyResources(this.textBoxScriptDescription, "textBoxScriptDescription");
			this.textBoxScriptDescription.Name = "textBoxScriptDescription";
			// 
			// label30
			// 
			resources.ApplyResources(this.label30, "label30");
			this.label30.Name = "label30";
			// 
			// panelScript
			// 
			resources.ApplyResources(this.panelScript, "panelScript");
			this.panelScript.Controls.Add(this.labelScriptContent);
			this.panelScript.Controls.Add(this.buttonMethod);
			this.panelScript.Controls.Add(this.buttonScript);
			this.panelScript.Controls.Add(this.textEditor);
			this.panelScript.Name = "panelScript";
			// 
			// labelScriptContent
			// 
			resources.ApplyResources(this.labelScriptContent, "labelScriptContent");
			this.labelScriptContent.Name = "labelScriptContent";
			// 
			// buttonMethod
			// 
			resources.ApplyResources(this.buttonMethod, "buttonMethod");
			this.buttonMethod.Name = "buttonMethod";
			this.buttonMethod.UseVisualStyleBackColor = true;
			this.buttonMethod.Click += new System.EventHandler(this.buttonMethod_Click);
			// 
			// buttonScript
			// 
			resources.ApplyResources(this.buttonScript, "buttonScript");
			this.buttonScript.Name = "buttonScript";
			this.buttonScript.UseVisualStyleBackColor = true;
			this.buttonScript.Click += new System.EventHandler(this.buttonScript_Click);
			// 
			// textEditor
			// 
			resources.ApplyResources(this.textEditor, "textEditor");
			this.textEditor.Content = "";
			this.textEditor.Editor = externalEditor1;
			this.textEditor.Filename = "";
			this.textEditor.Name = "textEditor";
			this.textEditor.ReadOnly = false;
			// 
			// contextMenuMethod
			// 
			this.contextMenuMethod.Name = "contextMenuScript";
			resources.ApplyResources(this.contextMenuMethod, "contextMenuMethod");
			this.contextMenuMethod.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuMethod_ItemClicked);
			// 
			// contextMenuScript
			// 
			this.contextMenuScript.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertVbscriptToolStripMenuItem,
            this.menuInsertPowershell,
            this.insertBatchFileToolStripMenuItem});
			this.contextMenuScript.Name = "contextMenuScript";
			resources.ApplyResources(this.contextMenuScript, "contextMenuScript");
			// 
			// insertVbscriptToolStripMenuItem
			// 
			this.insertVbscriptToolStripMenuItem.Name = "insertVbscriptToolStripMenuItem";
			resources.ApplyResources(this.insertVbscriptToolStripMenuItem, "insertVbscriptToolStripMenuItem");
			this.insertVbscriptToolStripMenuItem.Click += new System.EventHandler(this.insertVbscriptToolStripMenuItem_Click);
			// 
			// menuInsertPowershell
			// 
			this.menuInsertPowershell.Name = "menuInsertPowershell";
			resources.ApplyResources(this.menuInsertPowershell, "menuInsertPowershell");
			this.menuInsertPowershell.Click += new System.EventHandler(this.menuInsertPowershell_Click);
			// 
			// insertBatchFileToolStripMenuItem
			// 
			this.insertBatchFileToolStripMenuItem.Name = "insertBatchFileToolStripMenuItem";
			resources.ApplyResources(this.insertBatchFileToolStripMenuItem, "insertBatchFileToolStripMenuItem");
			this.insertBatchFileToolStripMenuItem.Click += new System.EventHandler(this.insertBatchFileToolStripMenuItem_Click);
			// 
			// ScriptEditorControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelScript);
			this.Controls.Add(this.panelDescription);
			this.Name = "ScriptEditorControl";
			this.Load += new System.EventHandler(this.ScriptEditorControl_Load);
			this.panelDescription.ResumeLayout(false);
			this.panelDescription.PerformLayout();
			this.panelScript.ResumeLayout(false);
			this.contextMenuScript.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Template table for the Methods menu. The menu lists entries in this array's order. Each
		/// entry needs at least two asterisks around the method name, because the filter reads the
		/// second split part as the category and the tag is built by removing every asterisk.
		/// </summary>
		internal static string[] methods = new string[] {
			"path = *AppDataDir*()",
			"returnValue = *CallFunction*(dllname, functionname)",
			"date = *ConvertIntToVarDateTime*(int_TimeT)",
			"corename = *CoreServerName*()",
			"returnValue = *CreateProcess*(path, arguments, boolWaitForTerminate)",
			"boolSucceeded = *CreateRegKey*(path, boolMakeVolatile)",
			"variableValue = *CustomVariable*(name)",
			"returnValue = *Decrypt*(encryptedString)",
			"boolSucceeded = *DeleteDirectory*(path)",
			"boolSucceeded = *DeleteFile*(path)",
			"*DisableFileSystemRedirection*",
			"boolSucceeded = *DownloadFile*(httpOrUNCPath, localPath, expectedMd5Hash)",
			"name = *GetComputerName*()",
			"stringHash = *GetFileHashCore*(pathFromLDLogon)",
			"stringHash = *GetFileHashLocal*(path)",
			"stringVersion = *GetFileVersionCore*(pathFromLDLogon)",
			"stringVersion = *GetFileVersionLocal*(path)",
			"stringLang = *GetInstallLanguage*()",
			"dwordMask = *GetOSSuiteMask*()",
			"stringPrefix = *GetPlatformPrefix*()",
			"stringValue = *GetPrivateProfileString*(stringAppName, stringKeyName, stringDefaultValue, stringFileName)",
			"boolIsRunning = *GetProcLoadState*(processName)",
			"stringVersion = *GetProductVersionLocal*(path)",
			"byteArray = *GetRegBinaryValue*(path)",
			"stringStdErr = *GetStdErr*()",
			"stringStdOut = *GetStdOut*()",
			"stringLang = *GetSystemLanguage*()",
			"path = *GetVirtualDirPath*(virtualDirName)",
			"boolRdOnly = *IsRegKeyReadOnlyToUser*(path, username)",
			"*Log* \"your_message_here\"",
			"stringUserOrGroup = *LookupRid*(dwordRid)",
			"stringContents = *ReadFileContents*(path)",
			"stringContents = *ReadFileContentsUtf16*(path)",
			"stringRegVal = *ReadRegValue*(path)",
			"boolSucceeded = *RegDelete*(key, boolRecursive)",
			"string subKey = *RegEnumKey*(path, intIndex)",
			"*RegWriteBinary* key, valueName, stringDataHex",
			"*RegWriteDword* key, valueName, dwordData",
			"*RegWriteMultisz* key, valueName, BSTR data_CR_delimited",
			"*RegWriteString* key, valueName, stringData",
			"stringResult = *ReplaceVars*(stringInput)",
			"*Report* boolDetected, stringExpected, stringReason, stringFound",
			"*ReportProduct* boolProductFound",
			"*ReportRepairResult* boolSucceeded, stringMessage",
			"*RevertFileSystemRedirection*",
			"boolRunning = *ServiceRunning*(serviceName)",
			"boolSucceeded = *SetRebootRequired*()",
			"*Sleep* dwordMilliseconds",
			"*StartService* serviceName",
			"*StopService* serviceName",
			"*Unzip* sourceFile, destPath",
			"boolSucceededOrDownloadNeeded = *UpdateFromCore*(wildcard, localPath, boolGetFiles)",
			"boolSucceededOrDownloadNeeded = *UpdateFromCoreRecursive*(wildcard, localPath, boolGetFiles)",
			"boolValid = *VerifyFileVersionCore*(pathFromLDLogon, stringMinVersion, stringMaxVersion, stringCommand)",
			"boolValid = *VerifyFileVersionLocal*(path, stringMinVersion, stringMaxVersion, stringCommand)",
			"boolVerified = *VerifyProductVersionLocal*(path, stringMinVersion, stringMaxVersion, stringCommand)",
			"boolSucceeded = *WritePrivateProfileString*(stringAppName, stringKeyName, stringValue, stringFileName)"
		};
	}
}
