using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;

#pragma warning disable 1591

namespace SAM.Client.UI.ViewModel
{
    // This is a helper class. It has no functional views in existance and only serves to simplify the construction of queries being sent to the console.
    public class VendorFilterViewModel : ViewModelBase
    {
        #region VendorName Property
        private string vendorName;
        /// <summary>
        /// SearchColumn is left empty and Order puts this filter first. The string names the source
        /// of the combo box values.
        /// </summary>
        [ComboBoxStringFilterControl("GetVendors", SearchColumn = "", Order = 1)]
        public string VendorName
        {
            get
            {
                return vendorName;
            }

            set
            {
                // A null current value always passes this check, so assigning null while the value
                // is already null raises the notification again.
                if (vendorName != null && vendorName.Equals(value))
                {
                    return;
                }

                vendorName = value;
                RaisePropertyChanged(PropertyNames.VendorName);
            }
        }
        #endregion

        public class PropertyNames
        {
            public const string VendorName = "VendorName";
        }
    }
}
#pragma warning restore 1591
