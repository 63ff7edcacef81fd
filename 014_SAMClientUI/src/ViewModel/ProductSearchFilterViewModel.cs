/*
 * Holds the free-text product search filter and raises a property-change notification when the
 * text changes; the attribute tags it as the first text-box filter, searched by the column named
 * "TextFilter".
 */
using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;

namespace SAM.Client.UI.ViewModel
{
    public class ProductSearchFilterViewModel : ViewModelBase
    {
        private string textFilter = string.Empty;

        [TextBoxFilterControl(Order = 1,
            SearchColumn = PropertyNames.TextFilter)]
        public string TextFilter
        {
            get { return textFilter; }

            set
            {
                // When the stored text is null the comparison is skipped, so assigning null over
                // null still raises the notification.
                if ((textFilter != null) && textFilter.Equals(value))
                    return;

                textFilter = value;
                RaisePropertyChanged(PropertyNames.TextFilter);
            }
        }

        public class PropertyNames
        {
            public const string TextFilter = "TextFilter";
        }
    }
}
