/*
 * Lets the user add files to a product through a dialog. OnExecute resets the dialog's shared view
 * model, shows the dialog and waits for Closed. DialogClosed then reads the choice from
 * ViewModelLocator.AddFileDialogViewModelStatic and writes a new collection to whichever of the
 * model's two file lists the constructor's flag picked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Practices.Unity;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Views;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Commands
{
    /// <summary>
    /// Opens the add-file dialog and appends the files chosen there (known inventory files, or the
    /// one file defined by hand) to the product's installation (definition) or usage files.
    /// </summary>
    public class AddFilesCommand : BaseCommandWithEditRights
    {
        /// <summary>
        /// True targets ProductDefinitionFiles and CanAddDefinitionFiles; false targets the usage
        /// files.
        /// </summary>
        private readonly bool definitionFiles;
        private readonly IProductDetailsViewModel model;
        /// <summary>
        /// Kept so DialogClosed can read the result of the dialog this command opened.
        /// </summary>
        private IDialog dialog;

        public AddFilesCommand(bool definition, IProductDetailsViewModel productDetailsViewModel)
        {
            definitionFiles = definition;
            model = productDetailsViewModel;
        }

        public override bool OnCanExecute(object parameter)
        {
            return definitionFiles ? model.CanAddDefinitionFiles : model.CanAddUsageFiles;
        }

        public override void OnExecute(object parameter)
        {
            ViewModelLocator.ClearAddFileDialogViewModel();
            dialog = UnityContainer.Resolve<IDialog>();
            dialog.Closed += DialogClosed;
            dialog.ShowDialog();
        }

        private void DialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Unsubscribed at once so the handler runs only once per opening.
            dialog.Closed -= DialogClosed;
            // A false or null result, as when the dialog is cancelled or closed, adds nothing.
            if (dialog.DialogResult != true)
            {
                return;
            }

            var fileDialogModel = ViewModelLocator.AddFileDialogViewModelStatic;
            // With known files, all selected ones are added, or none when SelectedFiles is null;
            // otherwise only the single hand-defined NewFile is added.
            IEnumerable<FileInfo> added = fileDialogModel.UseKnownFiles
                ? (IEnumerable<FileInfo>)fileDialogModel.SelectedFiles ?? new FileInfo[0]
                : new[] { fileDialogModel.NewFile };

            var existing = (definitionFiles ? model.ProductDefinitionFiles : model.ProductUsageFiles) ?? new ObservableCollection<FileInfo>();
            // Existing files come first, then the added ones, and duplicates are kept, so 2
            // existing and 3 chosen files give 5. A new collection is assigned rather than the old
            // one being changed.
            var files = new ObservableCollection<FileInfo>(existing.Concat(added));
            if (definitionFiles)
                model.ProductDefinitionFiles = files;
            else
                model.ProductUsageFiles = files;
        }
    }
}
