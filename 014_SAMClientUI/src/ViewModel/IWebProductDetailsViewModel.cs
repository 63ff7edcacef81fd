/*
 * Describes details for a web product: a list of URLs with a selection and a remove command, a
 * results flag, a message, the product type and an editable status. Get, save, unit price, URL and
 * manufacturer methods complete the screen.
 */
namespace SAM.Client.UI.ViewModel {
    using GalaSoft.MvvmLight.Command;
    using System.Collections.ObjectModel;
    
    
    /// <summary>
    /// Repeats base interfaces that IProductDetailsViewModelBase already extends; C# merges them,
    /// so each member is implemented once.
    /// </summary>
    public interface IWebProductDetailsViewModel : IProductDetailsViewModelBase, IProductAllocationViewModel, IViewModelBase, IUnitPriceViewModel {
        int ProductIdn { get; set; }

        ObservableCollection<string> ProductUrls { get; set; }

        bool HaveUrlsResults { get; set; }

        string UrlsMessage { get; set; }
        
        int ProductType { get; set; }

        int OriginalStatus { get; set; }

		bool CanEditStatus { get; set; }

        ObservableCollection<string> SelectedUrls { get; set; }

        RelayCommand RemoveUrlCommand { get; }

        void GetProduct(int productIdn);

        void SaveProduct();

        void SaveUnitPriceDetails();

        void SetWebProductUrls();

        void GetManufacturerSummaryByName(string filter);

        void SaveManufacturer(string manufacturer);
    }
}
