/*
 * Shows the default reclamation settings in the wrapper, creating the view on first load, reusing
 * it afterwards, and handing page unloads to it.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// The default reclamation settings page; leaving it offers to save unsaved changes.
    /// </summary>
    [Export(typeof(UserControl))]
    public class LicenseReclamationDefaultsWrapperView : WrapperBaseView
    {
        private LicenseReclamationDefaultsView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            // Made only on the first load; later loads show the same view instance.
            SwitchContent(view ?? (view = new LicenseReclamationDefaultsView()));
        }

        public override void OnPageUnload()
        {
            // The view is null if the page was never loaded, so there is nothing to unload.
            if (view != null)
            {
                view.OnPageUnload();
            }
        }
    }
}
