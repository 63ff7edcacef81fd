namespace SAM.Client.UI.ViewModel.DataModels
{
    /// <summary>
    /// Represent info about the columns on <see cref="MultipleSelectDialogDataModelBase"/>.
    /// </summary>
    public class MultipleSelectDialogColumnInfo
    {
        /// <summary>
        /// Gets the name of the column to be shown as a column.
        /// </summary>
        public string HeaderText { get; set; }
        
        /// <summary>
        /// Binding member to data of the column for this specific row.
        /// </summary>
        public string DataMember { get; set; }
    }
}
