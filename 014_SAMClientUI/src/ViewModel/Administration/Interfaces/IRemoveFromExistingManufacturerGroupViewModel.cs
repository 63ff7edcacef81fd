/*
 * Declares the contract for taking manufacturers out of an existing group.
 * DeleteMergedManufacturers receives the group id and the ids to remove. The outcome arrives
 * through the completed and error events, and DeleteMergedManufacturersCompleted has the
 * AsyncCallback signature.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace SAM.Client.UI.ViewModel.Administration.Interfaces
{
    public interface IRemoveFromExistingManufacturerGroupViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;

        event System.EventHandler OnDeleteMergedManufacturersCompleted;
        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnDeleteMergedManufacturersError;

        bool IsInDesignMode { get; }

        void DeleteMergedManufacturers(int manufacturerGroupId, System.Collections.ObjectModel.ObservableCollection<int> manufacturerIdns);

        void DeleteMergedManufacturersCompleted(System.IAsyncResult result);
    }
}
