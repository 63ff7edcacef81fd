using SAM.Client.UI.Common;
using SAM.Client.UI.ViewModel;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CyviVia.ManagementSuite.Controls;
using SAM.Client.UI.EventHandlers;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using SAM.Client.UI.Resources;

namespace SAM.Client.UI.Views
{
   /// <summary>
   /// The "select single object" dialog class.
   /// </summary>
   public partial class SelectSingleObjectDialog : ISelectSingleObjectDialog
   {
      /// <summary>
      /// The model
      /// </summary>
      private ISearchObjectViewModel _model;

      /// <summary>
      /// Initializes a new instance of the <see cref="SelectSingleObjectDialog"/> class.
      /// </summary>
      public SelectSingleObjectDialog()
      {
         // Everything after this line touches named XAML elements, so it must run first.
         InitializeComponent();

         tbNothingSelectedMessage.Foreground = Constants.ErrorTextBrush;
         // Typing pauses of 300 ms and prefixes of at least 3 characters trigger the Populating
         // handler, which runs the real search instead of filling the drop-down.
         acSearch.MinimumPopulateDelay = 300;
         acSearch.MinimumPrefixLength = 3;

         KeyDown += SelectSingleObjectDialogKeyDown;
         Loaded += SelectSingleObjectDialogLoaded;
         Closed += OnDialogClosed;

         // Registered with handledEventsToo set to true, so a double-click still reaches this
         // dialog when the grid has already marked the event handled.
         dgObjects.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(DgObjectOnCellDoubleClick), true);
      }

      /// <summary>
      /// Gets/Sets the data model behind the dialog (i.e. the viewModel).
      /// </summary>
      /// <value>The view model.</value>
      public ISearchObjectViewModel ViewModel
      {
         get { return _model; }
         set
         {
            // The setter assumes a non-null model; the column lookups and event subscriptions
            // below dereference it directly.
            _model = value;
            DataContext = _model;
            // The column keys must match the UniqueName values in the XAML, or the lookup fails.
            dgObjects.Columns["ColumnOne"].Header = _model.ColumnOneName;
            dgObjects.Columns["ColumnOne"].IsVisible = _model.ColumnOneVisible;
            dgObjects.Columns["ColumnTwo"].Header = _model.ColumnTwoName;
            dgObjects.Columns["ColumnTwo"].IsVisible = _model.ColumnTwoVisible;
            dgObjects.Columns["ColumnThree"].Header = _model.ColumnThreeName;
            dgObjects.Columns["ColumnThree"].IsVisible = _model.ColumnThreeVisible;
            dgObjects.Columns["ColumnFour"].Header = _model.ColumnFourName;
            dgObjects.Columns["ColumnFour"].IsVisible = _model.ColumnFourVisible;
            // Subscribing here means assigning ViewModel twice leaves duplicate handlers, and only
            // one pair is removed when the dialog closes.
            _model.OnGetObjectsCompleted += GetObjectsCompleted;
            _model.OnGetObjectsError += GetObjectsError;
         }
      }

      /// <summary>
      /// Sets the dialog's title.
      /// </summary>
      /// <value>The dialog title.</value>
      public string DialogTitle
      {
         set { Header = value; }
      }

      /// <summary>
      /// Sets the help string for the dialog's Help control.
      /// </summary>
      /// <value>The help string.</value>
      public string HelpString
      {
         set { ldHelp.HelpTopicText = value; }
      }

      /// <summary>
      /// Handle the keydown event
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
      private void SelectSingleObjectDialogKeyDown(object sender, KeyEventArgs e)
      {
         // Return outside the search box acts as OK, so the selection is still validated before
         // the dialog closes.
         if (e.Key == Key.Return && !acSearch.IsKeyboardFocusWithin)
         {
            e.Handled = true;
            OkButtonClick(null, null);
         }
      }

      /// <summary>
      /// Handles the KeyUp event of the txtSearch control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs"/> instance containing the event data.</param>
      private void SearchKeyUp(object sender, KeyEventArgs e)
      {
         // Return in the search box starts a search instead of confirming; marking it handled
         // stops the same key from being treated as OK.
         if (e.Key == Key.Return)
         {
            e.Handled = true;
            SearchButtonClick(null, null);
         }
      }

      /// <summary>
      /// Searches the textbox when the dialog is loaded
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
      private void SelectSingleObjectDialogLoaded(object sender, RoutedEventArgs e)
      {
         acSearch.Focus();
         // Runs an initial search with whatever text the box already holds, so the grid is filled
         // as soon as the dialog opens.
         SearchButtonClick(null, null);
      }

      /// <summary>
      /// Called when [dialog closed].
      /// </summary>
      /// <param name="sender">The sender.</param>
      /// <param name="e">The <see cref="Telerik.Windows.Controls.WindowClosedEventArgs"/> instance containing the event data.</param>
      private void OnDialogClosed(object sender, WindowClosedEventArgs e)
      {
         KeyDown -= SelectSingleObjectDialogKeyDown;
         Loaded -= SelectSingleObjectDialogLoaded;
         Closed -= OnDialogClosed;
         // The model can outlive the dialog; without removing these handlers it would keep the
         // closed dialog alive and keep raising errors on it.
         _model.OnGetObjectsCompleted -= GetObjectsCompleted;
         _model.OnGetObjectsError -= GetObjectsError;
      }

      /// <summary>
      /// Handles the SelectionChanged event of the dgObjects control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="Telerik.Windows.Controls.SelectionChangeEventArgs"/> instance containing the event data.</param>
      private void ObjectSelectionChanged(object sender, SelectionChangeEventArgs e)
      {
         // Any selection change, including one that clears the selection, is passed to the model,
         // and that stored value decides whether OK succeeds.
         _model.SelectedObject = dgObjects.SelectedItem as ISearchObjectSummary;
         // Hides the "nothing selected" warning once the user interacts with the grid.
         tbNothingSelectedMessage.Visibility = Visibility.Collapsed;
      }

      //OnGetObjectsComplete
      public void GetObjectsCompleted(object sender, EventArgs args)
      {
      }

      //OnGetObjectsError
      public void GetObjectsError(object sender, EventHandlers.ExceptionEventArgs args)
      {
         Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToGetObjectsMatchingSearchCriteria, StringResources.ErrorTitle);
      }

      /// <summary>
      /// Handles the CellDoubleClick event of the dgObjects control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="args">The <see cref="Telerik.Windows.RadRoutedEventArgs"/> instance containing the event data.</param>
      private void DgObjectOnCellDoubleClick(object sender, RadRoutedEventArgs args)
      {
         // Only a double-click on a data cell confirms the selection; a double-click on a header
         // or other grid part is ignored.
         if (!(args.OriginalSource is GridViewCell))
         {
            return;
         }
         OkButtonClick(null, null);
      }

      /// <summary>
      /// Clears and searches the grid to reset for a new search
      /// </summary>
      private void SearchButtonClick(object sender, RoutedEventArgs e)
      {
         _model.GetObjects(acSearch.Text);
      }

      /// <summary>
      /// Handles the Populating event of the acSearch control.
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.Windows.Controls.PopulatingEventArgs"/> instance containing the event data.</param>
      private void SearchAutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
      {
         // Don't let the AutoComplete do anything since the Console service will get the list of objects from the search string, but invoke the normal Search button click handler
         e.Cancel = true;
         // null out the datasource of the autocomplete box since this call will NOT clear it
         acSearch.ItemsSource = null;
         // PopulateComplete has to be called after a cancelled populate, or the box keeps waiting
         // for results.
         acSearch.PopulateComplete();
         // Deferred to the dispatcher so the search runs after the box has finished its populate
         // cycle, reading the text it currently holds.
         Dispatcher.BeginInvoke(new Action(() => SearchButtonClick(null, null)));
      }

      /// <summary>
      /// Handle when the dialog's Ok button is clicked.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="e">The event args.</param>
      private void OkButtonClick(object sender, RoutedEventArgs e)
      {
         if (!Validate())
         {
            return; //returning with no explicit DialogResult setting keeps the dialog open.
         }
         // Setting DialogResult here lets the caller tell OK from Cancel after ShowDialog returns.
         DialogResult = true;
         Close();
      }

      /// <summary>
      /// Handle when the dialog's cancel button is clicked.
      /// </summary>
      /// <param name="sender">The sender object.</param>
      /// <param name="e">The event args.</param>
      private void CancelButtonClick(object sender, RoutedEventArgs e)
      {
         DialogResult = false;
         Close();
      }

      /// <summary>
      /// Validates this instance.
      /// </summary>
      /// <returns></returns>
      private bool Validate()
      {
         return ValidateSelected();
      }

      /// <summary>
      /// Validates that there is a selected object in the grid
      /// </summary>
      [SuppressMessage("ReSharper", "RedundantCast")]
      private bool ValidateSelected()
      {
         // Reset first so an earlier failed attempt does not leave the warning showing after a
         // valid selection.
         tbNothingSelectedMessage.Visibility = Visibility.Collapsed;
         var validated = true;
         if (_model.SelectedObject == null)
         {
            tbNothingSelectedMessage.Visibility = Visibility.Visible;
            validated = false;
         }
         return validated;
      }

      /// <summary>
      /// Shows the dialog.
      /// </summary>
      public void ShowDialog()
      {
         // Owning the window by the main window keeps it centred over the application and on top
         // of it while it is modal.
         Owner = Application.Current.MainWindow;
         base.ShowDialog();
      }
   }
}
