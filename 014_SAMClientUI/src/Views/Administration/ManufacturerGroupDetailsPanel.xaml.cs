/*
 * Detail panel for one manufacturer group, bound to the shared group view model from the locator.
 * It switches the contained-manufacturer grid's empty message while the model loads that list. It
 * copies the grid selection into the model and runs the model's remove command on Delete. Add
 * opens a picker that hides groups and the group itself, and appends picked manufacturers that are
 * not already contained. OK passes only when the name box is hidden or filled in. Name edits are
 * broadcast through the messenger.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Resources;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.ViewModel.Administration;
using SAM.Client.UI.ViewModel.Administration.Interfaces;
using Telerik.Windows.Controls;

namespace SAM.Client.UI.Views.Administration
{
    public partial class ManufacturerGroupDetailsPanel
    {
        private readonly ManufacturerGroupViewModel model;
        private AddManufacturerDialogViewModel addManufacturerDialogViewModel;
        /// <summary>
        /// The dialog and its view model are kept in fields so AddManufacturerDialogClosed can read
        /// the result and the selection.
        /// </summary>
        private AddManufacturerDialog dialog;

        public ManufacturerGroupDetailsPanel()
        {
            InitializeComponent();

            model = ViewModelLocator.ManufacturerGroupViewModelStatic;

            DataContext = model;

            if (!model.IsInDesignMode)
            {
                model.PropertyChanged += ModelPropertyChanged;
                dgSubManufacturerDefinition.KeyUp += DataGridSubManufacturerDefinitionKeyUp;

                // && binds tighter than ||, so this covers a new group, or a selected group that
                // is not merged. Otherwise the message keeps the text set in markup.
                if (model.NewManufacturerGroup || model.SelectedManufacturerGroup != null && !model.SelectedManufacturerGroup.IsMerged)
                    dgContainedManufacturersMessage.Text = StringResources.NoContainedManufacturersFound;
            }
        }

        public override void OnClosed()
        {
            // Only the model subscription is removed. The KeyUp handler sits on this panel's own
            // grid.
            model.PropertyChanged -= ModelPropertyChanged;
            base.OnClosed();
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The string must match the property name that the model raises.
            if (e.PropertyName == "LoadingContainedManufacturers")
            {
                dgContainedManufacturersMessage.Text = model.LoadingContainedManufacturers
                                                           ? StringResources.LoadingStatus
                                                           : StringResources.NoContainedManufacturersFound;
            }
        }

        private void TextBoxNameVersionTextChanged(object sender, TextChangedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox != null)
            {
                Utils.UpdateTextBinding(textbox);

                // Only recipients registered for the "SheetSubtitleTextChanged" token receive the
                // new name text.
                Messenger.Default.Send(textbox.Text, "SheetSubtitleTextChanged");
            }
        }

        private void SubManufacturerDefinitionSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var selectedManufacturers = dgSubManufacturerDefinition.SelectedItems
                .Cast<IManufacturerInfoViewModel>()
                .Select(manufacturer => manufacturer);

            // A new collection is assigned on each selection change rather than the existing one
            // being edited.
            model.SelectedManufacturers = new ObservableCollection<IManufacturerInfoViewModel>(selectedManufacturers);
        }

        private void DataGridSubManufacturerDefinitionKeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Delete:
                    // CanExecute is checked first, so Delete does nothing when the command reports
                    // it cannot run.
                    if (model.RemoveContainedManufacturersCommand.CanExecute(null))
                        model.RemoveContainedManufacturersCommand.Execute(null);
                    break;
            }
        }

        private void AddManufacturerClick(object sender, RoutedEventArgs e)
        {
            // Groups are hidden, and the current group's id is ignored so it cannot be offered as
            // its own member. SelectedManufacturerGroup must be set here.
            addManufacturerDialogViewModel = new AddManufacturerDialogViewModel(ViewModelLocator.Container)
                {
                    IncludeManufacturerGroups = false,
                    ManufacturerIdsToIgnore = new System.Collections.Generic.List<int>()
                        {
                            model.SelectedManufacturerGroup.ManufacturerId
                        }
                };

            dialog = new AddManufacturerDialog(addManufacturerDialogViewModel, StringResources.AddContainedManufacturersTitle);
            dialog.Closed += AddManufacturerDialogClosed;
            dialog.ShowDialog();
        }

        public void AddManufacturerDialogClosed(object sender, System.EventArgs e)
        {
            // DialogResult is a nullable bool, so Cancel (false) and a close without an answer
            // (null) both add nothing.
            if (dialog.DialogResult != true)
            {
                return;
            }

            if (addManufacturerDialogViewModel.SelectedManufacturers == null || addManufacturerDialogViewModel.SelectedManufacturers.Count == 0)
            {
                return;
            }

            foreach (var manufacturer in addManufacturerDialogViewModel.SelectedManufacturers)
            {
                // The group itself, merged manufacturers and ids already contained are skipped.
                // For example, with {4} contained and picks {4, 6, group}, only 6 is added.
                if (manufacturer.Manufacturer_Idn != model.SelectedManufacturerGroup.ManufacturerId && !manufacturer.IsMerged)
                {
                    if (!model.ContainedManufacturers.Any(containedManufacturer => containedManufacturer.ManufacturerId == manufacturer.Manufacturer_Idn))
                    {
                        model.ContainedManufacturers
                             .Add(new ManufacturerInfoViewModel
                                 {
                                     ManufacturerName = manufacturer.ManufacturerName,
                                     ManufacturerId = manufacturer.Manufacturer_Idn
                                 });

                        // The flag is raised as soon as at least one manufacturer has been added.
                        model.HaveContainedManufacturers = true;
                    }
                }
            }

            // The count is refreshed even when nothing was added.
            model.UpdateContainedManufacturersResultCount();
        }

        public override bool OnOk()
        {
            var success = true;

            if (!ValidateName())
            {
                success = false;
            }

            return success;
        }

        private bool ValidateName()
        {
            tbName.ClearValidationError();

            // A hidden name box counts as valid, so OnOk cannot be blocked by a field the user
            // cannot see.
            if (tbName.Visibility == Visibility.Collapsed)
            {
                return true;
            }

            var isValid = true;

            // IsNullOrEmpty lets a name made only of spaces pass.
            if (string.IsNullOrEmpty(tbName.Text))
            {
                tbName.SetValidation(StringResources.ManufacturerGroupNameRequiredError);
                isValid = false;
            }

            if (!isValid)
            {
                tbName.RaiseValidationError();
            }

            return isValid;
        }
    }
}
