/*
 * Opens the select-query dialog for a product's detection settings and hands the resulting
 * select-query view model to a follow-up command. It is enabled only while QueryDetectionSelected
 * is true on the product details view model, and this is re-checked when that property changes.
 * Execute takes the follow-up command from its parameter and clears the shared select-query view
 * model. On a true DialogResult, it runs the follow-up with
 * ViewModelLocator.SelectQueryViewModelStatic.
 */
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SAM.Client.UI.Commands
{
    public class SelectQueryCommand : ICommand
    {
        public SelectQueryDialog Dialog;
        /// <summary>
        /// Set only when Execute receives an ICommand, so a later Execute with any other parameter
        /// keeps the earlier command.
        /// </summary>
        private ICommand runAfterCommand;
        private IProductDetailsViewModel productDetailsViewModel;

        public SelectQueryCommand(IProductDetailsViewModel viewModel)
        {
            productDetailsViewModel = viewModel;
            productDetailsViewModel.PropertyChanged += ModelPropertyChanged;
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "QueryDetectionSelected")
            {
                return;
            }

            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }

        public bool CanExecute(object parameter)
        {
            // The parameter is ignored; availability depends only on the view model flag.
            return productDetailsViewModel.QueryDetectionSelected;
        }

        public void Execute(object parameter)
        {
            if (parameter is ICommand)
            {
                runAfterCommand = parameter as ICommand;
            }

            ViewModelLocator.ClearSelectQueryViewModel();

            Dialog = new SelectQueryDialog();
            Dialog.Closed += SelectQueryDialogClosed;
            Dialog.ShowDialog();
        }

        /// <summary>
        /// The follow-up's CanExecute is asked with null, but its Execute receives the select-query
        /// view model.
        /// </summary>
        public void SelectQueryDialogClosed(object sender, EventArgs e)
        {
            // if the Select Query Dialog was closed and the DialogResult was TRUE, then we need to execute the 'runAfterCommand'
            if (Dialog.DialogResult == true &&
                runAfterCommand != null && runAfterCommand.CanExecute(null))
            {
                // inject the select query view model into the 'runAfterCommand', so it can access the necessary detail when needed
                runAfterCommand.Execute(ViewModelLocator.SelectQueryViewModelStatic);
            }
        }

        public event EventHandler CanExecuteChanged;
    }
}
