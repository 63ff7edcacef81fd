using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// The reclamations page. It loads the reclamation statuses when first shown and again on each
    /// return, unless a switch to this page is pending.
    /// </summary>
    [Export(typeof(UserControl))]
    public class ReclamationsWrapperView : WrapperBaseView
    {
        ReclamationsView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            if (view == null)
            {
                view = new ReclamationsView();
                SwitchContent(view);
                Reload();
            }
            else
            {
                SwitchContent(view);
            }
        }

        public override void OnInit()
        {
            base.OnInit();

            if (view != null)
            {
                Reload();
            }
        }

        private static void Reload()
        {
            if (Globals.Instance.SwitchingToReclamations)
            {
                Globals.Instance.SwitchingToReclamations = false;
            }
            else
            {
                ViewModelLocator.ReclamationsViewModelStatic.ClearAndGetReclamations();
            }
        }
    }
}
