/*
 * Binds this panel to the shared product details view model from ViewModelLocator, the same source
 * ProductDetailsPanel uses; OnOk always returns true, so this panel never blocks confirming the
 * dialog.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using SAM.Client.UI.ViewModel;

namespace SAM.Client.UI.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification="The number of lines may be a result of complex UI logic")]
    public partial class ProductAdpInstallationDetectionPanel 
    {
        readonly IProductDetailsViewModel model;

        public ProductAdpInstallationDetectionPanel()
        {
            InitializeComponent();
            model = ViewModelLocator.ProductDetailsViewModelStatic;
            DataContext = model;
        }

        public override bool OnOk()
        {
            return true;
        }
    }
}
