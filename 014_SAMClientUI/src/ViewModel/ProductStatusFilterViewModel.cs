/*
 * Holds three product-status filter switches (monitored, discovered, ignored), each raising a
 * property-change notification only when its value actually changes. Each property carries a
 * check-box filter attribute that gives its display position, its search column and a resource key
 * for its label. The Order values, not declaration order, decide position: Monitored is 1,
 * Discovered 2, Ignored 3.
 */
using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;

namespace SAM.Client.UI.ViewModel
{
    public class ProductStatusFilterViewModel : ViewModelBase, IProductStatusFilterViewModel
    {
        private bool showDiscovered;
        private bool showIgnored;
        private bool showMonitored;

        /// <summary>
        /// Shown second although declared first; its search column and resource key share the same
        /// text.
        /// </summary>
        [CheckBoxFilterControl(Order = 2, 
            SearchColumn = "Discovered",
            ResourceKey = "Discovered")]
        public bool ShowDiscovered
        {
            get { return showDiscovered; }

            set
            {
                // Returning on an equal value keeps bound views from refreshing for a no-op
                // assignment.
                if (value.Equals(showDiscovered))
                    return;

                showDiscovered = value;
                RaisePropertyChanged(PropertyNames.ShowDiscovered);
            }
        }

        [CheckBoxFilterControl(Order = 3, 
            SearchColumn = "Ignored",
            ResourceKey = "Ignored")]
        public bool ShowIgnored
        {
            get { return showIgnored; }

            set
            {
                if (value.Equals(showIgnored))
                    return;

                showIgnored = value;
                RaisePropertyChanged(PropertyNames.ShowIgnored);
            }
        }

        [CheckBoxFilterControl(Order = 1, 
            SearchColumn = "Monitored",
            ResourceKey = "Monitored")]
        public bool ShowMonitored
        {
            get { return showMonitored; }

            set
            {
                if (value.Equals(showMonitored))
                    return;

                showMonitored = value;
                RaisePropertyChanged(PropertyNames.ShowMonitored);
            }
        }

        /// <summary>
        /// Names passed to RaisePropertyChanged; each must match its property name exactly or
        /// bindings miss the update.
        /// </summary>
        public class PropertyNames
        {
            public const string ShowDiscovered = "ShowDiscovered";
            public const string ShowIgnored = "ShowIgnored";
            public const string ShowMonitored = "ShowMonitored";
        }
    }
}
