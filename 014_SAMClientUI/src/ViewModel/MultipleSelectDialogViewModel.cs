using System;
using System.Collections;
using System.Collections.Generic;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.DataModels;
using SAM.Client.UI.ViewModel.Dialogs;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight;
using SAM.Client.UI.Extensions;
using SAM.Client.UI.AdministrationService;
using SAM.Client.UI.EventHandlers;
namespace SAM.Client.UI.ViewModel
{
	/// <summary>
	/// Backs a searchable multi-select dialog; the data model does the loading and this class turns
	/// its events into bound status properties.
	/// </summary>
	public class MultipleSelectDialogViewModel:ViewModelBase
	{
		public class PropertyNames
		{
			public const string ResultCountProperty = "ResultCount";
			public const string HaveResultsProperty = "HaveResults";
			public const string SelectableDataProperty = "SelectableData";
		}

		#region Private Fields

		private string _localizedSearchFilterTextBoxLabel;
		public const string LocalizedSearchFilterTextBoxLabelPropertyName = "LocalizedSearchFilterTextBoxLabel";

		private string _searchResultsMessage;
		public const string SearchResultsMessagePropertyName = "SearchResultsMessage";

		private string _resultCount;
		private bool _haveResults;
		
		#endregion

		#region Constructors
		
		public MultipleSelectDialogViewModel(IMultipleSelectDialogDataModel dataModel)
		{
			DataModel = dataModel;
			// Both handlers stay attached until Cleanup, so Cleanup must run or the data model
			// keeps this view model alive.
			DataModel.OnLoadSelectableDataComplete += OnLoadSelectableDataCompleted;
			DataModel.OnLoadSelectableDataError += DataModelOnOnLoadSelectableDataError;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the help ID for the item that called this dialog.
		/// </summary>
		public string HelpID { get; set; }

		public string LocalizedSearchErrorDialogMessage { get; set; }

		public string LocalizedSearchErrorDialogTitle { get; set; }

		public string LocalizedSearchFilterTextBoxLabel
		{
			get
			{
				return _localizedSearchFilterTextBoxLabel;
			}
			set
			{
				_localizedSearchFilterTextBoxLabel = value;
				RaisePropertyChanged(LocalizedSearchFilterTextBoxLabelPropertyName);
			}
		}

		public string SearchResultsMessage
		{
			get { return _searchResultsMessage; }
			set
			{
				_searchResultsMessage = value;
				RaisePropertyChanged(SearchResultsMessagePropertyName);
			}
		}

		/// <summary>
		/// Gets or sets the column headers to use in the selectable data grid.
		/// </summary>
		public IEnumerable<MultipleSelectDialogColumnInfo> ColumnHeaders { get; set; }

		/// <summary>
		/// Gets or sets the data model use to load the selectable data.
		/// </summary>
		IMultipleSelectDialogDataModel DataModel { get; set; }
		
		/// <summary>
		/// Gets or sets a string used to filter the selectable data.
		/// </summary>
		public string FilterKeyword { get; set; }
		
		/// <summary>
		/// Gets or sets the selectable data.
		/// </summary>
		public IEnumerable SelectableData { get; set; }

		public string ResultCount
		{
			get { return _resultCount; }
			set
			{
				_resultCount = value;
				RaisePropertyChanged(MultipleSelectDialogViewModel.PropertyNames.ResultCountProperty);
			}
		}

		public bool HaveResults
		{
			get { return _haveResults; }
			set
			{
				_haveResults = value;
				RaisePropertyChanged(MultipleSelectDialogViewModel.PropertyNames.HaveResultsProperty);
			}
		}
		#endregion

		#region Events

		/// <summary>
		/// Event that is raised when the selectable data has finished loading
		/// </summary>
		public event EventHandler OnLoadSelectableDataComplete;

		/// <summary>
		/// Event that is raised when the was a problem loading the selectable data
		/// </summary>
		public event ExceptionEventHandler OnLoadSelectableDataError;
		#endregion

		#region Event Handlers
		/// <summary>
		/// A load failure shows the same no-results message as an empty result, then passes the
		/// exception on to listeners.
		/// </summary>
		private void DataModelOnOnLoadSelectableDataError(object sender, ExceptionEventArgs unhandledExceptionEventArgs)
		{
			SearchResultsMessage = StringResources.NoResultsFound;
			HaveResults = false;
			if (OnLoadSelectableDataError != null)
			{
				OnLoadSelectableDataError(this, unhandledExceptionEventArgs);
			}
		}

		private void OnLoadSelectableDataCompleted(object sender, EventArgs eventArgs)
		{
			// SelectableData is not a notifying property, so the grid refreshes only on the
			// SelectableData notification raised in LoadFilteredData.
			SelectableData = DataModel.SelectableData;
			var count = 0;
			// The data is a plain IEnumerable with no Count, so it is walked once to count it; a
			// lazy source is evaluated here as well as by the grid.
			var selectableDataEnumerator = SelectableData.GetEnumerator();
			while (selectableDataEnumerator.MoveNext())
			{
				count++;
			}

			// The message is shown only when HaveResults is false, so it is set to no-results even
			// after a load that returned rows.
			SearchResultsMessage = StringResources.NoResultsFound;
			HaveResults = (count > 0);
			ResultCount = this.GetResultCount(count, 0);

			//raise the event indicating that loading the selectable data has finished
			if (OnLoadSelectableDataComplete != null)
			{
				OnLoadSelectableDataComplete(this, new EventArgs());
			}
		}
		#endregion

		#region Public Methods
		
		/// <summary>
		/// Sets searching status before the load so the dialog shows progress; the completed or
		/// error handler then replaces it.
		/// </summary>
		public void LoadFilteredData(string filterKeyword)
		{
			SearchResultsMessage = StringResources.SearchingStatus;
			HaveResults = false;
			// Raised by literal name; it must stay equal to PropertyNames.SelectableDataProperty.
			RaisePropertyChanged("SelectableData");

			//ask the data model to load the selectable data with the given filter
			DataModel.LoadSelectableData(filterKeyword);
		}
		#endregion

		public override void Cleanup()
		{
			DataModel.OnLoadSelectableDataComplete -= OnLoadSelectableDataCompleted;
			DataModel.OnLoadSelectableDataError -= DataModelOnOnLoadSelectableDataError;
			base.Cleanup();
		}
	}
}
