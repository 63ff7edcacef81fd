/*
 * Runs a modal dialog for choosing one or more manufacturers found by a name search, using a view
 * model and header text given by the caller. The search button, Return in the search box or the
 * autocomplete box passes the typed text to model.GetManufacturers, and every grid row is selected
 * when the model reports completion. Grid selection is copied into model.SelectedManufacturers. OK
 * closes with DialogResult true only when that collection has at least one entry, and the handlers
 * attached in the constructor are removed when the dialog closes.
 */
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using SAM.Client.UI.ViewModel;
using System.Linq;
using SAM.Client.UI.Resources;
using Constants = SAM.Client.UI.Common.Constants;

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for AddManufacturerDialog.xaml
    /// </summary>
    public partial class AddManufacturerDialog : LDRadWindow, IDialog
    {
        /// <summary>
        /// Supplied by the constructor, so each dialog works on whatever instance its caller
        /// passes.
        /// </summary>
        private readonly AddManufacturerDialogViewModel model;

        public AddManufacturerDialog(AddManufacturerDialogViewModel viewModel, string title)
        {
            InitializeComponent();
            model = viewModel;
            DataContext = model;
            Header = title;
            tbNoSelectedManufacturersMessage.Foreground = Constants.ErrorTextBrush;
            acManufacturerSearch.MinimumPopulateDelay = 300;
            acManufacturerSearch.MinimumPrefixLength = 3;
            // In the designer no keyboard, lifecycle or model handlers are attached.
            if (!model.IsInDesignMode)
            {
                KeyDown += AddManufacturerDialogKeyDown;
                Loaded += AddManufacturerDialogLoaded;
                Closed += OnDialogClosed;
                model.OnGetManufacturersCompleted += GetManufacturersCompleted;
                model.OnGetManufacturersError += GetManufacturersError;
            }
        }

        private void AddManufacturerDialogKeyDown(object sender, KeyEventArgs e)
        {
            // Return outside the search box acts like OK and goes through validation.
            if (e.Key == Key.Return && !acManufacturerSearch.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                // Null arguments are fine because OkButtonClick reads neither.
                OkButtonClick(null, null);
            }
        }
        private void SearchKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                SearchButtonClick(sender, e);
            }
        }

        private void AddManufacturerDialogLoaded(object sender, RoutedEventArgs e)
        {
            acManufacturerSearch.Focus();
        }

        private void OnDialogClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
        {
            // Detaching the model's events stops the model from keeping a reference to this closed
            // dialog.
            KeyDown -= AddManufacturerDialogKeyDown;
            Loaded -= AddManufacturerDialogLoaded;
            Closed -= OnDialogClosed;
            model.OnGetManufacturersCompleted -= GetManufacturersCompleted;
            model.OnGetManufacturersError -= GetManufacturersError;
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            model.GetManufacturers(acManufacturerSearch.Text);
        }

        private void ManufacturerSelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // The typed range variable casts each selected item to ManufacturerSummary, and the
            // model gets a fresh copy of the current selection.
            var selectedManufacturers = from ManufacturerSummary ms in dgFiles.SelectedItems
                      select ms;
            model.SelectedManufacturers = new ObservableCollection<ManufacturerSummary>(selectedManufacturers);
            // Any selection change hides the message, even one that leaves nothing selected; the
            // next OK checks again.
            tbNoSelectedManufacturersMessage.Visibility = Visibility.Collapsed;
        }

        public void GetManufacturersCompleted(object sender, EventArgs args)
        {
            // Preselects every row after a search, so the user only narrows the selection down.
            dgFiles.SelectAll();
        }

        public void GetManufacturersError(object sender, ExceptionEventArgs args)
        {
            Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadManufacturers, StringResources.ErrorTitle);
        }
        private void ManufacturerSearchAutoCompleteBoxPopulating(object sender, System.Windows.Controls.PopulatingEventArgs e)
        {
            // Cancelling population and clearing ItemsSource keeps the drop-down empty while the
            // grid shows the results.
            e.Cancel = true;
            acManufacturerSearch.ItemsSource = null;
            acManufacturerSearch.PopulateComplete();
            // Queued on the dispatcher so the search runs after the populating event has finished,
            // using the text as it is then.
            acManufacturerSearch.Dispatcher.BeginInvoke(new Action(() =>
            {
                model.GetManufacturers(acManufacturerSearch.Text);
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

        private bool Validate()
        {
            bool bValid = true;

            if (!ValidateSelectedManufacturers())
            {
                bValid = false;
            }

            return bValid;
        }

        private bool ValidateSelectedManufacturers()
        {
            // Hidden first so a passing check clears a message left by an earlier failure.
            tbNoSelectedManufacturersMessage.Visibility = Visibility.Collapsed;
            bool bValid = true;

            // Unlike the file dialog, this check has no mode, so a selection is always required.
            if (model.SelectedManufacturers == null || model.SelectedManufacturers.Count == 0)
            {
                tbNoSelectedManufacturersMessage.Visibility = Visibility.Visible;
                bValid = false;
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
