namespace SAM.Client.UI.ViewModel.DataModels
{
    /// <summary>
    /// Represent the data of a Computer Group.
    /// </summary>
    public class SAMComputerGroup
    {
        /// <summary>
        /// Gets or sets the id of the Computer Group.
        /// </summary>
        public int ComputerGroupId { get; set; }

        /// <summary>
        /// Gets or sets the name of the Computer Group
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the Computer Group data.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Gets or sets the source of the Computer Group data.
        /// </summary>
        public string Source { get; set; }
    }
}
