/*
 * Wraps one EmailSettingsView, built on the first OnLoaded and reused afterwards. Page-unload
 * notifications are forwarded to that view rather than to the base implementation.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class EmailSettingsWrapperView : WrapperBaseView
    {
        private EmailSettingsView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            SwitchContent(view ?? (view = new EmailSettingsView()));
        }

        public override void OnPageUnload()
        {
            view.OnPageUnload();
        }
    }
}
