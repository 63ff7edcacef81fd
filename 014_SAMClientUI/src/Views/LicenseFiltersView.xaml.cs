/*
 * Builds the license search filter column and manages its collapse to a 30-pixel strip. The
 * constructor adds three expander groups (product, computer group, vendor), each filled with
 * filter controls that the Unity container's IControlFactory creates for a filter view model. Any
 * filter's SearchRequested event starts a search unless the filters are being cleared. Width
 * changes go through OnWidthChanged, which sets IsLicenseFiltersPanelCollapsed on the licenses
 * view model. The view model's change notification then drives ManageCollapsedStateChange, which
 * applies the visibility and width, with expandedWidth remembering the last open width.
 */
namespace SAM.Client.UI.Views
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CyviVia.ManagementSuite.Controls;
    using Microsoft.Practices.Unity;
    using SAM.Client.UI.Controls;
    using SAM.Client.UI.Resources;
    using SAM.Client.UI.ViewModel;
    using System.ComponentModel;

    /// <summary>
    /// An ObdeNor panel object that provides a form for filling parameters used to find software licenses.
    /// </summary>
    public partial class LicenseFiltersView : LDUserControl
    {
        private const int HeaderTextSize = 12;

        private readonly LicenseFiltersViewModel model;
        private readonly LicensesViewModel licensesViewModel;
        private readonly IUnityContainer container;

        /// <summary>
        /// Set only while ClearFilters runs, so the SearchRequested events it causes do not each
        /// start a search.
        /// </summary>
        private bool inClearFilters;
        /// <summary>
        /// Last width used while expanded; it starts at 0, which ManageCollapsedStateChange
        /// replaces with 250.
        /// </summary>
        private double expandedWidth;

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseFiltersView"/> class.
        /// </summary>
        public LicenseFiltersView()
        {
            this.InitializeComponent();

            this.model = ViewModelLocator.LicenseFiltersViewModelStatic;
            this.licensesViewModel = ViewModelLocator.LicensesViewModelStatic;
            this.DataContext = this.model;
            // The hide and show buttons bind to the licenses view model, which owns the collapsed
            // flag.
            this.btnHideFilters.DataContext = this.licensesViewModel;
            this.btnShowFilters.DataContext = this.licensesViewModel;

            this.Width = 250;

            // Design mode gets a sample filter and returns before any subscription, so container
            // stays null.
            if (this.model.IsInDesignMode)
            {
                this.CreateTestFilter();
                return;
            }

            this.licensesViewModel.PropertyChanged += this.LicensesViewModelPropertyChanged;

            this.container = ViewModelLocator.Container;

            // The list is cleared first because the model is shared through the locator, so it
            // holds only this view's expanders.
            this.model.FilterContainerControls.Clear();

            this.AddFilters(StringResources.ProductFilterGroupTitle, true, this.model.TheProductFilterViewModel);
            this.AddFilters(StringResources.ComputerGroupsFilterTitle, true, this.model.TheComputerGroupFilterViewModel);
            this.AddFilters(StringResources.VendorFilterTitle, true, this.model.TheVendorFilterViewModel);
        }

        private void LicensesViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsLicenseFiltersPanelCollapsed")
            {
                this.ManageCollapsedStateChange();
            }
        }

        private void ManageCollapsedStateChange()
        {
            if (!this.licensesViewModel.IsLicenseFiltersPanelCollapsed)
            {
                // A width of 30 or less would reopen as a strip, so 250 is used; for example, the
                // initial 0 becomes 250.
                if (this.expandedWidth <= 30)
                {
                    this.expandedWidth = 250;
                }

                this.spFilters.Visibility = Visibility.Visible;
                this.Width = this.expandedWidth;
            }
            else
            {
                this.spFilters.Visibility = Visibility.Collapsed;
                this.Width = 30;
            }
        }

        private void AddFilters(string expanderTitle, bool isExpanded, object target)
        {
            var filterExpander = this.CreateFilterExpanderAndAddToListOfFilters(expanderTitle, isExpanded);

            // Every filter from the factory is subscribed, so a change in any of them can start a
            // search.
            foreach (var filter in this.container.Resolve<IControlFactory>().GetFilters(target, null))
            {
                filterExpander.AddChildFilter(filter);
                filter.SearchRequested += this.ControlSearchRequested;
            }
        }

        private void ControlSearchRequested(object sender, System.EventArgs e)
        {
            if (!this.inClearFilters)
            {
                this.SearchButtonClick(null, null);
            }
        }

        /// <summary>
        /// Every filter the factory returns must be a CheckBoxFilter; any other type throws an
        /// InvalidCastException in this loop.
        /// </summary>
        private void AddCheckBoxGroupFilters(string expanderTitle, bool isExpanded, object target)
        {
            var filterExpanderAndAddToListOfFilters = this.CreateFilterExpanderAndAddToListOfFilters(expanderTitle, isExpanded);

            var checkBoxGroupFilter = new CheckBoxGroupFilter();
            filterExpanderAndAddToListOfFilters.AddChildFilter(checkBoxGroupFilter);

            foreach (CheckBoxFilter filter in this.container.Resolve<IControlFactory>().GetFilters(target, null))
            {
                checkBoxGroupFilter.AddChildCheckBoxFilter(filter);
            }
        }

        private FilterExpander CreateFilterExpanderAndAddToListOfFilters(string expanderTitle, bool isExpanded)
        {
            var filterHeader = new TextBlock { Text = expanderTitle, FontSize = HeaderTextSize };

            var filterExpander = new FilterExpander
            {
                Header = filterHeader,
                IsExpanded = isExpanded,
                FilterGroup = "LicenseFilterContainer"
            };

            // Each expander is added both to the visible panel and to the model's
            // FilterContainerControls list.
            this.spFilters.Children.Add(filterExpander);
            this.model.FilterContainerControls.Add(filterExpander);

            return filterExpander;
        }

        private void CreateTestFilter()
        {
            var filterExpanderAndAddToListOfFilters = this.CreateFilterExpanderAndAddToListOfFilters(StringResources.SearchFilterGroupTitle, true);

            var groupFilter = new CheckBoxGroupFilter();
            filterExpanderAndAddToListOfFilters.AddChildFilter(groupFilter);

            var monitoredCheckBoxFilter = new CheckBoxFilter(StringResources.Monitored);
            var discoveredCheckBoxFilter = new CheckBoxFilter(StringResources.Discovered);
            var ignoredCheckBoxFilter = new CheckBoxFilter(StringResources.Ignored);

            groupFilter.AddChildCheckBoxFilter(monitoredCheckBoxFilter);
            groupFilter.AddChildCheckBoxFilter(discoveredCheckBoxFilter);
            groupFilter.AddChildCheckBoxFilter(ignoredCheckBoxFilter);
        }

        private void BtnClearFiltersClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The guard turns off per-filter searches during the reset, so exactly one search runs
            // afterwards.
            this.inClearFilters = true;
            this.model.ClearFilters();
            this.inClearFilters = false;

            this.SearchButtonClick(null, null);
        }

        private void SearchButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.model.Search();
        }

        private void HideFiltersClick(object sender, RoutedEventArgs e)
        {
            // Asking for width 30 goes down the collapse path of OnWidthChanged.
            this.OnWidthChanged(30);
        }

        private void ShowFiltersClick(object sender, RoutedEventArgs e)
        {
            // Reopens at the remembered width, which the collapse step in OnWidthChanged saved
            // beforehand.
            this.OnWidthChanged(this.expandedWidth);
        }

        /// <summary>
        /// Event handler for when the panel width changes. 
        /// Decides if this change should be handled as a collapse or expand of the panel.
        /// </summary>
        /// <param name="newWidth">The new width value of the panel.</param>
        public void OnWidthChanged(double newWidth)
        {
            // Panel is currently collapsed and we need to expand it
            if (this.licensesViewModel.IsLicenseFiltersPanelCollapsed && newWidth > 30)
            {
                // Save the old width in case another split bar change occurs.
                this.expandedWidth = newWidth;
                // The width and visibility are applied by ManageCollapsedStateChange, which runs
                // on this property's change notification.
                this.licensesViewModel.IsLicenseFiltersPanelCollapsed = false;
            }
                    // Panel is currently un-collapsed and we need to hide it
            else if (!this.licensesViewModel.IsLicenseFiltersPanelCollapsed && newWidth <= 30)
            {
                // Save the old width in case another split bar change occurs.
                this.expandedWidth = this.Width;
                // For example, a panel 260 wide saves 260 here and reopens at 260 later; a request
                // at or below 30 while already collapsed matches no branch and changes nothing.
                this.licensesViewModel.IsLicenseFiltersPanelCollapsed = true;
            }
                    // This is just a split bar change in expanded mode
            else if (!this.licensesViewModel.IsLicenseFiltersPanelCollapsed && newWidth > 30)
            {
                // Keep the new size
                this.expandedWidth = newWidth;
                // An expanded resize updates the width directly without touching the collapsed
                // flag.
                this.Width = newWidth;
            }
        }
    }
}
