/*
 * Declares the contract for viewing and editing one manufacturer group. Members and the current
 * selection are held as observable collections of IManufacturerInfoViewModel, with flags for
 * whether members exist, whether they are still loading and whether the group is new.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SAM.Client.UI.ViewModel.Administration.Interfaces
{
    public interface IManufacturerGroupViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;

        bool IsInDesignMode { get; }

        IManufacturerInfoViewModel SelectedManufacturerGroup { get; set; }

        ObservableCollection<IManufacturerInfoViewModel> ContainedManufacturers { get; set; }

        bool HaveContainedManufacturers { get; set; }

        bool LoadingContainedManufacturers { get; set; }

        ObservableCollection<IManufacturerInfoViewModel> SelectedManufacturers { get; set; }

        bool NewManufacturerGroup { get; set; }

        void SetupManufacturerGroup();

        /// <summary>
        /// Both Completed methods match the AsyncCallback signature, so they can be passed as
        /// callbacks to Begin/End-style calls.
        /// </summary>
        void GetMergedManufacturersCompleted(System.IAsyncResult result);

        void GetManufacturerRulesCompleted(System.IAsyncResult result);
    }
}
