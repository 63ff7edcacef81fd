/*
 * Declares the contract for editing a product's license reclamation defaults.
 * GetProductReclamationDefaults loads them into the individual settings properties, and
 * SaveLicenseReclamationDefaultsCommand stores them. Loading and saving each have their own
 * progress value, DefaultsLoadState and DefaultsSaveState, so one can be shown without disturbing
 * the other. Results arrive through the get and set event pairs.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using GalaSoft.MvvmLight.Command;
using SAM.Client.UI.Enumerations;
using SAM.Client.UI.ViewModel.DataModels;

namespace SAM.Client.UI.ViewModel.Administration.Interfaces
{
    public interface ILicenseReclamationDefaultsViewModel : IViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// Declared apart from OnGetProductReclamationDefaultsCompleted, so subscribers can handle
        /// the two get notifications separately.
        /// </summary>
        event System.EventHandler OnGetProductReclamationDefaults;
        event System.EventHandler OnGetProductReclamationDefaultsCompleted;
        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnGetProductReclamationDefaultsError;
        /// <summary>
        /// The save side reports through these Set-named events even though the command is named
        /// Save.
        /// </summary>
        event System.EventHandler OnSetProductReclamationDefaultsCompleted;
        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnSetProductReclamationDefaultsError;

        DataViewState DefaultsLoadState { get; set; }
        DataSaveState DefaultsSaveState { get; set; }

        string PageHelpTopic { get; set; }

        bool IsDirty { get; set; }

        int ProductReclamationId { get; set; }

        bool IsEnabled { get; set; }

        int DeliveryMethodId { get; set; }

        string DeliveryMethodName { get; set; }

        bool StartTaskImmediately { get; set; }

        int NumberOfDaysSinceUsed { get; set; }

        int NumberOfDaysBetweenReclamations { get; set; }

        bool LimitReclamation { get; set; }

        int AvailableLicenses { get; set; }

        int MaxAvailableLicenses { get; set; }

        /// <summary>
        /// Typed as the concrete EmailInformationViewModel rather than an interface, so any
        /// implementation must supply that class.
        /// </summary>
        EmailInformationViewModel EmailInformation { get; set; }

        bool IncludeComputerGroups { get; set; }

        /// <summary>
        /// Paired with the IncludeComputerGroups flag above.
        /// </summary>
        ObservableCollection<SAMComputerGroup> ComputerGroups { get; set; }

        void GetProductReclamationDefaults();

        RelayCommand SaveLicenseReclamationDefaultsCommand { get; }
    }
}
