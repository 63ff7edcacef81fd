using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SAM.Client.UI.ViewModel;
using Telerik.Windows.Controls;
// ReSharper disable InconsistentNaming

namespace SAM.Client.UI.Views
{
    /// <summary>
    /// Interaction logic for LicenseImportResultsView.xaml.
    /// </summary>
    public partial class LicenseImportResultsView : ILicenseImportResultsView
    {
        private readonly LicenseImportResultsViewModel model;

        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenseImportResultsView()
            : base()
        {
            this.InitializeComponent();
            // The view shares the locator's static view model, so any state left from an earlier
            // import is still present when the dialog opens again.
            this.model = ViewModelLocator.LicenseImportResultsViewModelStatic;
            this.DataContext = this.model;
            this.KeyDown += this.AddFileDialogKeyDown;
            if (!this.model.IsInDesignMode)
            {
                // The handlers are detached on close only outside design mode, because this is the
                // only place the Closed handler is attached.
                this.Closed += this.OnDialogClosed;
            }
        }

        /// <summary>
        /// Handle keydown events on the license import dialog.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void AddFileDialogKeyDown(object sender, KeyEventArgs e)
        {
            // Return acts like OK, so the recompute choice is honoured from the keyboard too;
            // marking the key handled stops it reaching other controls.
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                this.OkButtonClick(null, null);
            }
        }

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            this.KeyDown -= this.AddFileDialogKeyDown;
            this.Closed -= this.OnDialogClosed;
        }

        /// <summary>
        /// Handler for ok button clicks.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">Arguments used for the event.</param>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // An unset checkbox (null) counts as unchecked, so the recompute runs only on an
            // explicit tick.
            if (this.cbCalculateLicenseAndCompliance.IsChecked.GetValueOrDefault(false))
            {
                // The recompute starts before the dialog closes and covers every product, not just
                // the imported ones.
                ViewModelLocator.CalculationsViewModelStatic.CalculateAllProductsUsageAndCompliance();
            }
            this.DialogResult = true;
            this.Close();
        }

        /// <summary>
        /// Shows this window.
        /// </summary>
        public void ShowDialog()
        {
            // Owning the dialog by the main window keeps it centred and above the main window
            // while it is modal.
            this.Owner = Application.Current.MainWindow;
            base.ShowDialog();
        }

        /// <summary>
        /// This explicit implementation forwards to the window's own Closed event, so handlers
        /// added through the interface are raised on the same close.
        /// </summary>
        event EventHandler<WindowClosedEventArgs> ILicenseImportResultsView.Closed
        {
            add
            {
                base.Closed += value;
            }
            remove
            {
                base.Closed -= value;
            }
        }

        /// <summary>
        /// This forwards to the window's DialogResult, which WPF accepts only while the window is
        /// shown as a dialog.
        /// </summary>
        bool? ILicenseImportResultsView.DialogResult
        {
            get
            {
                return base.DialogResult;
            }
            set
            {
                base.DialogResult = value;
            }
        }
    }
}
