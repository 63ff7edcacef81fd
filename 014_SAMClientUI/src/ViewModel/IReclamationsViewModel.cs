/*
 * Exposes the selected reclamation rows, a change-notification event and the help topic string for
 * the page.
 */
namespace SAM.Client.UI.ViewModel {
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    public interface IReclamationsViewModel {
        ObservableCollection<ReclamationStatusViewModel> SelectedReclamations { get; set; }

        event PropertyChangedEventHandler PropertyChanged;
        
        string PageHelpTopic { get; set; }

    }
}
