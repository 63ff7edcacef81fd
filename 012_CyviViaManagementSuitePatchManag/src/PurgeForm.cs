/*
 * Dialog that lets the user pick platforms, languages and definition types, then removes the
 * matching vulnerability records from the database and their definition files from disk. On load
 * it fills two checkbox trees: platforms are tagged with their file prefix, and languages are
 * tagged with their PatchLanguage object. Remove asks for confirmation and shows a
 * RemovingVulnerabilitiesForm for progress. It then queries vulnerabilities for each checked
 * platform and language pair and deletes those that pass VerifyPlatforms and VerifyType. After
 * that it clears unreferenced products, platforms and read-only custom groups. During the long
 * loops the progress form's NeedToCancel flag is polled after Application.DoEvents, so the user
 * can abort between items.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Caches;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class PurgeForm : StyledForm.StyledForm
	{
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TreeView platformList;
        private System.Windows.Forms.PictureBox separator2;
		private System.Windows.Forms.Button RemoveBtn;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TreeView languageList;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkBoxPurgeBlockedApps;
		private System.Windows.Forms.CheckBox checkBoxPurgeThreats;
		private System.Windows.Forms.CheckBox checkBoxPurgeVulnerabilities;
		private System.Windows.Forms.CheckBox checkBoxPurgeUpdates;
		private System.Windows.Forms.CheckBox checkBoxPurgeSpyware;
		private System.Windows.Forms.CheckBox checkBoxPurgeUserDefined;
		private System.Windows.Forms.CheckBox checkBoxPurgeSoftware;
		private System.Windows.Forms.CheckBox checkBoxPurgeDrivers;
		private System.Windows.Forms.CheckBox checkBoxPurgeAV;
		private System.Windows.Forms.CheckBox checkBoxPurgeSWPackages;
		private System.Windows.Forms.Button buttonSelectAllPlatforms;
        private Button buttonSelectAllLangs;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		
		#region Constructors and Destructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public PurgeForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.FixedSized = true;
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

		#endregion

		#region Udm Properties
		private string _coreName;
		/// <summary>
		/// Read from the cached database on first access and reused afterwards. DeleteSignatureXML
		/// uses it as the server name in a network path.
		/// </summary>
		public string CoreName
		{
			get
			{
				if (_coreName == null)
				{
					CyviViaDatabase db = DBCache.db as CyviViaDatabase;
					_coreName = db.CoreName;
				}

				return _coreName;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PurgeForm));
			this.languageList = new System.Windows.Forms.TreeView();
			this.label2 = new System.Windows.Forms.Label();
			this.platformList = new System.Windows.Forms.TreeView();
			this.separator2 = new System.Windows.Forms.PictureBox();
			this.RemoveBtn = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxPurgeSWPackages = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeAV = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeDrivers = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeSoftware = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeBlockedApps = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeThreats = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeVulnerabilities = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeUpdates = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeSpyware = new System.Windows.Forms.CheckBox();
			this.checkBoxPurgeUserDefined = new System.Windows.Forms.CheckBox();
			this.buttonSelectAllPlatforms = new System.Windows.Forms.Button();
			this.buttonSelectAllLangs = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.separator2)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// languageList
			// 
			this.languageList.CheckBoxes = true;
			this.languageList.FullRowSelect = true;
			this.languageList.HideSelection = false;
			resources.ApplyResources(this.languageList, "languageList");
			this.languageList.ItemHeight = 16;
			this.languageList.Name = "languageList";
			this.languageList.ShowLines = false;
			this.languageList.ShowPlusMinus = false;
			this.languageList.ShowRootLines = false;
			this.languageList.Sorted = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// platformList
			// 
			this.platformList.CheckBoxes = true;
			this.platformList.FullRowSelect = true;
			this.platformList.HideSelection = false;
			resources.ApplyResources(this.platformList, "platformList");
			this.platformList.ItemHeight = 16;
			this.platformList.Name = "platformList";
			this.platformList.ShowLines = false;
			this.platformList.ShowPlusMinus = false;
			this.platformList.ShowRootLines = false;
			// 
			// separator2
			// 
			this.separator2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.separator2, "separator2");
			this.separator2.Name = "separator2";
			this.separator2.TabStop = false;
			// 
			// RemoveBtn
			// 
			resources.ApplyResources(this.RemoveBtn, "RemoveBtn");
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// CancelBtn
			// 
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.CancelBtn, "CancelBtn");
			this.CancelBtn.Name = "CancelBtn";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBoxPurgeSWPackages);
			this.groupBox2.Controls.Add(this.checkBoxPurgeAV);
			this.groupBox2.Controls.Add(this.checkBoxPurgeDrivers);
			this.groupBox2.Controls.Add(this.checkBoxPurgeSoftware);
			this.groupBox2.Controls.Add(this.checkBoxPurgeBlockedApps);
			this.groupBox2.Controls.Add(this.checkBoxPurgeThreats);
			this.groupBox2.Controls.Add(this.checkBoxPurgeVulnerabilities);
			this.groupBox2.Controls.Add(this.checkBoxPurgeUpdates);
			this.groupBox2.Controls.Add(this.checkBoxPurgeSpyware);
			this.groupBox2.Controls.Add(this.checkBoxPurgeUserDefined);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// checkBoxPurgeSWPackages
			// 
			resources.ApplyResources(this.checkBoxPurgeSWPackages, "checkBoxPurgeSWPackages");
			this.checkBoxPurgeSWPackages.Name = "checkBoxPurgeSWPackages";
			// 
			// checkBoxPurgeAV
			// 
			resources.ApplyResources(this.checkBoxPurgeAV, "checkBoxPurgeAV");
			this.checkBoxPurgeAV.Name = "checkBoxPurgeAV";
			// 
			// checkBoxPurgeDrivers
			// 
			resources.ApplyResources(this.checkBoxPurgeDrivers, "checkBoxPurgeDrivers");
			this.checkBoxPurgeDrivers.Name = "checkBoxPurgeDrivers";
			// 
			// checkBoxPurgeSoftware
			// 
			resources.ApplyResources(this.checkBoxPurgeSoftware, "checkBoxPurgeSoftware");
			this.checkBoxPurgeSoftware.Name = "checkBoxPurgeSoftware";
			// 
			// checkBoxPurgeBlockedApps
			// 
			resources.ApplyResources(this.checkBoxPurgeBlockedApps, "checkBoxPurgeBlockedApps");
			this.checkBoxPurgeBlockedApps.Name = "checkBoxPurgeBlockedApps";
			// 
			// checkBoxPurgeThreats
			// 
			resources.ApplyResources(this.checkBoxPurgeThreats, "checkBoxPurgeThreats");
			this.checkBoxPurgeThreats.Name = "checkBoxPurgeThreats";
			// 
			// checkBoxPurgeVulnerabilities
			// 
			resources.ApplyResources(this.checkBoxPurgeVulnerabilities, "checkBoxPurgeVulnerabilities");
			this.checkBoxPurgeVulnerabilities.Name = "checkBoxPurgeVulnerabilities";
			// 
			// checkBoxPurgeUpdates
			// 
			resources.ApplyResources(this.checkBoxPurgeUpdates, "checkBoxPurgeUpdates");
			this.checkBoxPurgeUpdates.Name = "checkBoxPurgeUpdates";
			// 
			// checkBoxPurgeSpyware
			// 
			resources.ApplyResources(this.checkBoxPurgeSpyware, "checkBoxPurgeSpyware");
			this.checkBoxPurgeSpyware.Name = "checkBoxPurgeSpyware";
			// 
			// checkBoxPurgeUserDefined
			// 
			resources.ApplyResources(this.checkBoxPurgeUserDefined, "checkBoxPurgeUserDefined");
			this.checkBoxPurgeUserDefined.Name = "checkBoxPurgeUserDefined";
			// 
			// buttonSelectAllPlatforms
			// 
			resources.ApplyResources(this.buttonSelectAllPlatforms, "buttonSelectAllPlatforms");
			this.buttonSelectAllPlatforms.Name = "buttonSelectAllPlatforms";
			this.buttonSelectAllPlatforms.Click += new System.EventHandler(this.buttonSelectAllPlatforms_Click);
			// 
			// buttonSelectAllLangs
			// 
			resources.ApplyResources(this.buttonSelectAllLangs, "buttonSelectAllLangs");
			this.buttonSelectAllLangs.Name = "buttonSelectAllLangs";
			this.buttonSelectAllLangs.Click += new System.EventHandler(this.buttonSelectAllLangs_Click);
			// 
			// PurgeForm
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.CancelBtn;
			this.ControlBox = false;
			this.Controls.Add(this.buttonSelectAllLangs);
			this.Controls.Add(this.buttonSelectAllPlatforms);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.languageList);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.platformList);
			this.Controls.Add(this.separator2);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.Name = "PurgeForm";
			this.Load += new System.EventHandler(this.PurgeForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PurgeForm_HelpRequested);
			((System.ComponentModel.ISupportInitialize)(this.separator2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void PurgeForm_Load(object sender, System.EventArgs e)
		{
			ArrayList platforms = Platform.GetPlatforms();
			platformList.Nodes.Clear();
			foreach( Platform p in platforms )
			{
				TreeNode node = new TreeNode(p.Name);
				node.Checked = false;
				// The tag holds the platform's file prefix as a string. RemoveBtn_Click passes it
				// to Platform.Find, and VerifyPlatforms compares it against each vulnerability's
				// platforms.
				node.Tag = p.FilePrefix;
				platformList.Nodes.Add(node);
			}

			languageList.Nodes.Clear();
			foreach( PatchLanguage pl in PatchSources.Sources.PatchLanguages )
			{
				TreeNode node = new TreeNode(pl.LanguageName);
				// Disabled languages start checked, so they are proposed for purging by default.
				// Enabled languages start unchecked.
				node.Checked = !pl.Enabled;
				// The tag is the PatchLanguage itself. RemoveBtn_Click casts it back to read
				// Prefix for the query and LanguageName for the progress heading.
				node.Tag = pl;
				languageList.Nodes.Add(node);
			}

			// Clearing the box as well as disabling it keeps unlicensed types out of both
			// GetSelectedTypes and VerifyType. The Updates, UserDefined and SWPackages boxes have
			// no licence check here.
			if (!GlobalBiz.SpywareIsLicensed)
			{
				checkBoxPurgeSpyware.Enabled = false;
				checkBoxPurgeSpyware.Checked = false;
			}

			// Threats stays available if either of the two licences is present.
			if (!(GlobalBiz.SecurityManagerIsLicensed || GlobalBiz.FDCCIsLicensed))
			{
				checkBoxPurgeThreats.Enabled = false;
				checkBoxPurgeThreats.Checked = false;
			}

			if (!GlobalBiz.PatchManagerIsLicensed)
			{
				checkBoxPurgeVulnerabilities.Enabled = false;
				checkBoxPurgeVulnerabilities.Checked = false;
			}

			if (!GlobalBiz.BlockerIsLicensed)
			{
				checkBoxPurgeBlockedApps.Enabled = false;
				checkBoxPurgeBlockedApps.Checked = false;
			}

			if (!GlobalBiz.SoftwareIsLicensed)
			{
				checkBoxPurgeSoftware.Enabled = false;
				checkBoxPurgeSoftware.Checked = false;
			}

			if (!GlobalBiz.DriversIsLicensed)
			{
				checkBoxPurgeDrivers.Enabled = false;
				checkBoxPurgeDrivers.Checked = false;
			}

			if (!GlobalBiz.AVIsLicensed)
			{
				checkBoxPurgeAV.Enabled = false;
				checkBoxPurgeAV.Checked = false;
			}
		}

		private string _definitionsDir;
		/// <summary>
		/// Combined once from the patch directory and cached for the life of the form. It is used
		/// for every definition file deletion.
		/// </summary>
		public string DefinitionsDir
		{
			get 
			{
				if (_definitionsDir == null)
				{
					_definitionsDir = Path.Combine(PatchSources.Sources.PatchDir, "definitions");
				}
				return _definitionsDir;
			}
		}

		/// <summary>
		/// A null array is ignored. A failure on one file is logged and the loop moves on, so the
		/// remaining files are still attempted.
		/// </summary>
		private void DeleteFiles(string[] files)
		{
			if (files != null)
			{
				for (int i = 0; i < files.Length; i++)
				{
					try
					{
						if (File.Exists(files[i]))
						{
							File.Delete(files[i]);
						}
					}
					catch (Exception ex)
					{
						RollingLog.Log("DeleteFiles exception: " + ex.Message);
					}
				}
			}
		}

		/// <summary>
		/// Returns false to stop the whole purge. This happens when the database delete fails and
		/// the user answers anything but Yes (the form then closes), or when the progress form
		/// requests cancel. If the user answers Yes after a failure, the definition file is still
		/// deleted.
		/// </summary>
		private bool RemoveVulnerability( Vulnerability v, RemovingVulnerabilitiesForm rvf )
		{
			rvf.Description = string.Format( PatchResources.GetString("Vulnerability.Description"), v.Vul_ID, v.Lang);
			Application.DoEvents();

			if( !v.RemoveFromDB() )
			{
				DialogResult result = StyledMessageBox.Show( string.Format( PatchResources.GetString("MessageText.VulRemoveFailed"), v.Vul_ID, v.Lang ),
					PatchResources.GetString("MessageTitle.Error"),
                    MessageBoxButtons.YesNo, 
					MessageBoxIcon.Warning, 
					MessageBoxDefaultButton.Button1);
                if( result != DialogResult.Yes )
				{
					this.Close();
					return false;
				}
			}

			// The definition file name comes from the vulnerability's data through
			// VulnerabilityXML, and it is resolved inside DefinitionsDir.
			VulnerabilityXML vulXml = new VulnerabilityXML(v._data);
			try
			{
			    if (File.Exists(Path.Combine(DefinitionsDir, vulXml.Filename)))
			    {
	    			 File.Delete( Path.Combine( DefinitionsDir, vulXml.Filename ) );
			    }
			}
            catch {} // File might not be there to delete.

			Application.DoEvents();
			if( rvf.NeedToCancel )
				return false;
			return true;
		}
		/// <summary>
		/// The result of RemoveFromDB is not checked, so this returns false only when cancel was
		/// requested.
		/// </summary>
		private bool RemoveProduct( PatchProduct p, RemovingVulnerabilitiesForm rvf )
		{
			rvf.Description = string.Format( PatchResources.GetString("Product.Description"), p.Prod_ID);
			Application.DoEvents();

			p.RemoveFromDB();

			Application.DoEvents();
			if( rvf.NeedToCancel )
				return false;
			return true;
		}

		/// <summary>
		/// Each pattern embeds the prefix. For a prefix "abc" the patterns become
		/// "*_abc_Vulnerabilities.*", "TOC_abc_Products.xml" and "abc_Products.*".
		/// </summary>
		private void DeleteTOCFilesForPlatform( string filePrefix )
		{
			DeleteFiles( Directory.GetFiles( DefinitionsDir, string.Format( "*_{0}_Vulnerabilities.*", filePrefix ) ) );
			DeleteFiles( Directory.GetFiles( DefinitionsDir, string.Format( "TOC_{0}_Products.xml", filePrefix ) ) );
			DeleteFiles( Directory.GetFiles( DefinitionsDir, string.Format( "{0}_Products.*", filePrefix ) ) );
		}

		private void DeleteTOCFilesForLanguage( string lang )
		{
			// The wildcard between the language and "Vulnerabilities" matches any text. For
			// language "xx", the pattern "TOC_xx*Vulnerabilities.xml" matches any TOC
			// vulnerability file starting with that code.
			DeleteFiles( Directory.GetFiles( DefinitionsDir, string.Format( "TOC_{0}*Vulnerabilities.xml", lang ) ) );
			DeleteFiles( Directory.GetFiles( DefinitionsDir, string.Format( "{0}*Vulnerabilities.*", lang ) ) );
		}

		/// <summary>
		/// Returns false as soon as one of the vulnerability's platforms appears in the list
		/// unchecked. For example, a vulnerability tied to platforms A and B, with only A checked,
		/// is kept. Platforms not shown in the list do not block removal, and an empty list returns
		/// true.
		/// </summary>
		bool VerifyPlatforms( ArrayList platforms )
		{
			foreach( PatchBiz.Platform p in platforms )
			{
				foreach( TreeNode node in platformList.Nodes )
				{
					if( p.FilePrefix == node.Tag.ToString() )
					{
						if( !node.Checked )
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Vulnerability and AgentConfiguration both follow the vulnerabilities checkbox. Any type
		/// not listed falls through to false, so it is never removed.
		/// </summary>
		private bool VerifyType( VulnerabilityType type )
		{
			switch( type )
			{
				case VulnerabilityType.Vulnerability:
				case VulnerabilityType.AgentConfiguration:					
					return checkBoxPurgeVulnerabilities.Checked;

				case VulnerabilityType.BlockedApplication:
					return checkBoxPurgeBlockedApps.Checked;

				case VulnerabilityType.ThreatProtection:
					return checkBoxPurgeThreats.Checked;

				case VulnerabilityType.Spyware:
					return checkBoxPurgeSpyware.Checked;

				case VulnerabilityType.Update:
					return checkBoxPurgeUpdates.Checked;

				case VulnerabilityType.UserDefined:
					return checkBoxPurgeUserDefined.Checked;

				case VulnerabilityType.Software:
					return checkBoxPurgeSoftware.Checked;

				case VulnerabilityType.Driver:
					return checkBoxPurgeDrivers.Checked;

				case VulnerabilityType.AntiVirus:
					return checkBoxPurgeAV.Checked;

				case VulnerabilityType.SoftwareCatalog:
					return checkBoxPurgeSWPackages.Checked;

			}

			return false;
		}

		/// <summary>
		/// Builds a comma-separated list of the integer values of the checked types, which the
		/// platform query uses as a filter. With two boxes checked the result has the form "m,n".
		/// With none checked it is an empty string.
		/// </summary>
		string GetSelectedTypes()
		{
			StringBuilder sb = new StringBuilder();
			if(checkBoxPurgeVulnerabilities.Checked)
				sb.Append((int) VulnerabilityType.Vulnerability +",");
			if(checkBoxPurgeBlockedApps.Checked)
				sb.Append((int) VulnerabilityType.BlockedApplication +",");
			if(checkBoxPurgeThreats.Checked)
				sb.Append((int) VulnerabilityType.ThreatProtection +",");
			if(checkBoxPurgeSpyware.Checked)
				sb.Append((int) VulnerabilityType.Spyware +",");
			if(checkBoxPurgeUpdates.Checked)
				sb.Append((int) VulnerabilityType.Update +",");
			if(checkBoxPurgeUserDefined.Checked)
				sb.Append((int) VulnerabilityType.UserDefined +",");
			if(checkBoxPurgeSoftware.Checked)
				sb.Append((int) VulnerabilityType.Software +",");
			if(checkBoxPurgeDrivers.Checked)
				sb.Append((int) VulnerabilityType.Driver +",");
			if(checkBoxPurgeAV.Checked)
				sb.Append((int) VulnerabilityType.AntiVirus +",");
			if(checkBoxPurgeSWPackages.Checked)
				sb.Append((int) VulnerabilityType.SoftwareCatalog +",");

			//Remove extra comma
			if (sb.Length > 0)
			{
				// Drops the trailing comma left by the last append.
				sb.Length = sb.Length - 1;
			}
			return sb.ToString();
		}

		private void RemoveBtn_Click(object sender, System.EventArgs e)
		{
			bool refreshSignatures = false;
			// Application.DoEvents runs during the purge and could process another click. The
			// button stays disabled until the finally block re-enables it.
			RemoveBtn.Enabled = false;
			try
			{
				DialogResult result = StyledMessageBox.Show( PatchResources.GetString("MessageText.RemoveVulnerabilities"),
					PatchResources.GetString("MessageTitle.RemoveVulnerabilities"), MessageBoxButtons.YesNo, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1 );
				if( DialogResult.Yes != result )
				{
					// The finally block still re-enables the button. The dialog stays open,
					// because DialogResult is set only after the try completes.
					return;
				}

				RemovingVulnerabilitiesForm rvf = new RemovingVulnerabilitiesForm();
				rvf.Show();

				//
				// First, remove vulnerabilities that speak to the platforms specified
				//
				foreach( TreeNode node in platformList.Nodes )
				{
					if( node.Checked )
					{
						string filePrefix = node.Tag.ToString();
						Platform p = Platform.Find( filePrefix );
						if( p != null )
						{
							// Depends only on the checkboxes, so it yields the same string for
							// every platform.
							string vulTypes = GetSelectedTypes();
							foreach( TreeNode language in languageList.Nodes )
							{
								if( language.Checked )
								{
                                    PatchLanguage pPatchLang = (PatchLanguage)language.Tag;
									
									// The wait cursor covers only the database query. It is
									// restored before the per-item loop, which has its own
									// progress display.
									Cursor cursor = Cursor.Current;
									Cursor.Current = Cursors.WaitCursor;

									rvf.Heading = PatchResources.GetString("Message.Querying");
									rvf.Description = "";
									Application.DoEvents();

                                    
                                    ArrayList vulnerabilities = p.GetAssociatedVulnerabilitiesByLanguageAndType(pPatchLang.Prefix, vulTypes);

									Cursor.Current = cursor;
                                    
									rvf.Heading = string.Format( PatchResources.GetString("EventText.RemovingVulForPlatform"), p.Name, pPatchLang.LanguageName );
									
									foreach( Vulnerability v in vulnerabilities )
									{
										// A vulnerability that fails either check is only reported
										// as skipped and stays in the database.
										if( VerifyPlatforms(v.GetAssociatedPlatforms()) && VerifyType(v.Type) )
										{
											if( !RemoveVulnerability( v, rvf ) )
												return;
											// Records that spyware content changed, so the
											// signature file is deleted once all removals are
											// done.
											if (v.Type == VulnerabilityType.Spyware)
											{
												refreshSignatures = true;
											}
										}
										else
										{
											rvf.Description = string.Format( PatchResources.GetString("EventText.SkippingVulnerability"), v.Vul_ID);
										}
										Application.DoEvents();
										if( rvf.NeedToCancel )
											return;
									}
								}
							}
						}
					}
				}

				//
				// Second, remove all remaining unreferenced PatchProducts and Platforms
				//
			    if( checkBoxPurgeVulnerabilities.Checked )
				{

					//First remove unreferenced PatchProducts
					ArrayList products = PatchProduct.GetAllPatchProducts("");
					rvf.Heading = PatchResources.GetString("EventText.RemovingUnrefedProducts");
					foreach( PatchProduct p in products )
					{
						// Custom products and products that still have patches are kept. Cancel is
						// still polled so that a long product list can be aborted.
						if ( p.Custom || p.HasAssociatedPatches() )
						{
							Application.DoEvents();
							if( rvf.NeedToCancel )
								return;
						}
						else
						{
							if( !RemoveProduct( p, rvf ) )
								return;
						}
					}

					//Second remove platforms that are not referenced by product/vul join table
					rvf.Heading = PatchResources.GetString("EventText.RemovingUnrefedPlatforms");
					rvf.Description = "";
					Platform.RemoveUnusedPlatforms();
	
				}

				//Remove all read-only custom vuln groups that are not used
				var db = DBCache.db as CyviViaDatabase;
				// Runs whether or not the vulnerabilities box was checked.
				CustomVulnerabilityGroup.RemoveUnusedReadOnlyGroups(db);
				rvf.Close();

				if (refreshSignatures)
				{
					// Done after the progress form closes, and only when at least one spyware item
					// was removed.
					DeleteSignatureXML();
				}

				StyledMessageBox.Show( PatchResources.GetString("MessageText.FinishedRemoving"),
					PatchResources.GetString("MessageTitle.RemoveVulnerabilities"), MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

			}
			finally
			{
				RemoveBtn.Enabled = true;
			}
			// Reached only when every loop completed. Earlier returns for cancel or refusal leave
			// the dialog open with no result set.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void DeleteSignatureXML()
		{
			// A UNC path to the signatures file on the core server's ldlogon share.
			string filename = $@"\\{CoreName}\ldlogon\spyware\signatures.xml";
			bool exists = File.Exists(filename);
			if (exists)
			{
				try
				{
					File.Delete(filename);
					RollingLog.Log($"DeleteSignatureXML: Deleted {filename}");
					// Counts are reset to null after a successful delete and set to "0" when the
					// delete throws. A missing file changes neither.
					GlobalBiz.SpywareFamilyCount = null;
					GlobalBiz.SpywareSignatureCount = null;
				}
				catch (Exception ex)
				{					
					RollingLog.Log($"DeleteSignatureXML ERROR: Failed to delete {filename}, {ex.ToString()}");
					GlobalBiz.SpywareFamilyCount = "0";
					GlobalBiz.SpywareSignatureCount = "0";
				}
			}
			else
			{
				RollingLog.Log($"DeleteSignatureXML: file {filename} not found. Cannot delete.");
			}

		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpApi.Help.ShowHelp( HelpIDs.PurgeForm );
		}

		private void PurgeForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp( HelpIDs.PurgeForm );
		}

		/// <summary>
		/// Only checks nodes; nothing here unchecks them.
		/// </summary>
		private void buttonSelectAllPlatforms_Click(object sender, System.EventArgs e)
		{
			foreach( TreeNode node in this.platformList.Nodes )
			{
				node.Checked = true;
			}
		}

        /// <summary>
        /// Checks every language, including enabled ones, which start unchecked after load.
        /// </summary>
        private void buttonSelectAllLangs_Click(object sender, EventArgs e)
        {
            foreach (TreeNode node in this.languageList.Nodes)
            {
                node.Checked = true;
            }
        }
    }
}
