using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// The licenses page. It loads the license list when first shown and again on each return,
    /// unless a switch from another page (which loads what it needs) is pending.
    /// </summary>
    [Export(typeof(UserControl))]
    public class LicensesWrapperView : WrapperBaseView
    {
        LicensesView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            if (view == null)
            {
                view = new LicensesView();
                SwitchContent(view);

                if (Globals.Instance.SwitchingToLicenses)
                {
                    Globals.Instance.SwitchingToLicenses = false;
                }
                else
                {
                    ViewModelLocator.LicensesViewModelStatic.ClearAndGetLicenseSummaryResults();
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

            if (view == null)
            {
                return;
            }
            if (Globals.Instance.SwitchingToLicenses)
            {
                Globals.Instance.SwitchingToLicenses = false;
            }
            else
            {
                ViewModelLocator.LicensesViewModelStatic.ClearAndGetLicenseSummaryResults();
            }
        }
    }
}
