/*
 * Holds the dynamic products, the products selected from them and a get-only collection of
 * selected integer ids, with change notification for bindings.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.AdministrationService;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    public interface IDynamicProductsViewModel {
        ObservableCollection<Product> DynamicProducts { get; set; }

        ObservableCollection<Product> SelectedDynamicProducts { get; set; }

        ObservableCollection<int> SelectedDynamicProductIds { get; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
