/*
 * Holds the custom products, the products selected from them and a get-only collection of selected
 * integer ids, with change notification for bindings.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.AdministrationService;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    public interface ICustomProductsViewModel {
        ObservableCollection<Product> CustomProducts { get; set; }

        ObservableCollection<Product> SelectedCustomProducts { get; set; }

        ObservableCollection<int> SelectedCustomProductIds { get; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
