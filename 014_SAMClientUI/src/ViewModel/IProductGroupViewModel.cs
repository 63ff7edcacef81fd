/*
 * Describes editing a product group. It holds the selected group, its contained products in a
 * Telerik collection, a separate OriginalContainedProducts collection, a selection and the group's
 * rules. Methods cover adding products, finding matching products, searching product summaries,
 * deleting members and a remove command. Saving is split between SaveProductGroup and
 * SaveProductGroupRules. OnSelectedGroupChanged is declared for changes of the selected group.
 */
namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight.Command;
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.InventoryService;
    using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Telerik.Windows.Data;
    
    
    /// <summary>
    /// Repeats base interfaces that IProductDetailsViewModelBase already extends; C# merges them,
    /// so each member is implemented once.
    /// </summary>
    public interface IProductGroupViewModel : IProductDetailsViewModelBase, IProductAllocationViewModel, IViewModelBase, IUnitPriceViewModel, IProductReclamationViewModel {
        
        event EventHandler OnSelectedGroupChanged;

        ProductGroup SelectedGroup { get; set; }
        
        RadObservableCollection<ProductSummary> ContainedProducts { get; set; }
        
        bool HaveContainedProducts { get; set; }
        
        bool LoadingContainedProducts { get; set; }

        ObservableCollection<ProductSummary> SelectedProducts { get; set; }

        bool NewProductGroup { get; set; }

        ObservableCollection<ProductSummary> OriginalContainedProducts { get; set; }

        int OriginalStatus { get; set; }

        bool LoadingMatchingProducts { get; set; }

        ObservableCollection<ProductRule> ProductGroupRules { get; set; }

        void SaveProductGroup();

        void GetManufacturerSummaryByName(string filter);

        void GetProductGroupByNameAndVersion(string productName, string version);

        void DeleteProductGroupMembers();

        void SaveProductGroupRules();

        void GetProduct(int productIdn);

        void SaveUnitPriceDetails();

        void SaveManufacturer(string manufacturer);

        void GetProductGroup(int productIdn);

        void SetupProductGroup();

        void GetProductSummary(string filter);

        void GetMatchingProducts();

        void AddProducts(IEnumerable<SAM.Client.UI.InventoryService.ProductSummary> products);

        RelayCommand RemoveContainedProductsCommand { get; }
    }
}
