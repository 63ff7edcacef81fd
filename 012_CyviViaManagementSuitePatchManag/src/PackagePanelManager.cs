/*
 * Creates and edits a software distribution package, which is stored as a vulnerability record,
 * through a property-sheet dialog. NewPackage builds a draft record with a fresh ID and a default
 * title. ShowDialog then loads the panel layout for the package type and shows the dialog modally,
 * with this object as its panel manager. OnLoad, OnApply, OnOk and OnCancel take the dialog's
 * table of panels. Apply checks rights, lets every panel validate, copies detection data into the
 * first rule and saves. Committed keeps the outcome of the last save, and after an OK the tree's
 * selected node is refreshed unless the active filter hides the package.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.StateDefinition;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.ToolsXml;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.Package;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz.StateMgmt;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using MagicLibrary;
using ILdPanelObject = CyviVia.ManagementSuite.PanelObjectInterface.PanelObject;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class PackagePanelManager : PanelManager
	{
		private ldPropertySheetDialog _dialog;
		private PackageInformation	_pkgInfoPage;
		private AdditionalFiles _pkgAdditionalFilesPage;
		private SheetTitleControl _titleCtrl;
		/// <summary>
		/// Wrapper around the package's record data; every edit and the final save go through it.
		/// </summary>
		internal VulnerabilityXML v;

		/// <summary>
		/// OnApply converts this list with ToArray(typeof(Hashtable)), so every entry must be a
		/// Hashtable or the conversion throws.
		/// </summary>
		private ArrayList _detectableItems = new ArrayList();

		/// <summary>
		/// Set only by OnApply from Save's result, and returned by ShowDialog.
		/// </summary>
		private bool _committed;
		internal bool changedDependsOnInformation = false;
		private TreeView _tv;

		public PackageInformation PackageInformationPage
		{
			get { return _pkgInfoPage; }
		}

		public AdditionalFiles PackageAdditionalFilesPage
		{
			get { return _pkgAdditionalFilesPage; }
		}

		public ldPropertySheetDialog Dialog
		{
			get { return _dialog; }
			set { _dialog = value; }
		}

		public ArrayList DetectableItems
		{
			get { return _detectableItems; }
		}

		public bool Committed
		{
			get { return _committed; }
		}

		/// <summary>
		/// tv may be null here; NewPackage passes null and assigns _tv afterwards, but ShowDialog
		/// reads _tv.SelectedNode after an OK result.
		/// </summary>
		public PackagePanelManager(Vulnerability vulnerability, TreeView tv)
		{
			v = new VulnerabilityXML(vulnerability._data);
			_tv = tv;
		}

        internal static void NewPackage(SWDTYPE type, TreeView tv)
        {
            NewPackage(type, DBConsoleUser.CurrentUser.ID, 0, tv);
        }

		internal static Vulnerability NewPackage(SWDTYPE type, int userIdn, int group, TreeView tv)
		{
            // A zero or negative user ID falls back to the current console user.
            if (userIdn <= 0)
            {
                userIdn = DBConsoleUser.CurrentUser.ID;
            }

            // The ID is reserved before the dialog opens, and the package is returned whatever the
            // user chose, since ShowDialog's result is discarded.
            int iVID = PatchBiz.Vulnerability.GetNextSwdVulID();
            Vulnerability zPackage = new Vulnerability(iVID, "INTL");
			PackagePanelManager pkg = new PackagePanelManager(zPackage, null);
            pkg._tv = tv;
            
			pkg.v.PackageType = type;
			pkg.v.Type = VulnerabilityType.SoftwareDistribution;
			pkg.v.Status = PatchBiz.Vulnerability.Statuses.Draft;
			pkg.v.Title = L10n.GetString("Package.Default.Name");

			// OnApply compares this owner ID against 1 to decide whether PlatinumSU rights are
			// needed.
			pkg.v._v.ConsoleUser_Idn = userIdn;
			pkg.ShowDialog();
			return zPackage;
		}

		public bool OnOk(Hashtable hashTable)
		{
			// The dialog closes only when apply succeeds; a failed apply leaves it open on the
			// current or failing panel.
			if (!OnApply(hashTable))
				return false;
			Dialog.DialogResult = DialogResult.OK;
			Dialog.Close();
			return true ;
		}

		public bool OnCancel(Hashtable hashTable)
		{
			Dialog.DialogResult = DialogResult.Cancel;
			Dialog.Close();
			return true ;
		}

		public void ValidatePanels(Hashtable panels)
		{
			string shortcutError = "";
			foreach (ILdPanelObject po in panels.Values)
			{
				if (po is ShortcutPage)
				{
                    // With several shortcut pages, only the last one's message is kept.
                    shortcutError = ((ShortcutPage)po).ValidateUI();
				}
			}

			// Any exception raised here, such as the one for an empty name, reaches OnApply's
			// catch, which shows its message and returns false before Save.
			try
			{
				v.Title = v.Title.Trim();
                
				InvalidDistributionPackageException ide = new InvalidDistributionPackageException();
				ide.CheckValidationForError(ValidateName());
			    ide.CheckValidationForError(shortcutError);	
			    ide.ThrowIfNeeded();
			}
			catch (InvalidDistributionPackageException)
			{
				throw;
			}
		}

		private string ValidateName()
		{
			// A title of only spaces, such as "   ", counts as empty.
			if (v.Title == null || v.Title.Length == 0 || v.Title.Trim().Length == 0)
				return L10n.GetString("Validation.NameNotEmpty");

			return "";
		}

		public bool OnApply(Hashtable hashTable)
		{
            var pkg = this;
			try
			{
                // A package owned by user ID 1 can be saved only with the PlatinumSU right; both
                // rights checks run before any panel data is read.
                if(v.ConsoleUser_Idn == 1 && !ResolutionFactory.CheckRights(DALSALORRights.PlatinumSU))
                {
                    StyledMessageBox.Show(PatchResources.GetString("Error.CantEditPublicPackage"),
                        PatchResources.GetString("Tab.DistributionPackages"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }

                if(!ResolutionFactory.CheckRights(DALSALORRights.RemoteControl))
                {
                    StyledMessageBox.Show(PatchResources.GetString("Error.NeedPermisionsEdit"),
                        PatchResources.GetString("Tab.DistributionPackages"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1);
                    return false;
                }

				// The name is copied from the title control first, so ValidatePanels checks the
				// edited name.
				v.Title = _titleCtrl.TextBox;

				ILdPanelObject firstPanelWithError = null;
				#region Check panels used by meta
				//Validate the pages
				if (!PackageInformationPage.OnOk())
				{
					firstPanelWithError = PackageInformationPage;
				}
                
				#region Iterate through the other pages in the dialog, giving them and opportunity to validate the data.
				foreach(ILdPanelObject po in hashTable.Values)
				{
					// Every panel's OnOk runs even after one fails, so all get to validate; the
					// information page is checked first, so it is the one selected when it fails.
					if (po != PackageInformationPage && !po.OnOk() && firstPanelWithError == null)
					{
						firstPanelWithError = po;
					}
				}

				if (firstPanelWithError != null)
				{
					_dialog.SelectPanel(firstPanelWithError);
					return false;
				}
				#endregion
				#endregion
                
				// Convert detection criteria into an SDDetectRule
                Hashtable[] htValueArray = (Hashtable[])pkg.DetectableItems.ToArray(typeof(Hashtable));

				if(htValueArray != null && htValueArray.Length != 0) {//Only update this rule if there are valid criteria, otherwise the rule has been deleted
                    var detectRule = new SDDetectRule();
                    
                    var firstRule = v.FirstRule;
				    firstRule.AssociatedFiles = VulnerabilitySerializer.GetPatchFileList(detectRule);
				    firstRule.AssociatedRegistryKeys = VulnerabilitySerializer.GetRegKeys(detectRule.RegKeys, false);
                }

				// Runs after panel OnOk and the rule update; an exception here skips Save and
				// leaves _committed unchanged.
				ValidatePanels(hashTable);
				
				_committed = Save();

				return _committed;
			}
			catch(Exception ex)
			{
				StyledMessageBox.Show(ex.Message,
							L10n.GetString("PackageDialog.Title"),
							MessageBoxButtons.OK,
							MessageBoxIcon.Error,
							MessageBoxDefaultButton.Button1);

                return false;
			}
		}

		/// <summary>
		/// Saves a package
		/// </summary>
		private bool Save()
		{
			
			EVulnerability ev = new EVulnerability(v);

			string returnVal = ev.SaveToDB();
			// A null or empty return from SaveToDB counts as a failed save.
			return !String.IsNullOrEmpty(returnVal);
		}

		public bool OnLoad(Hashtable hashTable)
		{
            // If a page type appears more than once, the last one wins; if none appears, the field
            // stays null, yet OnApply calls PackageInformationPage.OnOk unconditionally.
            foreach (ILdPanelObject po in hashTable.Values)
			{
				if (po is PackageInformation)
					_pkgInfoPage = (PackageInformation)po;

				if (po is AdditionalFiles)
					_pkgAdditionalFilesPage = (AdditionalFiles)po;
			}

			this._titleCtrl = new SheetTitleControl();
			_titleCtrl.TextBox = v.Title;
			_titleCtrl.MaxTextBoxLength = 250;

			// The same RemoteControl right that OnApply requires decides whether the sheet opens
			// read-only.
			bool bPermission = ResolutionFactory.CheckRights(DALSALORRights.RemoteControl);

			if (!bPermission)
			{
				_titleCtrl.DisableTaskNameTextBox();
			}
			
			//Read-only mode if the user lacks edit rights
			MakeReadOnly.ApplyReadOnlyMode(Dialog, null, !bPermission);

			// _dialog must already be set; ShowDialog assigns it before showing, and the dialog is
			// not shown from elsewhere.
			this._dialog.SetSheetTitleControl(_titleCtrl);
			return true ;
		}


		// Returns the value of Committed
		internal bool ShowDialog()
		{
			Dialog = new ldPropertySheetDialog();
			Dialog.panelManager = this;
			Dialog.Text = PackageTypes.PackagePropertiesTitle((TYPES)v.PackageType);
			Dialog.LoadXML(PanelXml.GetPanelXml(v.PackageType));
			Dialog.SheetTitle = L10n.GetString("Label.DistributionPackageProperties");

		    // The static column flag is forced to true only for the time the dialog is open, then
		    // put back to its previous value.
		    bool Package_old_short_column = Vulnerability.SWPackageShortColumnList;
            Vulnerability.SWPackageShortColumnList = true;
		    DialogResult dRes = Dialog.ShowDialog();
            Vulnerability.SWPackageShortColumnList = Package_old_short_column;

			if (dRes == DialogResult.OK)
			{
				// Only a package the active filter would hide gets the message; otherwise the
				// selected node, which must be a TreeListNode, is refreshed.
				if(v._v.WillBeFiltered(GlobalBiz.CurrentActiveFilter.GetSQL()))
				{
					StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageBox.VulWillBeFiltered"), GlobalBiz.CurrentActiveFilter.Name),
						PatchResources.GetString("Patch.PatchManager"),
						MessageBoxButtons.OK,
						MessageBoxIcon.Information,
						MessageBoxDefaultButton.Button1);
				}
				else if (_tv.SelectedNode != null)
					((WinConsole.TreeListNode)(object)_tv.SelectedNode).Refresh(true);
			}

			Dialog = null;
			GC.Collect();
			// Reports the last apply, so pressing Cancel after a successful Apply still returns
			// true.
			return Committed;
		}
	}
}
