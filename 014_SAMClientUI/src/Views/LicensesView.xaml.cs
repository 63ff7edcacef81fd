/*
 * Code-behind for the licenses screen: it wires the licenses view model and the license filter
 * view models to a Telerik summary grid, a search box and collapsible property and filter panels.
 * The constructor subscribes every handler, binds the search box two-way to the product search
 * filter's TextFilter, and leaves the properties panel collapsed. Grid key presses either delete
 * the selection or build a type-ahead prefix that selects the first license whose name matches. A
 * threading timer forgets that prefix after one idle second and hops back to the UI thread to do
 * so. Export, print and load outcomes from the model are shown as dialogs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;
using SAM.Client.UI.EventHandlers;
using SAM.Client.UI.Utility;
using SAM.Client.UI.ViewModel;
using GalaSoft.MvvmLight;
using CyviVia.ManagementSuite.Controls;
using CyviVia.ManagementSuite.Controls.Extensions;
using SAM.Client.UI.Resources;
using IDataErrorInfo = System.ComponentModel.IDataErrorInfo;
using ButtonBase = System.Windows.Controls.Primitives.ButtonBase;

namespace SAM.Client.UI.Views
{
	public partial class LicensesView : LDUserControl
	{
		private readonly LicensesViewModel model;
		private readonly LicenseFiltersViewModel filtersModel;
		/// <summary>
		/// Two icons for the search button, swapped by UpdateSearchButton depending on whether the
		/// search box holds text.
		/// </summary>
		private readonly BitmapImage searchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/search16.png", UriKind.RelativeOrAbsolute));
		private readonly BitmapImage clearSearchImage = new BitmapImage(new Uri("/SAM.Client.UI_W;component/Images/Clear16.png", UriKind.RelativeOrAbsolute));
		/// <summary>
		/// True while the search button shows the clear icon; it lets UpdateSearchButton change the
		/// tooltip and image only when the state flips.
		/// </summary>
		private bool clearSearch;

		/// <summary>
		/// Characters typed into the grid so far, used as a name prefix for type-ahead selection
		/// until the timer clears it.
		/// </summary>
		private readonly StringBuilder sbTypedName = new StringBuilder();
		/// <summary>
		/// Null when no type-ahead is in progress; created on the first typed key and disposed by
		/// ClearTypedName.
		/// </summary>
		private Timer typingTimer;

		public LicensesView()
		{
			InitializeComponent();
			model = ViewModelLocator.LicensesViewModelStatic;
		    filtersModel = ViewModelLocator.LicenseFiltersViewModelStatic;

            DataContext = this.model;
			// Handlers and bindings are only set up at run time, so the designer never touches the
			// live view models.
			if (!model.IsInDesignMode)
			{
				// Double clicking on a license summary entry should go into edit mode for that product.
				dgSummary.KeyUp += DataGridSummaryKeyUp;
				Loaded += LicensesViewLoaded;
				// Passing true registers for handled events too, so the double-click still reaches
				// DgSummaryOnCellDoubleClick after the grid has handled it.
				dgSummary.AddHandler(Telerik.Windows.Controls.GridView.GridViewCellBase.CellDoubleClickEvent, new EventHandler<Telerik.Windows.RadRoutedEventArgs>(DgSummaryOnCellDoubleClick), true);
				this.model.PropertyChanged += this.ModelPropertyChanged;

				this.filtersModel.TheComputerGroupFilterViewModel.PropertyChanged += FilterModelPropertyChanged;
                this.filtersModel.TheProductFilterViewModel.PropertyChanged += FilterModelPropertyChanged;
                this.filtersModel.TheProductFilterViewModel.ProductIds.CollectionChanged += ProductIdsCollectionChanged;
                this.filtersModel.TheProductSearchFilterViewModel.PropertyChanged += this.FilterModelPropertyChanged;

                // If product ids are already present when the view is built, the
                // collection-changed handler is run once by hand.
                if (this.filtersModel.TheProductFilterViewModel != null 
                    && this.filtersModel.TheProductFilterViewModel.ProductIds.Count > 0)
                {
                    this.ProductIdsCollectionChanged(this, null);
                }

				this.model.OnGetLicenseSummaryResultsError += GetLicenseSummaryResultsError;
				this.model.OnExportSelectedLicenses += OnExportSelectedLicenses;
				this.model.OnExportAllLicenses += OnExportAllLicenses;
				this.model.OnExportLicenseSummaryCompleted += ExportLicenseSummaryCompleted;
				this.model.OnExportLicenseSummaryError += ExportLicenseSummaryError;
				this.model.OnPrintLicenseSummaryError += PrintLicenseSummaryError;
				this.model.OnGetLicenseSummaryResultsCompleted += this.OnGetLicenseSummaryResultsCompleted;

				var filter = this.filtersModel.TheProductSearchFilterViewModel;
				if (filter != null)
				{
                    // The Path set in the initializer replaces the "Text" path from the
                    // constructor, so the box binds to TextFilter on the search filter view model.
                    var filterBinding = new Binding("Text") { Source = filter, Mode = BindingMode.TwoWay, Path = new PropertyPath("TextFilter", new object[0]) };
                    this.tbSearch.SetBinding(System.Windows.Controls.TextBox.TextProperty, filterBinding);
					this.tbSearch.KeyUp += this.TbSearchKeyUp;
				}

				// Collapsed by default for the first one.
				model.IsLicensePropertiesPanelCollapsed = true;
			}
		}

		private void TbSearchKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e == null)
			{
				return;
			}


            // TextBox.Text normally updates its source only on lost focus, so each key up pushes
            // the text into TextFilter at once.
            var binding = this.tbSearch.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
			if (binding != null)
			{
				binding.UpdateSource();
			}

			this.UpdateSearchButton(this.tbSearch.Text);
			// Any key refreshes the button state, but only Enter starts a search.
			if (e.Key == Key.Return)
			{
				this.filtersModel.Search();
			}
		}

		/// <summary>
		/// Shows the search icon and tooltip for empty text and the clear icon otherwise, e.g.
		/// typing "a" into an empty box switches to the clear icon once, and further letters change
		/// nothing.
		/// </summary>
		private void UpdateSearchButton(String filter)
		{
			if (String.IsNullOrEmpty(filter))
			{
				if (this.clearSearch)
				{
					ToolTipService.SetToolTip(this.hlSearchButton, StringResources.SearchToolTip);
					this.hlSearchButtonImage.Source = this.searchImage;
					this.clearSearch = false;
				}
			}
			else if (!this.clearSearch)
			{
				ToolTipService.SetToolTip(this.hlSearchButton, StringResources.ClearSearchToolTip);
				this.hlSearchButtonImage.Source = this.clearSearchImage;
				this.clearSearch = true;
			}
		}

        private void ProductIdsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.FilterModelPropertyChanged(sender, new PropertyChangedEventArgs("ProductIds"));
        }

		private void FilterModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
            if (e.PropertyName == "TextFilter")
			{
				this.UpdateSearchButton(filtersModel.TheProductSearchFilterViewModel.TextFilter);
			}
		}

		private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Resetting to Auto lets the row or column follow the panel's own size again instead
			// of keeping any absolute size it held.
			if (e.PropertyName == "IsLicensePropertiesPanelCollapsed")
			{
			    this.rowLicenseProperties.Height = GridLength.Auto;
			}
            else if (e.PropertyName == "IsLicenseFiltersPanelCollapsed")
            {
                this.columnLicenseFilters.Width = GridLength.Auto;
            }
		}

		private void OnExportSelectedLicenses(object sender, EventArgs e)
		{
			// When every row is selected this exports all rows instead; with an empty grid both
			// counts are 0, so that path is taken too.
			if (this.dgSummary.SelectedItems.Count == this.dgSummary.Items.Count)
			{
				OnExportAllLicenses(sender, e);
				return;
			}

			var selectedLicenses = from LicenseSummaryDisplayDetail psd in this.dgSummary.SelectedItems select psd;
			this.model.Export(new ObservableCollection<LicenseSummaryDisplayDetail>(selectedLicenses));
		}

		private void OnExportAllLicenses(object sender, EventArgs e)
		{
			var selectedLicenses = from LicenseSummaryDisplayDetail psd in this.dgSummary.Items select psd;
			this.model.Export(new ObservableCollection<LicenseSummaryDisplayDetail>(selectedLicenses));
		}

		private void OnGetLicenseSummaryResultsCompleted(object sender, EventArgs e)
		{
			// Default to selecting first row.
			if (this.dgSummary.Items.Count > 0)
			{
				// Selecting the first row after a load also updates SelectedLicenses through
				// DgSummarySelectionChanged.
				this.dgSummary.SelectedItem = this.dgSummary.Items[0];
			}
			// The print command's CanExecute is re-queried now that results exist.
			this.model.PrintCommand.RaiseCanExecuteChanged();
		}

		private void DgSummarySelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
		{
			// The model gets a fresh copy of the grid's selection on every change.
			var selectedLicenses = from LicenseSummaryDisplayDetail psd in dgSummary.SelectedItems select psd;
			this.model.SelectedLicenses = new ObservableCollection<LicenseSummaryDisplayDetail>(selectedLicenses);
		}

		private void ContextMenuSummaryOpened(object sender, RoutedEventArgs e)
		{
			RadContextMenuExtensions.HandleOpenedEvent((Telerik.Windows.Controls.RadContextMenu)sender, dgSummary as Telerik.Windows.Controls.GridView.GridViewDataControl);
		}

		private void DgSummaryOnCellDoubleClick(object sender, Telerik.Windows.RadRoutedEventArgs args)
		{
			if (!(args.OriginalSource is Telerik.Windows.Controls.GridView.GridViewCell))
			{
				return;
			}

			// Edit, like delete below, receives the refresh command as its parameter and runs only
			// if CanExecute allows it.
			if (this.model.EditLicenseCommand.CanExecute(this.model.RefreshLicensesCommand))
			{
				this.model.EditLicenseCommand.Execute(this.model.RefreshLicensesCommand);
			}
		}

		private void DataGridSummaryKeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Delete)
			{
				if (this.model.DeleteLicenseCommand.CanExecute(this.model.RefreshLicensesCommand))
				{
					this.model.DeleteLicenseCommand.Execute(this.model.RefreshLicensesCommand);
				}
				return;
			}

			// Keys that Utils.PressedKey maps to no text are ignored, as are keys pressed with
			// Ctrl or Alt.
			string key = Utils.PressedKey(e.Key);
			if (String.IsNullOrEmpty(key))
			{
				return;
			}

			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control || (Keyboard.Modifiers & ModifierKeys.Alt) == ModifierKeys.Alt)
			{
				return;
			}
			this.sbTypedName.Append(key);
			this.HighlightMatchingEntry(this.sbTypedName.ToString());

			// Each typed key restarts a one-second countdown, so keys typed less than a second
			// apart form one prefix: "m" then "i" searches for "mi", while a pause of a second
			// clears the prefix first.
			if (this.typingTimer == null)
			{
				TimerCallback timerCallback = this.ClearTypedName;
				this.typingTimer = new Timer(timerCallback, null, 1000, 1000);
			}
			else
			{
				this.typingTimer.Change(1000, 1000);
			}
		}

		private void HighlightMatchingEntry(string key)
		{
			if (this.model.Licenses != null && this.model.Licenses.Count > 0)
			{
				try
				{
					// First throws when no name starts with the prefix; the catch below swallows
					// that, so a non-matching prefix leaves the selection as it was.
					LicenseSummaryDisplayDetail lic = this.model.Licenses.First(lic1 => (lic1.License.Name.StartsWith(key, StringComparison.CurrentCultureIgnoreCase)));

					if (lic != null)
					{
					    // The selection is cleared, the match scrolled into view and then
					    // selected, and focus returned to the grid so further keys keep arriving
					    // here.
					    this.dgSummary.SelectedItem = null;
                        this.dgSummary.ScrollIntoView(lic);
						this.dgSummary.SelectedItem = lic;
						this.dgSummary.Focus();
					}
				}
				catch (Exception)
				{
					// No matches to the typed characters, ignore this.
				}
			}
		}

		/// <summary>
		/// Timer callback: it runs on a pool thread, so disposal of the timer and clearing of the
		/// prefix are posted to the dispatcher, which keeps them on the same thread as
		/// DataGridSummaryKeyUp.
		/// </summary>
		public void ClearTypedName(object state)
		{
			// When the callback is called it's on a separate thread. Jump back to our calling thread to do the cleanup.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
            	if (this.typingTimer != null)
    			{
                    this.typingTimer.Dispose();
                    this.typingTimer = null;
    			}

    			this.sbTypedName.Clear();
		    }));
		}

        private void AddMenuClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            this.ddbAdd.IsOpen = false;
        }

        private void ActionsMenuClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            this.ddbActions.IsOpen = false;
        }

		private void GridLicensePropertiesSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Only pixel heights are passed to the panel; Auto or star heights carry no usable
			// Value.
			if (this.rowLicenseProperties.Height.IsAbsolute)
			{
				this.licensePropertiesPanel.OnHeightChanged(this.rowLicenseProperties.Height.Value);
			}
		}

		private void LicenseFiltersViewSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// Only pixel widths are passed to the filters view, for the same reason as the row
			// height above.
			if (this.columnLicenseFilters.Width.IsAbsolute)
			{
			    this.licenseFiltersView.OnWidthChanged(this.columnLicenseFilters.Width.Value);
			}
		}

		public void GetLicenseSummaryResultsError(object sender, ExceptionEventArgs args)
		{
			Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToReadLicensesError, StringResources.ErrorTitle);
		}

		public void ExportLicenseSummaryCompleted(object sender, StringEventArgs args)
		{
			Globals.Instance.ShowSuccessDialog(string.Format(StringResources.ExportLicenseSummarySuccessTemplate, args.TheString), StringResources.ExportLicenseSummaryTitle, null);
		}

		public void ExportLicenseSummaryError(object sender, ExceptionEventArgs args)
		{
			Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToExportLicenseSummaryError, StringResources.ExportLicenseSummaryTitle);
		}

		public void PrintLicenseSummaryError(object sender, ExceptionEventArgs args)
		{
			Globals.Instance.ShowErrorDialog(args.TheException, StringResources.UnableToShowReport, StringResources.ErrorTitle);
		}

		private void LicensesViewLoaded(object sender, RoutedEventArgs e)
		{
			this.dgSummary.Focus();
		}

		private void SearchButtonClick(object sender, RoutedEventArgs e)
		{
			// Clear the search field if we click the X under the filters.
			if (!String.IsNullOrEmpty(this.tbSearch.Text))
			{
                this.tbSearch.Text = string.Empty;
				this.filtersModel.TheProductSearchFilterViewModel.TextFilter = string.Empty;
			}
			this.TbSearchKeyUp(sender, null);
			this.filtersModel.Search();
		}
	}
}
