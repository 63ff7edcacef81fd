/*
 * Describes the product details screen on top of the shared product base, allocation, unit price
 * and reclamation contracts. It adds two file lists, definition files and usage files. Each list
 * has its own selection, results flag, message, capability flag, and add and remove commands.
 * Flags cover query and file detection. GetProduct, SaveProduct and SaveUnitPriceDetails load and
 * save the product, and further methods look up or save a manufacturer.
 */
namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight.Command;
    using SAM.Client.UI.AdministrationService;
    using static SAM.Client.UI.Common.Constants;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    
    
    /// <summary>
    /// IProductDetailsViewModelBase already extends IProductAllocationViewModel, IViewModelBase and
    /// IUnitPriceViewModel. C# merges repeated base interfaces, so an implementer provides each
    /// member once.
    /// </summary>
    public interface IProductDetailsViewModel : IProductDetailsViewModelBase, IProductAllocationViewModel, IViewModelBase, IUnitPriceViewModel, IProductReclamationViewModel {
        void SetupProductDetails();
        
        int ProductIdn { get; set; }

        ObservableCollection<FileInfo> ProductDefinitionFiles { get; set; }
        
        ObservableCollection<FileInfo> ProductUsageFiles { get; set; }
        
        bool HaveDefinitionResults { get; set; }
        
        string DefinitionMessage { get; set; }
        
        bool HaveUsageResults { get; set; }
        
        string UsageMessage { get; set; }

        int OriginalStatus { get; set; }
        
        bool CanAddDefinitionFiles { get; set; }
        
        bool CanAddUsageFiles { get; set; }
        
        bool CanEditStatus { get; set; }
        
        ObservableCollection<FileInfo> SelectedDefinitionFiles { get; set; }
        
        ObservableCollection<FileInfo> SelectedUsageFiles { get; set; }
        
        void SetupCustomRegular();
        
        void SetupRegular();
        
        bool QueryDetectionSelected { get; set; }
        
        bool QueryDetectionAvailable { get; set; }
        
        bool FileDetectionSelected { get; set; }
        
        bool FileDetectionAvailable { get; set; }

        ICommand AddDefinitionFilesCommand { get; }

        RelayCommand RemoveDefinitionFilesCommand { get; }

        ICommand AddUsageFilesCommand { get; }

        RelayCommand RemoveUsageFilesCommand { get; }

        void CopyProductUsageFilesToInstallationDetection();

        void GetProduct(int productIdn);
        
        void SaveProduct();
        
        void SaveUnitPriceDetails();
        
        void SetProductDefinitionFiles();
        
        void SetProductUsageFiles();
        
        void GetManufacturerSummaryByName(string filter);
        
        void SaveManufacturer(string manufacturer);
    }
}
