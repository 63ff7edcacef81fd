namespace SAM.Client.UI.ViewModel.Administration.Interfaces {
    using SAM.Client.UI.ViewModel.DataModels;
    
    /// <summary>
    /// Public interface for the AddEdit view model.  This handles the form validation for the AddEdit screen,
    /// and passing the relevant data back to the parent view model which has its existing 
    /// service call code to contain all the remote service call and result code. 
    /// </summary>
    public interface IAddEditComputerGroupViewModel {
        /// <summary>
        /// Gets and sets the computer group
        /// </summary>
        MyComputerGroupSummary ComputerGroup { get; set; }

        /// <summary>
        /// Hands the validated group to the parent view model; this screen makes no service call of
        /// its own.
        /// </summary>
        void SaveComputerGroup();

        bool NewComputerGroup { get; set; }

        /// <summary>
        /// Marks the group for use as an allocation target.
        /// </summary>
        bool UseAsAllocation { get; set; }
    }
}
