/*
 * Holds the product state that the detail screens share: the selected product and flags marking it
 * as new, custom or child.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.AdministrationService;
    
    
    public interface IProductDetailsViewModelBase : IProductAllocationViewModel, IViewModelBase, IUnitPriceViewModel {
        bool NewProduct { get; set; }

        Product SelectedProduct { get; set; }

        bool CustomProduct { get; set; }
        
        bool ChildProduct { get; set; }
    }
}
