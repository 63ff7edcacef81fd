using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Practices.ObjectBuilder2;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.ViewModel;
using GridViewColumnCollection = Telerik.Windows.Controls.GridView.GridViewColumnCollection;

namespace SAM.Client.UI.Views.Controls
{
    /// <summary>
    ///     A dialog to allow the user to select from a group of data.
    ///     The data must be finite, so this cannot be used to display all
    ///     of the computers in an organization.
    ///     When subscribing to the Closed event you may call GetSelectedDataAs()
    ///     to return the item(s) that were selected.
    /// </summary>
    public partial class MultipleSelectDialog : LDRadWindow, IDialog
    {
        /// <summary>
        /// The view model is handed in by the caller and its load events are subscribed here, so
        /// the dialog detaches from them on close to avoid being kept alive by it.
        /// </summary>
        private readonly MultipleSelectDialogViewModel model;

        /// <summary>
        ///     Public constructor
        /// </summary>
        /// <param name="viewModel">View model to fill this dialog content</param>
        /// <param name="title">The title of the dialog</param>
        public MultipleSelectDialog(MultipleSelectDialogViewModel viewModel, string title)
        {
            InitializeComponent();
            model = viewModel;
            DataContext = model;
            Header = title;
            // Searches start only after 300 ms without typing and only once at least three
            // characters are entered, which keeps the query count down.
            searchKeywordFilterAutoComplete.MinimumPopulateDelay = 300;
            searchKeywordFilterAutoComplete.MinimumPrefixLength = 3;

            // In the designer only the label text is set and no handlers or columns are wired, so
            // nothing touches live data.
            if (model.IsInDesignMode)
            {
                // SET THESE PROPERTIES AS YOU PREFER JUST FOR DESIGN TIME VIEWING
                model.LocalizedSearchFilterTextBoxLabel ="Set the LocalizedSearchFilterTextBoxLabel property to show search filter instructions here...";

                return;
            }

            // Only subscribe when we are not in design-time mode
            KeyDown += DialogKeyDown;
            Loaded += DialogLoaded;
            Closed += OnDialogClosed;
            // Columns are built before the load events are hooked, so data arriving early still
            // finds its columns.
            SetupGridViewColumns();
            model.OnLoadSelectableDataComplete += OnLoadSelectableDataComplete;
            model.OnLoadSelectableDataError += OnLoadSelectableDataError;
        }

        /// <summary>
        /// The cast is unchecked until enumeration: TReturnType must match the type of the rows in
        /// SelectableData or enumerating throws InvalidCastException. Read it from the Closed
        /// handler, before the grid is gone.
        /// </summary>
        public IEnumerable<TReturnType> GetSelectedDataAs<TReturnType>()
        {
            return MultipleSelectGridView.SelectedItems.Cast<TReturnType>();
        }

        private void SetupGridViewColumns()
        {
            // Clearing drops the select column declared in XAML, so one is added back first and
            // stays the leftmost column.
            MultipleSelectGridView.Columns.Clear();
            MultipleSelectGridView.Columns.Add(new GridViewSelectColumn());

            model.ColumnHeaders.ForEach(ch =>
            {
                GridViewColumnCollection gridViewCols = MultipleSelectGridView.Columns;
                GridViewDataColumn gridViewCol = new GridViewDataColumn
                {
                    Header = ch.HeaderText,
                    DataMemberBinding = new System.Windows.Data.Binding(ch.DataMember)
                };
                gridViewCols.Add(gridViewCol);
            });
        }

        private void OnLoadSelectableDataError(object sender, ExceptionEventArgs exceptionEventArgs)
        {
            // A visible placeholder replaces a missing localized message or title so the gap shows
            // up in testing rather than as an empty dialog.
            string errorDialogMessage = string.IsNullOrWhiteSpace(model.LocalizedSearchErrorDialogMessage)
                ? "SET LocalizedSearchErrorDialogMessage WITH A LOCALIZED STRING!"
                : model.LocalizedSearchErrorDialogMessage;
            string errorDialogTitle = string.IsNullOrWhiteSpace(model.LocalizedSearchErrorDialogTitle)
                ? "SET LocalizedSearchErrorDialogTitle WITH A LOCALIZED STRING!"
                : model.LocalizedSearchErrorDialogTitle;

            // The error event may be raised off the UI thread, so the cursor reset and error
            // dialog are marshalled back to it.
            Globals.Instance.InvokeOnUiThread(() =>
            {
                Cursor = null;
                Globals.Instance.ShowErrorDialog(exceptionEventArgs.TheException, errorDialogMessage, errorDialogTitle);
            });
        }

        private void OnLoadSelectableDataComplete(object sender, EventArgs eventArgs)
        {
            MultipleSelectGridView.ItemsSource = model.SelectableData;
            MultipleSelectGridView.Rebind();
            // Every loaded row starts selected; SelectAll is skipped on an empty result.
            if (MultipleSelectGridView.Items.Count > 0)
            {
                MultipleSelectGridView.SelectAll();
            }

            // Resets the wait cursor set when an automatic search began.
            Cursor = null;
        }

        /// <summary>
        /// Associate the Enter key with the OK button.
        /// </summary>
        /// <param name="sender">The dialog.</param>
        /// <param name="e">The event data.</param>
        private void DialogKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return && !searchKeywordFilterAutoComplete.IsKeyboardFocusWithin)
            {
                e.Handled = true;
                // Pressing Enter outside the search box accepts it with the current selection,
                // even while a search is still loading.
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

        private void DialogLoaded(object sender, RoutedEventArgs e)
        {
            searchKeywordFilterAutoComplete.Focus();
        }

        private void OnDialogClosed(object sender, WindowClosedEventArgs e)
        {
            // Unsubscribes everything hooked in the constructor, including this handler itself, so
            // the dialog and view model do not hold each other after closing.
            KeyDown -= DialogKeyDown;
            Loaded -= DialogLoaded;
            this.Closed -= OnDialogClosed;
            model.OnLoadSelectableDataComplete -= OnLoadSelectableDataComplete;
            model.OnLoadSelectableDataError -= OnLoadSelectableDataError;
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            // The grid is emptied first so stale rows are not shown or selected while the new
            // search runs.
            MultipleSelectGridView.ItemsSource = new ObservableCollection<object>();
            model.LoadFilteredData(searchKeywordFilterAutoComplete.Text);
        }

        private void SearchAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            // The autocomplete popup is suppressed; typing instead triggers a full grid search.
            // Posting it through the dispatcher lets the populate cycle finish first.
            e.Cancel = true;
            searchKeywordFilterAutoComplete.ItemsSource = null;
            searchKeywordFilterAutoComplete.PopulateComplete();
            Cursor = Cursors.Wait;
            searchKeywordFilterAutoComplete.Dispatcher.BeginInvoke(new Action(() => SearchButtonClick(null, null)));
        }

        /// <summary>
        ///     Process clicking on the OK button.
        /// </summary>
        /// <param name="sender">Sending Object</param>
        /// <param name="e">Event Parameters</param>
        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            // Set this to non-null to close the dialog and
            // subscribers to the Closed event will then get the data.
            DialogResult = true;
            Close();
        }

        /// <summary>
        ///     Process clicking on the CANCEL button.
        /// </summary>
        /// <param name="sender">Sending Object</param>
        /// <param name="e">Event Parameters</param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Set this to non-null to close the dialog and
            // subscribers to the Closed event will then get the data.
            DialogResult = false;
            Close();
        }

        /// <summary>
        ///     Shows the dialog and waits for a button push.
        /// </summary>
        public void ShowDialog()
        {
            // Owned by the main window so it stays on top of and centred over the application.
            Owner = Application.Current.MainWindow;
            base.ShowDialog();
        }

        /// <summary>
        /// Explicit interface members forward to the window's own Closed and DialogResult so
        /// IDialog callers see the same state.
        /// </summary>
        event EventHandler<WindowClosedEventArgs> IDialog.Closed
        {
            add { base.Closed += value; }
            remove { base.Closed -= value; }
        }

        bool? IDialog.DialogResult
        {
            get { return base.DialogResult; }
            set { base.DialogResult = value; }
        }
    }
}
