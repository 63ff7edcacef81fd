/*
 * Exposes the selected allocation rows, a change-notification event and the help topic string for
 * the page.
 */
namespace SAM.Client.UI.ViewModel {
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    public interface IAllocationsViewModel {
        ObservableCollection<AllocationStatusViewModel> SelectedAllocations { get; set; }

        event PropertyChangedEventHandler PropertyChanged;

        string PageHelpTopic { get; set; }

    }
}
