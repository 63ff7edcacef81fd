/*
 * Gathers the filter view models of the installed products screen (status, product, manufacturer,
 * product group, computer group and search text) next to the InventoryFilter object the service
 * uses. Methods reset and clear the filter controls, clear every filter except search, move
 * view-model state into service filter data, and start a search. The SearchRequested event uses a
 * delegate type that is nested in the InstalledFiltersViewModel class.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.Controls;
    using SAM.Client.UI.InventoryService;
    using System.Collections.ObjectModel;
    
    
    public interface IInstalledFiltersViewModel {
        
        event InstalledFiltersViewModel.InstalledFiltersEventHandler SearchRequested;
        
        bool IsInDesignMode { get; }
        
        /// <summary>
        /// Written fully qualified, which pins the type to the InventoryService namespace whatever
        /// the imported Controls namespace declares.
        /// </summary>
        SAM.Client.UI.InventoryService.InventoryFilter InventoryFilters { get; set; }
        
        ProductStatusFilterViewModel TheProductStatusFilterViewModel { get; set; }
        
        ProductFilterViewModel TheProductFilterViewModel { get; set; }
        
        ManufacturerFilterViewModel TheManufacturerFilterViewModel { get; set; }
        
        ProductGroupFilterViewModel TheProductGroupFilterViewModel { get; set; }
        
        ComputerGroupFilterViewModel TheComputerGroupFilterViewModel { get; set; }
        
        ProductSearchFilterViewModel TheProductSearchFilterViewModel { get; set; }
        
        /// <summary>
        /// Simple list of the controls used for product filters
        /// </summary>
        ObservableCollection<IFilterContainer> FilterContainerControls { get; set; }

        void ResetFilterControls();
        
        void ClearFilters();
        
        void SetServiceFilterDataFromViewModels();
        
        void Search();
        
        void ClearAllButSearchInventoryFilters();
    }
}
