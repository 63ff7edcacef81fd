/*
 * Describes a screen that lists computer groups. It has commands to add, edit and delete groups, a
 * bindable Telerik collection of group summaries and a collection of selected groups. Loading,
 * deleting and fetching associated licenses each have a start method and a Completed method. The
 * Completed method takes an IAsyncResult, the .NET asynchronous callback shape, so the caller
 * starts the work and its result is handled later in the Completed method.
 */
namespace SAM.Client.UI.ViewModel.Administration.Interfaces {
    using SAM.Client.UI.ViewModel.DataModels;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Input;
    using Telerik.Windows.Data;
    
    /// <summary>
    /// Interface for the ComputerGroups view model.  
    /// </summary>
    public interface IComputerGroupsViewModel {

        ICommand AddComputerGroupCommand { get; }

        /// <summary>
        /// Observable collection of MyComputerGroupSummary items. 
        /// This is used by the view for the list of computer groups
        /// </summary>
        RadObservableCollection<MyComputerGroupSummary> ComputerGroups { get; set; }

        ICommand DeleteComputerGroupCommand { get; }

        ICommand EditComputerGroupCommand { get; }

        void GetComputerGroupsCount();
        
        /// <summary>
        /// Takes a search text, a start index and an item count, so results can be requested one
        /// page at a time.
        /// </summary>
        void GetComputerGroups(string computerGroupsSearchText, int startIndex, int itemCount);

        void GetComputerGroupsCompleted(IAsyncResult result);

        void DeleteSelectedComputerGroup();

        void DeleteSelectedComputerGroupsCompleted(IAsyncResult result);

        void GetAssociatedLicenses();

        void GetAssociatedLicensesCompleted(IAsyncResult result);

        bool HaveResults { get; set; }

        ObservableCollection<MyComputerGroupSummary> SelectedGroups { get; set; }

        event PropertyChangedEventHandler PropertyChanged;

        string PageHelpTopic { get; set; }
    }
}
