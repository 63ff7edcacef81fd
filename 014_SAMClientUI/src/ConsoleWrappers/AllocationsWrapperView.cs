/*
 * Keeps one AllocationsView, built on the first OnLoaded and reused afterwards. Two one-shot flags
 * on Globals.Instance decide whether entering the page reloads allocations.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    [Export(typeof(UserControl))]
    public class AllocationsWrapperView : WrapperBaseView
    {
        AllocationsView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            if (view == null)
            {
                view = new AllocationsView();
                SwitchContent(view);

                // On first creation a set SwitchingToLicenses flag skips the reload once and is
                // reset; otherwise the shared view model clears and refetches its allocations.
                if (Globals.Instance.SwitchingToLicenses)
                {
                    Globals.Instance.SwitchingToLicenses = false;
                }
                else
                {
                    ViewModelLocator.AllocationsViewModelStatic.ClearAndGetAllocations();
                }
            }
            else
            {
                SwitchContent(view);
            }

        }

        public override void OnInit()
        {
            base.OnInit();

            // Until OnLoaded has built the view there is nothing to refresh.
            if (view == null)
            {
                return;
            }
            // SwitchingToAllocations suppresses exactly one refresh, so later inits reload again.
            if (Globals.Instance.SwitchingToAllocations)
            {
                Globals.Instance.SwitchingToAllocations = false;
            }
            else
            {
                ViewModelLocator.AllocationsViewModelStatic.ClearAndGetAllocations();
            }
        }

    }
}
