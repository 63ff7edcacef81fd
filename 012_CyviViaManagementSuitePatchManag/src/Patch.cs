/*
 * Presents one business-layer patch as a console tree/list node by wrapping a PatchBiz.Patch in
 * _data, to which nearly every property and persistence method forwards. Display properties turn
 * wrapped values into column text, and AddColumns declares the list columns, whose keys match
 * those property names. User actions begin in OnShowContextMenu. Its handlers change state,
 * download files, open folders or show property dialogs, then redraw rows through the owning
 * WinConsoleListView. Static helpers wrap lists of business patches into new nodes and unwrap them
 * again, sharing the same business objects rather than copying them. The icon follows State: the
 * State setter and both UpdateState overloads redraw it through OnUpdateImage when they set a
 * state.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz.XML;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Sort order comes entirely from the wrapped business patch; see CompareTo at the end.
	/// </summary>
	public class Patch : TreeListNode, IComparable
	{
		/// <summary>
		/// Public and shared. The static helpers read it directly, and every node built from the
		/// same business object sees the same data.
		/// </summary>
		public CyviVia.ManagementSuite.PatchBiz.Patch _data;
		public string UserData;
		/// <summary>
		/// Only MulticastAsString reads it here. It is not stored in _data, so a copy made by Clone
		/// starts with it false.
		/// </summary>
		public bool Multicast;
		/// <summary>
		/// When set, OnProperties calls it with a null sender and null arguments instead of opening
		/// the patch dialog. Clone passes it on to the copy.
		/// </summary>
		public EventHandler PropertiesHandler;
		/// <summary>
		/// Reads come only from _data, but the setter writes both _data and the base node so the
		/// two IDs stay equal.
		/// </summary>
		public override int ID
		{
			get
			{
				return this._data.ID;
			}
			set
			{
				this._data.ID = value;
				base.ID = value;
			}
		}


		public PatchUninstallXML UninstallInfo
		{
			get { return this._data.UninstallInfo; }
			set { this._data.UninstallInfo = value; }
		}
		public ArrayList AssociatedFileXMLs
		{
			get { return this._data.AssociatedFileXMLs; }
			set { this._data.AssociatedFileXMLs = value; }
		}

		public ArrayList AssociatedRegistryKeyXMLs
		{
			get { return this._data.AssociatedRegistryKeyXMLs; }
			set { this._data.AssociatedRegistryKeyXMLs = value; }
		}

		public ArrayList AssociatedProductIDs
		{
			get { return this._data.AssociatedProductIDs; }
			set { this._data.AssociatedProductIDs = value; }
		}
		public ArrayList AssociatedPlatformPrefixes
		{
			get { return this._data.AssociatedPlatformPrefixes; }
			set { this._data.AssociatedPlatformPrefixes = value; }
		}

		public virtual string Comments
		{
			get { return this._data.Comments; }
			set { this._data.Comments = value; }
		}

		public string Name
		{
			get { return this._data.Name; }
			// The node caption is set to the same value, so the tree or list text follows the
			// name.
			set {this.Text = this._data.Name = value; ;}
		}
		public string UniqueFilename
		{			
			get { return this._data.UniqueFilename; }
			set { _data.UniqueFilename = value; }
		}
		public string UniqueFilenameBlankForNoDownload
		{
			get { return this._data.UniqueFilenameBlankForNoDownload; }
		}
		public bool CanRepair
		{
			get { return this._data.CanRepair; }
		}
		public int repairModeIndex
		{
			get { return this._data.repairModeIndex; }
			set { this._data.repairModeIndex = value; }
		}
		public string Hash
		{
			get { return this._data.Hash; }
			set { this._data.Hash = value; }
		}
		/// <summary>
		/// sha1 hash of file
		/// </summary>
		public string Sha1
		{
			get { return this._data.Sha1; }
			set { this._data.Sha1 = value; }
		}
		/// <summary>
		/// sha256 hash of file
		/// </summary>
		public string Sha256
		{
			get { return this._data.Sha256; }
			set { this._data.Sha256 = value; }
		}

		public string URL
		{
			get { return this._data.URL; }
			set { this._data.URL = value; }
		}
		public DownloadEnum Download
		{
			get { return this._data.Download; }
			set { this._data.Download = value; }
		}
		public RebootEnum Reboot
		{
			get { return this._data.Reboot; }
			set { this._data.Reboot = value; }
		}
		/// <summary>
		/// Combines language and definition ID with an underscore; for example, Lang "ENU" and
		/// Vul_ID "ABC-1" give "ENU_ABC-1". It has no setter, so it changes only when Lang or
		/// Vul_ID change.
		/// </summary>
		public string Guid
		{
			get
			{
				return string.Format("{0}_{1}", this._data.Lang, this._data.Vul_ID);
			}
		}
		public string Vul_ID
		{
			get { return this._data.Vul_ID; }
			set { this._data.Vul_ID = value; }
		}
		public string Lang
		{
			get { return this._data.Lang; }
			set { this._data.Lang = value; }
		}
		public int Vulnerability_Idn
		{
			get { return this._data.Vulnerability_Idn; }
			set { this._data.Vulnerability_Idn = value; }
		}
		/// <summary>
		/// The setter redraws the icon after changing the wrapped state, because OnUpdateImage
		/// picks the image from it.
		/// </summary>
		public CyviVia.ManagementSuite.PatchBiz.Patch.States State
		{
			get
			{
				return this._data.State;
			}
			set
			{
				this._data.State = value;
				this.OnUpdateImage();
			}
		}

		public string StateAsString
		{
			get
			{
				return this._data.StateAsString;
			}
		}
		public string DownloadableAsString { get { return this._data.DownloadableAsString; } }
		public string RequiresRebootAsString { get { return this._data.RequiresRebootAsString; } }
		public bool HasDownloadableFile { get { return this._data.HasDownloadableFile; } }
		public bool HasAutoDownloadableFile { get { return this._data.HasAutoDownloadableFile; } }
		public string LocalPath { get { return this._data.LocalPath; } }
		public string RemotePath { get { return this._data.RemotePath; } }
		/// <summary>
		/// Calls the wrapped check with null and false as its two arguments.
		/// </summary>
		public bool FileUpToDate { get { return this._data.FileUpToDate(null, false); } }
		public bool FileOutOfDate { get { return this._data.FileOutOfDate; } }
		public string LocalHash { get { return this._data.LocalHash; } }
		public bool IsLocal { get { return this._data.IsLocal; }}
		public bool IsLocalSlowCheck { get { return this._data.IsLocalSlowCheck; } }
		public string IsLocalSlowCheckAsString
		{
			get {
				bool x = IsLocalSlowCheck;
				return this._data.IsLocalAsString;
			}
		}
		public string IsLocalAsString { get { return this._data.IsLocalAsString; } }
		public CanRunSilentEnum CanRunSilent
		{
			get { return this._data.CanRunSilent; }
			set { this._data.CanRunSilent = value; }
		}
		public string RequiresUserInterventionAsString { get { return this._data.RequiresUserInterventionAsString; } }
		public ScriptXML Advanced
		{
			get { return this._data.Advanced; }
			set { this._data.Advanced = value; }
		}
		public string Vendor
		{
			get { return this._data.Vendor; }
			set { this._data.Vendor = value; }
		}
		public VulnerabilityType Type
		{
			get { return this._data.Type; }
			set { this._data.Type = value; }
		}
		public string TypeAsString { get { return this._data.TypeAsString; } }
		public string Severity
		{
			get { return this._data.Severity; }
			set { this._data.Severity = value; }
		}
		public DateTime PublishDate
		{
			get { return this._data.PublishDate; }
			set { this._data.PublishDate = value; }
		}
		public string PublishDateNoTime
		{
			get { return this._data.PublishDateNoTime; }
		}
		/// <summary>
		/// Takes only the date part. AddColumns uses it as the sort key for the PublishDateNoTime
		/// column, so rows sort by day rather than by text.
		/// </summary>
		public DateTime PublishDateNoTimeSort
		{
			get { return this.PublishDate.Date; }
		}
		public CyviVia.ManagementSuite.PatchBiz.Vulnerability.FixableStatus fixable
		{
			get { return this._data.fixable; }
			set { this._data.fixable = value; }
		}
		public string FixableAsString { get { return this._data.FixableAsString; } }
		public string AutoFix
		{
			get { return this._data.AutoFix; }
			set { this._data.AutoFix = value; }
		}
		public ArrayList CustomVariables
		{
			get { return this._data.CustomVariables; }
			set { this._data.CustomVariables = value; }
		}
		public bool CanRepairWithoutPatch
		{
			get { return this._data.CanRepairWithoutPatch; }
		}
		public string MulticastAsString
		{
			get
			{
				// Returns null rather than a negative word, which leaves the cell blank for
				// patches not flagged for multicast.
				return this.Multicast ? PatchResources.GetString("ColumnValue.Yes") : null;
			}
		}
		public string RequiredAsString
		{
			get
			{
				// A DetectedCount of 3 gives Yes; zero or less gives null and a blank cell.
				// Required below applies the same test as a bool.
				return this._data.DetectedCount > 0 ? PatchResources.GetString("ColumnValue.Yes") : null;
			}
		}
		public bool Required
		{
			get
			{
				return this._data.DetectedCount > 0;
			}
		}


		/// <summary>
		/// Each constructor assigns _data before calling UpdateImage, because OnUpdateImage reads
		/// State and VulnerabilityStatus from _data.
		/// </summary>
		public Patch()
		{
			this._data = new CyviVia.ManagementSuite.PatchBiz.Patch();
			UpdateImage();
		}
		public Patch(string name, string url, int vulnerability_idn)
		{
			this._data = new CyviVia.ManagementSuite.PatchBiz.Patch(name, url, vulnerability_idn);
			UpdateImage();
		}
		public Patch(int id)
		{
			this._data = new CyviVia.ManagementSuite.PatchBiz.Patch(id);
			UpdateImage();
		}
		public Patch(DataRow row)
		{
			this._data = new CyviVia.ManagementSuite.PatchBiz.Patch(row);
			UpdateImage();
		}
		/// <summary>
		/// Wraps the given object without copying it, so changes made through this node are seen by
		/// every other holder of that business patch.
		/// </summary>
		public Patch(CyviVia.ManagementSuite.PatchBiz.Patch data)
		{
			this._data = data;
			UpdateImage();
		}
		public virtual bool Fill(DataRow row)
		{
			return this._data.Fill(row);
		}

		/// <summary>
		/// A disabled patch gets image 2 whatever its definition status. Otherwise, a disabled or
		/// retired definition gets 127 and anything else gets 1. The selected image is kept equal
		/// to the normal one so the icon does not change when the row is selected.
		/// </summary>
		protected override void OnUpdateImage()
		{
			switch (this.State)
			{
				case CyviVia.ManagementSuite.PatchBiz.Patch.States.DISABLED:
					this.ImageIndex = 2;
					break;
				default:
					if (_data.VulnerabilityStatus == CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.DISABLED
						|| _data.VulnerabilityStatus == CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.RETIRED)
					{
						this.ImageIndex = 127;
					}
					else this.ImageIndex = 1;
					break;
			}
			this.SelectedImageIndex = this.ImageIndex;
		}

		public override bool CanProperties
		{
			get { return true; }
		}
		protected override void OnProperties()
		{
			// A supplied handler takes over completely, and the dialog below is never shown.
			if (this.PropertiesHandler != null)
			{
				this.PropertiesHandler(null, null);
				return;
			}

			using (PatchPropertyForm patchPropertyForm = new PatchPropertyForm(this, false))
			{
				// Gives an orphan node a placeholder parent before the dialog opens.
				if (this.Parent == null) this.Parent = new TreeListNode();
				patchPropertyForm.ShowDialog();
				// After the dialog closes, only BIOS definitions redraw this row here.
				// UpdateListview dereferences ListView, so the node must be in a list view.
				if (this.AssociatedVulnerabilityXML.Type == VulnerabilityType.BIOS)
				{
					UpdateListview();
				}
			}
		}

		/// <summary>
		/// Sets the rule's state (saved) and redraws its icon.
		/// </summary>
		public void UpdateState(CyviVia.ManagementSuite.PatchBiz.Patch.States state, bool option)
		{
			// Writes the state through the business patch with the caller's option, then redraws.
			// Unlike the one-argument overload, it runs even when the state is unchanged.
			this._data.UpdateState(state, option);
			this.OnUpdateImage();
		}

		/// <summary>
		/// The enabled rules whose definition another definition replaces (the ones "disable
		/// replaced rules" turns off).
		/// </summary>
		internal static ArrayList GetSupercededPatches()
		{
			// Wraps every enabled patch of every type, with no SQL filter, and keeps only those
			// that name a superseding definition. A null or empty SupercededByAsString drops the
			// patch.
			ArrayList result = new ArrayList();
			foreach (Patch patch in ConvertBizToUI(CyviVia.ManagementSuite.PatchBiz.Patch.GetPatches(
				CyviVia.ManagementSuite.PatchBiz.Patch.States.ENABLED, VulnerabilityType.ALL_TYPES, null)))
			{
				if (!string.IsNullOrEmpty(patch.SupercededByAsString))
					result.Add(patch);
			}
			return result;
		}

		internal static ArrayList ConvertBizToUI(ArrayList input)
		{
			// Null in gives null out, not an empty list; an empty input gives a new empty list.
			if (input == null) return null;
			ArrayList output = new ArrayList();
			foreach (CyviVia.ManagementSuite.PatchBiz.Patch inputPatch in input)
			{
				// Each new node wraps the business patch itself, so the output shares objects with
				// the input.
				Patch patch = new Patch(inputPatch);
				output.Add(patch);
			}
			return output;
		}
		internal static ArrayList ConvertUIToBiz(ArrayList input)
		{
			if (input == null) return null;
			ArrayList output = new ArrayList();
			// The loop casts each element to Patch, so an element of any other type throws
			// InvalidCastException.
			foreach (Patch patch in input)
			{
				output.Add(patch._data);
			}
			return output;
		}

		public override bool CanItemCopy { get { return true; } }

		public override string ToString()
		{
			return Name;
		}
		public string SupercededByAsString
		{
			get
			{
				return this._data.SupercededByAsString;
			}
		}
		public string SupercedingVulStatusAsString
		{
			get
			{
				return CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetStatusAsString(this._data.SupercedingVulStatus, false, 0, false);
			}
		}
		public string SupercedingVulAutoFix
		{
			get
			{
				return this._data.SupercedingVulAutoFix;
			}
		}
		public string VulnerabilityStatusAsString
		{
			get { return CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetStatusAsString(this._data.VulnerabilityStatus, false, 0, false); }
		}
		public CyviVia.ManagementSuite.PatchBiz.XML.SupercededByXML SupercededBy
		{
			get { return this._data.SupercededBy; }
			set { this._data.SupercededBy = value; }
		}
		public static string FormatSizeAsString(long size)
		{
			// Zero returns an empty string, which leaves the size cell blank.
			if (size == 0) return "";

			// Sizes of 1,000,000 or more use whole units of 1,024,000 plus a tenths digit counted
			// in steps of 102,400. For example, 1,500,000 gives 1 and 4, since the remainder
			// 476,000 divided by 102,400 is 4. Above 1000, whole 1024-byte units are used, so 1500
			// gives 1. Values from 1 to 1000, and negative values, fall through to bytes.
			if (size >= 1000000) return string.Format(PatchResources.GetString("Size.Megabytes"), size / 1024000, (size % 1024000) / 102400);
			if (size > 1000) return string.Format(PatchResources.GetString("Size.Kilobytes"), size / 1024);
			return string.Format(PatchResources.GetString("Size.Bytes"), size);
		}
		public string SizeAsString { get { return FormatSizeAsString(this._data.Size); } }
		public long Size { get { return this._data.Size; } }
		/// <summary>
		/// Only these four types get the three supersedence columns in AddColumns.
		/// </summary>
		static private bool ShowSupercededColumn(VulnerabilityType type)
		{
			switch (type)
			{
				case CyviVia.ManagementSuite.Data.VulnerabilityType.SECURITY:
				case CyviVia.ManagementSuite.Data.VulnerabilityType.CRITICAL:
				case CyviVia.ManagementSuite.Data.VulnerabilityType.WARRANTY:
				case CyviVia.ManagementSuite.Data.VulnerabilityType.RECOMMENDED:
					return true;
				default:
					return false;
			}
		}
		/// <summary>
		/// Column keys are property names declared on this class, so renaming one of those
		/// properties must be matched here. Outside the definition properties dialog, 13 columns
		/// are added before the supersedence ones. Inside it, only Name, Downloaded, Size,
		/// Downloadable, Silent Install and Requires Reboot are added. Both cases add the
		/// supersedence columns for the types ShowSupercededColumn accepts.
		/// </summary>
		static public void AddColumns(WinConsoleColumnHeaderCollection columns, bool bInVulPropertiesDialog, CyviVia.ManagementSuite.Data.VulnerabilityType type)
		{
			columns.Add(new string[] { "Name" }, PatchResources.GetString("ColumnHeader.Patch"), 150);
			if (!bInVulPropertiesDialog)
			{
				columns.Add(new string[] { "Vul_ID" }, PatchResources.GetString("ColumnHeader.VulID"), 50);
				columns.Add("VulnerabilityStatusAsString", PatchResources.GetString("ColumnHeader.DefinitionStatus"));
				columns.Add("Severity", PatchResources.GetString("ColumnHeader.Severity"), 80);
				columns.Add("Lang", PatchResources.GetString("ColumnHeader.Language"), 80);
				// Shows the PublishDateNoTime text but sorts by the PublishDateNoTimeSort date
				// value.
				columns.Add("PublishDateNoTime", "PublishDateNoTimeSort", PatchResources.GetString("ColumnHeader.PublishDateNoTime"), 80);
				columns.Add(new string[] { "IsLocalAsString" }, PatchResources.GetString("ColumnHeader.Downloaded"), 80);
			}
			else
			{
				columns.Add(new string[] { "IsLocalAsString" }, PatchResources.GetString("ColumnHeader.Downloaded"), 80);
			}

			// Shows the formatted text but sorts on the raw byte count, so larger files sort after
			// smaller ones whatever unit their text uses.
			columns.Add(new string[] { "SizeAsString" }, new string[] { "Size" }, PatchResources.GetString("ColumnHeader.Size"), 80);
			columns.Add(new string[] { "DownloadableAsString" }, PatchResources.GetString("ColumnHeader.Downloadable"), 110);
			columns.Add(new string[] { "RequiresUserInterventionAsString" }, PatchResources.GetString("ColumnHeader.SilentInstall"), 80);
			columns.Add(new string[] { "RequiresRebootAsString" }, PatchResources.GetString("ColumnHeader.RequiresReboot"), 60);
			if (!bInVulPropertiesDialog)
			{
				columns.Add("FixableAsString", PatchResources.GetString("ColumnHeader.Fixable"), 70);
				columns.Add("AutoFix", PatchResources.GetString("ColumnHeader.AutoFix"), 70);
			}
			
			if(ShowSupercededColumn(type))
			{
				// Add supercedence fields
				columns.Add("SupercededByAsString", PatchResources.GetString("ColumnHeader.SupercededBy"));
				columns.Add("SupercedingVulStatusAsString", PatchResources.GetString("ColumnHeader.ReplacingDefinitionStatus"));
				columns.Add("SupercedingVulAutoFix", PatchResources.GetString("ColumnHeader.ReplacingDefinitionAutofix"), 120);
			}
		}
		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
		}

		protected override void OnShowListItems(ArrayList items)
		{
			//Do nothing, this node doesn't have children.
		}

		protected override void OnShowTreeNodes()
		{
			//Do nothing, this node doesn't have children.
		}
		public override bool HasRight
		{
			get
			{
				// Taken from a static PatchForm property, so it is the same for every patch node.
				return CyviVia.ManagementSuite.PatchManagement.PatchForm.HasPatchEditRight;
			}
		}
		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			// Download and Explore Folder appear only for a patch that has a non-empty unique file
			// name and is not of the Application type. The last argument is HasDownloadableFile
			// for Download and always true for Explore.
			if (this.UniqueFilename != null && this.UniqueFilename.Length > 0 && this.Type != VulnerabilityType.Application)
			{
				
				menu.Add(PatchResources.GetMenuString("PatchMenuItem.Download"), new EventHandler(HandleDownload), true, this._data.HasDownloadableFile);
				menu.Add(PatchResources.GetMenuString("PatchMenuItem.ExplorePatchFolder"), new EventHandler(HandleExplorePatchFolder), true, true);
			}
			// Enable and Disable need both the edit right and a definition sync status other than
			// DISABLED_ONLYONETIME.
			bool raiseToEnabled = this.HasRight && (this._data.AssociatedVulnerabilityXML.SyncEnabled != VulnerabilityXML.VulSyncStatusType.DISABLED_ONLYONETIME);
			// With several rows selected, both Enable and Disable are offered because the
			// selection may mix states. A single patch gets only the opposite of its current
			// state.
			if (this.ListView != null && ListView.SelectedIndices.Count > 1)
			{
				menu.Add(PatchResources.GetMenuString("PatchMenuItem.Enable"), new EventHandler(HandleEnable), true, raiseToEnabled);
				menu.Add(PatchResources.GetMenuString("PatchMenuItem.Disable"), new EventHandler(HandleDisable), true, raiseToEnabled);
			}
			else
			{
				if (this.State == CyviVia.ManagementSuite.PatchBiz.Patch.States.DISABLED)
				{
					menu.Add(PatchResources.GetMenuString("PatchMenuItem.Enable"), new EventHandler(HandleEnable), true, raiseToEnabled);
				}
				else
				{
					menu.Add(PatchResources.GetMenuString("PatchMenuItem.Disable"), new EventHandler(HandleDisable), true, raiseToEnabled);
				}
			}
			// Remove needs the edit right, a type other than Application, and uninstall info that
			// allows uninstalling. A null UninstallInfo leaves it off.
			menu.Add(PatchResources.GetMenuString("PatchMenuItem.RemovePatch"), new EventHandler(HandleScheduleRemovePatch), false,
						this.HasRight && this.Type != VulnerabilityType.Application &&
						this.UninstallInfo != null && this.UninstallInfo.canBeUninstalled);

			// Definition properties are offered only when the node sits in a tree view, which the
			// dialog then receives.
			if (this.TreeView != null)
			{
				menu.Add("@" + PatchResources.GetString("PatchMenuItem.DefinitionProperties"), new EventHandler(this.HandleVulnerabilityProperties), false, true);
			}
			// Replacement definition properties appear only when the superseding definition status
			// text is non-empty.
			if(!string.IsNullOrEmpty(this.SupercedingVulStatusAsString) )
			{
				menu.Add("@" + PatchResources.GetString("PatchMenuItem.ReplacementDefinitionProperties"), new EventHandler(this.HandleReplacementVulnerabilityProperties), false, true);
			}
		}


		public void UpdateListview()
		{
				this.ListView.UpdateItem(this);
		}
		private void ShowFormAndRefreshAfterIfSomethingChanged(Form form)
		{
			// Records the newest serialization time before the dialog and compares it with the
			// uncached value read afterwards. If a save moves it from 10:00 to 10:05, the parent
			// is refreshed. An unchanged time, or a node with no parent, skips the refresh.
			DateTime maxLastSerialized = CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetMaxLastSerialized(DBCache.db);
			form.ShowDialog();
			if (CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetMaxLastSerializedNotCached(DBCache.db) > maxLastSerialized)
				if( this.Parent != null )
					this.Parent.Refresh();
		}

		private void HandleVulnerabilityProperties(object sender, EventArgs e)
		{
			using ( Form form = new VulnerabilityPropertyForm(Vulnerability.Find(this.Vulnerability_Idn), null, this.TreeView ) )
				ShowFormAndRefreshAfterIfSomethingChanged(form);
		}
		private void HandleReplacementVulnerabilityProperties(object sender, EventArgs e)
		{
			// Looks up the superseding definition in this patch's language first, then under
			// "INTL". If neither exists, nothing is shown.
			Vulnerability v = Vulnerability.Find(this.SupercededByAsString, this.Lang);
			if (null == v)
				v = Vulnerability.Find(this.SupercededByAsString, "INTL");
			if (null == v)
				return;
			using (Form form = new VulnerabilityPropertyForm(v, null, this.TreeView))
				ShowFormAndRefreshAfterIfSomethingChanged(form);
		}

		private void HandleEnable(object sender, EventArgs e)
		{
			this.HandleToggleState(e, CyviVia.ManagementSuite.PatchBiz.Patch.States.ENABLED);
		}
		private void HandleDisable(object sender, EventArgs e)
		{
			this.HandleToggleState(e, CyviVia.ManagementSuite.PatchBiz.Patch.States.DISABLED);
		}
		private void HandleToggleState(EventArgs e, CyviVia.ManagementSuite.PatchBiz.Patch.States state)
		{
			WinconsoleEventArgs args = e as WinconsoleEventArgs;
			// Only the handler call flagged bFirstHandler does the work, covering every node in
			// args.Nodes once. Other calls, and calls with missing arguments, return at once.
			if (args == null || args.bFirstHandler == false || args.Nodes == null) return;
			int i = 0;
			int maxItems = args.Nodes.Count;
			string originalStatusText = Global.StatusBarText;
			Cursor curCursor = Cursor.Current;
			// The wait cursor and the disabled active form keep the user out while states are
			// written. Each is restored after the loop.
			Cursor.Current = Cursors.WaitCursor;
			bool activeFormEnabled = false;
			Form activeForm = Form.ActiveForm;
			if (activeForm != null)
			{
				activeFormEnabled = activeForm.Enabled;
				activeForm.Enabled = false;
			}
			// BeginUpdate here pairs with EndUpdate after the loop so the row redraws are batched.
			if (this.ListView != null)
				this.ListView.BeginUpdate();
			int nSelected = args.Nodes.Count;
			foreach (Patch patch in args.Nodes)
			{
				// Uses the one-argument UpdateState, so patches already in the target state are
				// skipped. Inside PatchPropertyForm, the change is only set in memory and the
				// Apply button is enabled.
				patch.UpdateState(state);
				if (this.ListView != null)
				{
					this.ListView.UpdateItem(patch, false);
				}
				// i is passed before it is incremented, so the first report is 0 of nSelected. A
				// false return stops the loop and leaves the remaining patches unchanged.
				if (ProgressWithCancel.Update(i++, nSelected, false) == false)
					break;
			}
			// Restores the status text, list redraw, form and cursor whether the loop finished or
			// was cancelled.
			ProgressWithCancel.Done();
			Global.StatusBarText = originalStatusText;
			if (this.ListView != null)
				this.ListView.EndUpdate();
			if (activeForm != null)
				activeForm.Enabled = activeFormEnabled;
			Cursor.Current = curCursor;
		}
		private void HandleExplorePatchFolder(object sender, EventArgs e)
		{
			Process OpenFolder = new Process();
			OpenFolder.StartInfo.RedirectStandardOutput = false;
			// Opens the directory part of LocalPath through the shell open verb, which needs
			// UseShellExecute set to true.
			OpenFolder.StartInfo.FileName = Path.GetDirectoryName(this.LocalPath);
			OpenFolder.StartInfo.UseShellExecute = true;
			OpenFolder.StartInfo.Verb = "open";
			OpenFolder.Start();
		}
		private void HandleDownload(object sender, EventArgs e)
		{
			WinconsoleEventArgs args = e as WinconsoleEventArgs;
			if (args == null || args.bFirstHandler == false || args.Nodes == null) return;
			// Copies the selection so the progress form holds its own list. ConvertUIToBiz hands
			// over the very business objects these nodes wrap, so anything the download changes on
			// them is visible through the nodes.
			ArrayList nodeList = new ArrayList(args.Nodes);
			ArrayList patchesToDownload = ConvertUIToBiz(nodeList);

			ProgressForm progress = new ProgressForm(PatchResources.GetString("EventText.DownloadingPatch"));
			//Pass a reference to the listview along to the form.  When done, the form will refresh its contents.

			/* There are two options of where this line should go.
			 * 1. Above - This will cause objects that do not have a native DownloadPatch method to be lost
			 * 2. Below - This will cause objects that do not have a native DownloadPatch method to not update 
			 *            successfully.  So they will stay the same.
			 */
			progress.Data = nodeList;
			//result matches the result delegate found in the UIManager class.
			progress.DownloadPatches(patchesToDownload, new ProgressForm.ResultDelegate(this.StatusResult));
		}

		private void HandleScheduleRemovePatch(object sender, EventArgs e)
		{
			ScheduleRemovePanels.RemovePatchHelper.Go(this, null);
		}

		/// <summary>
		/// Accepts UI patches, list items that wrap them, and business patches, and collects each
		/// one's Vulnerability_Idn. IDs of zero or less are ignored. Repeated IDs collapse into one
		/// dictionary key, so items with IDs 5, 5 and 9 refresh 5 and 9.
		/// </summary>
		internal static void RefreshDownloadedStateForVulsInDB(ICollection patches)
		{
			Dictionary<int, bool> patchIDNs = new Dictionary<int, bool>(); // use a dictionary to uniquefy patchIDNs
			WinConsoleListView lv = null;
			foreach (object o in patches)
			{
				CyviVia.ManagementSuite.PatchBiz.Patch caughtPatch = null;
				if (o is Patch)
				{ // don't know when "Patch" class comes here so its clear.
					caughtPatch = ((Patch)o)._data;
				}
				else if (o is WinConsoleListViewItem)
				{ // have to query the vul for all the patches that may have changed- can't just do selected patch.
					// The list view comes from list items only. With several items, the last one
					// seen wins; with none, the UI step below is skipped.
					lv = ((WinConsoleListViewItem)o).ListView as WinConsoleListView;
					Patch p = ((WinConsoleListViewItem)o).TreeNode as Patch;
					if (null != p)
						caughtPatch = p._data;
				}
				else if (o is CyviVia.ManagementSuite.PatchBiz.Patch)
				{
					caughtPatch = o as CyviVia.ManagementSuite.PatchBiz.Patch;
				}
				if (caughtPatch != null && caughtPatch.Vulnerability_Idn > 0)
				{
					patchIDNs[caughtPatch.Vulnerability_Idn] = true;
				}
			}
			CyviVia.ManagementSuite.PatchBiz.DownloadedStateUpdater downloadedStateUpdater = new CyviVia.ManagementSuite.PatchBiz.DownloadedStateUpdater();
			// The database refresh runs even when no IDs were collected.
			downloadedStateUpdater.RefreshDownloadedStateInDB(patchIDNs.Keys);

			// refresh UI
			if(null != lv)
			{
				lv.BeginUpdate();
				// Only list-item entries get their rows redrawn. Patch and business entries have
				// their database state refreshed but no row update here.
				foreach(object o in patches)
				{
					if( o is WinConsoleListViewItem )
					{
						lv.UpdateItem(((WinConsoleListViewItem)o).TreeNode );
					}
				}
				lv.EndUpdate();
			}
		}

		/// <summary>
		/// Result callback that HandleDownload hands to ProgressForm.
		/// </summary>
		public void StatusResult(ArrayList data, bool succeeded, string message)
		{
			// Without a list view, nothing happens, not even the downloaded-state refresh at the
			// end.
			if (this.ListView == null) return;
			this.ListView.BeginUpdate();
			try
			{
				if (data != null)
				{
					foreach (Patch patch in data)
					{
						this.ListView.UpdateItem(patch, false);
					}
				}
			} 
			catch (Exception ex)
			{
				// A failure while redrawing is logged and swallowed so that EndUpdate below still
				// runs.
				RollingLog.Log(ex.ToString());
			}
			
			// After the rows are redrawn, the database-based refresh runs only when PatchForm
			// reports that it did not refresh the selected definitions itself.
			this.ListView.EndUpdate();

			//even though the files are downloaded,
			//they are not always shown as downloaded in the console...
			//so always refresh the downloaded status for the non-filter case.
			if (false == PatchForm.RefreshDownloadedStateForSelectedVulsInUI())
				RefreshDownloadedStateForVulsInDB(data);
		}

		public bool RemoveFromDB()
		{
			return this._data.RemoveFromDB();
		}

		public static byte[] GetCommandsAsBytes(ArrayList commands)
		{
			return CyviVia.ManagementSuite.PatchBiz.Patch.GetCommandsAsBytes(commands);
		}
		public byte[] GetBlobDataAsBytes()
		{
			return this._data.GetBlobDataAsBytes();
		}
		public void GetBlobDataFromRow(DataRow row)
		{
			this._data.GetBlobDataFromRow(row);
		}
		public bool RemoveAssociatedRegKeysAndFilesFromDatabase()
		{
			return this._data.RemoveAssociatedRegKeysAndFilesFromDatabase();
		}
		public bool SaveBlobData()
		{
			return this._data.SaveBlobData();
		}

		public bool SaveNew()
		{
			return this._data.SaveNew();

		}

		public void UpdateState(CyviVia.ManagementSuite.PatchBiz.Patch.States newState)
		{

			// Returns with no write and no redraw when the state already matches.
			if (this.State == newState) return;
			// While PatchPropertyForm is the active form, the new state is only set on the wrapped
			// patch and the dialog's Apply button is enabled. Elsewhere, the state goes through
			// _data.UpdateState at once with option false.
			if (Form.ActiveForm is PatchPropertyForm && Form.ActiveForm != null)
			{
				this.State = newState;
				((PatchPropertyForm)Form.ActiveForm).btnApply.Enabled = true;
			}
			else
				this._data.UpdateState(newState, false);
			this.OnUpdateImage();
		}

		public void GetBlobData()
		{
			this._data.GetBlobData();
		}
		public static void SetPatchInstallStatus(int Computer_Idn, string patch, string status, int iStatus ,  int time, int type)
		{
			CyviVia.ManagementSuite.PatchBiz.Patch.SetPatchInstallStatus(Computer_Idn, patch, status, iStatus, time, type);
		}

		public static ArrayList GetPatches(CyviVia.ManagementSuite.PatchBiz.Patch.States state, 
			CyviVia.ManagementSuite.Data.VulnerabilityType type, string currentFilterSQL)
		{
			return Patch.ConvertBizToUI( CyviVia.ManagementSuite.PatchBiz.Patch.GetPatches(state, type, currentFilterSQL) );
		}

		public static ArrayList GetIncludedPatches(bool bDetectedOnly, ArrayList vulnerabilityIdnsFilter)
		{
			// Only the first element is checked. A list that starts with UI Vulnerability nodes is
			// converted whole to business objects, and an empty list is passed on as it is.
			if (vulnerabilityIdnsFilter.Count > 0 && vulnerabilityIdnsFilter[0] is Vulnerability)
				vulnerabilityIdnsFilter = Vulnerability.ConvertUIToBiz(vulnerabilityIdnsFilter);
			return Patch.ConvertBizToUI(CyviVia.ManagementSuite.PatchBiz.Patch.GetIncludedPatches(bDetectedOnly, vulnerabilityIdnsFilter));

		}
		/// <summary>
		/// Shorthand for all included patches, detected or not, with an empty additional filter.
		/// </summary>
		public static ArrayList GetIncludedPatches()
		{
			return GetIncludedPatches(false);
		}
		public static ArrayList GetIncludedPatches(bool bDetectedOnly)
		{
			return GetIncludedPatches(bDetectedOnly, "");
		}
		public static ArrayList GetIncludedPatches(bool bDetectedOnly, string additionalFilter)
		{
			
			return Patch.ConvertBizToUI(CyviVia.ManagementSuite.PatchBiz.Patch.GetIncludedPatches(bDetectedOnly, additionalFilter));

		}
		public bool UpdateAssociatedRegKeysFromOldDatabaseSchema()
		{
			return this._data.UpdateAssociatedRegKeysFromOldDatabaseSchema();
		}

		public bool UpdateAssociatedFilesFromOldDatabaseSchema()
		{
			return this._data.UpdateAssociatedFilesFromOldDatabaseSchema();
		}
		public virtual ArrayList GetAssociatedFiles()
		{
			return this._data.GetAssociatedFiles();
		}
		public virtual ArrayList GetAssociatedRegKeys()
		{
			return this._data.GetAssociatedRegKeys();
		}
		public virtual ArrayList GetAssociatedProducts()
		{
			return this._data.GetAssociatedProducts();
		}
		public bool AssociateWithPlatform(string prefixName)
		{
			return this._data.AssociateWithPlatform(prefixName);
		}
		public bool AssociateWithPlatform(int platformID)
		{
			return this._data.AssociateWithPlatform(platformID);
		}
		public virtual ArrayList GetAssociatedPlatforms() { return Platform.ConvertBizToUI(this._data.GetAssociatedPlatforms()); }
		public VulnerabilityXML AssociatedVulnerabilityXML
		{
			get { return this._data.AssociatedVulnerabilityXML; }
			set { this._data.AssociatedVulnerabilityXML = value; }
		}
		public Vulnerability GetAssociatedVulnerability()
		{
			CyviVia.ManagementSuite.PatchBiz.Vulnerability bizVul = CyviVia.ManagementSuite.PatchBiz.Vulnerability.Find(this.Vulnerability_Idn);
			// Returns null when no definition has this patch's Vulnerability_Idn.
			if (bizVul == null) return null;
			return new Vulnerability(bizVul);
		}

		public static ArrayList GetDownloadablePatches(ArrayList patchList)
		{
			// Unwraps, filters in the business layer, and wraps again, so the results are new
			// nodes even for patches that were in the input list.
			return ConvertBizToUI(CyviVia.ManagementSuite.PatchBiz.Patch.GetDownloadablePatches(ConvertUIToBiz(patchList)));
		}

		public List<int> GetComputerIDsWithPatchInstalled(IList<int> fromSet)
		{
			return GetComputersWithPatchForm.Go(fromSet, this._data);
		}
		internal static void PopulateComputerIDsWithPatchInstalled(IList<int> computerIDs, List<CyviVia.ManagementSuite.PatchBiz.Vulnerability> vulsToPopulate)
		{
			GetComputersWithPatchForm.Go(computerIDs, vulsToPopulate);
		}

		public static Patch Find(string Vul_ID, string uniqueName, string lang)
		{
			CyviVia.ManagementSuite.PatchBiz.Patch bizPatch = CyviVia.ManagementSuite.PatchBiz.Patch.Find(Vul_ID, uniqueName, lang);
			// Returns null when no patch matches all three keys.
			if (bizPatch == null) return null;
			return new Patch(bizPatch);
		}
		public override object Clone()
		{
			// Copies the business data through its own Clone, plus this node's handler, check
			// state, colour, image and parent reference. Multicast and UserData keep their
			// defaults on the copy.
			Patch newPatch = new Patch((PatchBiz.Patch)this._data.Clone());
			newPatch.PropertiesHandler = this.PropertiesHandler;
			newPatch.Checked = this.Checked;
			newPatch.ForeColor = this.ForeColor;
			newPatch.ImageIndex = this.ImageIndex;
			newPatch.Parent = this.Parent;
			return newPatch;
		}
		public static string MakeUniqueFilename(string url, string filename)
		{
			return CyviVia.ManagementSuite.PatchBiz.Patch.MakeUniqueFilename(url, filename);
		}
		public void CalculateUniqueFilename()
		{
			this._data.CalculateUniqueFilename();
		}

		public Patch GetNextPatch(bool bMakeSelected)
		{
			if (this.ListView == null) return null;
			// Finds this row and returns the node one row down only if it is a Patch; the last row
			// or a non-patch neighbour gives null. With bMakeSelected, the selection moves to the
			// next row and the list scrolls to it; for example, row 3 is deselected and row 4 is
			// selected.
			int index = this.ListView.ItemIndex(this);
			index++;
			if (index < this.ListView.Items.Count)
			{
				TreeListNode node = ((WinConsoleListViewItem)this.ListView.Items[index]).TreeNode;
				if (node is Patch)
				{
					if (bMakeSelected)
					{
						((WinConsoleListViewItem)this.ListView.Items[index - 1]).Selected = false;
						((WinConsoleListViewItem)this.ListView.Items[index]).Selected = true;
						((WinConsoleListViewItem)this.ListView.Items[index]).EnsureVisible();
					}
					return (Patch)node;
				}
			}
			return null;
		}

		public Patch GetPreviousPatch(bool bMakeSelected)
		{
			if (this.ListView == null) return null;
			// Works like GetNextPatch in the other direction. Row 0 gives index -1 and null;
			// otherwise the row above is checked and, if asked, selected.
			int index = this.ListView.ItemIndex(this);
			index--;
			if (index >= 0)
			{
				TreeListNode node = ((WinConsoleListViewItem)this.ListView.Items[index]).TreeNode;
				if (node is Patch)
				{
					if (bMakeSelected)
					{
						((WinConsoleListViewItem)this.ListView.Items[index + 1]).Selected = false;
						((WinConsoleListViewItem)this.ListView.Items[index]).Selected = true;
						((WinConsoleListViewItem)this.ListView.Items[index]).EnsureVisible();
					}
					return (Patch)node;
				}
			}
			return null;
		}
		public ArrayList Commands
		{
			get { return this._data.Commands; }
			set { this._data.Commands = value; }
		}
		public void AddCommand(PatchCommand command)
		{
			this._data.AddCommand(command);
		}
		public void AddUninstallCommand(PatchCommand command)
		{
			this._data.AddUninstallCommand(command);
		}

		public int CompareTo(object obj)
		{
			// Casts obj to Patch, so a non-Patch argument throws InvalidCastException and null
			// throws NullReferenceException. The ordering itself is whatever the business patch
			// defines.
			return this._data.CompareTo(((Patch)obj)._data);
		}
	}
}
