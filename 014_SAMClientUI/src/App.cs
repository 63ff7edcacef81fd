using System;
using System.Configuration;
using System.Windows;
using SAM.Client.UI.Views;

namespace SAM.Client.UI
{
    /// <summary>
    /// The SAM client on its own: sets the connection (core name, console user and id, SAML token)
    /// from the command line (core, then user) or the appSettings of the program's config, then
    /// shows the main window. The WCF services are reached at https://{core}/cyvivia/sam/samserver/.
    /// With no token configured, one is asked for (Authentication.RequestSAMToken).
    /// </summary>
    public class App : Application
    {
        /// <summary>
        /// The window everything is shown in.
        /// </summary>
        public UIElement RootVisual
        {
            get { return MainWindow; }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            var settings = ConfigurationManager.AppSettings;
            var globals = Globals.Instance;
            globals.CoreName = args.Length > 0 ? args[0] : settings["CoreName"];
            globals.ConsoleUser = args.Length > 1 ? args[1] : string.IsNullOrEmpty(settings["ConsoleUser"]) ? Environment.UserName : settings["ConsoleUser"];
            globals.ConsoleUserIdn = int.Parse(settings["ConsoleUserIdn"] ?? "1");
            globals.AuthenticationToken = string.IsNullOrEmpty(settings["AuthenticationToken"])
                ? Authentication.RequestSAMToken(globals.CoreName)
                : settings["AuthenticationToken"];

            var app = new App();
            var window = new MainPageView();
            window.SetCoreAndUserInfo(globals.CoreName, globals.ConsoleUser);
            // The main window only hides when it is closed (a console keeps it); here that ends the program.
            window.IsVisibleChanged += (sender, e) =>
            {
                if (!window.IsVisible)
                    app.Shutdown();
            };
            app.Run(window);
        }
    }
}
