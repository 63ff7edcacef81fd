/*
 * Describes the license filter panel: a get-only LicenseFilter for the service, plus view models
 * for filtering by product, manufacturer, product group, computer group, search text, license
 * group and vendor. The filter controls are also kept as a list of IFilterContainer items.
 * InitInventoryFilters, ClearFilters and Search are the panel's entry points.
 */
namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight;
    using SAM.Client.UI.Controls;
    using SAM.Client.UI.LicensingService;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Inherits INotifyPropertyChanged for bindings and MvvmLight's ICleanup, whose Cleanup method
    /// lets owners release the view model.
    /// </summary>
    public interface ILicenseFiltersViewModel : INotifyPropertyChanged, ICleanup {
        void InitInventoryFilters();

        LicenseFilter LicenseFilters { get; }

        ProductFilterViewModel TheProductFilterViewModel {get;set;}

        ManufacturerFilterViewModel TheManufacturerFilterViewModel { get; set; }

        ProductGroupFilterViewModel TheProductGroupFilterViewModel { get; set; }

        ComputerGroupFilterViewModel TheComputerGroupFilterViewModel { get; set; }

        ProductSearchFilterViewModel TheProductSearchFilterViewModel { get; set; }

        LicenseGroupFilterViewModel TheLicenseGroupFilterViewModel { get; set; }
        
        VendorFilterViewModel TheVendorFilterViewModel { get; set; }

        /// <summary>
        /// Simple list of the controls used for product filters
        /// </summary>
        ObservableCollection<IFilterContainer> FilterContainerControls { get; set; }

        void ClearFilters();
        
        void Search();
    }
}
