/*
 * Describes reclamation settings for a product: the reclamation record, email details, the target
 * computer groups and a display string for the uninstall package. Getting and setting each have a
 * plain start method, a Completed method that takes an IAsyncResult, and completed and error
 * events. OnUninstallPackageChanged and RaiseUninstallPackageChanged are declared for changes to
 * the uninstall package.
 */
namespace SAM.Client.UI.ViewModel {
    using Microsoft.Practices.Unity;
    using SAM.Client.UI.AdministrationService;
    using SAM.Client.UI.ViewModel.DataModels;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;

    public interface IProductReclamationViewModel : IViewModelBase {
        event EventHandler OnGetProductReclamationCompleted;

        event EventHandler OnSetProductReclamationCompleted;

        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnGetProductReclamationError;

        event SAM.Client.UI.EventHandlers.ExceptionEventHandler OnSetProductReclamationError;

        event EventHandler OnUninstallPackageChanged;

        /// <summary>
        /// Exposes an IUnityContainer, the dependency-injection container from
        /// Microsoft.Practices.Unity.
        /// </summary>
        IUnityContainer Container { get; }

        SLM_ProductReclamation ProductReclamation { get; set; }
        
        EmailInformationViewModel ReclamationEmailInfo { get; set; }

        ObservableCollection<SAMComputerGroup> ReclamationComputerGroups { get; set; }

        string UninstallPackageDisplay { get; set; }

        bool ValidateAndUpdateUninstallPackageDisplay();

        void GetProductReclamation();

        void GetProductReclamationCompleted(IAsyncResult result);

        void SetProductReclamation();
        
        void SetProductReclamationCompleted(IAsyncResult result);

        void RaiseUninstallPackageChanged();
    }
}
