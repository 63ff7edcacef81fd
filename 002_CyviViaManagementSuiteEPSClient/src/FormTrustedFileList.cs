using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
	/// <summary>
	/// Tab that lists entries from the local and global permission databases. It reads temporary
	/// copies of both files, never the files themselves, and feeds a virtual ListView through a
	/// cache of up to cacheSize rows.
	/// </summary>
	public class FormTrustedFileList : Form, IFormTab
	{
		private readonly LDSecSvc service;
		private readonly Configuration config;
		private readonly object _db_lock = new object();
		private readonly object cache_lock = new object();
		private SQLite3DB _db;
		List<PassEntry> cache;
		int firstCachedItem;
		const int cacheSize = 25;
		private int sortOrder = 3;	// default is by file name
		private bool sortDesc;
		private string currentFileFilter = "";
		private const int scope_local = 1;
		private const int scope_remote = 2;
		/// <summary>
		/// Pairs a database path with its temporary copy. Timestamp is the source's last write time
		/// when it was last copied; MinValue forces the next refresh to copy again.
		/// </summary>
		struct TrusteFileListCopy
		{
			public string FileName;
			public string CopyName;
			public DateTime Timestamp;
			
			public TrusteFileListCopy(string FileName)
			{
				this.FileName = FileName;
				CopyName = Utils.GetTempFileName();
				Timestamp = DateTime.MinValue;
			}
		}
		
		TrusteFileListCopy LocalTFL;
		TrusteFileListCopy RemoteTFL;
		private static readonly int[] ColumnWidth = { 380, 68 };
		
		private bool __UseLocalPermissionList;

		#region EPS 11.0 SQLite - related

		private class PassEntry
		{
			public int scope { get; set; }
			public int id { get; set; }
			public string fileName { get; set; }
			public EpsPermissions flags { get; set; }
			public DateTime certifDateTime { get; set; }
			public int _group { get; set; }
			public int type { get; set; }
			public string content  { get; set; }
		}
		#endregion

		public FormTrustedFileList(LDSecSvc service, Configuration config)
		{
			InitializeComponent();
			this.service = service;
			this.config = config;
			
			// Enable the virtual mode for the ListView
			trustedFilesLV.VirtualMode = true;
			trustedFilesLV.VirtualListSize = 0;
			trustedFilesLV.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(trustedFilesLV_RetrieveVirtualItem);
			trustedFilesLV.CacheVirtualItems += new CacheVirtualItemsEventHandler(trustedFilesLV_CacheVirtualItems);
			
			LocalTFL = new TrusteFileListCopy(Path.Combine(Utils.MyPath, "local.db"));
			RemoteTFL = new TrusteFileListCopy(Path.Combine(Utils.MyPath, "remote.db"));
			
			OnConfigReload();
		}
		
		/// <summary>
		/// The connection keeps both copies open, so it is disposed before the copies are deleted.
		/// A failed delete is ignored and leaves the temporary files behind.
		/// </summary>
		private void FormTrustedFileList_FormClosed(object sender, FormClosedEventArgs e)
		{
			lock (_db_lock)
			{
				if (_db != null)
				{
					_db.Dispose();
					_db = null;
				}
				try
				{
					File.Delete(LocalTFL.CopyName);
					File.Delete(RemoteTFL.CopyName);
				}
				catch
				{
					/* ignored */
				}
			}
		}

		/// <summary>
		/// Method invoked when the form is loaded
		/// </summary>
		/// <param name="sender">The sender of the Event</param>
		/// <param name="e">The Event arguments</param>
		private void MainForm_TrustedFiles_Load(object sender, EventArgs e)
		{
			Utils.MakeRowSelect(trustedFilesLV.Handle);
		}
		
		#region EPS 11.0 Sqlite related
		
		/// <summary>
		/// Builds the row query: local rows (scope 1, "main") only while the local toggle is
		/// checked, unioned with global rows (scope 2, "db2"). Only SHA1 identifiers are read, and
		/// group 3 is left out. Passing -1 drops the matching clause. OFFSET follows LIMIT, as
		/// SQLite requires, so offset only works together with limit.
		/// </summary>
		private string BuildSqlQuery(string fileNameFilter = null, int offset = -1, int limit = -1, int order = -1, bool desc = false)
		{
			const int itMd5Digest = 0, itSha256Digest = 1, itSha1Digest = 2;	/* seems that we don't use itSha256Digest */

			// Quotes are doubled to stay inside the SQL literal, so "a'b" becomes "a''b".
			if (fileNameFilter != null)
				fileNameFilter = fileNameFilter.Replace("'", "''");

			var sb = new StringBuilder(2048);
			var qry = "SELECT {0}, {1}.entries.id, {1}.entries.fileName, {1}.entries.flags, {1}.entries.certifDateTime, {1}.entries._group, {1}.identifiers.type, {1}.identifiers.content " +
				" FROM {1}.entries, {1}.identifiers WHERE {1}.entries._group!=3 AND {1}.entries.id={1}.identifiers.entry AND {1}.identifiers.type = " + itSha1Digest;
			if (trustedFilesDisplayLocal.Checked)
			{
				sb.AppendFormat(qry, scope_local, "main");
				if (!string.IsNullOrEmpty(fileNameFilter))
					sb.AppendFormat(" AND main.entries.fileName LIKE '%{0}%' ", fileNameFilter);
				// The first column differs between the two scopes, so UNION never merges a local
				// row with a global one.
				sb.Append(" UNION ");
			}
			sb.AppendFormat(qry, scope_remote, "db2");			// we always display TFL.db contents
			if (!string.IsNullOrEmpty(fileNameFilter))
				sb.AppendFormat(" AND db2.entries.fileName LIKE '%{0}%' ", fileNameFilter);

			if (order != -1)
			{
				// ORDER BY uses the 1-based column position in the SELECT: 1 is scope, 3 is
				// fileName and 5 is certifDateTime.
				sb.AppendFormat(" ORDER BY {0}", order);
				if (desc)
					sb.Append(" DESC");
			}

			if (limit != -1)
			{
				sb.AppendFormat(" LIMIT {0}", limit);
			}

			if (offset != -1)
			{
				sb.AppendFormat(" OFFSET {0}", offset);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Counts the same filtered query that paging uses, so VirtualListSize matches the pages.
		/// Any error, including having no connection, yields 0 and an empty list.
		/// </summary>
		private int GetEntryCount(string fileNameFilter)
		{
			lock (_db_lock)
			{
				try
				{
					string qry = BuildSqlQuery(fileNameFilter);
					// count rows
					qry = string.Format("SELECT COUNT(*) FROM ({0});", qry);
					return _db.ExecuteScalar(qry);
				}
				catch (SQLite3DB.SQLite3Exception ex)
				{
					Debug.Log(Debug.LogLevel.Error, "** FormTrustedFileList: GetEntryCount - SQL Exception: " + _db.ErrorMessage());
				}
				catch (Exception ex)
				{
					Debug.Log(Debug.LogLevel.Error, "** FormTrustedFileList: GetEntryCount - Exception: " + ex.Message);
				}
			}
			return 0;
		}
		/// <summary>
		/// Returns one page of rows. A row that fails to convert is skipped. On a query error it
		/// returns whatever was read before the error, possibly nothing.
		/// </summary>
		private List<PassEntry> QueryEntries(int offset, int limit, int order, bool desc, string fileNameFilter)
		{
			var lst = new List<PassEntry>();
			lock (_db_lock)
			{
				try
				{
					string qry = BuildSqlQuery(fileNameFilter, offset, limit, order, desc) + ";";
					SQLite3DB.SQLite3Statement stmt = _db.Prepare(qry);
					if (stmt != null)
					{
						while (stmt.Step())
						{
							try
							{
								var entry = new PassEntry()
								{ 
									scope = stmt.ColumnInt(0), 
									id = stmt.ColumnInt(1), 
									fileName = stmt.ColumnText(2), 
									flags = (EpsPermissions)stmt.ColumnInt64(3)
								};
								// Any nonzero permission set also gets execution allowed. Zero
								// stays zero.
								if (entry.flags != 0)
									entry.flags |= EpsPermissions.elmAllowExecution;
								// The date column holds an OLE Automation date, stored as a
								// double.
								entry.certifDateTime = DateTime.FromOADate(stmt.ColumnDouble(4));
								entry._group = stmt.ColumnInt(5);
								entry.type = stmt.ColumnInt(6);
								entry.content = stmt.ColumnText(7);
								lst.Add(entry);
							}
							catch (Exception ex)
							{
								Debug.Log(Debug.LogLevel.Error, "** FormTrustedFileList: GetEntryCount - Exception: " + ex.Message);
							}
						}
						stmt.Dispose();
					}
				}
				catch (SQLite3DB.SQLite3Exception ex)
				{
					Debug.Log(Debug.LogLevel.Error, "** FormTrustedFileList: QueryEntries - SQL Exception: " + _db.ErrorMessage());
				}
				catch (Exception ex)
				{
					Debug.Log(Debug.LogLevel.Error, "** FormTrustedFileList: QueryEntries - Exception: " + ex.Message);
				}
			}
			return lst;
		}

		/// <summary>
		/// The cache is dropped before the new count is set, so rows drawn afterwards come from the
		/// current sort, filter and connection.
		/// </summary>
		void InvalidateListAndCache()
		{
			lock (cache_lock)
			{
				cache = null;
				firstCachedItem = 0;
			}

			// Inform the user there are changes to be reflected
			trustedFilesLV.Invalidate();

			// Set the number of items for the list
			trustedFilesLV.VirtualListSize = GetEntryCount(currentFileFilter);
		}
		
		const uint LVM_ISITEMVISIBLE = 0x10b6u;	// this is not defined in the SKD, so we define the constant by ourselves !
		//
		// https://msdn.microsoft.com/en-us/library/windows/desktop/hh298366(v=vs.85).aspx
		// This one is really weird too...
		//
		// LVM_ISITEMVISIBLE message: Determines whether the specified list-view item is visible — that is, whether it lies within the boundaries of the list-view control's window.
		//
		// wParam (first message parameter) - The zero-based index of the list-view item.
		// LPARAM	lParam
		// Reserved. This parameter must be zero.
		static bool ItemIsVisible(IntPtr ListViewHandle, int itemIndex)
		{
			// unfortunately LDWin32Api.PInvoke.User32.SendMessage is declared with "SendMessageFlags flags" parameter,
			// which makes no sense in the case of custom messages, so we use our own declaration here...
			return 0 != Win32Api.SendMessage(ListViewHandle, LVM_ISITEMVISIBLE, (uint)itemIndex, 0);
		}

		/// <summary>
		/// Event handler for the initialization of the ListView Virtual Items cache.
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		void trustedFilesLV_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
		{
			// Refills only when the requested range leaves the cached window. Example: request
			// 40..70 loads offset 40, limit 25, which covers rows 40..64; later retrievals refill
			// from their own index. An empty result leaves the window empty, so every request
			// queries again.
			lock (cache_lock)
			{
				// Check if the cache needs to be refreshed
				if (cache == null || e.StartIndex < firstCachedItem || e.EndIndex > firstCachedItem + cache.Count - 1)
				{
					// Get the first item in the cache
					firstCachedItem = e.StartIndex;

					cache = QueryEntries(firstCachedItem, cacheSize, sortOrder, sortDesc, currentFileFilter);
				}
			}
		}

		/// <summary>
		/// Event handler for the retrieval of a ListView Virtual Item.
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		void trustedFilesLV_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
		{
			lock (cache_lock)
			{
				try
				{
					// Initialize the cache (if necessary)
					trustedFilesLV_CacheVirtualItems(sender, new CacheVirtualItemsEventArgs(e.ItemIndex, e.ItemIndex + 1));
					// If the list changed since the count was taken, the index can fall outside
					// the cache. The exception is ignored and the item stays unset.
					var item = cache[e.ItemIndex - firstCachedItem];
					e.Item = new ListViewItem() { Text = item.fileName };
					e.Item.SubItems.Add(item.scope == scope_remote ? Properties.Resources.TrustedFileListScopeGlobal : Properties.Resources.TrustedFileListScopeLocal);
					e.Item.SubItems.Add(item.certifDateTime.ToString());

					// Remove, double-click and selection handling all read the PassEntry back from
					// Tag.
					e.Item.Tag = item;

					// turn row into gray text if TFL.db permissions are not being used locally
					if (!config.UseLocalPermissionList && item.scope == scope_local)
						e.Item.ForeColor = Color.Gray;
				}
				catch { /* ignored */ }
			}
		}

		/// <summary>
		/// Copies a trusted file list database, or create an empty file if it can't be copied.
		/// </summary>
		/// <param name="copy">Source and destination of the copy; its timestamp is reset if the copy fails</param>
		/// <returns>True if the database was copied, false otherwise.</returns>
		bool CopyTFL(ref TrusteFileListCopy copy)
		{
			if (!Utils.CopyFileRetrySafe(copy.FileName, copy.CopyName, true, 3))
			{
				Debug.Log(Debug.LogLevel.Error, "** CopyTFL - Unable to copy file : " + copy.FileName);

				// Copy an empty database if the original already exists
				File.WriteAllBytes(copy.CopyName, Properties.Resources.EmptyTFL);
				copy.Timestamp = DateTime.MinValue;
				return false;
			}

			return true;
		}
		
		/// <summary>
		/// The field is set before Checked. Changing Checked raises CheckedChanged, which runs a
		/// forced refresh, and that refresh must then see the two values equal so it doesn't reload
		/// again.
		/// </summary>
		void OnConfigReload()
		{
			__UseLocalPermissionList = config.UseLocalPermissionList;
			trustedFilesDisplayLocal.Checked = __UseLocalPermissionList;
		}

		/// <summary>
		/// Refresh the list of trusted files.
		/// </summary>
		private void TrustedFilesRefresh(bool bForce = false)
		{
			if (config.UseLocalPermissionList != __UseLocalPermissionList)
				OnConfigReload();
			// With only global rows shown, the scope column is hidden and the file column takes
			// its width: 380 + 68 = 448.
			trustedFilesLV.BeginUpdate();
			if (trustedFilesDisplayLocal.Checked)
			{
				trustedFilesLV.Columns[0].Width = ColumnWidth[0];
				trustedFilesLV.Columns[1].Width = ColumnWidth[1];
			}
			else
			{
				trustedFilesLV.Columns[0].Width = ColumnWidth[0] + ColumnWidth[1];
				trustedFilesLV.Columns[1].Width = 0;
			}
			trustedFilesLV.EndUpdate();

			// Get the time stamps of the databases
			DateTime tsLocal = bForce ? DateTime.MinValue : new FileInfo(LocalTFL.FileName).LastWriteTime;
			DateTime tsRemote = bForce ? DateTime.MinValue : new FileInfo(RemoteTFL.FileName).LastWriteTime;
			lock (_db_lock)
			{
				// Copy the database files to local temporary versions (if necessary)
				try
				{
					if (_db != null)
					{
						// Skips work only when a connection exists and neither source file changed
						// since its copy.
						if (!bForce && (tsLocal == LocalTFL.Timestamp) && (tsRemote == RemoteTFL.Timestamp))
							return;
						// Closed before copying, because the open connection holds both copies
						// that are about to be overwritten.
						_db.Dispose();
						_db = null;
					}
					if (CopyTFL(ref LocalTFL))
					{
						LocalTFL.Timestamp = tsLocal;
					}
					if (CopyTFL(ref RemoteTFL))
					{
						RemoteTFL.Timestamp = tsRemote;
					}
					// The copy names "main" and "db2" must match the schema prefixes in
					// BuildSqlQuery.
					_db = new SQLite3DB(LocalTFL.CopyName);

					// Attach the second database
					try
					{
						_db.Exec(string.Format("ATTACH DATABASE \"{0}\" AS db2;", RemoteTFL.CopyName));
					}
					catch (SQLite3DB.SQLite3Exception ex)
					{
						// Without db2 every query fails, so the list shows no rows.
						Debug.Log(Debug.LogLevel.Error, "** TrustedFilesRefresh - SQL Exception on ATTACH DATABASE: " + _db.ErrorMessage());
					}
				}
				catch (Exception ex)
				{
					Debug.Log(Debug.LogLevel.Error, "** TrustedFilesRefresh - Exception: " + ex.Message);
				}

				// GetEntryCount takes _db_lock again here, which the reentrant lock allows.
				InvalidateListAndCache();
			}
		}

		/// <summary>
		/// Event handler called when one of the "columns" of the list view is clicked.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		private void trustedFilesLV_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Clicking the current sort column flips the direction. Another column keeps the
			// previous direction.
			int oldOrder = sortOrder;
			switch (e.Column)
			{
				// file
				case 0: sortOrder = 3; break;
				// scope
				case 1: sortOrder = 1; break;
				// certification date
				case 2: sortOrder = 5; break;
			}
			// if the clicked column's sort order is being set, negate the current sort order
			if (oldOrder == sortOrder)
				sortDesc = !sortDesc;
			InvalidateListAndCache();
		}

		/// <summary>
		/// Event handler called when the "refresh" tool bar button is clicked
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		private void TrustedFilesRefreshBtn_Click(object sender, EventArgs e)
		{
			TrustedFilesRefresh(true);
		}
		
		/// <summary>
		/// Asks for the scope only while the local list is in use: Button1 means global, Button2
		/// local, Button3 cancels. Otherwise every file goes to the global list.
		/// </summary>
		private void CertifyFiles(string[] FileNames)
		{
			if (!PasswordManager.Authorize(PasswordManager.Operation.CertifyFile))
				return;
			
			bool bGlobal;
			if (config.UseLocalPermissionList)
			{
				CustomMessageBox.DialogBoxResult ret;
				string files = string.Join(", ", FileNames);
				using (CustomMessageBox.MsgBox m_form = new CustomMessageBox.MsgBox(Properties.Resources.TrustedFileListScopeQuestion.Replace("%1", files).Replace("%2", Properties.Resources.TrustedFileListScopeGlobal).Replace("%3", Properties.Resources.TrustedFileListScopeLocal), Properties.Resources.TrustedFileListAdd.Replace("%1", files), MessageBoxIcon.Question))
				{
					m_form.SetButtons(new string[] { Properties.Resources.TrustedFileListScopeGlobal, Properties.Resources.TrustedFileListScopeLocal, Properties.Resources.ButtonCancel });
					m_form.ShowDialog(this);
					ret = m_form.DialogBoxResult;
				}
				if (ret == CustomMessageBox.DialogBoxResult.Button3)
					return;
				bGlobal = (ret == CustomMessageBox.DialogBoxResult.Button1);
			}
			else
			{
				bGlobal = true;
			}
			foreach (string buf in FileNames)
			{
				service.TrustedFilesAdd(bGlobal, buf, EpsPermissions.elmPass3UnfilteredProcess | EpsPermissions.elmAllowExecution	// default permissions
								| EpsPermissions.elmProtectProcess | EpsPermissions.elmAddToStartup, false, 0, 0);
			}
			TrustedFilesRefresh();
		}

		/// <summary>
		/// Event handler called when the "add" tool bar button is clicked
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		private void TrustedFilesAddBtn_Click(object sender, EventArgs e)
		{
			if (!PasswordManager.Authorize(PasswordManager.Operation.CertifyFile))
				return;
			
			using (OpenFileDialog fDlg = new OpenFileDialog())
			{
				fDlg.Multiselect = true;
				if (fDlg.ShowDialog() == DialogResult.OK)
				{
					CertifyFiles(fDlg.FileNames);
				}
			}
			TrustedFilesRefresh();
		}

		/// <summary>
		/// Event handler called when the "remove" tool bar button is clicked
		/// </summary>
		/// <param name="sender">The sender of the event</param>
		/// <param name="e">The event arguments</param>
		private void TrustedFilesRemoveBtn_Click(object sender, EventArgs e)
		{
			if (!PasswordManager.Authorize(PasswordManager.Operation.CertifyFile))
				return;

			if (trustedFilesLV.SelectedIndices.Count == 0)
				return;

			// Reading Items[index] in virtual mode goes through RetrieveVirtualItem. Local rows
			// are skipped while the local list is not in use.
			foreach (int index in trustedFilesLV.SelectedIndices)
			{
				var item = (PassEntry)trustedFilesLV.Items[index].Tag;
				if (item != null && (item.scope != scope_local || config.UseLocalPermissionList))	// refuse to remove a local file if UseLocalPermissionList is not true
					service.TrustedFilesRemove(item.scope == scope_remote, item.content, 0, item._group);
			}
			// Cleared before the refresh, since the indices refer to rows that may no longer
			// exist.
			trustedFilesLV.SelectedIndices.Clear();
			TrustedFilesRefresh();
		}

		#endregion

		#region IFormTab Members

		/// <summary>
		/// Called when the user switch to this form.
		/// </summary>
		public void OnTabActivate()
		{
			TrustedFilesRefresh();
		}

		/// <summary>
		/// Not used.
		/// </summary>
		public void OnTabDeactivate()
		{
		}

		public void ContentRefresh()
		{
			TrustedFilesRefresh(true);
		}
		#endregion
		
		private void trustedFilesLV_DoubleClick(object sender, EventArgs e)
		{
			if (trustedFilesLV.SelectedIndices.Count != 1) return;
			int index = trustedFilesLV.SelectedIndices[0];

			var item = (PassEntry)trustedFilesLV.Items[index].Tag;
			// Global entries open read-only.
			bool bReadOnly = item.scope == scope_remote;
			if (PermissionsForm.Display(service, item.fileName, bReadOnly, item._group, item.flags, (EpsPermissionsDb.PassIdentifier)item.type, item.content, config.UseLocalPermissionList || bReadOnly))
			{
				TrustedFilesRefresh();
			}
		}

		private void trustedFilesLV_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			int n = trustedFilesLV.SelectedIndices.Count;
			if (n > -1)
			{
				// A multi-selection enables remove even if it holds local rows. Those rows are
				// skipped at removal.
				trustedFilesRemoveBtn.Enabled = (n > 0);
				// do not enable remove button for local files if UseLocalPermissionList is not true
				if (!config.UseLocalPermissionList && n == 1 
					&& ((PassEntry)trustedFilesLV.Items[trustedFilesLV.SelectedIndices[0]].Tag).scope == scope_local)
				{
					trustedFilesRemoveBtn.Enabled = false;
				}
			}
		}

		private void trustedFilesLV_DragEnter(object sender, DragEventArgs e)
		{
			// Let's accept only files
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				e.Effect = DragDropEffects.Copy;
			}
		}

		private void trustedFilesLV_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			CertifyFiles(files);
		}

		private void filterListBtn_Click(object sender, EventArgs e)
		{
			currentFileFilter = filterTextBox.Text;
			// The clear button is enabled exactly while a filter is applied.
			clearFilterBtn.Enabled = filterTextBox.Text.Length != 0;
			InvalidateListAndCache();
		}

		private void clearFilterBtn_Click(object sender, EventArgs e)
		{
			filterTextBox.Text = "";
			filterListBtn_Click(sender, e);
		}

		private void filterTextBox_TextChanged(object sender, EventArgs e)
		{
			filterListBtn.Enabled = filterTextBox.Text.Length != 0;
		}

		private void filterTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter applies the filter. The handler does not use sender or e, so null is passed.
			if (e.KeyChar == '\r')
				filterListBtn_Click(null, null);
		}

		private void trustedFilesDisplayLocal_CheckedChanged(object sender, EventArgs e)
		{
			TrustedFilesRefresh(true);
			InvalidateListAndCache();
		}

		#region Windows Form Designer generated code

		private IContainer components;
		private ToolStrip trustedFilesToolStrip;
		private ToolStripButton trustedFilesRefreshBtn;
		private ToolStripButton trustedFilesAddBtn;
		private ToolStripButton trustedFilesRemoveBtn;
		private ListView trustedFilesLV;
		private ColumnHeader FileName;
		private ColumnHeader Scope;
		private ColumnHeader CertificationDate;
		private ImageList trustImages;
		private ToolStripButton clearFilterBtn;
		private ToolStripButton filterListBtn;
		private ToolStripTextBox filterTextBox;
		private ToolStripLabel toolStripLabel1;
		private ToolStripButton trustedFilesDisplayLocal;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormTrustedFileList));
			this.trustImages = new ImageList(this.components);
			this.trustedFilesLV = new ListView();
			this.FileName = new ColumnHeader();
			this.Scope = new ColumnHeader();
			this.CertificationDate = new ColumnHeader();
			this.trustedFilesToolStrip = new ToolStrip();
			this.trustedFilesRefreshBtn = new ToolStripButton();
			this.trustedFilesAddBtn = new ToolStripButton();
			this.trustedFilesRemoveBtn = new ToolStripButton();
			this.clearFilterBtn = new ToolStripButton();
			this.filterListBtn = new ToolStripButton();
			this.filterTextBox = new ToolStripTextBox();
			this.toolStripLabel1 = new ToolStripLabel();
			this.trustedFilesDisplayLocal = new ToolStripButton();
			this.trustedFilesToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// trustImages
			// 
			this.trustImages.ImageStream = ((ImageListStreamer)(resources.GetObject("trustImages.ImageStream")));
			this.trustImages.TransparentColor = Color.Blue;
			this.trustImages.Images.SetKeyName(0, "rd.bmp");
			this.trustImages.Images.SetKeyName(1, "yel.bmp");
			this.trustImages.Images.SetKeyName(2, "gr.bmp");
			this.trustImages.Images.SetKeyName(3, "red.bmp");
			this.trustImages.Images.SetKeyName(4, "yellow.bmp");
			this.trustImages.Images.SetKeyName(5, "green.bmp");
			// 
			// trustedFilesLV
			// 
			this.trustedFilesLV.AllowDrop = true;
			this.trustedFilesLV.BorderStyle = BorderStyle.None;
			this.trustedFilesLV.Columns.AddRange(new ColumnHeader[] {
				this.FileName,
				this.Scope,
				this.CertificationDate});
			resources.ApplyResources(this.trustedFilesLV, "trustedFilesLV");
			this.trustedFilesLV.Name = "trustedFilesLV";
			this.trustedFilesLV.UseCompatibleStateImageBehavior = false;
			this.trustedFilesLV.View = View.Details;
			this.trustedFilesLV.ColumnClick += new ColumnClickEventHandler(this.trustedFilesLV_ColumnClick);
			this.trustedFilesLV.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.trustedFilesLV_ItemSelectionChanged);
			this.trustedFilesLV.DragDrop += new DragEventHandler(this.trustedFilesLV_DragDrop);
			this.trustedFilesLV.DragEnter += new DragEventHandler(this.trustedFilesLV_DragEnter);
			this.trustedFilesLV.DoubleClick += new EventHandler(this.trustedFilesLV_DoubleClick);
			// 
			// FileName
			// 
			resources.ApplyResources(this.FileName, "FileName");
			// 
			// Scope
			// 
			resources.ApplyResources(this.Scope, "Scope");
			// 
			// CertificationDate
			// 
			resources.ApplyResources(this.CertificationDate, "CertificationDate");
			// 
			// trustedFilesToolStrip
			// 
			this.trustedFilesToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.trustedFilesToolStrip.Items.AddRange(new ToolStripItem[] {
				this.trustedFilesRefreshBtn,
				this.trustedFilesAddBtn,
				this.trustedFilesRemoveBtn,
				this.clearFilterBtn,
				this.filterListBtn,
				this.filterTextBox,
				this.toolStripLabel1,
				this.trustedFilesDisplayLocal});
			resources.ApplyResources(this.trustedFilesToolStrip, "trustedFilesToolStrip");
			this.trustedFilesToolStrip.Name = "trustedFilesToolStrip";
			this.trustedFilesToolStrip.RenderMode = ToolStripRenderMode.System;
			// 
			// trustedFilesRefreshBtn
			// 
			this.trustedFilesRefreshBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.trustedFilesRefreshBtn, "trustedFilesRefreshBtn");
			this.trustedFilesRefreshBtn.Name = "trustedFilesRefreshBtn";
			this.trustedFilesRefreshBtn.Click += new EventHandler(this.TrustedFilesRefreshBtn_Click);
			// 
			// trustedFilesAddBtn
			// 
			this.trustedFilesAddBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.trustedFilesAddBtn, "trustedFilesAddBtn");
			this.trustedFilesAddBtn.Name = "trustedFilesAddBtn";
			this.trustedFilesAddBtn.Click += new EventHandler(this.TrustedFilesAddBtn_Click);
			// 
			// trustedFilesRemoveBtn
			// 
			this.trustedFilesRemoveBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.trustedFilesRemoveBtn, "trustedFilesRemoveBtn");
			this.trustedFilesRemoveBtn.Name = "trustedFilesRemoveBtn";
			this.trustedFilesRemoveBtn.Click += new EventHandler(this.TrustedFilesRemoveBtn_Click);
			// 
			// clearFilterBtn
			// 
			this.clearFilterBtn.Alignment = ToolStripItemAlignment.Right;
			this.clearFilterBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.clearFilterBtn, "clearFilterBtn");
			this.clearFilterBtn.Name = "clearFilterBtn";
			this.clearFilterBtn.Click += new EventHandler(this.clearFilterBtn_Click);
			// 
			// filterListBtn
			// 
			this.filterListBtn.Alignment = ToolStripItemAlignment.Right;
			this.filterListBtn.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.filterListBtn, "filterListBtn");
			this.filterListBtn.Name = "filterListBtn";
			this.filterListBtn.Click += new EventHandler(this.filterListBtn_Click);
			// 
			// filterTextBox
			// 
			this.filterTextBox.Alignment = ToolStripItemAlignment.Right;
			this.filterTextBox.Name = "filterTextBox";
			resources.ApplyResources(this.filterTextBox, "filterTextBox");
			// Mono lays a tool strip's text box out at its inner box's preferred width (0), not at the item's Size.
			this.filterTextBox.TextBox.MinimumSize = new Size(this.filterTextBox.Width, 0);
			this.filterTextBox.KeyPress += new KeyPressEventHandler(this.filterTextBox_KeyPress);
			this.filterTextBox.TextChanged += new EventHandler(this.filterTextBox_TextChanged);
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Alignment = ToolStripItemAlignment.Right;
			this.toolStripLabel1.BackColor = Color.Transparent;
			this.toolStripLabel1.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.toolStripLabel1.Name = "toolStripLabel1";
			resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
			// 
			// trustedFilesDisplayLocal
			// 
			this.trustedFilesDisplayLocal.CheckOnClick = true;
			this.trustedFilesDisplayLocal.DisplayStyle = ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.trustedFilesDisplayLocal, "trustedFilesDisplayLocal");
			this.trustedFilesDisplayLocal.Name = "trustedFilesDisplayLocal";
			this.trustedFilesDisplayLocal.CheckedChanged += new EventHandler(this.trustedFilesDisplayLocal_CheckedChanged);
			// 
			// FormTrustedFileList
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.Controls.Add(this.trustedFilesLV);
			this.Controls.Add(this.trustedFilesToolStrip);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "FormTrustedFileList";
			this.FormClosed += new FormClosedEventHandler(this.FormTrustedFileList_FormClosed);
			this.Load += new EventHandler(this.MainForm_TrustedFiles_Load);
			this.trustedFilesToolStrip.ResumeLayout(false);
			this.trustedFilesToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
