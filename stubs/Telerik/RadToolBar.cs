// Stand-in for the Telerik tool bar, label and drop-down button: WPF ToolBar, Label, and a Button that opens its content in a popup.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Telerik.Windows.Controls
{
    public class RadToolBar : ToolBar
    {
    }

    public class Label : System.Windows.Controls.Label
    {
    }

    public class RadDropDownButton : Button
    {
        private readonly Popup popup;

        public RadDropDownButton()
        {
            popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false };
            popup.Closed += (sender, e) => IsOpen = false;
        }

        /// <summary>
        /// What the button shows below itself while it is open.
        /// </summary>
        public object DropDownContent
        {
            get { return popup.Child; }
            set { popup.Child = value as System.Windows.UIElement ?? new ContentControl { Content = value }; }
        }

        public bool IsOpen
        {
            get { return popup.IsOpen; }
            set { popup.IsOpen = value; }
        }

        protected override void OnClick()
        {
            base.OnClick();
            IsOpen = !IsOpen;
        }
    }
}
