using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Controls;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// The client's main window: Home, Report and Settings buttons over their pages, and a
    /// drop-down of the client's tools. The service's real-time events go to the report's
    /// detailed activity list.
    /// </summary>
    public class MainForm : Form
    {
        private readonly LDSecSvc service;
        private readonly Panel content = new Panel { Dock = DockStyle.Fill };
        private readonly Panel homePage = new Panel { Name = "homePage", Dock = DockStyle.Fill, BackColor = Color.White };
        private readonly Label homeStatus = new Label { Name = "homeStatus", Location = new Point(24, 24), Size = new Size(560, 120), Font = new Font(FontFamily.GenericSansSerif, 12) };
        private readonly ContextMenuStrip toolsMenu = new ContextMenuStrip();
        private readonly ToolTip toolTip = new ToolTip();

        public ReportForm Report { get; }
        public SettingsForm Settings { get; }

        public MainForm(LDSecSvc service, StartupList startupList, Configuration config)
        {
            this.service = service;
            Report = new ReportForm(service, startupList, config);
            Settings = new SettingsForm(service);
            Text = "Endpoint Security";
            Icon = Icon.FromHandle(Resources.MainIcon.GetHicon());
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ClientSize = new Size(Math.Max(Report.Width, Settings.Width), Math.Max(Report.Height, Settings.Height) + 64);

            var header = new Panel { Dock = DockStyle.Top, Height = 64, BackColor = Color.FromArgb(102, 101, 107) };
            header.Controls.Add(new PictureBox { Image = Resources.logo_quamenia, SizeMode = PictureBoxSizeMode.Zoom, Location = new Point(8, 8), Size = new Size(160, 48) });
            var owner = new ImageTabButtonOwner();
            int x = ClientSize.Width - 4 * 56;
            ImageTabButton home = AddTabButton(header, owner, ref x, "btnHome", Resources.btnHomeNormal, Resources.btnHomeHover, Resources.btnHomeSelected, Resources.MainButtonHomeTooltip, homePage);
            AddTabButton(header, owner, ref x, "btnReport", Resources.btnReportNormal, Resources.btnReportHover, Resources.btnReportSelected, Resources.MainButtonReportTooltip, Report);
            AddTabButton(header, owner, ref x, "btnSettings", Resources.btnSettingsNormal, Resources.btnSettingsHover, Resources.btnSettingsSelected, Resources.MainButtonSettingsTooltip, Settings);
            var dropDown = new ImageButton { Name = "btnDropDown", Location = new Point(x, 8), Size = new Size(48, 48), BackgroundImageLayout = ImageLayout.Center,
                BackgroundImageNormal = Resources.btnDropDownNormal, BackgroundImageHover = Resources.btnDropDownHover, BackgroundImageSelected = Resources.btnDropDownSelected };
            dropDown.Click += (sender, e) => toolsMenu.Show(dropDown, new Point(0, dropDown.Height));
            header.Controls.Add(dropDown);

            toolsMenu.Items.Add("Activity log", Resources.status, (sender, e) => Utils.LoadActivityLog());
            toolsMenu.Items.Add(Resources.InstallAuthorizedSoftware, Resources.authorized_software, (sender, e) => Utils.InstallAuthorizedSoftware(service));
            toolsMenu.Items.Add("Program network", Resources.reveal, (sender, e) =>
            {
                using (ProgramNetwork programNetwork = new ProgramNetwork())
                {
                    programNetwork.ShowDialog(this);
                }
            });

            homePage.Controls.Add(homeStatus);
            foreach (Form page in new Form[] { Report, Settings })
            {
                page.TopLevel = false;
                page.Dock = DockStyle.Fill;
            }
            content.Controls.AddRange(new Control[] { homePage, Report, Settings });
            Controls.Add(content);
            Controls.Add(header);
            home.Selected = true;
        }

        private ImageTabButton AddTabButton(Panel header, ImageTabButtonOwner owner, ref int x, string name, Image normal, Image hover, Image selected, string tip, Control page)
        {
            var button = new ImageTabButton { Name = name, Location = new Point(x, 8), Size = new Size(48, 48), BackgroundImageLayout = ImageLayout.Center,
                BackgroundImageNormal = normal, BackgroundImageHover = hover, BackgroundImageSelected = selected, Owner = owner };
            button.TabSelected += (sender, e) => ShowPage(page);
            toolTip.SetToolTip(button, tip);
            header.Controls.Add(button);
            x += 56;
            return button;
        }

        private void ShowPage(Control page)
        {
            foreach (Control control in content.Controls)
                control.Visible = control == page;
            if (page == Settings)
                Settings.StatusRefresh();
            if (page == homePage)
                homeStatus.Text = HomeStatusText();
        }

        /// <summary>
        /// The protection the computer has: whitelisting's mode, or off with application control.
        /// </summary>
        private string HomeStatusText()
        {
            if (!service.AppControlEnabled)
                return Resources.ModeDescriptionOff;
            switch (service.WhiteListMode)
            {
                case Mode.Blocking:
                    return Resources.ModeDescriptionBlock;
                case Mode.Logging:
                    return Resources.ModeDescriptionLog;
                case Mode.Learning:
                    return Resources.ModeDescriptionLearn;
                default:
                    return Resources.ModeDescriptionOff;
            }
        }

        /// <summary>
        /// The events list hands events to the window's thread, so the service is listened to
        /// once the window exists.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            service.RealtimeEvent += OnRealtimeEvent;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            service.RealtimeEvent -= OnRealtimeEvent;
            base.OnFormClosed(e);
        }

        private void OnRealtimeEvent(ServiceRealtimeEvent realtimeEvent)
        {
            Report.frmEvents.SignalEvent(realtimeEvent);
        }
    }
}
