/*
 * Lists security actions recorded on managed computers, one row per action. EPSColumnHandlerNode
 * runs one of two queries, by application hash or by action code and type, within the start and
 * end dates held on SecurityActivityForm. It caps the rows at a configured maximum and binds them
 * to its ListView as ComputerWithEPSOptions items. RecentEPSActivityNode shows the
 * "SecurityAction" table through the date-filtered custom-column base and builds the same item
 * type. Each item rewrites its numeric codes into display strings and drops meaningless file sizes
 * and dates. Its context menu can allow the action or open a column chooser that reloads the
 * owning handler node.
 */
using System;
using System.Collections;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.PatchBiz;
using System.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.STA;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	/////////////////////////////////////////////////////////////////////////////////////
	//
	// ComputerWithEPSOptions
	//
	/////////////////////////////////////////////////////////////////////////////////////
	///
	public class ComputerWithEPSOptions : CyviVia.ManagementSuite.WinConsole.Computer
	{
		//used to refresh column handler node after changing the columns
		private EPSColumnHandlerNode _columnHandlerNode = null;
		/// <summary>
		/// Built from the whole row; HandleAllowAction reads this field from every selected item,
		/// not just this one.
		/// </summary>
		protected SecurityAction _action = null;
    public SecurityAction SecAction
    {
      get
      {
        return _action;
      }
    }
		
		/// <summary>
		/// Chains to the two-argument constructor first, so the display conversions run before the
		/// handler node is stored; only items built here get the Columns menu entry.
		/// </summary>
		public ComputerWithEPSOptions(EPSColumnHandlerNode columnHandlerNode, DataRow row, ArrayList columns) : this(row, columns)
		{
			_columnHandlerNode = columnHandlerNode;
		}

		public ComputerWithEPSOptions(DataRow row, ArrayList columns) : base(row, columns)
		{
			_action = new SecurityAction(row);
			
			//convert enums to string equivalents for display:
			if (Inventory.ContainsKey(SecurityAction.ActionCodeBnf))
			{
				// Stays null when there is no violation type, and null + string yields just the
				// action text; otherwise the entry becomes "<violation type>: <action code>".
				string prefix = null;
				SecurityActionCode actionCode = (SecurityActionCode)Convert.ToInt32(Inventory[SecurityAction.ActionCodeBnf]);
				//get malware related violation types
				ViolationType vioType = PatchBiz.SecurityActivity.GetViolationTypeByActionCode(actionCode);
				if (vioType != ViolationType.None)
				{
					prefix = SecurityAction.GetViolationTypeAsString(vioType) + ": ";
				}
				// After this the entry holds a display string, not the numeric code.
				Inventory[SecurityAction.ActionCodeBnf] = prefix + SecurityAction.GetActionCodeAsString(actionCode);
			}

			if (Inventory.ContainsKey(SecurityAction.ActionTypeCodeBnf))
			{
				Inventory[SecurityAction.ActionTypeCodeBnf] = SecurityAction.GetActionTypeAsString((SecurityActionType)Convert.ToInt32(Inventory[SecurityAction.ActionTypeCodeBnf]));
			}

			if (Inventory.ContainsKey(SecurityAction.FileSizeBnf))
			{
				// An unconvertible value throws, the exception is caught and the size stays 0, so
				// "0" and "abc" both lead to removal and an empty cell.
				long fileSize = 0L;
				try
				{
					fileSize = Convert.ToInt64(Inventory[SecurityAction.FileSizeBnf]);
				}
				catch{}
				if (fileSize == 0)
				{
					Inventory.Remove(SecurityAction.FileSizeBnf);
				}
			}

			if (Inventory.ContainsKey(SecurityAction.FileDateBnf))
			{
				// An empty string, an unparsable value or a failed ToString leaves MinValue, which
				// the cutoff below then removes.
				DateTime fileDate = DateTime.MinValue;
				try
				{
					string date = Inventory[SecurityAction.FileDateBnf].ToString();
					if (date != null && date.Length > 0)
					{
						fileDate = Convert.ToDateTime(date);
					}
				}
				catch{}
				// Any date before 1 January 1970 is dropped, so a value such as 1601-01-01 shows
				// as blank.
				if (fileDate < new DateTime(1970, 1, 1))
				{
					Inventory.Remove(SecurityAction.FileDateBnf);
				}
			}
		}

		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			// Allow Action is never offered on a rollup database;
			// SecurityActivityForm.UserHasEditRight is passed to the menu along with it.
			if (!DBCache.db.IsRollup)
			{
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.AllowAction"), new EventHandler(HandleAllowAction), false, SecurityActivityForm.UserHasEditRight);
			}
			// Only items created with a column handler node (the three-argument constructor) get
			// the Columns entry.
			if (_columnHandlerNode != null)
			{
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.Columns"), new EventHandler(HandleColumnsClick));
			}
			menu.Add("-");
			// The base adds its own items here, so the two group entries can only be removed after
			// this call.
			base.OnShowContextMenu(menu);
			//removes unnecessary menu items:
			menu.Remove("MenuItem.AddToNewGroup");
			menu.Remove("MenuItem.AddToExistingGroup");
		}
    
		public override bool CanDelete
		{
			get
			{
				return false;
			}
		}
    
		#region event handlers
		/// <summary>
		/// The handler fires once per selected item; only the invocation flagged bFirstHandler does
		/// the work, for all selected nodes in eventArgs.Nodes.
		/// </summary>
		private void HandleAllowAction(object sender, EventArgs e)
		{
			WinconsoleEventArgs eventArgs = e as WinconsoleEventArgs;
			if (eventArgs == null || eventArgs.bFirstHandler == false)
			{
				return;
			}
			System.Windows.Forms.Cursor cursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Each selected node must be a ComputerWithEPSOptions or the foreach cast throws;
			// processing stops at the first AllowAction that returns false.
			foreach(ComputerWithEPSOptions epsComputer in eventArgs.Nodes)
			{
				SecurityActionNode node = new SecurityActionNode(epsComputer._action);
				if (!node.AllowAction())
				{
					break;
				}
			}
			System.Windows.Forms.Cursor.Current = cursor;
		}

		private void HandleColumnsClick(object sender, EventArgs e)
		{
			// On OK the list is re-initialized and reloaded with the same query mode the handler
			// node last used.
			ColumnsForm dlg = new ColumnsForm(_columnHandlerNode);
			if (System.Windows.Forms.DialogResult.OK == dlg.ShowDialog())
			{
				_columnHandlerNode.InitializeWhenContained(ListView);
				_columnHandlerNode.RefreshListOfActions();
			}
		}
		#endregion
	}

	/////////////////////////////////////////////////////////////////////////////////////
	//
	// EPSColumnHandlerNode
	//
	/////////////////////////////////////////////////////////////////////////////////////
  


	public class EPSColumnHandlerNode : PatchTreeListNode
	{
		/// <summary>
		/// Overwritten on every load with the plain or truncated description.
		/// </summary>
		protected System.Windows.Forms.Label _statusField;
		protected string _typeFilter;
		/// <summary>
		/// Seeded from SecurityAction.ColumnsToGetBnf2 and passed to every item built by either
		/// load method.
		/// </summary>
		protected ArrayList _columnBnfs = new ArrayList();
		internal static readonly string ColumnSettingName = "ComputersWithSpecificSecurityAction.";
		private SecurityActionCode _actionCode;
		private SecurityActionType _actionType;

		/// <summary>
		/// Selects the reload mode: null means action-type mode, and any other value, including
		/// this initial empty string, means application mode.
		/// </summary>
		private string _hash = "";
		protected string _scopeList = "";

		public EPSColumnHandlerNode(System.Windows.Forms.Label statusField, string typeFilter) : base()
		{
			_columnBnfs.AddRange(SecurityAction.ColumnsToGetBnf2);
			_statusField = statusField;
			_typeFilter = typeFilter;
		}

		#region Overrides
		public override bool CanConfigureColumns
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Sixteen columns, each 150 pixels wide, use the same BNF as both key and data field; none
		/// is hidden while rearranging.
		/// </summary>
		protected override void OnInitializeColumns(out string[] columnsToHideWhenRearranging)
		{
			columnsToHideWhenRearranging = null;

			_columns.Add(Bnf.Computer.DeviceName, Bnf.Computer.DeviceName, Resources.GetString("ColumnHeader.DeviceName"), 150);
			_columns.Add(SecurityAction.UserNameBnf, SecurityAction.UserNameBnf, PatchResources.GetString("ColumnHeader.User"), 150);
			_columns.Add(SecurityAction.ActionTakenBnf, SecurityAction.ActionTakenBnf, PatchResources.GetString("HIPS_ColumnHeader.Description"), 150);
			_columns.Add(SecurityAction.ActionDateBnf, SecurityAction.ActionDateBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionDate"), 150);
			_columns.Add(SecurityAction.ActionCodeBnf, SecurityAction.ActionCodeBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionCode"), 150);
			_columns.Add(SecurityAction.ApplicationBnf, SecurityAction.ApplicationBnf, PatchResources.GetString("HIPS_ColumnHeader.Application"), 150);
			_columns.Add(SecurityAction.ActionTypeCodeBnf, SecurityAction.ActionTypeCodeBnf, PatchResources.GetString("HIPS_ColumnHeader.ActionType"), 150);
			_columns.Add(SecurityAction.FileSizeBnf, SecurityAction.FileSizeBnf, PatchResources.GetString("ColumnHeader.FileSize"), 150);
			_columns.Add(SecurityAction.FileDateBnf, SecurityAction.FileDateBnf, PatchResources.GetString("ColumnHeader.FileDate"), 150);
			_columns.Add(SecurityAction.FileVersionBnf, SecurityAction.FileVersionBnf, PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), 150);
			_columns.Add(SecurityAction.CompanyNameBnf, SecurityAction.CompanyNameBnf, PatchResources.GetString("ColumnHeader.CompanyName"), 150);
			_columns.Add(SecurityAction.ProductNameBnf, SecurityAction.ProductNameBnf, PatchResources.GetString("ColumnHeader.ProductName"), 150);
			_columns.Add(SecurityAction.ProductVersionBnf, SecurityAction.ProductVersionBnf, PatchResources.GetString("ColumnHeader.ProductVersion"), 150);
			_columns.Add(SecurityAction.MD5HashBnf, SecurityAction.MD5HashBnf, PatchResources.GetString("ColumnHeader.MD5Hash"), 150);
    	_columns.Add(SecurityAction.SHA1HashBnf, SecurityAction.SHA1HashBnf, PatchResources.GetString("ColumnHeader.SHA1Hash"), 150);
			_columns.Add(SecurityAction.SHA256HashBnf, SecurityAction.SHA256HashBnf, PatchResources.GetString("ColumnHeader.SHA256Hash"), 150);
    }
		#endregion

		/// <summary>
		/// Read from SecurityActivityForm on every load, so a reload picks up the form's current
		/// date range.
		/// </summary>
		private DateTime StartDate
		{
			get
			{
				return SecurityActivityForm.StartDate;
			}
		}

		private DateTime EndDate
		{
			get
			{
				return SecurityActivityForm.EndDate;
			}
		}

		internal void GetListOfActionsForApplication(string hash, string scopeList)
		{
      // Saves the current layout before the query changes; RestoreColumns reapplies it in the load
      // below.
      SaveColumns();
			_hash = hash;
			_scopeList = scopeList;

			GetListOfActionsForApplication();
		}

		/// <summary>
		/// Sets a wait cursor, restores columns, queries by _hash, builds up to the configured
		/// maximum of items and binds them to the ListView.
		/// </summary>
		internal void GetListOfActionsForApplication()
		{
			System.Windows.Forms.Cursor currentCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{			
        InitializeWhenContained(ListView);
				RestoreColumns(ListView);

        DataTable table = SecurityAction.GetActionsForApplicationDataTable(_hash, false, _scopeList, _typeFilter, StartDate, EndDate);
				
				ArrayList computers = new ArrayList();
				
				// Example: with the default 5000 and 7000 matching rows, the loop stops after the
				// 5000th item and the status reads the truncated text formatted with 7000 and
				// 5000.
				int maxEntriesToShow = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
				int entriesShown = 0;
				
				_statusField.Text = PatchResources.GetString("HIPS_Header.ComputersInfectedDescription");


				foreach (DataRow row in table.Rows)
				{
					ComputerWithEPSOptions computer = new ComputerWithEPSOptions(this, row, _columnBnfs);
					computer.ListView = ListView;
					computers.Add(computer);
					entriesShown++;
					
					// The test runs after each add, so exactly 5000 rows also gets the truncated
					// text, and a setting of 0 or less still shows one row.
					if (entriesShown >= maxEntriesToShow)
					{
						_statusField.Text = String.Format(PatchResources.GetString("HIPS_Header.ComputersInfectedDescriptionTruncated"), table.Rows.Count, maxEntriesToShow);
						break;
					}
				}

				// Reached only on success; if anything above throws, the exception is logged and
				// the previous data source stays bound.
				ListView.DataSource = computers;			
			}
			catch (Exception e)
			{
				RollingLog.Log(e.ToString());
			}
			
			System.Windows.Forms.Cursor.Current = currentCursor;
		}

		internal void GetListOfActionsForActionType(SecurityActionCode actionCode, SecurityActionType actionType, string scopeList)
		{
			SaveColumns();
			_actionCode = actionCode;
			_actionType = actionType;
			_scopeList = scopeList;
			// A null hash switches RefreshListOfActions to the action-type query.
			_hash = null;

			GetListOfActionsForActionType();
		}

		/// <summary>
		/// Same flow as the application load, but the query filters by the stored action code and
		/// type instead of a hash.
		/// </summary>
		internal void GetListOfActionsForActionType()
		{
			System.Windows.Forms.Cursor currentCursor = System.Windows.Forms.Cursor.Current;
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

			try
			{			
        InitializeWhenContained(ListView);
				RestoreColumns(ListView);

        DataTable table = SecurityAction.GetActionsForActionTypeDataTable(_actionCode, _actionType, _scopeList,_typeFilter,StartDate, EndDate);
				
				ArrayList computers = new ArrayList();
				
				int maxEntriesToShow = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
				int entriesShown = 0;
				
				_statusField.Text = PatchResources.GetString("HIPS_Header.ComputersInfectedDescription");

				foreach (DataRow row in table.Rows)
				{
					ComputerWithEPSOptions computer = new ComputerWithEPSOptions(this, row, _columnBnfs);
					computers.Add(computer);
					computer.ListView = ListView;
					entriesShown++;
					
					if (entriesShown >= maxEntriesToShow)
					{
						_statusField.Text = String.Format(PatchResources.GetString("HIPS_Header.ComputersInfectedDescriptionTruncated"), table.Rows.Count, maxEntriesToShow);
						break;
					}
				}

				ListView.DataSource = computers;			
			}
			catch (Exception e)
			{
				RollingLog.Log(e.ToString());
			}
			
			System.Windows.Forms.Cursor.Current = currentCursor;
		}

		/// <summary>
		/// Reloads the rows from the database before the base refresh runs.
		/// </summary>
		public override void Refresh()
		{
			RefreshListOfActions();
			base.Refresh();
		}
		

		internal void RefreshListOfActions()
		{
			if (_hash == null)
			{
				GetListOfActionsForActionType();
			}
			else
			{
				GetListOfActionsForApplication();
			}
		}
	}

  /////////////////////////////////////////////////////////////////////////////////////
  //
  // RecentEPSActivityNode
  //
  /////////////////////////////////////////////////////////////////////////////////////
  
	public class RecentEPSActivityNode : DateFilteredCustomColumnSetNode
  {
    public RecentEPSActivityNode() : base()
    {
      Text = PatchResources.GetString("TreeNode.RecentActivity");

      ImageIndex = 0x6f;	//BolderEyeGlasses
      SelectedImageIndex = ImageIndex;
    }

		/// <summary>
		/// Item IDs are assigned after the base has shown the items.
		/// </summary>
		protected override void OnShowListItems(ArrayList items)
    {
      base.OnShowListItems(items);

		  SetItemIDs(items);
    }

		public override string Title
		{
			get
			{
				return Text;
			}
		}

		protected override CustomColumnStruct[] CustomColumnStructArray
		{
			get
			{
				// Display order here starts with the action date and differs from the handler
				// node's column order; the third argument runs 0 to 15.
				return new CustomColumnStruct[]
				       {
					       new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.ActionDate"), SecurityAction.ActionDateBnf, 0),
					       new CustomColumnStruct(Resources.GetString("ColumnHeader.DeviceName"), Bnf.Computer.DeviceName, 1),
					       new CustomColumnStruct(PatchResources.GetString("ColumnHeader.User"), SecurityAction.UserNameBnf, 2),
					       new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.ActionCode"), SecurityAction.ActionCodeBnf, 3),
                 new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.Description"), SecurityAction.ActionTakenBnf, 4),
					       new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.Application"), SecurityAction.ApplicationBnf, 5),
					       new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), SecurityAction.FileVersionBnf, 6),
					       new CustomColumnStruct(PatchResources.GetString("ColumnHeader.FileSize"), SecurityAction.FileSizeBnf, 7),
					       new CustomColumnStruct(PatchResources.GetString("ColumnHeader.FileDate"), SecurityAction.FileDateBnf, 8),
                 new CustomColumnStruct(PatchResources.GetString("ColumnHeader.CompanyName"), SecurityAction.CompanyNameBnf, 9),
                 new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ProductName"), SecurityAction.ProductNameBnf, 10),
                 new CustomColumnStruct(PatchResources.GetString("ColumnHeader.ProductVersion"), SecurityAction.ProductVersionBnf, 11),
					       new CustomColumnStruct(PatchResources.GetString("HIPS_ColumnHeader.ActionType"), SecurityAction.ActionTypeCodeBnf, 12),
                 new CustomColumnStruct(PatchResources.GetString("ColumnHeader.MD5Hash"), SecurityAction.MD5HashBnf, 13),
				         new CustomColumnStruct(PatchResources.GetString("ColumnHeader.SHA1Hash"), SecurityAction.SHA1HashBnf, 14),
					       new CustomColumnStruct(PatchResources.GetString("ColumnHeader.SHA256Hash"), SecurityAction.SHA256HashBnf, 15)
				       };
			}
		}
		public override System.Windows.Forms.ImageList SmallImageList
		{
			get
			{
				return WinConsole.Global.Bitmaps._imageList;
			}
		}

    protected override string TableName
    {
      get
      {
        return "SecurityAction";
      }
    }

		/// <summary>
		/// Built without a handler node, so these items have no Columns menu entry.
		/// </summary>
		protected override object BuildComputer(DataRow row, ArrayList columnBnfs)
    {
      return new ComputerWithEPSOptions(row, columnBnfs);
    }

		protected override void AddRequiredColumns(ArrayList columnBnfs, ArrayList qualifiers)
    {
			base.AddRequiredColumns(columnBnfs, qualifiers);

      // Adds the config GUID and location id columns if missing, each with an empty qualifier so
      // the two lists stay index-aligned; the Contains checks prevent duplicates.
      if (!columnBnfs.Contains(SecurityAction.ConfigGUIDBnf))
      {
        columnBnfs.Add(SecurityAction.ConfigGUIDBnf);
				qualifiers.Add("");
      }
			if (!columnBnfs.Contains(SecurityAction.LocationIdBnf))
			{
				columnBnfs.Add(SecurityAction.LocationIdBnf);
				qualifiers.Add("");
			}
		}
  }
}
