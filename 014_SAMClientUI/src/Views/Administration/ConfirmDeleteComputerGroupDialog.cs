/*
 * Confirmation window for deleting the selected computer group, sharing the static
 * ComputerGroupsViewModel with the groups view. When it opens, it subscribes to the model's
 * property and delete events and starts loading the licenses and reclamation settings tied to the
 * group. Yes asks the model to delete. The window closes with a true result only when the
 * completed event arrives, while an error shows a dialog and leaves the window open. Closing
 * removes every subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    public partial class ConfirmDeleteComputerGroupDialog : LDRadWindow
    {
        private readonly ComputerGroupsViewModel viewModel;

        public ConfirmDeleteComputerGroupDialog()
        {
            InitializeComponent();

            viewModel = SAM.Client.UI.ViewModel.ViewModelLocator.ComputerGroupsViewModelStatic;

            // Set View Model as this View's Data Context
            this.DataContext = viewModel;
            // The view model is shared and outlives this window, so OnDialogClosed removes these
            // handlers again; otherwise a closed dialog would keep reacting to later deletes.
            viewModel.PropertyChanged += ModelPropertyChanged;

            viewModel.OnComputerGroupDeletedCompleted += OnComputerGroupDeletedCompleted;
            viewModel.OnComputerGroupDeletedError += OnComputerGroupDeletedError;

            // attach an event hander for dialog closed event
            this.Closed += OnDialogClosed;

            //get associated licenses async
            viewModel.GetAssociatedLicenses();
            viewModel.GetProductsWithAssociatedReclamationSettings();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When a load reports nothing associated, the loading text is replaced with a
            // no-results message.
            if (e.PropertyName == "HasAssociatedLicenses" && !viewModel.HasAssociatedLicenses)
            {
                tbLoadingStatus.Text = StringResources.NoResultsFound;
            }
            if (e.PropertyName == "HasAssociatedReclamations" && !viewModel.HasAssociatedReclamations)
            {
                tbLoadingStatus2.Text = StringResources.NoResultsFound;
            }
        }

        private void NoButtonClick(object sender, RoutedEventArgs e)
        {
            // set the dialog return result
            this.DialogResult = false;
            // close this window
            this.Close();
        }

        private void YesButtonClick(object sender, RoutedEventArgs e)
        {
            // The window stays open here and closes from OnComputerGroupDeletedCompleted.
            viewModel.DeleteSelectedComputerGroup();
        }

        private void OnComputerGroupDeletedCompleted(object sender, EventArgs e)
        {
            // set the dialog return result
            this.DialogResult = true;
            // close this window
            this.Close();
        }

        private void OnComputerGroupDeletedError(object sender, EventHandlers.ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToDeleteComputerGroup, StringResources.ErrorTitle);
        }


        /// <summary>
        /// Unsubscribes from the shared model and from its own Closed event, so the handlers do not
        /// run again.
        /// </summary>
        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            viewModel.PropertyChanged -= ModelPropertyChanged;
            viewModel.OnComputerGroupDeletedCompleted -= OnComputerGroupDeletedCompleted;
            viewModel.OnComputerGroupDeletedError -= OnComputerGroupDeletedError;

            this.Closed -= OnDialogClosed;
        }
    }
}
