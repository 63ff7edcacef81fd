using System;
using System.Linq;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
    static class Program
    {
        /// <summary>
        /// Starts the client on the local security service. The Start-menu shortcut that disables
        /// device control passes /BYPASS:DCM: once authorized, device control is switched off for
        /// the time the user picks, or 15 minutes with an authorization code.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            LDSecSvc service = new LDSecSvc();
            Configuration config = Configuration.Load();
            PasswordManager.Configuration = config;

            if (args.Any(arg => arg.Equals("/BYPASS:DCM", StringComparison.OrdinalIgnoreCase))
                && PasswordManager.Authorize(PasswordManager.Operation.BypassDcm, out bool byAuthorizationCode))
            {
                ComponentState state = new ComponentState(Component.Dcm, Mode.Disabled);
                using (ModeSwitchForm modeSwitchForm = new ModeSwitchForm())
                {
                    modeSwitchForm.Text = string.Format("{0} -> {1}", state.ComponentString, state.ModeString);
                    if (byAuthorizationCode || modeSwitchForm.ShowDialog() == DialogResult.OK)
                    {
                        service.SwitchComponentMode(state.component, state.mode, byAuthorizationCode ? 15 : modeSwitchForm.Timeout);
                    }
                }
            }

            Application.Run(new MainForm(service, new StartupList(), config));
        }
    }
}
