/*
 * Lists the patch reports related to one vulnerability, with a search-bar drop-down that narrows
 * them to all, good or bad reports. InitializeForm reads its settings from a positional parameter
 * list and then builds the drop-down. UniqueFormName gives the window title, and
 * ListViewFormManager uses it as the key for reusing an open form. Each drop-down choice stores a
 * SelectedReportType and calls ReloadContents, which reads Items again. Items queries
 * Vulnerability for the chosen report kind and wraps each result in a node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.PatchSummaryReport
{
  public class DetailedReportForm : SearchableListViewForm
  {
    #region Private fields
    /// <summary>
    /// Vulnerability ID, used both as the query key for the reports and in the window title.
    /// </summary>
    protected string _vulID;
    private string _lang;
    private string _patchRequired;
    private ToolStripDropDownButton toolStripDropdownButtonReportType;
    /// <summary>
    /// Set to All in Initialize; Items reads it on every reload to choose the query.
    /// </summary>
    private SelectedReportType _selectedIndexReportType;
    private System.ComponentModel.IContainer components;
    #endregion

    #region Overridden methods
    /// <summary>
    /// Expects at least three entries, all strings, in the order vulnerability ID, language,
    /// patch-required value; a shorter list or a non-string entry throws. The fields must be set
    /// before Initialize runs and before UniqueFormName is read.
    /// </summary>
    public override void InitializeForm(List<object> parameters)
    {
      _vulID = (string)parameters[0];
      _lang = (string)parameters[1];
      _patchRequired = (string)parameters[2];
      this.Initialize();
    }

    public DetailedReportForm()
    {
      InitializeComponent();
    }

    public override string UniqueFormName
    {
      get
      {
        // Two forms for the same vulnerability and scope produce the same name, which is what lets
        // an already open form be reused instead of a second one being opened.
        return string.Format(PatchResources.GetString("Text.DetailedReport"), _vulID, PatchForm.CurrentScopeName);
      }

    }

    protected override string HelpKey
    {
      get
      {
        return "VulnerableApplications";
      }
    }

    protected override ArrayList Items
    {
      get
      {
        ArrayList arrayItems = new ArrayList();
        List<PatchReport> patchReport = new List<PatchReport>();
        // All has no case of its own; it is served by the default branch, which returns every
        // related report.
        switch (this._selectedIndexReportType)
        {
          case SelectedReportType.Bad:
            patchReport = Vulnerability.GetRelatedBadReports(_vulID);
            break;
          case SelectedReportType.Good:
            patchReport = Vulnerability.GetRelatedGoodReports(_vulID);
            break;
          default:
            patchReport = Vulnerability.GetAllRelatedReports(_vulID);
            break;
        }

        foreach (PatchReport rep in patchReport)
        {
          // Each read of Items builds fresh nodes and attaches them under _rootNode as well as
          // returning them in the list.
          ReportedPatchReportNode node = new ReportedPatchReportNode(rep, VulnerabilityType.AffectedApp, null, true, _vulID, this);
          _rootNode.Nodes.Add(node);
          arrayItems.Add(node);
        }

        return arrayItems;
      }
    }

    enum SelectedReportType { All, Bad, Good }

    private void ToolStripDropdownButtonReportType_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      // Matches by localized caption, so these must be the same resource strings added in
      // Initialize. Any caption other than All or Good is treated as Bad.
      if (e.ClickedItem.Text == PatchResources.GetString("PatchTypeFilter.All"))
      {
        _selectedIndexReportType = SelectedReportType.All;
        toolStripDropdownButtonReportType.Text = PatchResources.GetString("PatchTypeFilter.All");
      }
      else if (e.ClickedItem.Text == PatchResources.GetString("PatchTypeFilter.Good"))
      {
        _selectedIndexReportType = SelectedReportType.Good;
        toolStripDropdownButtonReportType.Text = PatchResources.GetString("PatchTypeFilter.Good");
      }
      else
      {
        _selectedIndexReportType = SelectedReportType.Bad;
        toolStripDropdownButtonReportType.Text = PatchResources.GetString("PatchTypeFilter.Bad");
      }

      // Reloading makes Items run the query for the newly chosen type.
      this.ReloadContents();
    }

    protected override void AddColumns()
    {
      // Each column pairs a field key with a localized header and a width in pixels; the order of
      // these calls is the column order.
      this.Columns.Add(new string[] { "ProductName" }, PatchResources.GetString("ColumnHeader.ApplicationName"), 125);
      this.Columns.Add(new string[] { "Version" }, PatchResources.GetString("ColumnHeader.Version"), 100);
      this.Columns.Add(new string[] { "Md5" }, PatchResources.GetString("ColumnHeader.md5"), 225);
      this.Columns.Add(new string[] { "DeviceName" }, PatchResources.GetString("ColumnHeader.DeviceName"), 125);
      this.Columns.Add(new string[] { "DeviceIP" }, PatchResources.GetString("ColumnHeader.DeviceIP"), 200);
      this.Columns.Add(new string[] { "Owner" }, PatchResources.GetString("HIPS_ColumnHeader.Owner"), 200);
      this.Columns.Add(new string[] { "ReportType" }, PatchResources.GetString("ColumnHeader.ReportType"), 200);
      this.Columns.Add(new string[] { "Reason" }, PatchResources.GetString("ColumnHeader.Reason"), 350);
      this.Columns.Add(new string[] { "Notes" }, PatchResources.GetString("ColumnHeader.Notes"), 350);
      this.Columns.Add(new string[] { "ReportDate" }, PatchResources.GetString("ColumnHeader.ReportDate"), 100);
    }

    #endregion

    void Initialize()
    {
      toolStripDropdownButtonReportType = new ToolStripDropDownButton();
      string text = PatchResources.GetString("PatchTypeFilter.All");
      this.toolStripDropdownButtonReportType.DropDownItems.Add(text);
      text = PatchResources.GetString("PatchTypeFilter.Good");
      this.toolStripDropdownButtonReportType.DropDownItems.Add(text);
      text = PatchResources.GetString("PatchTypeFilter.Bad");
      this.toolStripDropdownButtonReportType.DropDownItems.Add(text);
      // The button's appearance is copied from the SearchBar resources stored under the
      // buttonScopes key.
      ComponentResourceManager resources = new ComponentResourceManager(typeof(SearchBar));
      resources.ApplyResources(this.toolStripDropdownButtonReportType, "buttonScopes");
      this._searchableListView.SearchBar.AddToolStripItem(this.toolStripDropdownButtonReportType);
      // All is the starting type and is shown as the caption, matching the first entry added
      // above.
      _selectedIndexReportType = SelectedReportType.All;
      toolStripDropdownButtonReportType.Text = PatchResources.GetString("PatchTypeFilter.All");
      toolStripDropdownButtonReportType.DropDownItemClicked += new ToolStripItemClickedEventHandler(ToolStripDropdownButtonReportType_DropDownItemClicked);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(800, 450);
      this.Text = "VulnerableApplicationsForm";
    }
    #endregion
  }
}
