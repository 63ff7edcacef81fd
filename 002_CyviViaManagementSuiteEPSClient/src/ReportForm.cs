/*
 * Hosts four report forms as borderless child controls, one in each page of a custom tab control,
 * and tells each form when its page becomes active. Tab selection and the initial load both go
 * through one handler that tracks the active IFormTab, and F5 asks that form to refresh.
 * CustomTabControl splits its width evenly among fixed-size headers and draws a line under them
 * after each paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public class ReportForm : Form
    {
        /// <summary>
        /// The numeric order must match the order the pages are added in InitializeComponent,
        /// because SelectView casts a value straight to a tab index: ProgramActivity is 0 and
        /// DetailedActivity is 3.
        /// </summary>
        public enum ViewType
        {
            ProgramActivity,
            Startup,
            TrustedFileList,
            DetailedActivity
        }

        /// <summary>
        /// The form whose page was last activated. It is null until the first activation, so that
        /// activation has nothing to deactivate, and F5 does nothing before it.
        /// </summary>
        private IFormTab CurrentFormTab = null;

        private CustomTabControl reportTabControl;
        private TabPage tabProgramActivity;
        private TabPage tabStartup;
        private TabPage tabTrustedFileList;
        private TabPage tabDetailedActivity;

        public FormProgramActivity frmProgramActivity { get; private set; }
        public FormStartup frmStartup { get; private set; }
        public FormTrustedFileList frmTrustedFileList { get; private set; }
        public FormEvents frmEvents { get; private set; }

        public ReportForm(LDSecSvc service, StartupList startupList, Configuration config)
        {
            InitializeComponent();
            reportTabControl.SuspendLayout();
            frmProgramActivity = new FormProgramActivity(service);
            frmStartup = new FormStartup(service, startupList);
            frmTrustedFileList = new FormTrustedFileList(service, config);
            frmEvents = new FormEvents(service, config);
            AssignFormToTab(frmProgramActivity, tabProgramActivity);
            AssignFormToTab(frmStartup, tabStartup);
            AssignFormToTab(frmTrustedFileList, tabTrustedFileList);
            AssignFormToTab(frmEvents, tabDetailedActivity);
            reportTabControl.ResumeLayout();
        }

        private void AssignFormToTab(Form frm, TabPage tab)
        {
            // A form must stop being top-level before it can be given a control as parent, so
            // TopLevel is cleared before Parent is set.
            frm.TopLevel = false;
            frm.Parent = tab;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Location = new Point(0, 0);
            frm.Size = new Size(tab.Size.Width, tab.Size.Height - 4); // Handle scrolling up if tab header is on.
            frm.Visible = true;
        }

        private void ReportForm_Load(object sender, EventArgs e)
        {
            // The designer sets SelectedIndex to 0 before attaching the handler, so the first page
            // never raises SelectedIndexChanged; calling the handler here activates that page's
            // form.
            reportTabControl_SelectedIndexChanged(null, null); // Initial goose to tab
        }

        public void SelectView(ViewType viewType)
        {
            reportTabControl.SelectedIndex = (int)viewType;
        }

        private void reportTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (reportTabControl.SelectedTab.Controls.Count > 0)
            {
                // Each page is given exactly one form by AssignFormToTab, so its first control is
                // that form.
                Control ctrlForm = reportTabControl.SelectedTab.Controls[0];
                if (ctrlForm != null && ctrlForm is IFormTab)
                {
                    if(CurrentFormTab != null)
                    {
                        CurrentFormTab.OnTabDeactivate();
                    }
                    CurrentFormTab = (IFormTab)ctrlForm;
                    CurrentFormTab.OnTabActivate();
                }
            }
        }

        private void reportTabControl_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.KeyCode == Keys.F5 && CurrentFormTab != null)
            {
                CurrentFormTab.ContentRefresh();
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportForm));
            reportTabControl = new CustomTabControl();
            tabProgramActivity = new TabPage();
            tabStartup = new TabPage();
            tabTrustedFileList = new TabPage();
            tabDetailedActivity = new TabPage();
            reportTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // reportTabControl
            // 
            reportTabControl.Controls.Add(tabProgramActivity);
            reportTabControl.Controls.Add(tabStartup);
            reportTabControl.Controls.Add(tabTrustedFileList);
            reportTabControl.Controls.Add(tabDetailedActivity);
            resources.ApplyResources(reportTabControl, "reportTabControl");
            reportTabControl.Name = "reportTabControl";
            reportTabControl.SelectedIndex = 0;
            reportTabControl.SizeMode = TabSizeMode.Fixed;
            reportTabControl.SelectedIndexChanged += new EventHandler(reportTabControl_SelectedIndexChanged);
            reportTabControl.KeyDown += new KeyEventHandler(reportTabControl_KeyDown);
            // 
            // tabProgramActivity
            // 
            tabProgramActivity.BackColor = Color.White;
            resources.ApplyResources(tabProgramActivity, "tabProgramActivity");
            tabProgramActivity.Name = "tabProgramActivity";
            // 
            // tabStartup
            // 
            tabStartup.BackColor = Color.White;
            resources.ApplyResources(tabStartup, "tabStartup");
            tabStartup.Name = "tabStartup";
            // 
            // tabTrustedFileList
            // 
            tabTrustedFileList.BackColor = Color.White;
            resources.ApplyResources(tabTrustedFileList, "tabTrustedFileList");
            tabTrustedFileList.Name = "tabTrustedFileList";
            // 
            // tabDetailedActivity
            // 
            tabDetailedActivity.BackColor = Color.White;
            resources.ApplyResources(tabDetailedActivity, "tabDetailedActivity");
            tabDetailedActivity.Name = "tabDetailedActivity";
            // 
            // ReportForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(102, 101, 107);
            this.Controls.Add(reportTabControl);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "ReportForm";
            this.Load += new EventHandler(ReportForm_Load);
            reportTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    internal class CustomTabControl : TabControl
    {
        const int WM_PAINT = 0xf;
        internal bool flag = false;

        public CustomTabControl()
        {
            SizeMode = TabSizeMode.Fixed;
        }

        protected override void OnResize(EventArgs e)
        {
            // The flag keeps a nested OnResize, raised while ItemSize is being set, from
            // recomputing the size again.
            if (!flag)
            {
                flag = true;
                if (this.TabCount > 0)
                {
                    // Header width is the width less 3 pixels, split evenly: a 403-pixel control
                    // with 4 tabs gets headers 100 pixels wide and 25 tall.
                    this.ItemSize = new Size((this.Width - 3) / TabCount, 25);
                }
                flag = false;
            }
            base.OnResize(e);
        }
        protected override void WndProc(ref Message m)
        {
            // The base paint runs first so the line drawn afterwards stays on top; with 25-pixel
            // headers it lands at y = 27 across the full width.
            base.WndProc(ref m);
            if(m.Msg == WM_PAINT)
            {
                using (Graphics g = CreateGraphics())
                using (Pen pen = new Pen(Color.Black))
                {
                    g.DrawLine(pen, 0, ItemSize.Height + 2, this.Width, ItemSize.Height + 2);
                }
            }
        }
    }
}
