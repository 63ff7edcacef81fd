/*
 * Wraps one lazily created CalculationsView. Each OnInit after the first load refreshes the shared
 * view model's last product-usage and compliance calculation info.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views.Administration;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class CalculationsWrapperView : WrapperBaseView
    {
        CalculationsView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            SwitchContent(view ?? (view = new CalculationsView()));
        }

        public override void OnInit()
        {
            base.OnInit();

            // Skips the refresh until OnLoaded has created the view.
            if (view == null)
            {
                return;
            }

            ViewModelLocator.CalculationsViewModelStatic.UpdateLastProductUsageAndComplianceCalculationInfo();

        }
    }
}
