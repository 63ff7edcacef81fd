using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

using System.Linq;
using CyviVia.ManagementSuite.ToolsXml;

namespace CyviVia.ManagementSuite.PatchManagement {
	/// <summary>
	/// Summary description for PatchTreeListNode.
	/// </summary>
	public class PatchTreeListNode : WinConsole.TreeListNode, IComparable {

    /// <summary>
    /// Column Definitions available
    /// </summary>
    public CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeaderCollection AvailableColumns { get { return _columns; } }

    /// <summary>
    /// Column definitions built by OnInitializeColumns. Looked up by field name when rearranging,
    /// so only columns added here can ever be shown.
    /// </summary>
    protected CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeaderCollection _columns = new CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeaderCollection();

		#region override Properties

    public override bool HasRight {
      get { return PatchForm.HasPatchEditRightPublic; }
    }

    public override string ColumnWidthsName
    {
        get
        {
            // When no name was given through InitializeWhenContained(name, listview), the base
            // class name is used for saving widths.
            if (_columnWidthsName == null)
            {
                return base.ColumnWidthsName;
            }
            return _columnWidthsName;
        }
    }

		#endregion

		#region Initialization
    private string _columnWidthsName;
    
    /// <summary>
    /// Initialize custom column lists
    /// </summary>
    /// <param name="name">Name to use when saving column widths</param>
    /// <param name="listview">The listview to use</param>
    public void InitializeWhenContained(string name, WinConsole.WinConsoleListView listview)
    {
        // The name must be set before initializing, because the column order key built from
        // ColumnWidthsName is read while the columns are rearranged.
        _columnWidthsName = name;
        InitializeWhenContained(listview);
    }

    /// <summary>
    /// Initialize columns and get WinConsoleListView associated with OnInitializeColumns
    /// Called every time the node is selected in the tree
    /// </summary>
    /// <param name="listview"></param>
    public void InitializeWhenContained(WinConsole.WinConsoleListView listview)
    {
        ListView = listview;
        // Cleared on every selection so that repeated calls do not add the same column definitions
        // twice.
        this._columns.Clear();
        OnInitializeColumns(listview);
    }

    /// <summary>
    /// Name used when saving column order in patch settings
    /// </summary>
    public string ColumnOrderPatchSettingsName {
      get {
        // When WinConsole's configurator owns the columns, the order is kept there and not in
        // patch settings.
        if (CanConfigureColumns) {
          throw new ApplicationException("Shouldn't be asking for column order information in patch settings if using winconsole's column configurator");
        }
        // The key is per user and per view. For example a width name "Vulns" and user ID 7 give
        // "col_Vulns.7".
        return string.Format("col_{0}.{1}", ColumnWidthsName, GlobalBiz.UserID);
      }
    }

    /// <summary>
    ///  Implementation point to initialize columns.
    /// </summary>
    protected virtual void OnInitializeColumns() {}

    /// <summary>
    /// Initialize columns for a listview w/o customization ability
    /// </summary>
    /// <param name="listView"></param>
    protected override void OnInitializeColumns(WinConsole.WinConsoleListView listView)
    {
      // Definitions are rebuilt from scratch, then placed in the saved user order and filtered by
      // columnsToHide.
      _columns.Clear();
      string[] columnsToHide;
      this.OnInitializeColumns(out columnsToHide);
      RearrangeColumns(listView.Columns, columnsToHide);
    }
		protected virtual void OnInitializeColumns(out string[] columnsToHide)
		{
			// Subclasses that hide nothing override only the parameterless overload. This default
			// forwards to it and hides no columns.
			columnsToHide = null;
			OnInitializeColumns ();
		}


		public void ConfigureColumns()
		{
			// Both arguments are null because the handler is invoked directly rather than from a
			// menu event.
			HandleConfigColsClick(null, null);
		}
    /// <summary>
    /// Rearrange the columns based upon their user-specified order
    /// </summary>
    public void RearrangeColumns(CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeaderCollection listViewColumns)
    {
			RearrangeColumns(listViewColumns, null);
    }

		bool IsStringInArray(string[] array, string str)
		{
			// A null array means nothing is hidden, so every name is reported as absent.
			if (array != null)
			{
				foreach (string s in array)
				{
					if (str == s)
					{
						return true;
					}
				}
			}
			return false;
		}
    /// <summary>
    /// Rearrange the columns based upon their user-specified order
    /// </summary>
    public void RearrangeColumns(CyviVia.ManagementSuite.WinConsole.WinConsoleColumnHeaderCollection listViewColumns, string[] columnsToHide)
    {
      // Saved order is read before the list view is cleared. Defaults are used when there is no
      // saved order or the configurator is active.
      string[] namesToDisplay = this.GetColumnNamesToDisplay(false);
      
      listViewColumns.Clear();
      foreach (string strName in namesToDisplay)
      {
        if (!IsStringInArray(columnsToHide, strName))
        {
           WinConsole.WinConsoleColumnHeader newCol = _columns[strName];
          // A saved name may no longer have a definition, for example when a column was removed.
          // Such names are skipped rather than failing.
          if (newCol != null)
          {
            listViewColumns.Add(newCol);
          }
        }
      }
    }

    internal string[] GetColumnNamesToDisplay(bool defaults) {
      string columnOrderString = null;
      // Saved settings are consulted only when defaults are not requested and the WinConsole
      // configurator is not in use.
      if (!defaults && !CanConfigureColumns) {
        columnOrderString = PatchSettings.GetStringValue(ColumnOrderPatchSettingsName);
      }
      // With no saved order, the first field of each defined column is used, in definition order.
      // For example columns A, B, C give "A,B,C".
      if (columnOrderString == null) {
        columnOrderString = "";
        foreach (WinConsole.WinConsoleColumnHeader col in this._columns) {
          columnOrderString = columnOrderString + col.Fields[0] + ",";
        }
        // The trailing comma is trimmed so that Split does not yield an empty last name. With no
        // columns at all, Split("") still returns one empty string.
        columnOrderString = columnOrderString.TrimEnd(',');
      }
      // The result is in display order, though the variable name says otherwise. Unknown names are
      // dropped later by RearrangeColumns.
      string[] namesToDisplayAndNotInOrder = columnOrderString.Split(',');
      return namesToDisplayAndNotInOrder;
    }
    #region IComparable

    public int CompareTo(object obj) {
      // Nodes are ordered by their display text, which is ordinal-insensitive culture comparison
      // of string.CompareTo. A null obj throws here.
      return this.ToString().CompareTo(obj.ToString());
    }

    #endregion

		#endregion

  }

	/// <summary>
	/// Platform tree list node
	/// </summary>
	public class Platform : PatchTreeListNode {

		#region Data

    /// <summary>
    /// Most members below dereference this field, so the parameterless constructor leaves the node
    /// unusable until it is assigned.
    /// </summary>
    public CyviVia.ManagementSuite.PatchBiz.Platform _data;

		#region Properties

    public override int ID {
      get { return _data.ID; }
      // Both the business object and the tree node are kept in step, so the node's ID matches the
      // stored platform.
      set { _data.ID = value; base.ID = value; }
    }

    public string Name {
      get { return _data.Name; }
      // Setting the name also updates the text shown in the tree, which ToString and sorting rely
      // on.
      set { _data.Name = value; base.Text = value; }
    }

    public Type SetListViewType {
      get { return _data.SetListViewType; }
      set { _data.SetListViewType = value; }
    }

    public string FilePrefix {
      get { return _data.FilePrefix; }
      set { _data.FilePrefix = value; }
    }

		#endregion

		#endregion

		#region Construction

    /// <summary>
    /// Initialize skips reading _data.ID while _data is still null.
    /// </summary>
    public Platform() {
      Initialize();
    }
    public Platform( DataRow row ) {
      _data = new PatchBiz.Platform(row);
      Initialize();
    }
    public Platform( PatchBiz.Platform data ) {
      _data = data;
      Initialize();
    }
	  public Platform( string name, string filePrefix ) {
      _data = new PatchBiz.Platform(name, filePrefix);
      Initialize();
    }

    /// <summary>
    /// Initialize values
    /// </summary>
    protected void Initialize() {
      if (_data != null) {
        base.ID = _data.ID;
      }
      ImageIndex = 4;
      SelectedImageIndex = ImageIndex;
    }

    /// <summary>
    /// Fill object from db row
    /// </summary>
    /// <returns>true if valid, false if row is not valid</returns>
    public bool Fill( DataRow row ) {
      return _data.Fill(row);
    }

    /// <summary>
    /// Convert an ArrayList of PatchBiz.Platform objects to a collection of UI objects
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    internal static ArrayList ConvertBizToUI(ArrayList input) {
      if (input == null) {
        return null;
      }
      ArrayList arOut = new ArrayList();
      foreach (PatchBiz.Platform item in input) {
        Platform uiItem = new Platform(item);
        arOut.Add(uiItem);
      }
      return arOut;
    }
		#endregion

		#region WinConsole.TreeListNode overrides

		#region Properties
    public override bool CanSearch {
			get {
				return true;
			}
		}
		#endregion

		#region Methods

    public override string ToString() {
      return this.Name;
    }

    protected override void OnInitializeColumns()
		{
			// The columns depend on what the platform lists. A type other than Vulnerability or
			// Patch gets no columns.
			if( _data.SetListViewType == typeof(Vulnerability) )
			{
        Vulnerability.AddColumns(VulnerabilityType.All, _columns, true, false, false, true, false, true);

        return;
			}
      if( _data.SetListViewType == typeof(Patch) )
      {
        Patch.AddColumns(_columns, false, VulnerabilityType.All);
      }
    }

    protected override void OnShowListItems(ArrayList items) {
      // A platform with no list type shows nothing in the list view.
      if( _data.SetListViewType == null ) {
        return;
      }
      if( _data.SetListViewType == typeof(Vulnerability) ) {
        // If not connected to internet and the group isn't cached, there will be
        //  no associated vulnerabilities to show.
        ArrayList associatedVulnerabilities = this.GetAssociatedVulnerabilities(false);
        if( associatedVulnerabilities != null ) {
          foreach( Vulnerability item in associatedVulnerabilities ) {
            items.Add(item);
          }
        }
      }
      else if( _data.SetListViewType == typeof(Patch) ) {
        // All patches are listed, not only enabled ones, matching the vulnerability branch above.
        ArrayList associatedPatches = this.GetAssociatedPatches(false);
        if( associatedPatches != null ) {
          foreach( Patch item in associatedPatches ) {
            items.Add(item);
          }
        }
      }
    }

		#endregion
    #endregion

    public static bool RemoveUnusedPlatforms()
    {
      return PatchBiz.Platform.RemoveUnusedPlatforms();
    }

    /// <summary>
    /// Save this platform to the database.  
    /// If the platform already exists in the database the return value is false.
    /// </summary>
    /// <returns>true if saved, false if the platform already exists</returns>
    public bool Save() {
      return _data.Save();
    }

    /// <summary>
    /// Find a platform instance by its ID
    /// </summary>
    /// <param name="id">ID of instance to find</param>
    /// <returns>A platform or null</returns>
    public static Platform Find(int id) {
      PatchBiz.Platform p = PatchBiz.Platform.Find(id);
        if (p == null){
            return null;
        }else{
            return new Platform(p);
        }
    }
    /// <summary>
    /// Find a platform instance by its platform, e.g. "Win2k"
    /// </summary>
    /// <param name="FilePrefix">File prefix to find</param>
    /// <returns>A platform or null</returns>
    public static Platform Find(string FilePrefix)
    {
      PatchBiz.Platform p = PatchBiz.Platform.Find(FilePrefix);
      if (p == null)
      {
        return null;
      }
        return new Platform(p);
    }
    #region Static Utility Methods

		/// <summary>
		/// Determine if platforms contains a platform with the specified file-prefix, (case insensitive)
		/// </summary>
		/// <param name="platforms">List of platform objects</param>
		/// <param name="filePrefix">File Prefix</param>
		/// <returns></returns>
    public static bool ContainsPlatform(ArrayList platforms, string filePrefix) {
      foreach( Platform p in platforms ) {
        // Comparison is case-insensitive through ToLower, for example "WIN2K" matches "win2k".
        // Every element must be a Platform with a non-null FilePrefix, or the cast or call throws.
        if( p.FilePrefix.ToLower() == filePrefix.ToLower() ) {
          return true;
        }
      }
      return false;
    }
    /// <summary>
    /// Get all active platforms
    /// </summary>
    /// <returns></returns>
    public static ArrayList GetPlatforms() {
      return ConvertBizToUI(PatchBiz.Platform.GetPlatforms());
    }
    #endregion 

    /// <summary>
    /// Get the vulnerabilities associated with this platform.
    /// </summary>
    /// <param name="lang">A locale code of vulnerabilities to return (e.g. 1033 for English)</param>
    /// <param name="types">The types of vulnerabilities by wich to filter.  A string with mulitple values should be separated by ','s 
    ///                     Provide NULL to ignore type.</param>
    /// <returns>An ArrayList of Vulnerability instances with associated information</returns>
    public System.Collections.ArrayList GetAssociatedVulnerabilitiesByLanguageAndType(string lang, string types)
    {
      return Vulnerability.ConvertBizToUI(_data.GetAssociatedVulnerabilitiesByLanguageAndType(lang, types));
    }

    /// <summary>
    /// Get the vulnerabilities associated with this platform.
    /// </summary>
    /// <param name="bEnabledOnly">Only include enabled vulnerabilities if true.</param>
    /// <param name="lang">A locale code of vulnerabilities to return (e.g. 1033 for English)</param>
    /// <returns>An ArrayList of Vulnerability instances with associated information</returns>
    public System.Collections.ArrayList GetAssociatedVulnerabilitiesByLanguage(bool bEnabledOnly, string lang) {
      return Vulnerability.ConvertBizToUI( _data.GetAssociatedVulnerabilitiesByLanguage(bEnabledOnly, lang));
    }

    /// <summary>
    /// Get the vulnerabilities associated with this platform.
    /// </summary>
    /// <param name="bEnabledOnly">Only include enabled vulnerabilities if true.</param>
    /// <returns>An ArrayList of Vulnerability instances with associated information</returns>
    public ArrayList GetAssociatedVulnerabilities(bool bEnabledOnly) {
      // A null language is passed down, leaving language filtering to the business layer.
      return GetAssociatedVulnerabilitiesByLanguage(bEnabledOnly, null);
    }

    /// <summary>
    /// Get the patches associated with this platform
    /// </summary>
    /// <param name="bEnabledOnly">Only include enabled patches if true.</param>
    /// <returns>An ArrayList of Patch instances with associated information</returns>
    public ArrayList GetAssociatedPatches(bool bEnabledOnly) {
      return Patch.ConvertBizToUI( _data.GetAssociatedPatches( bEnabledOnly ) );
    }

    /// <summary>
    /// Gets the products assoicated with this platforms (for Head Start)
    /// </summary>
    /// <returns>An ArrayList of PatchProduct instances with associated information</returns>
    public System.Collections.ArrayList GetAssociatedProducts() {
      return PatchProduct.ConvertBizToUI(_data.GetAssociatedProducts());
    }

    public override object Clone() {
      // The business data is cloned, so the copy does not share state with this node's platform.
      Platform res = new Platform((CyviVia.ManagementSuite.PatchBiz.Platform)_data.Clone());
      return res;
    }
    internal static bool PlatformsAreRepairable( ArrayList platforms ) {
      ArrayList platformNames = new ArrayList();
      foreach( object o in platforms) {
        // The list may mix Platform nodes and other objects. Non-platforms contribute their
        // ToString text as the prefix.
        if( o is Platform ) {
          platformNames.Add( ((Platform)o).FilePrefix);
        } else {
          platformNames.Add( o.ToString());
        }
      }
      return PatchBiz.Platform.PlatformsAreRepairable( platformNames );
    }

    public static void EnsurePredefinedPlatformsExist() {
      PatchBiz.Platform.EnsurePredefinedPlatformsExist();
    }
  }
	/// <summary>
	/// Node in TreeList to archiveList/Policy Server logs
	/// </summary>
	public class PolicyServerLogsNode : WinConsole.TreeListNode
	{
    #region Data & Construction

    private DataTable _table = null;
    private Label _logStatus;

    public string Name {
      get { return base.Text; }
    }

		/// <summary>
		/// PolicyServerLogsNode constructor
		/// </summary>
		public PolicyServerLogsNode() {
			this.Text = PatchResources.GetString("Node.PolicyServerLogs");

      // The same image is used whether the node is selected or not.
      this.ImageIndex = 75;
      this.SelectedImageIndex = 75;
      // The panel is created here because UsePanel is true until logs are downloaded, and Panel
      // must not return null before then.
      InitializeLogStatusPanel();
		}
    #endregion

    #region WinConsole.TreeListNode overrides
    public override bool CanSearch
    {
      get
      {
        return true;
      }
    }

    /// <summary>
    /// ToString override, returns node name
    /// </summary>
    /// <returns>Name of node or empty string</returns>
    public override string ToString() {
      return this.Name;
    }

    /// <summary>
    /// Download policy server logs from db
    /// </summary>
    /// <returns></returns>
    private DataTable GetPolicyServerLogs() {
      DataTable log = null;

      // Reached through reflection, so this project needs no compile-time reference to that
      // assembly. Load and GetType failures are outside the try and will propagate.
      Assembly assem = Assembly.Load("CyviVia.ManagementSuite.ScanAndBlock.Winconsole");
      Type type = assem.GetType("CyviVia.ManagementSuite.ScanAndBlock.Winconsole.Report");

      MethodInfo method = type.GetMethod("GetAllReportData");
      try {
        // A failed call yields null, which the caller shows as an "unable to download" message.
        log = method.Invoke(null, new object[0]) as DataTable;
      } catch {
      }
      return log;
    }

    protected override void OnShowListItems(ArrayList items)
    {
      if( _table != null ) {
        foreach(DataRow row in _table.Rows) {
          items.Add( new LogEntry(row));
        }
        base.OnShowListItems (items);
      }
    }

    /// <summary>
    /// Translate the column name to a localized column name
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private string GetLocalizedColumnName(string name) {
      // Known log column names map to localized headers. Any other name is shown as-is.
      if( name == "Date" ) {
        return PatchResources.GetString("ColumnHeader.Date");
      } else if( name == "Level" ) {
        return PatchResources.GetString("ColumnHeader.Level");
      } else if( name == "State" ) {
        return PatchResources.GetString("ColumnHeader.State");
      } else if( name == "Reason" ) {
        return PatchResources.GetString("ColumnHeader.Reason");
      } else if( name == "Device" ) {
        return PatchResources.GetString("ColumnHeader.Device");
      } else if( name == "User" ) {
        return PatchResources.GetString("ColumnHeader.User");
      } else if( name == "Domain" ) {
        return PatchResources.GetString("ColumnHeader.Domain");
      } else if( name == "DeviceID" ) {
        return PatchResources.GetString("ColumnHeader.DeviceId");
      } else if( name == "IP Address" ) {
        return PatchResources.GetString("ColumnHeader.IPAddress");
      } else if( name == "MAC Address" ) {
        return PatchResources.GetString("ColumnHeader.MACAddress");
      } else if (name == "Posture Validation Server"){
        return PatchResources.GetString("ColumnHeader.PostureValidationServer");
      }
      return name;
    }

    protected override void OnInitializeColumns(WinConsole.WinConsoleListView listView)
    {
      // Columns come from the downloaded table itself, so no columns are defined until a download
      // succeeds.
      if( _table != null ) {
        foreach( DataColumn col in _table.Columns ) {
          listView.Columns.Add(col.ColumnName, GetLocalizedColumnName(col.ColumnName));
        }
      }
    }
    /// <summary>
    /// Lets the winconsole know to display a special panel in the winconsolelistview
    /// when it is empty.
    /// </summary>
    /// <value></value>
    public override bool UsePanel {
      get {
        // The status panel replaces the list while no table is loaded, covering both before
        // download and after a failed one.
        return _table == null;
      }
    }

    /// <summary>
    /// Accesss the panel 
    /// </summary>
    public override Control Panel {
      get {
        return _logStatus;
      }
    }
    #endregion WinConsole.TreeListNode overrides

    private void InitializeLogStatusPanel() {
      _logStatus = new Label();
      _logStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      _logStatus.BackColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.Window);
      _logStatus.ForeColor = System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.WindowText);
      _logStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      _logStatus.Text = PatchResources.GetString("PanelText.ClickToDownload");
    }

    /// <summary>
    /// Add "download" menu item to right-click menu
    /// </summary>
    /// <param name="menu"></param>
    protected override void OnShowContextMenu(WinConsole.WinConsoleContextMenu menu)
    {
      // Download is the default item, so activating the node triggers it.
      menu.Add("MenuItem.Download", new System.EventHandler(this.HandleDownloadMenuClick), true);
      menu.Add("-");
      menu.DefaultItem = "MenuItem.Download";
      base.OnShowContextMenu (menu);
    }

    private void HandleDownloadMenuClick(object sender, System.EventArgs e) {
      if( _table != null ) {
        // The old data is dropped first so that UsePanel turns true and the status panel shows
        // during the download.
        _table.Clear();
        _table = null;
      }
      _logStatus.Text = PatchResources.GetString("PanelText.DownloadingLogData");
      // The panel is repainted immediately because the download below runs synchronously on the UI
      // thread.
      Refresh();
      _logStatus.Update();
      _table = GetPolicyServerLogs(); 
      if( _table == null ) {
        _logStatus.Text = PatchResources.GetString("PanelText.UnableToDownloadLogData");
      }
      // Refresh again so the list shows the new rows, or the panel shows the failure text.
      Refresh();
    }

    /// <summary>
    /// Wrapper for a datarow to provide display to the WinConsoleListView
    /// </summary>
    public class LogEntry : WinConsole.TreeListNode {
      DataRow _row;

      public override object ListViewData {
        get {
          // The raw row is handed to the list view, which shows its fields under the table-derived
          // columns.
          return _row;
        }
      }

      public LogEntry( DataRow row ) {
        _row = row;
      }
    }
  }
}
