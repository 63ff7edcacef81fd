using System.ComponentModel.Composition;
using System.Windows.Controls;
using SAM.Client.UI.Views.Administration;

namespace SAM.Client.UI.ConsoleWrappers
{
    /// <summary>
    /// The manufacturers page; the view loads its list itself when it is built.
    /// </summary>
    [Export(typeof(UserControl))]
    public class ManufacturersWrapperView : WrapperBaseView
    {
        ManufacturersView view;

        public override void OnLoaded()
        {
            base.OnLoaded();

            SwitchContent(view ?? (view = new ManufacturersView()));
        }
    }
}
