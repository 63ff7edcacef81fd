using CyviVia.ManagementSuite.PatchBiz;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using System.Windows.Forms;

using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.StyledForm;
using System.Linq;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;


namespace CyviVia.ManagementSuite.PatchManagement
{
    public class SCAPContentForm : SaveableForm
    {
        private System.ComponentModel.IContainer components = null;

        private Label lblSource;
        private TextBox txtBoxSource;
        private Button btnSource;

        private Label lblGroup;
        private TextBox txtBoxGroup;
        private ProgressBar progressBar;

        private Button btnOK;
        private Button btnCancel;

        private CheckedListBox checkedListBoxPlatforms;
        private Label lblPlatform;

        private RichTextBox richTxtBoxMsg;
        private CheckBox chkBoxCheckAll;
        private Button btnHelp;
        private Label lblDetails;
        private CheckBox chkBoxSCAPScanner;

        private ISCAPDataSourcePkg m_srcKpg;
        private bool m_bProcessFinished = true;
        private bool m_bDownloadFinished = true;
        private Thread m_workerThread = null;
        private MultiDownload m_downloader = null;
        private string m_invalidSrouceMsg = string.Empty;
        private PatchForm m_patchForm = null;
        private bool m_bIsSCAPSourceValid = false;
        private Dictionary<int, string> m_platFormMap = new Dictionary<int, string>();

        public static SCAPContentForm Instance;

        public SCAPContentForm(PatchForm patchForm)
        {
            m_patchForm = patchForm;

            InitializeComponent();
            NoResizeOnLoad = true;

            LoadPlatforms();
            CheckForIllegalCrossThreadCalls = false;

            Text = PatchResources.GetString("SCAPContent.FormCaption");
            Instance = this;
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SCAPContentForm));
            lblSource = new Label();
            txtBoxSource = new TextBox();
            btnSource = new Button();
            lblGroup = new Label();
            txtBoxGroup = new TextBox();
            progressBar = new ProgressBar();
            btnOK = new Button();
            btnCancel = new Button();
            checkedListBoxPlatforms = new CheckedListBox();
            lblPlatform = new Label();
            richTxtBoxMsg = new RichTextBox();
            chkBoxCheckAll = new CheckBox();
            btnHelp = new Button();
            lblDetails = new Label();
            chkBoxSCAPScanner = new CheckBox();
            SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(maximizeButton, "maximizeButton");
            maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHITEANDBLUE;
            // 
            // closeButton
            // 
            resources.ApplyResources(closeButton, "closeButton");
            closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHITEANDBLUE;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(minimizeButton, "minimizeButton");
            minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHITEANDBLUE;
            // 
            // lblSource
            // 
            resources.ApplyResources(lblSource, "lblSource");
            lblSource.ForeColor = System.Drawing.SystemColors.WindowText;
            lblSource.Name = "lblSource";
            // 
            // txtBoxSource
            // 
            resources.ApplyResources(txtBoxSource, "txtBoxSource");
            txtBoxSource.ForeColor = System.Drawing.SystemColors.WindowText;
            txtBoxSource.Name = "txtBoxSource";
            // 
            // btnSource
            // 
            resources.ApplyResources(btnSource, "btnSource");
            btnSource.ForeColor = System.Drawing.SystemColors.WindowText;
            btnSource.Name = "btnSource";
            btnSource.UseVisualStyleBackColor = true;
            btnSource.Click += new System.EventHandler(btnSource_Click);
            // 
            // lblGroup
            // 
            resources.ApplyResources(lblGroup, "lblGroup");
            lblGroup.ForeColor = System.Drawing.SystemColors.WindowText;
            lblGroup.Name = "lblGroup";
            // 
            // txtBoxGroup
            // 
            resources.ApplyResources(txtBoxGroup, "txtBoxGroup");
            txtBoxGroup.ForeColor = System.Drawing.SystemColors.WindowText;
            txtBoxGroup.Name = "txtBoxGroup";
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.ForeColor = System.Drawing.SystemColors.WindowText;
            progressBar.Name = "progressBar";
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.ForeColor = System.Drawing.SystemColors.WindowText;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.ForeColor = System.Drawing.SystemColors.WindowText;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(btnCancel_Click);
            // 
            // checkedListBoxPlatforms
            // 
            resources.ApplyResources(checkedListBoxPlatforms, "checkedListBoxPlatforms");
            checkedListBoxPlatforms.CheckOnClick = true;
            checkedListBoxPlatforms.ForeColor = System.Drawing.SystemColors.WindowText;
            checkedListBoxPlatforms.FormattingEnabled = true;
            checkedListBoxPlatforms.Name = "checkedListBoxPlatforms";
            // 
            // lblPlatform
            // 
            resources.ApplyResources(lblPlatform, "lblPlatform");
            lblPlatform.ForeColor = System.Drawing.SystemColors.WindowText;
            lblPlatform.Name = "lblPlatform";
            // 
            // richTxtBoxMsg
            // 
            resources.ApplyResources(richTxtBoxMsg, "richTxtBoxMsg");
            richTxtBoxMsg.BackColor = System.Drawing.Color.White;
            richTxtBoxMsg.ForeColor = System.Drawing.SystemColors.WindowText;
            richTxtBoxMsg.Name = "richTxtBoxMsg";
            richTxtBoxMsg.ReadOnly = true;
            richTxtBoxMsg.TabStop = false;
            // 
            // chkBoxCheckAll
            // 
            resources.ApplyResources(chkBoxCheckAll, "chkBoxCheckAll");
            chkBoxCheckAll.ForeColor = System.Drawing.SystemColors.WindowText;
            chkBoxCheckAll.Name = "chkBoxCheckAll";
            chkBoxCheckAll.UseVisualStyleBackColor = true;
            chkBoxCheckAll.CheckedChanged += new System.EventHandler(chkBoxCheckAll_CheckedChanged);
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.ForeColor = System.Drawing.SystemColors.WindowText;
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new System.EventHandler(btnHelp_Click);
            // 
            // lblDetails
            // 
            resources.ApplyResources(lblDetails, "lblDetails");
            lblDetails.ForeColor = System.Drawing.SystemColors.WindowText;
            lblDetails.Name = "lblDetails";
            // 
            // chkBoxSCAPScanner
            // 
            resources.ApplyResources(chkBoxSCAPScanner, "chkBoxSCAPScanner");
            chkBoxSCAPScanner.ForeColor = System.Drawing.SystemColors.WindowText;
            chkBoxSCAPScanner.Name = "chkBoxSCAPScanner";
            chkBoxSCAPScanner.UseVisualStyleBackColor = true;
            // 
            // SCAPContentForm
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(chkBoxSCAPScanner);
            Controls.Add(lblDetails);
            Controls.Add(btnHelp);
            Controls.Add(chkBoxCheckAll);
            Controls.Add(richTxtBoxMsg);
            Controls.Add(lblPlatform);
            Controls.Add(checkedListBoxPlatforms);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(progressBar);
            Controls.Add(txtBoxGroup);
            Controls.Add(lblGroup);
            Controls.Add(btnSource);
            Controls.Add(txtBoxSource);
            Controls.Add(lblSource);
            ForeColor = System.Drawing.Color.White;
            MaximizeBox = false;
            Name = "SCAPContentForm";
            VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.WHITEANDBLUE;
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(SCAPContentForm_FormClosing);
            FormClosed += new System.Windows.Forms.FormClosedEventHandler(SCAPContentForm_FormClosed);
            Load += new System.EventHandler(SCAPContentForm_Load);
            Controls.SetChildIndex(lblSource, 0);
            Controls.SetChildIndex(txtBoxSource, 0);
            Controls.SetChildIndex(btnSource, 0);
            Controls.SetChildIndex(lblGroup, 0);
            Controls.SetChildIndex(txtBoxGroup, 0);
            Controls.SetChildIndex(progressBar, 0);
            Controls.SetChildIndex(btnOK, 0);
            Controls.SetChildIndex(btnCancel, 0);
            Controls.SetChildIndex(checkedListBoxPlatforms, 0);
            Controls.SetChildIndex(lblPlatform, 0);
            Controls.SetChildIndex(richTxtBoxMsg, 0);
            Controls.SetChildIndex(chkBoxCheckAll, 0);
            Controls.SetChildIndex(btnHelp, 0);
            Controls.SetChildIndex(lblDetails, 0);
            Controls.SetChildIndex(chkBoxSCAPScanner, 0);
            Controls.SetChildIndex(maximizeButton, 0);
            Controls.SetChildIndex(closeButton, 0);
            Controls.SetChildIndex(minimizeButton, 0);
            ResumeLayout(false);
            PerformLayout();
        }

        private void LoadPlatforms()
        {
            m_platFormMap.Clear();
            checkedListBoxPlatforms.Items.Clear();

            var idx = 0;
            var platForms = GetPlatforms();
            if (platForms == null) return;
            foreach (var pf in platForms)
            {
                checkedListBoxPlatforms.Items.Add(pf.Name);
                m_platFormMap.Add(idx++, pf.FilePrefix);
            }
        }

        private IEnumerable<PatchBiz.Platform> GetPlatforms()
        {
            var pfs = PatchBiz.Platform.GetPlatforms("win*");
            var pfList = new List<PatchBiz.Platform>();
            pfList.AddRange(pfs.Cast<PatchBiz.Platform>());
            var xmlDoc = new System.Xml.XmlDocument();
            try
            {
                xmlDoc.Load(SCAPUtil.ENU_PLATFORMS_FILE);
                var nodes = xmlDoc.DocumentElement.SelectNodes(@"//Platforms/P");
                if (nodes == null) return null;
                foreach (System.Xml.XmlNode node in nodes)
                {
                    var pf = new PatchBiz.Platform
                    {
                        Name = node.Attributes["Name"].Value,
                        FilePrefix = node.Attributes["Prefix"].Value
                    };

                    if (pfList.Any(p => p.FilePrefix == pf.FilePrefix)) continue;
                    pf.Save();
                    pfList.Add(pf);
                }

                var node1 = xmlDoc.DocumentElement.SelectSingleNode(@"//IgnoredPlatforms/P");
                if (node1 == null) return null;
                var prefix = node1.Attributes["Prefix"].Value;
                var ignoredPfs = prefix.Split(';');
                return pfList.Where(p => !ignoredPfs.Contains(p.FilePrefix));
            }
            catch
            {
                return null;
            }
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            CheckSCATScanner();
        }

        private void CheckSCATScanner()
        {
            var savedPath = SCAPUtil.PatchSavedPath;
            if (String.IsNullOrEmpty(savedPath))
            {
                StyledMessageBox.Show(this,
                    String.Format(PatchResources.GetString("SCAPContent.PatchSourceNotAccessible"), savedPath),
                    PatchResources.GetString("SCAPContent.FormCaption"), System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                chkBoxSCAPScanner.Enabled = false;
                chkBoxSCAPScanner.Checked = false;
                return;
            }

            var scatFileName = SCAPUtil.SCAT_DOWNLOAD_URL.Substring(SCAPUtil.SCAT_DOWNLOAD_URL.LastIndexOf('/') + 1);
            scatFileName = Path.Combine(savedPath, scatFileName);

            var fileExist = File.Exists(scatFileName);
            if (!fileExist)
            {
                chkBoxSCAPScanner.Checked = true;
                return;
            }

            var vulnerabilityXML = VulnerabilityXML.Deserialize(SCAPUtil.TmplSCAPInstall);
            if (null == vulnerabilityXML) return;

            if (vulnerabilityXML.AssociatedPatches.Count > 0)
            {
                var patchXML = vulnerabilityXML.AssociatedPatches[0] as PatchXML;

                var hash = SCAPUtil.ComputeFileHash(scatFileName);
                var patchHash = patchXML.Hash;
                if (hash == patchHash)
                {
                    chkBoxSCAPScanner.Enabled = false;
                    chkBoxSCAPScanner.Checked = false;
                }
                else
                {
                    chkBoxSCAPScanner.Enabled = true;
                    chkBoxSCAPScanner.Checked = true;
                }
            }
        }

        private void btnSource_Click(object sender, EventArgs e)
        {
            var fileDlg = new OpenFileDialog();
            fileDlg.Multiselect = false;
            fileDlg.Title = PatchResources.GetString("SCAPContent.SelectSource");
            fileDlg.Filter = PatchResources.GetString("SCAPContent.SelectFilter");
            fileDlg.ShowDialog();

            if (String.IsNullOrEmpty(fileDlg.FileName))
                return;

            txtBoxSource.Text = fileDlg.FileName;

            var strMsg = string.Empty;
            var fileName = txtBoxSource.Text.Trim();
            m_srcKpg = new SCAPDataSourcePkgV2(fileName);
            if (!m_srcKpg.IsValid(out strMsg))
            {
                m_srcKpg = new SCAPDataSourcePkg(fileName);
                if (!m_srcKpg.IsValid(out strMsg))
                {
                    m_srcKpg = null;
                    m_invalidSrouceMsg = strMsg;
                    m_bIsSCAPSourceValid = false;
                    txtBoxGroup.Text = String.Empty;
                    strMsg = PatchResources.GetString("SCAPContent.InvalidPkg");
                    StyledMessageBox.Show(this, strMsg, PatchResources.GetString("SCAPContent.FormCaption"),
                        System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error,
                        System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    return;
                }
            }

            if (!String.IsNullOrEmpty(strMsg))
            {
                StyledMessageBox.Show(this, strMsg, PatchResources.GetString("SCAPContent.FormCaption"),
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information,
                    System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            m_bIsSCAPSourceValid = true;
            txtBoxGroup.Text = m_srcKpg.SourcePrefix;
            progressBar.Value = 0;
            richTxtBoxMsg.Clear();
        }

        private void ClearUIStatus()
        {
            progressBar.Value = 0;
            richTxtBoxMsg.Clear();
            m_bProcessFinished = true;
            m_bDownloadFinished = true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!CheckUIInput()) return;

            ClearUIStatus();
            var indices = checkedListBoxPlatforms.CheckedIndices;
            var platforms = new List<string>();
            foreach (int idx in indices)
            {
                platforms.Add(m_platFormMap[idx]);
            }
            var generator = new SCAPContentGenerator(m_srcKpg)
            {
                Platforms = platforms,
                Group = txtBoxGroup.Text
            };
            generator.ProcessCompleteEvent += delegate () 
            {
                m_bProcessFinished = true;
                m_patchForm.BeginInvoke(new RefreshTreeHandler(m_patchForm.RefreshTree));

                if (chkBoxSCAPScanner.Checked == true)
                {
                    StartDownloadSCATScanner();
                }

                SwitchUIEnableState(true);
                chkBoxSCAPScanner.Checked = false;
            };
            progressBar.Maximum = m_srcKpg.RuleNodes.Count;
            generator.ProcessedEvent += delegate(int cnt, bool success, string msg) 
            {
                    progressBar.Value = cnt;
                    AddMsgToRichTextBox(msg,!success);
            };
            
            m_workerThread = new Thread(generator.GenerateAndImportContent);
            m_workerThread.Start();

            SwitchUIEnableState(false);
        }

        private void StartDownloadSCATScanner()
        {
            try
            {
                var saveFolder = SCAPUtil.PatchSavedPath;

                m_downloader = new MultiDownload(SCAPUtil.SCAT_DOWNLOAD_URL, saveFolder);
                AddMsgToRichTextBox("\n", false);

                var downloadMsg = string.Format(PatchResources.GetString("SCAPContent.Downloading"), m_downloader.SavedFile);
                AddMsgToRichTextBox(downloadMsg, false);

                downloadMsg = string.Format(PatchResources.GetString("SCAPContent.PatchSize"), m_downloader.GetResourceTotalSize() / 1024);
                AddMsgToRichTextBox(downloadMsg, false);

                progressBar.Value = 0;
                progressBar.Maximum = m_downloader.TotalSize; 
                var downloadHandler = new DownloadHandler(m_downloader.StartDownload);
                var iar = downloadHandler.BeginInvoke(null, null);

                while (!iar.IsCompleted)
                {
                    Thread.Sleep(500);
                    
                    if (m_downloader != null)
                    {
                        progressBar.Value = m_downloader.DownloadedSize;
                    }
                }

                if (m_downloader != null)
                {
                    // A failed download is rethrown here and reported by the catch below.
                    downloadHandler.EndInvoke(iar);
                    progressBar.Value = m_downloader.TotalSize;
                    AddMsgToRichTextBox(PatchResources.GetString("SCAPContent.DownloadCompleted"), false);
                }
            }
            catch (Exception e)
            {
                SCAPLogger.AddLogEntry(e.ToString());
                AddMsgToRichTextBox(e.Message, true);
            }          
        }

        private void SwitchUIEnableState(bool enabled)
        {
            m_bProcessFinished = enabled;
            m_bDownloadFinished = enabled;

            btnOK.Enabled = enabled;
            btnSource.Enabled = enabled;
            btnCancel.Enabled = enabled;
            chkBoxCheckAll.Enabled = enabled;
            chkBoxSCAPScanner.Enabled = enabled;
            checkedListBoxPlatforms.Enabled = enabled;
        }

        private void AddMsgToRichTextBox(string msg, bool makeRed)
        {
            var textLen = richTxtBoxMsg.Text.Length;
            richTxtBoxMsg.AppendText(msg + "\n");

            if (makeRed)
            {
                richTxtBoxMsg.Select(textLen, msg.Length);
                richTxtBoxMsg.SelectionColor = System.Drawing.Color.Red;
            }

            richTxtBoxMsg.ScrollToCaret();
        }

        private bool CheckUIInput()
        {
            if (String.IsNullOrEmpty(txtBoxSource.Text.Trim()))
            {
                StyledMessageBox.Show(this, PatchResources.GetString("SCAPContent.SelectSourcePkg"), PatchResources.GetString("SCAPContent.FormCaption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }

            var fileName = txtBoxSource.Text.Trim();
            if (!fileName.EndsWith(".zip", StringComparison.CurrentCultureIgnoreCase) &&
                !fileName.EndsWith(".cab", StringComparison.CurrentCultureIgnoreCase))
            {
                StyledMessageBox.Show(this, PatchResources.GetString("SCAPContent.InvalidSCAPSource"), PatchResources.GetString("SCAPContent.FormCaption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }

            if (!m_bIsSCAPSourceValid)
            {
                StyledMessageBox.Show(this, m_invalidSrouceMsg, PatchResources.GetString("SCAPContent.FormCaption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }

            if (checkedListBoxPlatforms.CheckedItems.Count == 0)
            {
                StyledMessageBox.Show(this, PatchResources.GetString("SCAPContent.SelectPlatform"), PatchResources.GetString("SCAPContent.FormCaption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (m_workerThread != null)
            {
                m_workerThread.Abort();
                m_workerThread = null;

                btnOK.Enabled = true;
                SCAPLogger.WriteEndInfo();
            }
            
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Alt | Keys.S))
            {
                if (btnSource.Enabled)
                {
                    btnSource_Click(null, null);
                }

                return true;
            }

            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }

            if (keyData == Keys.F1)
            {
                btnHelp_Click(null, null);
                return true;
            }

            if (keyData == Keys.Enter)
            {
                if (btnOK.Enabled)
                {
                    btnOK_Click(null, null);
                }
                
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void btnLog_Click(object sender, System.EventArgs e)
        {
            if (File.Exists(SCAPLogger.LogFile))
            {                
                Process.Start(SCAPLogger.LogFile);
            }
        }

        private void chkBoxCheckAll_CheckedChanged(object sender, System.EventArgs e)
        {
            for (int i = 0; i < checkedListBoxPlatforms.Items.Count; i++)
            {
                checkedListBoxPlatforms.SetItemChecked(i, chkBoxCheckAll.Checked);
            }
        }

        private void SCAPContentForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (m_bProcessFinished == false)
            {
                e.Cancel = true;
                StyledMessageBox.Show(this, PatchResources.GetString("SCAPContent.CannotStopWhileImporting"), PatchResources.GetString("SCAPContent.FormCaption"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }

            if (m_bProcessFinished == true && m_bDownloadFinished == false)
            {
                e.Cancel = true;
                if (m_downloader != null)
                {
                    m_downloader.CancelDownload();
                    m_downloader = null;
                    AddMsgToRichTextBox(PatchResources.GetString("SCAPContent.DownloadCancelled"), true);                   
                }
            }
        }

        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            HelpApi.Help.ShowHelp(PatchResources.GetString("SCAPContent.HelpUrl"));
        }

        private void SCAPContentForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            Instance = null;
        }

        private void SCAPContentForm_Load(object sender, EventArgs e)
        {

        }
    }
}
