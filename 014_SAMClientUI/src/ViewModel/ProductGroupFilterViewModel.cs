/*
 * View model for a product group filter holding one selected group, whose property carries the
 * combo box filter attribute that names "GetProductGroups".
 */
using System;
using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;

namespace SAM.Client.UI.ViewModel
{
    public class ProductGroupFilterViewModel : ViewModelBase
    {
        private AutoCompleteDisplaySummary productGroupId;
        [ComboBoxFilterControl("GetProductGroups", Order = 1, SearchColumn = "")]
        public AutoCompleteDisplaySummary ProductGroupId
        {
            get
            {
                return productGroupId;
            }
            set
            {
                // Equals is consulted only when the current value is non-null, so assigning while
                // it is null notifies every time, even when null is assigned again.
                if (productGroupId != null && productGroupId.Equals(value))
                {
                    return;
                }

                productGroupId = value;
                RaisePropertyChanged(PropertyNames.ProductGroupId);
            }
        }

        public class PropertyNames
        {
            public const string ProductGroupId = "ProductGroupId";
        }
    }
}
