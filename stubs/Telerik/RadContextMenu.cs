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

        /// <summary>
        /// Attaches a menu to an element: it becomes the element's context menu.
        /// </summary>
        public static readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu),
            new PropertyMetadata(null, (element, e) => ((FrameworkElement)element).ContextMenu = (ContextMenu)e.NewValue));

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value)
        {
            element.SetValue(ContextMenuProperty, value);
        }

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
