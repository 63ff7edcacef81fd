/*
 * Shows a semicolon-separated event report in a sortable list, filtered by a minimum severity, and
 * lets the user export the shown rows to CSV or HTML or delete the report. LoadFromFile parses the
 * file into rows using the current minSeverity. Picking a severity in the drop-down only stores
 * the new threshold and closes the form with Retry, so Utils.LoadActivityLog reloads and reshows
 * the same instance. Both the row labels and SetMinSeverity index the drop-down items by severity
 * number, so the order of those items, 0 to 5, is part of the format. Exports read back whatever
 * the list currently holds, after filtering and sorting.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public class EventsHistoryForm : Form
    {
        /// <summary>
        /// Set as the ListView's item sorter; OnColumnClickSort reaches it again through
        /// ListViewItemSorter, so it must stay of this type.
        /// </summary>
        private readonly ListViewColumnSorter historyLVsort;

        /// <summary>
        /// Lowest severity (0 to 5) kept by the next LoadFromFile; it survives between Retry loops
        /// because the form instance is reused.
        /// </summary>
        private int minSeverity;
        /// <summary>
        /// Report path remembered so Delete can remove and reload the same file.
        /// </summary>
        private string fileName;
        /// <summary>
        /// Used both as the initial severity filter and as the count of leading lines LoadFromFile
        /// skips.
        /// </summary>
        const int DefaultMinSeverity = 3;

        #region Initialization
        public EventsHistoryForm()
        {
            this.InitializeComponent();
            this.historyLVsort = new ListViewColumnSorter(Properties.Resources.ListViewDateTimeFormat);
            this.historyLV.ListViewItemSorter = this.historyLVsort;
            // Column 2 holds the event time, so it is sorted by parsing yyyy-MM-dd HH:mm:ss
            // instead of as text; the other columns have no Tag and sort as text.
            this.historyLV.Columns[2].Tag = ListViewColumnSorter.Type.SvcDateTime;
            // Must run after InitializeComponent, since it reads the drop-down items to set the
            // button caption.
            this.SetMinSeverity(DefaultMinSeverity);
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Replaces the list with the file's rows and returns true, or clears the list and returns
        /// false on any exception, such as a missing file.
        /// </summary>
        public bool LoadFromFile(string fileName)
        {
            this.fileName = fileName;
            string[] lines;
            try
            {
                StreamReader rdr = new StreamReader(fileName);
                // Splitting on both CRLF and LF accepts either line ending; a trailing newline
                // yields an empty last line, which fails the field-count check below.
                lines = rdr.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
                int i = 0;
                int j = 0;
                ListViewItem[] subItems = new ListViewItem[lines.Count()];
                this.historyLV.BeginUpdate();
                this.historyLV.Items.Clear();
                foreach (string line in lines)
                {
                    if (++i <= DefaultMinSeverity)
                        // Disregard headers
                        continue;

                    if (j >= subItems.Length - 1) break;

                    string[] fields = line.Split(new[] { ';' });

                    int severity = 0;
                    string s1 = fields[0];
                    // Lines with fewer than six fields are skipped silently; extra fields are
                    // ignored.
                    if (fields.Count() >= 6)
                    {
                        try
                        {
                            severity = Convert.ToInt16(s1);
                        }
                        catch
                        {
                            // A non-numeric first field skips only that line, not the whole load.
                            continue;
                        }

                        // Example: with minSeverity 3, a line starting with 4 is kept while 2 or 6
                        // are dropped; the upper bound also keeps the drop-down index below in
                        // range.
                        if (severity >= minSeverity && severity <= 5)
                        {
                            string s2 = fields[1];
                            string s4 = fields[3];
                            string s5 = fields[4];
                            string s6 = fields[5];

                            // The severity column shows the label of the drop-down item at that
                            // index rather than the number. The third field is not shown:
                            // 4;A;B;C;D;E becomes the label of item 4, A, C, D, E.
                            ListViewItem it = new ListViewItem(this.toolStripSeverityDropDown.DropDownItems[severity].Text);
                            it.SubItems.Add(s2);
                            it.SubItems.Add(s4);
                            it.SubItems.Add(s5);
                            it.SubItems.Add(s6);

                            this.historyLV.Items.Add(it);
                        }
                    }
                }

                this.historyLV.EndUpdate();

                rdr.Close();
                return true;
            }
            catch
            {
                this.historyLV.Items.Clear();
                return false;
            }
        }
        /// <summary>
        /// Only stores the threshold and updates the drop-down caption; it does not reload, and a
        /// value outside 0 to 5 throws when indexing the six items.
        /// </summary>
        public void SetMinSeverity(int value)
        {
            this.minSeverity = value;
            this.toolStripSeverityDropDown.Text = this.toolStripSeverityDropDown.DropDownItems[this.minSeverity].Text;
        }
        #endregion

        #region Menu events
        /// <summary>
        /// Maps the clicked item to its severity, then closes with Retry so the caller's loop calls
        /// LoadFromFile again with the new filter.
        /// </summary>
        private void toolStripMenuItemSeverity_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tsi = (ToolStripMenuItem)sender;
            if (tsi == this.toolStripMenuItemSeverityAll)
            {
                this.SetMinSeverity(0);
            }
            else if (tsi == this.toolStripMenuItemSeverityLowest)
            {
                this.SetMinSeverity(1);
            }
            else if (tsi == this.toolStripMenuItemSeverityLow)
            {
                this.SetMinSeverity(2);
            }
            else if (tsi == this.toolStripMenuItemSeverityMedium)
            {
                this.SetMinSeverity(3);
            }
            else if (tsi == this.toolStripMenuItemSeverityHigh)
            {
                this.SetMinSeverity(4);
            }
            else if (tsi == this.toolStripMenuItemSeverityHighest)
            {
                this.SetMinSeverity(5);
            }

            this.DialogResult = DialogResult.Retry;
            this.Close();
        }
        #endregion
        #region Events
        // Sort header click
        private void historyLV_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            ListViewColumnSorter.OnColumnClickSort(e, this.historyLV);
        }
        /// <summary>
        /// Writes the current rows, with no header, as semicolon-joined cell texts to a fixed file
        /// in the settings folder, then opens it with the application associated with .csv without
        /// waiting.
        /// </summary>
        private void toolStripXls_Click(object sender, EventArgs e)
        {
            string outputFile = Path.Combine(Utils.GetProdSettingsDir(), "EventsHistory.csv");

            try
            {
                // Deleting first makes the new file replace any earlier export; File.Delete does
                // not throw when the file is absent.
                File.Delete(outputFile);
                StreamWriter wrtr = new StreamWriter(outputFile);

                StringBuilder s;
                foreach (ListViewItem it in this.historyLV.Items)
                {
                    s = new StringBuilder("");
                    foreach (ListViewItem.ListViewSubItem sub in it.SubItems)
                    {
                        if (!string.IsNullOrEmpty(s.ToString())) s.Append(";");
                        s.Append(sub.Text);
                    }
                    wrtr.WriteLine(s.ToString());
                }
                wrtr.Close();

                int exitCode = 0;
                Utils.ShellExecProg(outputFile, "", ref exitCode, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.Error);
            }
        }

        /// <summary>
        /// Same flow as the CSV export but writes an HTML table with a header row of column titles;
        /// every text is HTML-encoded so report content cannot break the markup.
        /// </summary>
        private void toolStripHtml_Click(object sender, EventArgs e)
        {
            string outputFile = Path.Combine(Utils.GetProdSettingsDir(), "EventsHistory.html");

            try
            {
                File.Delete(outputFile);
                StreamWriter wrtr = new StreamWriter(outputFile);

                wrtr.WriteLine("<style>.c0 {font-size:8pt;font-family: Microsoft Sans Serif;vertical-align: top}</style>");
                wrtr.WriteLine("<table border=\"1\" cellspacing=\"0\" cellpadding=\"0\"  width=\"100%\">");

                wrtr.WriteLine("<tr>");
                foreach (ColumnHeader ch in this.historyLV.Columns)
                {
                    wrtr.WriteLine("<td class=\"c0\" nowrap><b>" + WebUtility.HtmlEncode(ch.Text) + "</b></td>");
                }
                wrtr.WriteLine("</tr>");
                foreach (ListViewItem it in this.historyLV.Items)
                {
                    wrtr.WriteLine("<tr>");
                    foreach (ListViewItem.ListViewSubItem sub in it.SubItems)
                    {
                        wrtr.WriteLine("<td class=\"c0\" nowrap>" + WebUtility.HtmlEncode(sub.Text) + "</td>");
                    }
                    wrtr.WriteLine("</tr>");
                }
                wrtr.WriteLine("</table>");
                wrtr.Close();

                int exitCode = 0;
                Utils.ShellExecProg(outputFile, "", ref exitCode, false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.Error);
            }
            return;
        }

        /// <summary>
        /// After the file is deleted, LoadFromFile fails on the missing file, which clears the
        /// list.
        /// </summary>
        private void toolStripDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.ReportDeleteConfirmation, Resources.Confirmation, MessageBoxButtons.YesNoCancel) == DialogResult.Yes)
            {
                File.Delete(this.fileName);
                this.LoadFromFile(this.fileName);
            }
        }

        #endregion

        #region Clean up
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The drop-down items are added in the order All, Lowest, Low, Medium, High, Highest,
        /// giving indices 0 to 5 that SetMinSeverity and LoadFromFile rely on.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(EventsHistoryForm));
            this.historyLV = new ListView();
            this.columnSeverity = new ColumnHeader();
            this.columnTarget = new ColumnHeader();
            this.columnDate = new ColumnHeader();
            this.columnEvent = new ColumnHeader();
            this.columnAction = new ColumnHeader();
            this.historyToolStrip = new ToolStrip();
            this.toolStripSeverityDropDown = new ToolStripDropDownButton();
            this.toolStripMenuItemSeverityAll = new ToolStripMenuItem();
            this.toolStripMenuItemSeverityLowest = new ToolStripMenuItem();
            this.toolStripMenuItemSeverityLow = new ToolStripMenuItem();
            this.toolStripMenuItemSeverityMedium = new ToolStripMenuItem();
            this.toolStripMenuItemSeverityHigh = new ToolStripMenuItem();
            this.toolStripMenuItemSeverityHighest = new ToolStripMenuItem();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripHtml = new ToolStripButton();
            this.toolStripXls = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripDelete = new ToolStripButton();
            this.historyToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // historyLV
            // 
            resources.ApplyResources(this.historyLV, "historyLV");
            this.historyLV.Columns.AddRange(new[] {
            this.columnSeverity,
            this.columnTarget,
            this.columnDate,
            this.columnEvent,
            this.columnAction});
            this.historyLV.FullRowSelect = true;
            this.historyLV.Name = "historyLV";
            this.historyLV.UseCompatibleStateImageBehavior = false;
            this.historyLV.View = View.Details;
            this.historyLV.ColumnClick += new ColumnClickEventHandler(this.historyLV_ColumnClick);
            // 
            // columnSeverity
            // 
            resources.ApplyResources(this.columnSeverity, "columnSeverity");
            // 
            // columnTarget
            // 
            resources.ApplyResources(this.columnTarget, "columnTarget");
            // 
            // columnDate
            // 
            resources.ApplyResources(this.columnDate, "columnDate");
            // 
            // columnEvent
            // 
            resources.ApplyResources(this.columnEvent, "columnEvent");
            // 
            // columnAction
            // 
            resources.ApplyResources(this.columnAction, "columnAction");
            // 
            // historyToolStrip
            // 
            this.historyToolStrip.Items.AddRange(new ToolStripItem[] {
            this.toolStripHtml,
            this.toolStripXls,
            this.toolStripSeparator1,
            this.toolStripDelete,
            this.toolStripLabel1,
            this.toolStripSeverityDropDown});
            resources.ApplyResources(this.historyToolStrip, "historyToolStrip");
            this.historyToolStrip.Name = "historyToolStrip";
            // 
            // toolStripSeverityDropDown
            // 
            this.toolStripSeverityDropDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolStripSeverityDropDown.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItemSeverityAll,
            this.toolStripMenuItemSeverityLowest,
            this.toolStripMenuItemSeverityLow,
            this.toolStripMenuItemSeverityMedium,
            this.toolStripMenuItemSeverityHigh,
            this.toolStripMenuItemSeverityHighest});
            resources.ApplyResources(this.toolStripSeverityDropDown, "toolStripSeverityDropDown");
            this.toolStripSeverityDropDown.Name = "toolStripSeverityDropDown";
            // 
            // toolStripMenuItemSeverityAll
            // 
            this.toolStripMenuItemSeverityAll.Name = "toolStripMenuItemSeverityAll";
            resources.ApplyResources(this.toolStripMenuItemSeverityAll, "toolStripMenuItemSeverityAll");
            this.toolStripMenuItemSeverityAll.Click += new EventHandler(this.toolStripMenuItemSeverity_Click);
            // 
            // toolStripMenuItemSeverityLowest
            // 
            this.toolStripMenuItemSeverityLowest.Name = "toolStripMenuItemSeverityLowest";
            resources.ApplyResources(this.toolStripMenuItemSeverityLowest, "toolStripMenuItemSeverityLowest");
            this.toolStripMenuItemSeverityLowest.Click += new EventHandler(this.toolStripMenuItemSeverity_Click);
            // 
            // toolStripMenuItemSeverityLow
            // 
            this.toolStripMenuItemSeverityLow.Name = "toolStripMenuItemSeverityLow";
            resources.ApplyResources(this.toolStripMenuItemSeverityLow, "toolStripMenuItemSeverityLow");
            this.toolStripMenuItemSeverityLow.Click += new EventHandler(this.toolStripMenuItemSeverity_Click);
            // 
            // toolStripMenuItemSeverityMedium
            // 
            this.toolStripMenuItemSeverityMedium.Name = "toolStripMenuItemSeverityMedium";
            resources.ApplyResources(this.toolStripMenuItemSeverityMedium, "toolStripMenuItemSeverityMedium");
            this.toolStripMenuItemSeverityMedium.Click += new EventHandler(this.toolStripMenuItemSeverity_Click);
            // 
            // toolStripMenuItemSeverityHigh
            // 
            this.toolStripMenuItemSeverityHigh.Name = "toolStripMenuItemSeverityHigh";
            resources.ApplyResources(this.toolStripMenuItemSeverityHigh, "toolStripMenuItemSeverityHigh");
            this.toolStripMenuItemSeverityHigh.Click += new EventHandler(this.toolStripMenuItemSeverity_Click);
            // 
            // toolStripMenuItemSeverityHighest
            // 
            this.toolStripMenuItemSeverityHighest.Name = "toolStripMenuItemSeverityHighest";
            resources.ApplyResources(this.toolStripMenuItemSeverityHighest, "toolStripMenuItemSeverityHighest");
            this.toolStripMenuItemSeverityHighest.Click += new EventHandler(this.toolStripMenuItemSeverity_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            //
            // toolStripHtml
            //
            this.toolStripHtml.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripHtml, "toolStripHtml");
            this.toolStripHtml.Name = "toolStripHtml";
            this.toolStripHtml.Click += new EventHandler(this.toolStripHtml_Click);
            //
            // toolStripXls
            //
            this.toolStripXls.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripXls, "toolStripXls");
            this.toolStripXls.Name = "toolStripXls";
            this.toolStripXls.Click += new EventHandler(this.toolStripXls_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDelete
            // 
            this.toolStripDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripDelete.Image = Resources.ic_remove_16;
            resources.ApplyResources(this.toolStripDelete, "toolStripDelete");
            this.toolStripDelete.Name = "toolStripDelete";
            this.toolStripDelete.Click += new EventHandler(this.toolStripDelete_Click);
            // 
            // EventsHistoryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.historyToolStrip);
            this.Controls.Add(this.historyLV);
            this.Name = "EventsHistoryForm";
            this.WindowState = FormWindowState.Maximized;
            this.historyToolStrip.ResumeLayout(false);
            this.historyToolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private IContainer components;
        private ListView historyLV;
        private ColumnHeader columnSeverity;
        private ColumnHeader columnTarget;
        private ColumnHeader columnDate;
        private ColumnHeader columnEvent;
        private ColumnHeader columnAction;
        private ToolStrip historyToolStrip;
        private ToolStripDropDownButton toolStripSeverityDropDown;
        private ToolStripMenuItem toolStripMenuItemSeverityAll;
        private ToolStripMenuItem toolStripMenuItemSeverityLowest;
        private ToolStripMenuItem toolStripMenuItemSeverityLow;
        private ToolStripMenuItem toolStripMenuItemSeverityMedium;
        private ToolStripMenuItem toolStripMenuItemSeverityHigh;
        private ToolStripMenuItem toolStripMenuItemSeverityHighest;
        private ToolStripLabel toolStripLabel1;
        private ToolStripButton toolStripHtml;
        private ToolStripButton toolStripXls;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripDelete;
    }
}
