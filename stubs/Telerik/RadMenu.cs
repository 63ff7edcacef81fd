// Stand-in for the Telerik menu: a WPF Menu whose items report their clicks with Telerik's arguments.
using System;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadMenu : Menu
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
    }

    public class RadMenuItem : MenuItem
    {
        public new event EventHandler<RadRoutedEventArgs> Click;

        protected override void OnClick()
        {
            base.OnClick();
            Click?.Invoke(this, new RadRoutedEventArgs(MenuItem.ClickEvent, this));
        }
    }

    public class RadMenuSeparatorItem : Separator
    {
    }
}
