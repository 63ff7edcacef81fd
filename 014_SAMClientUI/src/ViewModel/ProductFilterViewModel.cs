using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;
using System.Collections.ObjectModel;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// Filter criteria bound to the product filter panel; the attribute on ProductIds sets how that
    /// property appears in the panel.
    /// </summary>
    public class ProductFilterViewModel : ViewModelBase
    {
        #region ProductIds property

        /// <summary>
        /// The <see cref="ProductIds" /> property's name.
        /// </summary>
        public const string ProductIdsPropertyName = "ProductIds";

        private ObservableCollection<AutoCompleteDisplaySummary> productIds;

        /// <summary>
        /// Gets/Sets the Product's Ids that are to be used in filtering.
        /// </summary>
        [SelectorCheckBoxFilterControl(true, Order = 1, ResourceKey = "ProductIds", SearchColumn = "ProductIds")]
        public ObservableCollection<AutoCompleteDisplaySummary> ProductIds
        {
            get
            {
                return productIds;
            }

            set
            {
                if (productIds == value)
                {
                    return;
                }
                productIds = value;
                RaisePropertyChanged(ProductIdsPropertyName);
            }

        }
        #endregion

        #region ProductNames property

        /// <summary>
        /// The <see cref="ProductNames" /> property's name.
        /// </summary>
        public const string ProductNamesPropertyName = "ProductNames";

        private ObservableCollection<string> productNames;

        /// <summary>
        /// Gets/Sets the Product's Name that are to be used in filtering.
        /// </summary>
        public ObservableCollection<string> ProductNames
        {
            get
            {
                return productNames;
            }

            set
            {
                if (productNames == value)
                {
                    return;
                }
                productNames = value;
                RaisePropertyChanged(ProductNamesPropertyName);
            }
        }
        #endregion
    }
}
