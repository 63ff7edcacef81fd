namespace SAM.Client.UI.ViewModel {
    using SAM.Client.UI.ViewModel.Administration;
    
    /// <summary>
    /// Holds the query chosen in the select-query dialog.
    /// </summary>
    public interface ISelectQueryViewModel {

        /// <summary>
        /// Gets or sets the selected custom group summary.
        /// </summary>
        /// <value>The selected custom group summary.</value>
        CustomGroupSummary SelectedCustomGroupSummary { get; set; }
    }
}
