/*
 * Exposes the product groups, the groups selected from them, a results flag, a method to load the
 * groups and change notification.
 */
namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.AdministrationService;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    public interface IProductGroupsViewModel {
        ObservableCollection<ProductGroup> ProductGroups { get; set; }

        void GetProductGroups();

        bool HaveResults { get; set; }

        ObservableCollection<ProductGroup> SelectedGroups { get; set; }

        event PropertyChangedEventHandler PropertyChanged;
    }
}
