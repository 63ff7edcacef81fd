/*
 * Holds the filter state for installed inventory: one child view model per filter kind (search
 * text, product status, product, manufacturer, product group, computer group) plus the
 * service-side InventoryFilter contract object. InitInventoryFilters builds that contract object
 * and seeds the child view models, taking the product status flags from it. Search copies the
 * child view-model values back into the same InventoryFilter and raises SearchRequested with it.
 * The clear methods empty the child selections and the filter controls, and the inClearFilters
 * flag makes a Search call that arrives while it is set do nothing.
 */
namespace SAM.Client.UI.ViewModel
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using System.Collections.ObjectModel;
    using SAM.Client.UI.InventoryService;
    using SAM.Client.UI.Controls;
    using SAM.Client.UI.Utility;

    public class InstalledFiltersViewModel : ViewModelBase, IInstalledFiltersViewModel
    {
        /// <summary>
        /// Set to true by ResetFilterControls and ClearFilters while they run; Search returns at
        /// once while it is true.
        /// </summary>
        private bool inClearFilters;

        public InstalledFiltersViewModel()
        {
            // Runs first so that every child view model exists; SetServiceFilterDataFromViewModels
            // reads the search and status view models without checking them for null.
            InitInventoryFilters();
        }

        /// <summary>
        /// Replaces InventoryFilters and every child view model with new instances, so anything
        /// still holding the old instances no longer sees their changes.
        /// </summary>
        public void InitInventoryFilters()
        {
            // The status flags below are read from this object, so its ProductStatusFilter must be
            // non-null.
            InventoryFilters = Utils.InitInventoryFilter();

            TheProductStatusFilterViewModel = new ProductStatusFilterViewModel
            {
                ShowDiscovered = InventoryFilters.ProductStatusFilter.ShowDiscovered,
                ShowIgnored = InventoryFilters.ProductStatusFilter.ShowIgnored,
                ShowMonitored = InventoryFilters.ProductStatusFilter.ShowMonitored
            };

            TheManufacturerFilterViewModel = new ManufacturerFilterViewModel
            {
                ManufacturerIds = new ObservableCollection<AutoCompleteDisplaySummary>(),
                ManufacturerNames = new ObservableCollection<string>()
            };

            TheProductFilterViewModel = new ProductFilterViewModel
            {
                ProductIds = new ObservableCollection<AutoCompleteDisplaySummary>(),
                ProductNames = new ObservableCollection<string>()
            };

            TheProductGroupFilterViewModel = new ProductGroupFilterViewModel();

            // Only the list is created; the single ComputerGroupId keeps its default value.
            TheComputerGroupFilterViewModel = new ComputerGroupFilterViewModel
            {
                ComputerGroupIds = new ObservableCollection<AutoCompleteDisplaySummary>()
            };

            TheProductSearchFilterViewModel = new ProductSearchFilterViewModel
            {
                TextFilter = string.Empty
            };
        }

        /// <summary>
        /// Leaves the search text and the product status flags untouched. The selection collections
        /// are emptied in place rather than replaced, so anything bound to these same collection
        /// instances sees them empty.
        /// </summary>
        public void ClearAllButSearchInventoryFilters()
        {
            ResetFilterControls();

            // Clear the local models
            if (TheManufacturerFilterViewModel != null)
            {
                if (TheManufacturerFilterViewModel.ManufacturerIds != null)
                    TheManufacturerFilterViewModel.ManufacturerIds.Clear();
                if (TheManufacturerFilterViewModel.ManufacturerNames != null)
                    TheManufacturerFilterViewModel.ManufacturerNames.Clear();
            }

            if (TheProductFilterViewModel != null)
            {
                if (TheProductFilterViewModel.ProductIds != null)
                    TheProductFilterViewModel.ProductIds.Clear();
                if (TheProductFilterViewModel.ProductNames != null)
                    TheProductFilterViewModel.ProductNames.Clear();
            }

            if (TheProductGroupFilterViewModel != null)
            {
                // The product group filter holds a single selection, so clearing it means setting
                // it to null.
                TheProductGroupFilterViewModel.ProductGroupId = null;
            }

            if (TheComputerGroupFilterViewModel != null)
            {
                TheComputerGroupFilterViewModel.ComputerGroupId = null;

                if (TheComputerGroupFilterViewModel.ComputerGroupIds != null)
                    TheComputerGroupFilterViewModel.ComputerGroupIds.Clear();
            }
        }

        #region Data members

        public ProductSearchFilterViewModel TheProductSearchFilterViewModel { get; set; }

        public ProductStatusFilterViewModel TheProductStatusFilterViewModel { get; set; }

        public ProductFilterViewModel TheProductFilterViewModel { get; set; }

        public ManufacturerFilterViewModel TheManufacturerFilterViewModel { get; set; }

        public ProductGroupFilterViewModel TheProductGroupFilterViewModel { get; set; }

        public ComputerGroupFilterViewModel TheComputerGroupFilterViewModel { get; set; }
        
        public InventoryFilter InventoryFilters { get; set; }

        public const string FilterContainerControlsPropertyName = "FilterContainerControls";

        /// <summary>
        /// Starts as an empty collection so ResetFilterControls can iterate it, but the setter
        /// accepts null, which is why that method checks for it.
        /// </summary>
        private ObservableCollection<IFilterContainer> filterContainerControls = new ObservableCollection<IFilterContainer>();

        public ObservableCollection<IFilterContainer> FilterContainerControls
        {
            get
            {
                return filterContainerControls;
            }

            set
            {
                if (filterContainerControls == value)
                {
                    return;
                }

                filterContainerControls = value;
                RaisePropertyChanged(FilterContainerControlsPropertyName);
            }
        }

        public const string SearchTextPropertyName = "SearchText";

        /// <summary>
        /// Search does not read this property; the text sent to the service comes from
        /// TheProductSearchFilterViewModel.TextFilter.
        /// </summary>
        private string searchText = "test";

        public string SearchText
        {
            get
            {
                return searchText;
            }

            set
            {
                if (searchText == value)
                {
                    return;
                }

                searchText = value;
                RaisePropertyChanged(SearchTextPropertyName);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event that fires when a search is requested. Initially used in the establishment of the filters
        /// on the main page.  Listeners would include the main page view model and the search area view model.
        /// </summary>
        public event InstalledFiltersEventHandler SearchRequested;

        /// <summary>
        /// The sender is this view model, and the arguments wrap its InventoryFilters.
        /// </summary>
        public delegate void InstalledFiltersEventHandler(object sender, InstalledFiltersEventArgs e);

        #endregion

        #region ViewModel interface methods

        /// <summary>
        /// Asks each filter container to clear its child filters while the flag suppresses Search.
        /// If a ClearChildFilters call throws, the flag stays true, and later Search calls return
        /// early until another clear completes.
        /// </summary>
        public void ResetFilterControls()
        {
            inClearFilters = true;

            if (FilterContainerControls != null)
            {
                foreach (IFilterContainer filterContainerControl in FilterContainerControls)
                    filterContainerControl.ClearChildFilters();
            }

            inClearFilters = false;
        }

        /// <summary>
        /// Does everything ClearAllButSearchInventoryFilters does and also empties the free-text
        /// search filter.
        /// </summary>
        public void ClearFilters()
        {
            inClearFilters = true;

            ClearAllButSearchInventoryFilters();

            if (TheProductSearchFilterViewModel != null)
            {
                TheProductSearchFilterViewModel.TextFilter = string.Empty;
            }

            inClearFilters = false;
        }

        /// <summary>
        /// Contract data is refreshed before the event is raised. With no subscribers, the copy
        /// still happens but nothing else follows.
        /// </summary>
        public void Search()
        {
            if (inClearFilters)
                return;

            // Set the InventoryFilter from the view model data.
            SetServiceFilterDataFromViewModels();

            if (SearchRequested != null)
            {
                // The same InventoryFilters instance is passed on every search, so a listener that
                // keeps it sees the values written by later searches.
                SearchRequested.Invoke(this, new InstalledFiltersEventArgs(InventoryFilters));
            }
        }

        /// <summary>
        /// The view models and the service contract classes store the same values indifferent ways
        /// and are completely decoupled from each other. This method moves all the data from the 
        /// view models to the service contract classes
        /// </summary>
        public void SetServiceFilterDataFromViewModels()
        {
            // Move the text filter, if any, to the contract
            InventoryFilters.TextFilter = TheProductSearchFilterViewModel.TextFilter;

            // Move the product status filters to the contract data
            InventoryFilters.ProductStatusFilter.ShowDiscovered = TheProductStatusFilterViewModel.ShowDiscovered;
            InventoryFilters.ProductStatusFilter.ShowIgnored = TheProductStatusFilterViewModel.ShowIgnored;
            InventoryFilters.ProductStatusFilter.ShowMonitored = TheProductStatusFilterViewModel.ShowMonitored;


            // Id lists are rebuilt as new collections from the Idn of each selected
            // AutoCompleteDisplaySummary, so the contract does not share them with the view
            // models. A null child view model gives an empty list.
            ObservableCollection<int> manufacturerIds = new ObservableCollection<int>();
            if (TheManufacturerFilterViewModel != null)
            {
                foreach (var ias in TheManufacturerFilterViewModel.ManufacturerIds)
                {
                    manufacturerIds.Add(ias.Idn);
                }
            }
            InventoryFilters.ManufacturerFilter.ManufacturerIds = manufacturerIds;

            ObservableCollection<string> manufacturerNames = new ObservableCollection<string>();
            // Unlike the id lists, the name collection is assigned by reference, so the contract
            // and the view model share one collection. A null collection is replaced by a new
            // empty one.
            if (TheManufacturerFilterViewModel != null && TheManufacturerFilterViewModel.ManufacturerNames != null)
                manufacturerNames = TheManufacturerFilterViewModel.ManufacturerNames;
            InventoryFilters.ManufacturerFilter.ManufacturerNames = manufacturerNames;

            ObservableCollection<int> productIds = new ObservableCollection<int>();
            if (TheProductFilterViewModel != null)
            {
                foreach (var ias in TheProductFilterViewModel.ProductIds)
                {
                    productIds.Add(ias.Idn);
                }
            }
            InventoryFilters.ProductFilter.ProductIds = productIds;

            ObservableCollection<string> productNames = new ObservableCollection<string>();
            if (TheProductFilterViewModel != null && TheProductFilterViewModel.ProductNames != null)
                productNames = TheProductFilterViewModel.ProductNames;
            InventoryFilters.ProductFilter.ProductNames = productNames;

            ObservableCollection<int> computerGroupIds = new ObservableCollection<int>();

            // The single selected group is added first, and only when its Idn is above zero; an
            // Idn of 0 is skipped.
            if ((TheComputerGroupFilterViewModel != null) && (TheComputerGroupFilterViewModel.ComputerGroupId != null) && (TheComputerGroupFilterViewModel.ComputerGroupId.Idn > 0)) 
            {
                computerGroupIds.Add(TheComputerGroupFilterViewModel.ComputerGroupId.Idn);
            }
              
            // Entries from the multi-select list are appended with no duplicate check. For
            // example, a ComputerGroupId with Idn 7 and ComputerGroupIds holding 7 and 9 produce
            // {7, 7, 9}.
            if (TheComputerGroupFilterViewModel != null)
            { 
                foreach (var ias in TheComputerGroupFilterViewModel.ComputerGroupIds)
                {
                    computerGroupIds.Add(ias.Idn);
                }
            }
            InventoryFilters.ComputerGroupFilter.ComputerGroupIds = computerGroupIds;

        }

  
        // Add a property to represent the in design mode state.
        bool IInstalledFiltersViewModel.IsInDesignMode
        {
            // An explicit interface implementation that exposes ViewModelBase.IsInDesignMode to
            // callers holding an IInstalledFiltersViewModel.
            get { return base.IsInDesignMode; }
        }

        #endregion       
    }


}
