/*
 * Describes the licenses screen. It runs a paged license summary query driven by a LicenseFilter,
 * and it deletes selected licenses, imports licenses from a string, exports, and looks up
 * upgrades. Most operations report through a pair of events: a completed event, typed by the kind
 * of result, and an error event of type ExceptionEventHandler. The filter panel is reached through
 * LicenseFiltersViewModel. Results are requested with a count call and a page call, and the page
 * call's Completed method takes the IAsyncResult of the asynchronous service call.
 */
namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight.Command;
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.InventoryService;
    using SAM.Client.UI.LicensingService;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Product = SAM.Client.UI.AdministrationService.Product;
    
    
    public interface ILicensesViewModel {
        
        event EventHandler OnExportSelectedLicenses;
        
        event EventHandler OnExportAllLicenses;
        
        event StringEventHandler OnExportLicenseSummaryCompleted;
        
        event ExceptionEventHandler OnExportLicenseSummaryError;
        
        event EventHandler OnGetLicenseSummaryResultsCompleted;
        
        event EventHandler OnDeleteSelectedLicensesCompleted;
        
        event ExceptionEventHandler OnDeleteSelectedLicensesError;
        
        event EventHandler OnGetLicenseDetailCompleted;
        
        event ExceptionEventHandler OnGetLicenseDetailError;
        
        event LicenseImportResultsEventHandler OnImportLicenseCompleted;
        
        event ExceptionEventHandler OnImportLicenseError;

        event GetUpgradesEventHandler OnGetUpgradesCompleted;

        event ExceptionEventHandler OnGetUpgradesError;

        bool IsInDesignMode { get; }
        
        void ClearAndGetLicenseSummaryResults();
        
        /// <summary>
        /// The count request and the page request each take their own LicenseFilter argument.
        /// </summary>
        void GetLicenseSummaryResultsCount(LicenseFilter licenseFilter );
        
        void GetLicenseSummaryResults(LicenseFilter licenseFilter, int startIndex, int itemCount);
        
        /// <summary>
        /// Receives the IAsyncResult of the asynchronous page request started by
        /// GetLicenseSummaryResults.
        /// </summary>
        void GetLicenseSummaryResultsCompleted(IAsyncResult result);

        LicenseFilter SelectedLicenseFilter { get; set; }

        ILicenseFiltersViewModel LicenseFiltersViewModel { get; }

        event PropertyChangedEventHandler PropertyChanged;
        
        void DeleteSelectedLicenses();

        ObservableCollection<LicenseSummaryDisplayDetail> SelectedLicenses { get; set; }

        ObservableCollection<int> SelectedLicenseIds { get; }
        
        RelayCommand RefreshLicensesCommand { get; }

        void ImportLicenses(string importData);
        
        /// <summary>
        /// The product we have selected to edit from the licenses
        /// </summary>
        /// <value>The product to edit.</value>
        Product ProductToEdit { get; }

        bool LoadingAssociatedProductsResults { get; set; }
        
        bool HaveAssociatedProductsResults { get; set; }
        
        bool IsLicenseFiltersPanelCollapsed { get; set; }

        string PageHelpTopic { get; set; }

        /// <summary>
        /// viewNode is typed as object, so any view element can be passed along with the license
        /// id.
        /// </summary>
        void GetUpgrades(int licenseId, object viewNode);
    }
}
