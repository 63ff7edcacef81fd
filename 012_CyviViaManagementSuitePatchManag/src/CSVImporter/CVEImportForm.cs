/*
 * Loads a CSV file into a read-only grid, lets the user pick the column holding CVE ids, and
 * starts a background search for the vulnerabilities tied to those ids. The constructor parses the
 * file with CSVtoCVEParser.ParseCSV, and OnLoad then preselects the first column with enough
 * "CVE-" cells and names it on the import button. Clicking import collects the ids from the
 * selected cells and runs SearchVulnerabilitiesAndShowReport on a worker task. That task hides
 * this form behind a progress form and either opens CVEVulnerabilitiesForm and closes this form,
 * or restores this form on cancel or error.
 */
using CyviVia.ManagementSuite.PatchManagement;
using CyviVia.ManagementSuite.PatchManagement.CVEImporter;
using CyviVia.ManagementSuite.PatchManagement.Vulnerabilities;
using CyviVia.ManagementSuite.StyledForm;
using Quamenia.ManagementSuite.Telemetry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CustomVulnerabilityGroup = CyviVia.ManagementSuite.PatchBiz.CustomVulnerabilityGroup;



namespace CyviVia.ManagementSuite.PatchManagement.CSVImporter
{
    public class CVEImportForm : StyledForm.StyledForm
    {
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel layoutRoot;
        private DataGridView dataGridCSV;
        private Button buttonImport;
        private Label label1;
        /// <summary>
        /// Not used by the form itself; it is handed to CVEVulnerabilitiesForm once a search
        /// succeeds.
        /// </summary>
        private CustomVulnerabilityGroup MyCustomGroups;
        public CVEImportForm(string file, CustomVulnerabilityGroup MyCustomGroups)
        {
            this.MyCustomGroups = MyCustomGroups;
            InitializeComponent();
            // The whole file is read at once, so a missing or locked file throws out of the
            // constructor before the form exists.
            string[] lines = System.IO.File.ReadAllLines(file);
            BindingSource bSource = new BindingSource
            {
                DataSource = CSVtoCVEParser.ParseCSV(lines)
            };
            dataGridCSV.DataSource = bSource;

            // Telemetry tracking for the CVE import
            Telemetry.TrackEvent(Telemetry.Component.Vulnerabilities, Telemetry.Functionality.VulnerabilityCustomGroupMgmt, Telemetry.FunctionalityAction.ScanVulns);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            // Call Base
            base.OnLoad(e);

            // Sorting is disabled because the grid uses full-column selection, and column headers
            // need to select a column rather than sort it. Mono binds the grid's columns only once its handle
            // is created, so this runs here, where the columns exist on both runtimes.
            foreach (DataGridViewColumn c in dataGridCSV.Columns)
            {
                c.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            dataGridCSV.SelectionMode = DataGridViewSelectionMode.FullColumnSelect;

            // This cast relies on the constructor having bound a BindingSource whose DataSource is
            // the DataTable from ParseCSV.
            DataTable dtSource = (DataTable)((BindingSource)dataGridCSV.DataSource).DataSource;
            int i = GetCVEColumnIndex(dtSource);

            // Reset the column selection back to null
            dataGridCSV.Columns[0].Selected = false;

            // Column 0 is cleared first so that only one column stays selected, even when the
            // detected index is 0.
            dataGridCSV.Columns[i].Selected = true;

            //Update the Import CVE button text to include the selected column name
            if (dataGridCSV.SelectedColumns.Count > 0)
            {
                buttonImport.Text = string.Format(PatchResources2.CVEImporter_ButtonImportCveText, dataGridCSV.SelectedColumns[0].Name);
            }
        }

        /// <summary>
        /// The button caption follows whichever column was clicked last. With full-column
        /// selection, that column's cells are the ones the import reads.
        /// </summary>
        private void dataGridCSV_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewColumn header = dataGridCSV.Columns[e.ColumnIndex];

            //Update the Import CVE button text to include the selected column name
            buttonImport.Text = string.Format(PatchResources2.CVEImporter_ButtonImportCveText, header.Name);
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            HashSet<string> CVESet = new HashSet<string>();
            // With full-column selection, SelectedCells covers every cell of every selected
            // column. The set merges repeated ids across rows and columns.
            CVESet = CSVtoCVEParser.getCVE_Ids(dataGridCSV);
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            CVEProgressForm progressForm = new CVEProgressForm(PatchResources2.CVEImporter_ImportCVEProgressTitle, cancellationTokenSource);
            // The token only stops the task from starting if it is already cancelled. After that,
            // cancelling takes effect only through the progress form, which this method learns of
            // as a null result.
            Task.Factory.StartNew(() => SearchVulnerabilitiesAndShowReport(CVESet, progressForm), cancellationTokenSource.Token);
        }
        private void SearchVulnerabilitiesAndShowReport(HashSet<string> CVESet, CVEProgressForm progressForm)
        {
            // The method runs on a worker thread, so every call that touches a form goes through
            // Invoke, which blocks until the UI thread has run the delegate.
            Invoke((MethodInvoker)delegate
            {
                Hide();
                progressForm.Show();
            });
            List<CVEVulnerabilityNode> vulnerabilities;
            try
            {
                CVEDataSource Source = new CVEDataSource(CVESet, progressForm);
                 vulnerabilities = Source.LatestVulnerbilitiesAsocToCVE(progressForm);
                if (vulnerabilities == null)
                {
                    //cancel button
                    Invoke((MethodInvoker)delegate
                    {
                        progressForm.Close();
                        Show();
                    }
                     );
                    return;

                }
            }
            catch (Exception)
            {
                // Any failure during the search is dropped without a message. The progress form
                // closes and this form reappears, so the user can change the selection and try
                // again.
                Invoke((MethodInvoker)delegate
                {
                    progressForm.Close();
                    Show();
                }
                     );
                return;
            }
            CVEVulnerabilitiesForm vulnerabilitiesForm = new CVEVulnerabilitiesForm(vulnerabilities, MyCustomGroups);
            Invoke((MethodInvoker)delegate
            {
                progressForm.Close();
                vulnerabilitiesForm.Show();
                // The import form closes only after the results form is shown.
                Close();

            });
            
        }


        //if the file contains more than one columns detect cve numbers.
        //returns the first column with more than minCountMatch cells starting with "CVE-", otherwise 0.
        private int GetCVEColumnIndex(DataTable dt)
        {
            const int minCountMatch = 3;
            for (int i = 0; i != dt.Columns.Count; i++)
            {
                int counter = 0;
                for (int j = 0; j != dt.Rows.Count; j++)
                {
                    string content = dt.Rows[j].ItemArray[i].ToString();

                    if (content.StartsWith("CVE-", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The fourth "CVE-" cell in a column, not the third, returns its index.
                        // For example, a column with matches in rows 0, 2, 5 and 7 is chosen when
                        // row 7 is read. If no column reaches four matches, the loop ends and
                        // column 0 is used.
                        if (++counter > minCountMatch)
                            return i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CVEImportForm));
            this.layoutRoot = new System.Windows.Forms.TableLayoutPanel();
            this.dataGridCSV = new System.Windows.Forms.DataGridView();
            this.buttonImport = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.layoutRoot.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCSV)).BeginInit();
            this.SuspendLayout();
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            resources.ApplyResources(this.closeButton, "closeButton");
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.layoutRoot.BackColor = SystemColors.Control;
            resources.ApplyResources(this.layoutRoot, "layoutRoot");
            this.layoutRoot.Controls.Add(this.dataGridCSV, 0, 1);
            this.layoutRoot.Controls.Add(this.buttonImport, 0, 1);
            this.layoutRoot.Controls.Add(this.label1, 0, 0);
            this.layoutRoot.Name = "layoutRoot";
            // 
            // dataGridCSV
            // 
            this.dataGridCSV.AllowUserToAddRows = false;
            this.dataGridCSV.AllowUserToDeleteRows = false;
            this.dataGridCSV.BackgroundColor = Color.White;
            this.dataGridCSV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridCSV, "dataGridCSV");
            this.dataGridCSV.Name = "dataGridCSV";
            this.dataGridCSV.ReadOnly = true;
            this.dataGridCSV.CellClick += new DataGridViewCellEventHandler(this.dataGridCSV_CellClick);
            // 
            // buttonImport
            // 
            this.layoutRoot.SetColumnSpan(this.buttonImport, 2);
            this.buttonImport.Cursor = Cursors.Default;
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.UseVisualStyleBackColor = true;
            this.buttonImport.MouseClick += new System.Windows.Forms.MouseEventHandler(this.buttonImport_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CVEImportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.layoutRoot);
            this.ForeColor = Color.White;
            this.Name = "CVEImportForm";
            this.Controls.SetChildIndex(this.layoutRoot, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.layoutRoot.ResumeLayout(false);
            this.layoutRoot.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridCSV)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
