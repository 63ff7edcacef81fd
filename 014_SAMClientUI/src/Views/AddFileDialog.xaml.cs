/*
 * Runs a modal dialog where the user either picks existing files found by a name search or defines
 * a new file by name, version and size. Two radio buttons switch modes: their Checked handlers set
 * model.UseKnownFiles and enable one group of controls while disabling the other. A search started
 * by the button, by Return in the search box or by the autocomplete box calls model.GetFiles with
 * the typed text, and every row in the grid is selected when the model reports completion. Grid
 * selection is copied into model.SelectedFiles, and OK closes with DialogResult true only after
 * all three validations pass.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.Common;
using SAM.Client.UI.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Resources;
using Telerik.Windows.Controls;
using FileInfo = SAM.Client.UI.AdministrationService.FileInfo;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for AddFileDialog.xaml
    /// </summary>
    public partial class AddFileDialog : IDialog
    {
        /// <summary>
        /// Taken from the locator's static property rather than passed in, and also used as the
        /// DataContext, so bindings and code-behind work on the same instance.
        /// </summary>
        private readonly AddFileDialogViewModel model;

        public AddFileDialog()
        {
            InitializeComponent();
            model = ViewModelLocator.AddFileDialogViewModelStatic;
            DataContext = model;
            // Caps the size input at 2,147,483,647 bytes.
            udSizeInBytes.Maximum = int.MaxValue;
            tbNoSelectedFilesMessage.Foreground = Constants.ErrorTextBrush;
            // Populating fires only after a 300 ms pause with at least 3 characters typed, so
            // typing "ab" searches nothing and "abc" searches once the pause passes.
            acFileSearch.MinimumPopulateDelay = 300;
            acFileSearch.MinimumPrefixLength = 3;
            KeyDown += AddFileDialogKeyDown;
            // In the designer no runtime handlers or model events are attached.
            if (!model.IsInDesignMode)
            {
                Loaded += AddFileDialogLoaded;
                Closed += OnDialogClosed;
                model.OnGetFilesCompleted += GetFilesCompleted;
                model.OnGetFilesError += GetFilesError;
                udSizeInBytes.ValueChanged += SAM.Client.UI.EventHandlers.RadNumericUpDownEventHandlers.RadNumericUpDown_ValueChanged;
            }
        }

        private void AddFileDialogKeyDown(object sender, KeyEventArgs e)
        {
            // Return outside the search box acts like OK and runs the same validation before
            // closing.
            if (e.Key == Key.Return && !acFileSearch.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                // Null arguments are fine because OkButtonClick reads neither.
                OkButtonClick(null, null);
            }
        }

        private void AddFileDialogLoaded(object sender, RoutedEventArgs e)
        {
            acFileSearch.Focus();
            // Opens in known-files mode.
            rbSelectKnownFiles.IsChecked = true; 
        }

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Detaching the model's events stops the model from keeping a reference to this closed
            // dialog and calling into it on later searches.
            KeyDown -= AddFileDialogKeyDown;
            Loaded -= AddFileDialogLoaded;
            Closed -= OnDialogClosed;
            model.OnGetFilesCompleted -= GetFilesCompleted;
            model.OnGetFilesError -= GetFilesError;
        }

        private void SelectKnownFilesChecked(object sender, RoutedEventArgs e)
        {
            model.UseKnownFiles = true;
            // The new-file fields are disabled in this mode, so any error left on them from an
            // earlier OK is removed.
            tbFileName.ClearValidationError();
            tbVersion.ClearValidationError();
            EnableKnownFiles(true);
            EnableNewFile(false);
        }
        private void DefineNewFileChecked(object sender, RoutedEventArgs e)
        {
            model.UseKnownFiles = false;
            // The missing-selection message applies only to known-files mode.
            tbNoSelectedFilesMessage.Visibility = Visibility.Collapsed;
            EnableKnownFiles(false);
            EnableNewFile(true);
        }
        private void EnableKnownFiles(bool bEnable)
        {
            // Read-only labels are greyed with a brush instead of being disabled.
            tbReadOnlyFileNameContains.Foreground = bEnable ? Constants.NormalTextBrush : Constants.DisabledTextBrush;
            acFileSearch.IsEnabled = bEnable;
            dgFiles.IsEnabled = bEnable;
        }
        private void EnableNewFile(bool bEnable)
        {
            tbReadOnlyFileName.Foreground = bEnable ? Constants.NormalTextBrush : Constants.DisabledTextBrush;
            tbFileName.IsEnabled = bEnable;
            tbReadOnlyVersion.Foreground = bEnable ? Constants.NormalTextBrush : Constants.DisabledTextBrush;
            tbVersion.IsEnabled = bEnable;
            tbReadOnlySizeInBytes.Foreground = bEnable ? Constants.NormalTextBrush : Constants.DisabledTextBrush;
            udSizeInBytes.IsEnabled = bEnable;
        }
        private void DgSummarySelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // The typed range variable casts each selected item to FileInfo, and the model gets a
            // fresh copy of the current selection.
            var selectedFiles = from FileInfo fileInfo in dgFiles.SelectedItems
                      select fileInfo;
            model.SelectedFiles = new ObservableCollection<FileInfo>(selectedFiles);
            // Any selection change hides the message, even one that leaves nothing selected; the
            // next OK checks again.
            tbNoSelectedFilesMessage.Visibility = Visibility.Collapsed;
        }

        private void TextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            Utility.Utils.UpdateTextBinding((TextBox) sender);
        }

        public void GetFilesCompleted(object sender, EventArgs args)
        {
            // Preselects every row after a search, so the user only narrows the selection down.
            dgFiles.SelectAll();
        }

        public void GetFilesError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadFilesError, StringResources.ErrorTitle);
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            model.GetFiles(acFileSearch.Text);
        }

        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                e.Handled = true;
                SearchButtonClick(sender, e);
            }
        }

        private void FileSearchAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            // Cancelling population and clearing ItemsSource keeps the autocomplete drop-down
            // empty; PopulateComplete tells the box that population is finished.
            e.Cancel = true;
            acFileSearch.ItemsSource = null;
            acFileSearch.PopulateComplete();
            // The grid search is queued on the dispatcher so it runs after the current populating
            // event has finished.
            acFileSearch.Dispatcher.BeginInvoke(new Action(() =>
            {
                SearchButtonClick(null, null);
            }));
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            if (!Validate())
            {
                return;
            }
            DialogResult = true;
            Close();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        /// <summary>
        /// Each check runs without short-circuiting, so every failing field shows its error at
        /// once; in new-file mode with empty name and version, both are flagged.
        /// </summary>
        private bool Validate()
        {
            bool bValid = true;

            if (!ValidateSelectedFiles())
            {
                bValid = false;
            }

            if (!ValidateFileName())
            {
                bValid = false;
            }

            if (!ValidateVersion())
            {
                bValid = false;
            }

            return bValid;
        }

        private bool ValidateSelectedFiles()
        {
            tbNoSelectedFilesMessage.Visibility = Visibility.Collapsed;
            bool bValid = true;
            // IsChecked is nullable, and null counts as unchecked.
            if (rbSelectKnownFiles.IsChecked ?? false)
            {
                if (model.SelectedFiles == null || model.SelectedFiles.Count == 0)
                {
                    tbNoSelectedFilesMessage.Visibility = Visibility.Visible;
                    bValid = false;
                }
            }
            return bValid;
        }

        private bool ValidateFileName()
        {
            // Cleared first so an old error does not stay after the field is filled in or the mode
            // changes.
            tbFileName.ClearValidationError();
            bool bValid = true;

            if (rbDefineNewFile.IsChecked ?? false)
            {
                // Only null or empty fails; text made of spaces passes.
                if (string.IsNullOrEmpty(tbFileName.Text))
                {
                    tbFileName.SetValidation(StringResources.FilenameRequiredError);
                    tbFileName.RaiseValidationError();
                    bValid = false;
                }
            }
            return bValid;
        }

        private bool ValidateVersion()
        {
            tbVersion.ClearValidationError();
            bool bValid = true;

            if (rbDefineNewFile.IsChecked ?? false)
            {
                if (string.IsNullOrEmpty(tbVersion.Text))
                {
                    tbVersion.SetValidation(StringResources.VersionRequiredError);
                    tbVersion.RaiseValidationError();
                    bValid = false;
                }
            }
            return bValid;
        }

        /// <summary>
        /// This hides rather than overrides the base method, so the Owner assignment happens only
        /// when the call is made through this class's type.
        /// </summary>
        public new void ShowDialog()
        {
            Owner = Application.Current.MainWindow;
            base.ShowDialog();
        }

    }
}
