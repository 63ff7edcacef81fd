/*
 * Holds the computer group chosen in a filter combo box and the list of groups offered to it,
 * raising change notifications for binding. The ComboBoxFilterControl attribute attaches the
 * GetComputerGroups name, order 1 and the ComputerGroups search column to the selection.
 */
namespace SAM.Client.UI.ViewModel
{
    using System.Collections.ObjectModel;

    using GalaSoft.MvvmLight;

    using SAM.Client.UI.Attributes;

    public class ComputerGroupFilterViewModel :
        ViewModelBase
    {
        private AutoCompleteDisplaySummary computerGroupId;

        private ObservableCollection<AutoCompleteDisplaySummary> computerGroupIds;

        /// <summary>
        /// The property names.
        /// </summary>
        public class PropertyNames
        {
            /// <summary>
            /// The COMPUTERGROUP id.
            /// </summary>
            public const string ComputerGroupId = "ComputerGroupId";

            /// <summary>
            /// The COMPUTERGROUP ids.
            /// </summary>
            public const string ComputerGroupIds = "ComputerGroupIds";
        }

        [ComboBoxFilterControl("GetComputerGroups", Order = 1, SearchColumn = "ComputerGroups")]
        public AutoCompleteDisplaySummary ComputerGroupId
        {
            get
            {
                return this.computerGroupId;
            }

            set
            {
                if (this.computerGroupId != null)
                {
                    // Once a group is selected, an equal value is ignored, and so is any value
                    // whose Idn is 0 or less; null still clears the selection. While nothing is
                    // selected, any value is accepted, even one with Idn 0. Equals is the default
                    // reference comparison here, so a different instance with the same Idn counts
                    // as a change.
                    if (this.computerGroupId.Equals(value) || (value != null && value.Idn <= 0))
                    {
                        return;
                    }
                }

                this.computerGroupId = value;
                this.RaisePropertyChanged(() => this.ComputerGroupId);
            }
        }

        public ObservableCollection<AutoCompleteDisplaySummary> ComputerGroupIds
        {
            get
            {
                return this.computerGroupIds;
            }

            set
            {
                if (this.computerGroupIds != null)
                {
                    // Same reference check for the list: assigning the current instance again
                    // raises nothing, while null or a new collection is always stored.
                    if (this.computerGroupIds.Equals(value))
                    {
                        return;
                    }
                }

                this.computerGroupIds = value;
                this.RaisePropertyChanged(() => this.ComputerGroupIds);
            }
        }
    }
}
