/*
 * Resets the usage data of one installed product after the user confirms. CanExecute accepts only
 * a collection of exactly one product that has no parent product. Execute shows an OK/Cancel
 * confirmation, and its OK handler starts an asynchronous reset on the administration service. The
 * completion callback ends the call, then sends a messenger notification and refreshes the
 * installed products on the UI thread. On failure, the exception is either taken over by the
 * authentication check or logged and shown in an error dialog.
 */
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.InventoryService;
using ProductSummary = SAM.Client.UI.InventoryService.ProductSummary;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.EventArguments;
using SAM.Client.UI.Logging;

namespace SAM.Client.UI.Commands
{
    public class ResetProductUsageCommand : ICommand
    {
        /// <summary>
        /// Supplies the selection-change events, and the refresh command that runs after a
        /// successful reset.
        /// </summary>
        private readonly IInstalledViewModel installedViewModel;

        /// <summary>
        /// Act as a reference to the main unity container.
        /// </summary>
        private IUnityContainer unityContainer;

        public ResetProductUsageCommand(IInstalledViewModel installedViewModel)
        {
            this.installedViewModel = installedViewModel;
            this.installedViewModel.PropertyChanged += InstalledViewModelPropertyChanged;
        }

        /// <summary>
        /// Gets or sets the main unity container
        /// </summary>
        public IUnityContainer UnityContainer
        {
            // Falls back to ViewModelLocator.Container the first time it is read and keeps that
            // value for later reads.
            get { return this.unityContainer ?? (this.unityContainer = ViewModelLocator.Container); }
            set { this.unityContainer = value; }
        }

        private void InstalledViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedProducts")
            {
                RaiseCanExecuteChanged();
            }
        }

        private void RaiseCanExecuteChanged()
        {
            // Checked because invoking a null delegate, which is what the event is with no
            // subscribers, would throw NullReferenceException.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // The parameter must be the selection collection itself. Any other type, null, or a
            // count other than one returns false.
            var parameterValue = parameter as ObservableCollection<ProductSummary>;

            if (parameterValue == null || parameterValue.Count != 1)
            {
                return false;
            }

            // make sure we are NOT trying to reset product usage for a suite
            return parameterValue[0].ParentProduct == null;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var products = parameter as ObservableCollection<ProductSummary>;

            if (products == null)
            {
                return;
            }

            // Only the first product is used. It is also passed as the dialog state, so the OK
            // handler receives it in args.State.
            var autoCompleteDisplaySummary = products[0];

            // Cancel is the default button, and only the OK path goes on to
            // ProductUsageResetConfirmDialogOkHandler.
            MessageDialog.ShowConfirmDialog(
                StringResources.ConfirmResetProductUsageDialogTitle,
                string.Empty,
                string.Format(StringResources.ConfirmResetProductUsageOnMessage, autoCompleteDisplaySummary.ToProductNameAndVersion()),
                MessageDialog.MessageDialogIcon.Question,
                MessageDialog.MessageDialogButton.OKCancel,
                MessageDialog.MessageDialogDefaultButton.CancelButton,
                ProductUsageResetConfirmDialogOkHandler,
                null,
                autoCompleteDisplaySummary);
        }

        private void ProductUsageResetConfirmDialogOkHandler(object sender, StateEventArgs<ProductSummary> args)
        {
            try
            {
                // The single id is wrapped in a collection because ResetProductUsage takes one.
                // Errors raised while starting the call, including the ArgumentException for an
                // empty list, are shown here. Errors from the service call itself appear later in
                // ResetProductUsageCompleted.
                ResetProductUsage(new ObservableCollection<int> { args.State.Product_Idn });
            }
            catch(Exception ex)
            {
                Globals.Instance.ShowErrorDialog(ex,
                    StringResources.UnableToResetProductUsage,
                    StringResources.ErrorTitle);
            }
        }

        public void ResetProductUsage(ObservableCollection<int> productIds)
        {
            // Null or empty input throws an ArgumentException with no message.
            if (productIds == null || productIds.Count == 0)
            {
                throw new ArgumentException();
            }

            var administrationService = UnityContainer.Resolve<IAdministrationService>();

            // Only the first id is sent. The service instance is passed as the async state so the
            // callback can end the call on the same proxy.
            administrationService.BeginResetProductUsage(productIds[0], Globals.Instance.ConsoleUserIdn, ResetProductUsageCompleted, administrationService);
        }

        public void ResetProductUsageCompleted(IAsyncResult result)
        {
            try
            {
                // Cast back from the state given to BeginResetProductUsage. EndResetProductUsage
                // rethrows a failure of the call, which then lands in the catch below.
                var service = (IAdministrationService) result.AsyncState;
                service.EndResetProductUsage(result);

                // The callback may run off the UI thread, so the notification and the refresh go
                // through InvokeOnUiThread.
                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // The installed view shows the outcome.
                        Messenger.Default.Send(true, SAM.Client.UI.Common.Constants.MessengerTokens.ProductUsageResetCommandComplete);
                        if (installedViewModel.RefreshProductsCommand.CanExecute(null))
                        {
                            installedViewModel.RefreshProductsCommand.Execute(null);
                        }
                    });
            }
            catch (Exception ex)
            {
                // When this returns true, the exception counts as handled, and nothing is logged
                // or shown.
                if (Globals.Instance.ShowAuthenticateIfNotAuthenticated(ex))
                {
                    return;
                }
                
                Globals.Instance.InvokeOnUiThread(
                    () =>
                    {
                        // Logging runs inside the same UI-thread action as the error dialog.
                        UnityContainer.Resolve<ILogger>().Error("ResetProductUsageError", ex);
                        Globals.Instance.ShowErrorDialog(ex, StringResources.UnableToResetProductUsage, StringResources.ErrorTitle);
                    });
            }
        }
    }
}
