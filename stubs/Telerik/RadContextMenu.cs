// Stand-in for the Telerik context menu: a WPF ContextMenu that remembers where it was opened.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class RadContextMenu : ContextMenu
    {
        private Point openedAt;

        protected override void OnOpened(RoutedEventArgs e)
        {
            if (PlacementTarget != null)
                openedAt = Mouse.GetPosition(PlacementTarget);
            base.OnOpened(e);
        }

        /// <summary>
        /// The element of type T under the point where the menu was opened, or null.
        /// </summary>
        public T GetClickedElement<T>() where T : FrameworkElement
        {
            DependencyObject element = PlacementTarget == null ? null : PlacementTarget.InputHitTest(openedAt) as DependencyObject;
            while (element != null && !(element is T))
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            return element as T;
        }
    }
}
