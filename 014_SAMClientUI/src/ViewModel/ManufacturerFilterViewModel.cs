/*
 * Holds two bindable manufacturer collections for a filter, raising a property-changed
 * notification whenever either collection reference is replaced. Only the id collection carries
 * the selector filter attribute.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Automation;
using GalaSoft.MvvmLight;
using SAM.Client.UI.Attributes;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel.Dialogs;
using SAM.Client.UI.AdministrationService;
namespace SAM.Client.UI.ViewModel
{
	public class ManufacturerFilterViewModel : ViewModelBase
	{
		public const string ManufacturerIdsPropertyName = "ManufacturerIds";
		private ObservableCollection<AutoCompleteDisplaySummary> manufacturerIds;

		/// <summary>
		/// Marks this collection for a checkbox selector filter control placed first; the resource
		/// key and search column strings are used as written.
		/// </summary>
		[SelectorCheckBoxFilterControl(false, Order = 1, ResourceKey = "ManufactuerIds", SearchColumn = "ManufactuterIds")]
		public ObservableCollection<AutoCompleteDisplaySummary> ManufacturerIds
		{
			get
			{
				return manufacturerIds;
			}
			set
			{
				// Reference comparison: assigning the same instance raises nothing, and adding or
				// removing items only fires the collection's own CollectionChanged event.
				if (manufacturerIds == value)
				{
					return;
				}

				manufacturerIds = value;
				RaisePropertyChanged(ManufacturerIdsPropertyName);
			}
		}

		public const string ManufacturerNamesPropertyName = "ManufacturerNames";
		private ObservableCollection<String> manufacturerNames;

		public ObservableCollection<String> ManufacturerNames
		{
			get
			{
				return manufacturerNames;
			}
			set
			{
				// Same rule as ManufacturerIds: only a new collection reference raises the
				// notification.
				if(manufacturerNames == value)
				{
					return;
				}

				manufacturerNames = value;
				RaisePropertyChanged(ManufacturerNamesPropertyName);
			}
		}
	}
}
