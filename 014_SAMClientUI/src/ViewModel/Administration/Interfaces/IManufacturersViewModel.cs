/*
 * Exposes the manufacturers page's current selection and help topic, with its own PropertyChanged
 * event for bindings.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SAM.Client.UI.ViewModel.Administration.Interfaces
{
    public interface IManufacturersViewModel
    {
        ObservableCollection<IManufacturerInfoViewModel> SelectedManufacturers { get; set; }

        event PropertyChangedEventHandler PropertyChanged;

        string PageHelpTopic { get; set; }
    }
}
