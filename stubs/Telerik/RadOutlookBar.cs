// Stand-in for the Telerik outlook bar: a WPF TabControl whose tabs are its sections.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadOutlookBar : TabControl
    {
        /// <summary>
        /// What the bar shows for the selected section when it is minimized.
        /// </summary>
        public object MinimizedButtonContent { get; set; }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadOutlookBarItem();
        }
    }

    public class RadOutlookBarItem : TabItem
    {
    }
}
