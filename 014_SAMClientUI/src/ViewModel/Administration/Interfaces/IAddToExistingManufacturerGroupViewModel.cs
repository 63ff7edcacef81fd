namespace SAM.Client.UI.ViewModel.Administration.Interfaces {
    using SAM.Client.UI.EventHandlers;
    using SAM.Client.UI.Enumerations;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    
    
    /// <summary>
    /// Merges manufacturers into an existing manufacturer group.
    /// </summary>
    public interface IAddToExistingManufacturerGroupViewModel {
        event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when [on add merged manufacturers completed].
        /// </summary>
        event EventHandler OnAddMergedManufacturersCompleted;

        /// <summary>
        /// Occurs when [on add merged manufacturers error].
        /// </summary>
        event ExceptionEventHandler OnAddMergedManufacturersError;

        /// <summary>
        /// Occurs when [on get manufacturers error].
        /// </summary>
        event ExceptionEventHandler OnGetManufacturersError;

        bool IsInDesignMode { get; }

        ObservableCollection<IManufacturerInfoViewModel> ContainedManufacturers { get; set; }

        ObservableCollection<IManufacturerInfoViewModel> ManufacturerGroups { get; set; }

        /// <summary>
        /// Loading state for the manufacturer lists, used in place of separate loading and
        /// have-results flags.
        /// </summary>
        DataViewState ManufacturersLoadingState { get; set; }

        void GetManufacturers();
        
        /// <summary>
        /// Adds the given product ids under manufacturerGroupId; the result arrives through
        /// OnAddMergedManufacturersCompleted or OnAddMergedManufacturersError.
        /// </summary>
        void AddMergedManufacturers(int manufacturerGroupId, ObservableCollection<int> productIdns);
    }
}
