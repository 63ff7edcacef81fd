/*
 * Owns one sub-view-model per filter kind (manufacturer, product, product group, computer group,
 * free text, license group, vendor), plus the filter container controls the view supplies.
 * LicenseFilters reads the sub-models at the moment it is called and builds a new LicenseFilter
 * from them. Search sends that filter on the LicenseFiltersChanged token. Search returns without
 * sending while the inClearFilters flag is set, and ClearFilters and ResetFilterControls set that
 * flag around their work. LicenseGroupFilterViewModel holds a single license group id that is tied
 * to a combo-box filter control through an attribute.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

using SAM.Client.UI.Attributes;
using SAM.Client.UI.Controls;
using SAM.Client.UI.Logging;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Resources;
using SAM.Client.UI.LicensingService;

namespace SAM.Client.UI.ViewModel
{
    /// <summary>
    /// License Filters ViewModel
    /// </summary>
    public class LicenseFiltersViewModel : ViewModelBase, ILicenseFiltersViewModel
    {
        public LicenseFiltersViewModel()
        {
            this.InitInventoryFilters();
        }

        /// <summary>
        /// Replaces every sub-model with a new instance. The id collections start empty rather than
        /// null, so LicenseFilters can select over them directly.
        /// </summary>
        public void InitInventoryFilters()
        {
            this.TheManufacturerFilterViewModel = new ManufacturerFilterViewModel
            {
                ManufacturerIds = new ObservableCollection<AutoCompleteDisplaySummary>()
            };
            this.TheProductFilterViewModel = new ProductFilterViewModel
            {
                ProductIds = new ObservableCollection<AutoCompleteDisplaySummary>()
            };
            this.TheProductGroupFilterViewModel = new ProductGroupFilterViewModel();
            this.TheComputerGroupFilterViewModel = new ComputerGroupFilterViewModel() { ComputerGroupIds = new ObservableCollection<AutoCompleteDisplaySummary>() };
            this.TheProductSearchFilterViewModel = new ProductSearchFilterViewModel
            {
                TextFilter = string.Empty
            };
            
            this.TheLicenseGroupFilterViewModel = new LicenseGroupFilterViewModel();
            
            TheVendorFilterViewModel = new VendorFilterViewModel();
        }

        /// <summary>
        /// Resets the filter controls first, then clears every list and single selection on the
        /// sub-models. The license group becomes 0 and the free-text filter is left untouched.
        /// </summary>
        public void ClearAllButSearchInventoryFilters()
        {
            this.ResetFilterControls();
            if (this.TheManufacturerFilterViewModel != null &&
                this.TheManufacturerFilterViewModel.ManufacturerIds != null)
            {
                this.TheManufacturerFilterViewModel.ManufacturerIds.Clear();
            }
            if (this.TheProductFilterViewModel != null &&
                this.TheProductFilterViewModel.ProductIds != null)
            {
                this.TheProductFilterViewModel.ProductIds.Clear();
            }
            if (this.TheProductGroupFilterViewModel != null)
            {
                this.TheProductGroupFilterViewModel.ProductGroupId = null;
            }
            if (this.TheComputerGroupFilterViewModel != null)
            {
                this.TheComputerGroupFilterViewModel.ComputerGroupId = null;
                if (this.TheComputerGroupFilterViewModel.ComputerGroupIds != null)
                {
                    this.TheComputerGroupFilterViewModel.ComputerGroupIds.Clear();
                }
            }
            if (this.TheLicenseGroupFilterViewModel != null)
            {
                this.TheLicenseGroupFilterViewModel.LicenseGroupId = 0;
            }
            if (TheVendorFilterViewModel != null)
            {
                TheVendorFilterViewModel.VendorName = null;
            }
        }

        private bool inClearFilters = false;
        /// <summary>
        /// Does the same as ClearAllButSearchInventoryFilters and then also empties the text
        /// filter.
        /// </summary>
        public void ClearFilters()
        {
            inClearFilters = true;
            this.ClearAllButSearchInventoryFilters();
            if (this.TheProductSearchFilterViewModel != null)
                this.TheProductSearchFilterViewModel.TextFilter = string.Empty;
            inClearFilters = false;
        }

        public ProductFilterViewModel TheProductFilterViewModel { get; set; }
        public ManufacturerFilterViewModel TheManufacturerFilterViewModel { get; set; }
        public ProductGroupFilterViewModel TheProductGroupFilterViewModel { get; set; }
        public ComputerGroupFilterViewModel TheComputerGroupFilterViewModel { get; set; }
        public ProductSearchFilterViewModel TheProductSearchFilterViewModel { get; set; }
        public LicenseGroupFilterViewModel TheLicenseGroupFilterViewModel { get; set; }
        public VendorFilterViewModel TheVendorFilterViewModel { get; set; }

        public LicenseFilter LicenseFilters
        {
            get
            {
                // Each selected auto-complete item contributes its Idn. These reads assume the
                // sub-models and their collections are not null, as InitInventoryFilters leaves
                // them.
                ObservableCollection<int> ModelsManufacturerIDList = new ObservableCollection<int>(
                    TheManufacturerFilterViewModel.ManufacturerIds.Select(mi => mi.Idn));

                ObservableCollection<int> ModelsProductIDList = new ObservableCollection<int>
                    (TheProductFilterViewModel.ProductIds.Select(pi => pi.Idn));

                ObservableCollection<int> productGroupIDList = TheProductGroupFilterViewModel.ProductGroupId == null ?
                    new ObservableCollection<int>() :
                    new ObservableCollection<int>(new[] { TheProductGroupFilterViewModel.ProductGroupId.Idn });

                ObservableCollection<int> computerGroupIDList = new ObservableCollection<int>();

                // A single selected computer group is added only when its Idn is above 0. Every id
                // from the multi-select list is appended after it, with no de-duplication: a
                // single selection of 5 plus a list item of 5 gives [5, 5].
                if (TheComputerGroupFilterViewModel.ComputerGroupId != null && TheComputerGroupFilterViewModel.ComputerGroupId.Idn > 0)
                {
                    computerGroupIDList.Add(TheComputerGroupFilterViewModel.ComputerGroupId.Idn);
                }

                if (TheComputerGroupFilterViewModel != null)
                {
                    foreach (var item in TheComputerGroupFilterViewModel.ComputerGroupIds)
                    {
                        computerGroupIDList.Add(item.Idn);
                    }
                }

                // A vendor name that is null, empty or only whitespace yields an empty list.
                // Otherwise the list holds exactly that one name.
                ObservableCollection<string> vendorsList = string.IsNullOrWhiteSpace(TheVendorFilterViewModel.VendorName) ? new ObservableCollection<string>() :
                    new ObservableCollection<string>(new[] { TheVendorFilterViewModel.VendorName });

                // Every read builds a new filter object, so changing the returned object does not
                // affect the sub-models.
                LicenseFilter filter =
                new LicenseFilter
                {
                    TextFilter = this.TheProductSearchFilterViewModel.TextFilter,
                    ManufacturerFilter = new ManufacturerFilter
                    {
                        ManufacturerIds = ModelsManufacturerIDList
                    },
                    ProductFilter = new ProductFilter
                    {
                        ProductIds = ModelsProductIDList
                    },
                    ComputerGroupFilter = new ComputerGroupFilter
                    {
                        ComputerGroupIds = computerGroupIDList
                    },
                    VendorFilter = new VendorFilter
                    {
                        Vendors = vendorsList
                    }
                };

                return filter;
            }
        }

        /// <summary>
        /// FilterContainerControls Property
        /// </summary>
        public const string FilterContainerControlsPropertyName = "FilterContainerControls";
        /// <summary>
        /// Starts empty. ResetFilterControls works only on the containers that have been added to
        /// this collection.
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
                if (this.filterContainerControls == value)
                {
                    return;
                }

                this.filterContainerControls = value;
                RaisePropertyChanged(FilterContainerControlsPropertyName);
            }
        }

        /// <summary>
        /// Asks each container to clear its child filters. The flag is set meanwhile, so any Search
        /// calls those clears cause are ignored.
        /// </summary>
        public void ResetFilterControls()
        {
            this.inClearFilters = true;
            foreach (IFilterContainer filterControl in this.FilterContainerControls)
            {
                filterControl.ClearChildFilters();
            }
            this.inClearFilters = false;
        }

        /// <summary>
        /// Builds the filter at the time of sending, so recipients get the state of the sub-models
        /// at that moment.
        /// </summary>
        public void Search()
        {
            if (inClearFilters)
                return;
            Messenger.Default.Send(LicenseFilters, "LicenseFiltersChanged");
        }

    }

    public class LicenseGroupFilterViewModel : ViewModelBase
    {
        #region Properties

        private int licenseGroupId;

        /// <summary>
        /// Sets and gets the LicenseGroupId property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        [ComboBoxFilterControl("GetLicenseGroups", Order = 1, SearchColumn = "")]
        public int LicenseGroupId
        {
            get
            {
                return this.licenseGroupId;
            }

            set
            {
                // A value equal to the current one raises no notification.
                if (this.licenseGroupId.Equals(value))
                {
                    return;
                }

                this.licenseGroupId = value;
                this.RaisePropertyChanged(PropertyNames.LicenseGroupId);
            }
        }

        #endregion

        /// <summary>
        /// Holds property name constants for change notifications.
        /// </summary>
        public class PropertyNames
        {
            public const string LicenseGroupIds = "LicenseGroupIds";
            public const string LicenseGroupId = "LicenseGroupId";
        }
    }
}
