namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight.Command;
    using static SAM.Client.UI.Common.Constants;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.InventoryService;
    using SAM.Client.UI.LicensingService;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Input;
    using Telerik.Windows.Data;
    
    
    /// <summary>
    /// Contract for the installed-products screen; results are fetched in pages and completion or
    /// failure is reported through events rather than return values.
    /// </summary>
    public interface IInstalledViewModel {
        
        event EventHandler OnGetProductGroupMembersCompleted;
        
        event ExceptionEventHandler OnGetProductGroupMembersError;
        
        event StringEventHandler OnExportProductSummaryCompleted;
        
        event ExceptionEventHandler OnExportProductSummaryError;
        
        event ExceptionEventHandler OnGetProductLicensesError;
        
        event EventHandler OnGetProductSummaryResultsCompleted;
        
        event ExceptionEventHandler OnGetProductSummaryResultsError;
        
        event ExceptionEventHandler OnGetProductGroupError;
        
        event ExceptionEventHandler OnPrintProductSummaryError;
        
        event EventHandler OnExportSelectedProducts;
        
        event EventHandler OnExportAllProducts;
        
        event BoolEventHandler OnSetSelectedProductsActionCompleted;
        
        event ExceptionEventHandler OnSetSelectedProductsActionError;

        /// <summary>
        /// Called when the filter panel produces a new filter, so the result list can be rebuilt
        /// from it.
        /// </summary>
        void InventoryFilterChanged(InventoryFilter inventoryFilter);

        RadObservableCollection<ProductSummary> SummaryInstalled { get; set; }

        ICommand DetailsCommand { get; }

        bool IsInDesignMode { get; }

        /// <summary>
        /// Asks for one page of product summaries, starting at startIndex and holding at most
        /// itemCount items.
        /// </summary>
        void GetProductSummaryResults(InventoryFilter inventoryFilter, int startIndex, int itemCount);
        
        /// <summary>
        /// Callback for the paged request above; it takes the IAsyncResult of the service call and
        /// ends with either the completed or the error event.
        /// </summary>
        void GetProductSummaryResultsCompleted(IAsyncResult result);
        
        event PropertyChangedEventHandler PropertyChanged;
        
        void Print();
        
        /// <summary>
        /// Exports only the products passed in, which may be the selected rows or the whole list.
        /// </summary>
        void Export(ObservableCollection<ProductSummary> itemsToExport);

        InventoryFilter SelectedInventoryFilter { get; set; }

        ICommand ProductDetailsCommand { get; set; }

        ICommand DeleteProductCommand { get; }
        
        bool LoadingResults { get; set; }
        
        bool HaveResults { get; set; }
        
        bool LoadingProductLicenseResults { get; set; }
        
        bool HaveProductLicenseResults { get; set; }
        
        ObservableCollection<ProductSummary> SelectedProducts { get; set; }
        
        /// <summary>
        /// Guard for the selected-products action; the action's outcome arrives through
        /// OnSetSelectedProductsActionCompleted or OnSetSelectedProductsActionError.
        /// </summary>
        bool CanCallSetSelectedProductsAction();
        
        /// <summary>
        /// Ids taken from SelectedProducts; read-only, so change the selection rather than this
        /// list.
        /// </summary>
        IEnumerable<int> SelectedProductIds { get; }
        
        void GetProductGroup(ProductSummary detail);
        
        RelayCommand RefreshProductsCommand { get; }
        
        /// <summary>
        /// Sort column and direction are stored on the view model so that paged reloads keep the
        /// same order.
        /// </summary>
        InstalledProductSummaryColumn ProductSummarySortColumn { get; set; }
        
        ListSortDirection ProductSummarySortDirection { get; set; }
        
        bool IsProductPropertiesPanelCollapsed { get; set; }
        
        /// <summary>
        /// This is here mainly for the Reports tool so the reports know
        /// which product licenses to print out.
        /// This collection is guaranteed to be set as soon as they are available 
        /// to get (ie GetProductLicenses completes without error and sets the 
        /// IsOkAfterGetProductLicenses flag to true).
        /// </summary>
        ObservableCollection<ProductLicenseInfo> FirstSelectedProductLicenses { get; set; }
        
        /// <summary>
        /// This is here mainly for the Reports tool so the reports know
        /// which product licenses to print out.
        /// This product is guaranteed to be set as soon as they are available 
        /// to get (ie GetProductLicenses completes without error and sets the 
        /// IsOkAfterGetProductLicenses flag to true).
        /// </summary>
        ProductSummary FirstSelectedProduct { get; }
        
        bool IsLicensesTabActive { get; set; }

        bool IsProductFiltersPanelCollapsed { get; set; }

        string PageHelpTopic { get; set; }

        /// <summary>
        /// Clears the current results before fetching again, so rows from an earlier filter do not
        /// stay mixed in.
        /// </summary>
        void ClearAndGetProductSummaryResults();
    }
}
