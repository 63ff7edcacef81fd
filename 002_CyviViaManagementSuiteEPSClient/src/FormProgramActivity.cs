using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// Tab of the running programs and their publishers. Double-click shows a program's
    /// information; the context menu also terminates it.
    /// </summary>
    public class FormProgramActivity : Form, IFormTab
    {
        private readonly ListView processLV = new ListView { Name = "processLV", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false, BorderStyle = BorderStyle.None };
        private readonly ListViewColumnSorter processLVsort = new ListViewColumnSorter(null);

        public FormProgramActivity(LDSecSvc service)
        {
            FormBorderStyle = FormBorderStyle.None;
            processLV.Columns.Add("Program", 140);
            processLV.Columns.Add("PID", 60).Tag = ListViewColumnSorter.Type.Numeric;
            processLV.Columns.Add("Publisher", 120);
            processLV.Columns.Add("Path", 300);
            processLV.ListViewItemSorter = processLVsort;
            processLV.ColumnClick += (sender, e) => ListViewColumnSorter.OnColumnClickSort(e, processLV);
            processLV.DoubleClick += (sender, e) => ShowInformation();
            var menu = new ContextMenuStrip();
            menu.Items.Add("Information", Resources.page_find, (sender, e) => ShowInformation());
            menu.Items.Add("Terminate", Resources.close, (sender, e) => Terminate());
            processLV.ContextMenuStrip = menu;
            Controls.Add(processLV);
        }

        public void OnTabActivate()
        {
            ContentRefresh();
        }

        public void OnTabDeactivate()
        {
        }

        /// <summary>
        /// Lists the processes whose program file can be read; the publisher is the file's signer.
        /// </summary>
        public void ContentRefresh()
        {
            processLV.BeginUpdate();
            processLV.Items.Clear();
            foreach (Process process in Process.GetProcesses())
            {
                using (process)
                {
                    string path;
                    try
                    {
                        path = process.MainModule?.FileName;
                    }
                    catch (Exception)
                    {
                        // The process ended, or it may not be read.
                        continue;
                    }
                    if (!File.Exists(path))
                        continue;
                    string publisher = new FileInformation(path).GetSignerName() ?? Resources.PublisherUnknown;
                    processLV.Items.Add(new ListViewItem(new[] { Path.GetFileName(path), process.Id.ToString(), publisher, path }));
                }
            }
            processLV.EndUpdate();
        }

        private void ShowInformation()
        {
            if (processLV.SelectedItems.Count == 0)
                return;
            string path = processLV.SelectedItems[0].SubItems[3].Text;
            using (ProgramInfoDialog dialog = new ProgramInfoDialog(path))
            {
                dialog.AdditionalInformation(Resources.TextSHA1, Sha1(path));
                dialog.Display(this);
            }
        }

        private static string Sha1(string path)
        {
            try
            {
                using (FileStream stream = File.OpenRead(path))
                using (SHA1 sha = SHA1.Create())
                {
                    return Utils.BytesToString(sha.ComputeHash(stream));
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return null;
            }
        }

        private void Terminate()
        {
            if (processLV.SelectedItems.Count == 0
                || MessageBox.Show(this, Resources.ProcessTerminateConfirmation, Resources.Confirmation, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            try
            {
                using (Process process = Process.GetProcessById(int.Parse(processLV.SelectedItems[0].SubItems[1].Text)))
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is System.ComponentModel.Win32Exception)
            {
                MessageBox.Show(this, Resources.ProcessTerminateFailed, Resources.Error);
            }
            ContentRefresh();
        }
    }
}
