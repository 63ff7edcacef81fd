/*
 * Declares the bindable state of a screen that places products into a product group: the contained
 * products, the product groups and a flag for whether any groups exist.
 */
namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight.Command;
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.InventoryService;
    using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    public interface IAddToExistingProductGroupViewModel {
        
        event PropertyChangedEventHandler PropertyChanged;
        
        
        bool IsInDesignMode { get; }

        ObservableCollection<ProductSummary> ContainedProducts { get; set; }

        ObservableCollection<ProductSummary> ProductGroups { get; set; }

        bool HaveProductGroups { get; set; }

    }
}
