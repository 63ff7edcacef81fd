/*
 * Holds three product-type filter switches (standalone, suite constituent, suite), each raising a
 * property-change notification only when its value changes. Check-box filter attributes give each
 * switch a position, a search column and a resource key whose label need not match the property
 * name. The "Constituents" column is labelled by the "PartOfSuite" resource and "Standalones" by
 * "Single".
 */
using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.ViewModel
{
    public class ProductTypeFilterViewModel : ViewModelBase
    {
        private bool showConstituents;
        private bool showStandalones;
        private bool showSuites;

        /// <summary>
        /// Order 2 puts this between Standalones (1) and Suites (3), whatever the declaration
        /// order.
        /// </summary>
        [CheckBoxFilterControl(Order = 2,
            ResourceKey = "PartOfSuite",
            SearchColumn = "Constituents")]
        public bool ShowConstituents
        {
            get { return showConstituents; }
            set
            {
                // Skipping equal values avoids a notification, and any re-filtering it triggers,
                // for a repeated assignment.
                if (value.Equals(showConstituents))
                    return;
                showConstituents = value;
                RaisePropertyChanged(PropertyNames.ShowConstituents);
            }
        }

        [CheckBoxFilterControl(Order = 1,
            ResourceKey = "Single",
            SearchColumn = "Standalones")]
        public bool ShowStandalones
        {
            get { return showStandalones; }
            set
            {
                if (value.Equals(showStandalones))
                    return;
                showStandalones = value;
                RaisePropertyChanged(PropertyNames.ShowStandalones);
            }
        }

        [CheckBoxFilterControl(Order = 3,
            ResourceKey = "Suite",
            SearchColumn = "Suites")]
        public bool ShowSuites
        {
            get { return showSuites; }
            set
            {
                if (value.Equals(showSuites))
                    return;
                showSuites = value;
                RaisePropertyChanged(PropertyNames.ShowSuites);
            }
        }

        /// <summary>
        /// Names used in RaisePropertyChanged; they must stay equal to the property names.
        /// </summary>
        public class PropertyNames
        {
            public const string ShowConstituents = "ShowConstituents";
            public const string ShowStandalones = "ShowStandalones";
            public const string ShowSuites = "ShowSuites";
        }
    }
}
