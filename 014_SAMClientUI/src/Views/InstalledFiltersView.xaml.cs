/*
 * Builds a side panel of filter groups for an installed-items view and lets that panel collapse to
 * a 30-wide strip or expand back. Outside design mode, the constructor asks a control factory from
 * the shared container for the filter controls of the manufacturer, product and computer-group
 * view models. Each group goes into an expander that is added both to the panel and to the model's
 * FilterContainerControls list. Any filter control's SearchRequested event runs a search, except
 * while Clear is resetting the controls. Collapse state lives on installedModel: OnWidthChanged
 * flips IsProductFiltersPanelCollapsed, and the property-changed handler then applies the
 * visibility and width.
 */
namespace SAM.Client.UI.Views
{
    using System.Windows.Controls;
    using System.Windows;
    using ViewModel;
    using Microsoft.Practices.Unity;
    using CyviVia.ManagementSuite.Controls;
    using SAM.Client.UI.Controls;
    using SAM.Client.UI.Resources;
    using System;
    using System.ComponentModel;
    using CyviVia.ManagementSuite.Controls.Resources;

    /// <summary>
    /// Interaction logic for InstalledFiltersView.xaml
    /// </summary>
    public partial class InstalledFiltersView : LDUserControl
    {
        private const int HeaderTextSize = 12;
        private readonly IInstalledFiltersViewModel model;
        private readonly IInstalledViewModel installedModel;
        private readonly IUnityContainer container;
        /// <summary>
        /// True only while ResetFilterControls runs, so that SearchRequested events raised by the
        /// reset are ignored and a single search follows afterwards.
        /// </summary>
        private bool inClearFilters;
        /// <summary>
        /// Width to restore on expand. It starts at 0, and ManageCollapsedStateChange treats any
        /// value of 30 or less as 250.
        /// </summary>
        private double expandedWidth;

        public InstalledFiltersView(IInstalledViewModel installedViewModel, IInstalledFiltersViewModel installedFiltersViewModel)
        {
            this.InitializeComponent();

            this.installedModel = installedViewModel;
            this.model = installedFiltersViewModel;
            this.DataContext = this.model;

            // The show/hide buttons bind to installedModel rather than the filters model, because
            // the collapse flag lives there.
            this.btnHideFilters.DataContext = this.installedModel;
            this.btnShowFilters.DataContext = this.installedModel;
            this.Width = 250;

            if (this.model.IsInDesignMode)
            {
                this.CreateTestFilter();
            }
            else
            {
                // The container is assigned only on this branch, and AddFilters and
                // AddCheckBoxGroupFilters resolve the factory from it.
                this.installedModel.PropertyChanged += this.InstalledViewModelPropertyChanged;
                
                this.container = ViewModelLocator.Container;
                // Cleared first so the model's list holds only the expanders built below.
                this.model.FilterContainerControls.Clear();

                this.AddFilters(StringResources.ManufacturerFilterGroupTitle, true, this.model.TheManufacturerFilterViewModel);
                this.AddFilters(StringResources.ProductFilterGroupTitle, true, this.model.TheProductFilterViewModel);
                this.AddFilters(StringResources.ComputerGroupsFilterTitle, true, this.model.TheComputerGroupFilterViewModel);
            }
        }

        private void InstalledViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The string must match the view model's property name exactly, or collapse changes
            // are never applied.
            if (e.PropertyName == "IsProductFiltersPanelCollapsed")
            {
                ManageCollapsedStateChange();
            }
        }

        private void ManageCollapsedStateChange()
        {
            if (installedModel.IsProductFiltersPanelCollapsed)
            {
                spFilters.Visibility = Visibility.Collapsed;
                this.Width = 30.0;
            }
            else
            {
                // For example, on the first expand expandedWidth is still 0, so the panel opens at
                // 250.
                if (expandedWidth <= 30.0)
                {
                    expandedWidth = 250.0;
                }

                spFilters.Visibility = System.Windows.Visibility.Visible;
                this.Width = expandedWidth;
            }
        }

        private void AddFilters(string expanderTitle, bool isExpanded, object target)
        {
            FilterExpander filterExpander = this.CreateFilterExpanderAndAddToListOfFilters(expanderTitle, isExpanded);

            var controlFactory = this.container.Resolve<IControlFactory>();
            // Each control is built for the given target and also receives the product status
            // filter view model.
            foreach (var filterControl in controlFactory.GetFilters(target, this.model.TheProductStatusFilterViewModel))
            {
                filterExpander.AddChildFilter(filterControl);
                filterControl.SearchRequested += this.ControlSearchRequested;
            }
        }

        private void ControlSearchRequested(object sender, EventArgs e)
        {
            if (!inClearFilters)
            {
                this.SearchButtonClick(null, null);
            }
        }

        /// <summary>
        /// Places every control for the target under one CheckBoxGroupFilter. The foreach casts
        /// each item to CheckBoxFilter, so the factory must return only that type here.
        /// </summary>
        private void AddCheckBoxGroupFilters(string expanderTitle, bool isExpanded, object target)
        {
            FilterExpander filterExpander = this.CreateFilterExpanderAndAddToListOfFilters(expanderTitle, isExpanded);
            var checkBooxGroupFilter = new CheckBoxGroupFilter();
            filterExpander.AddChildFilter(checkBooxGroupFilter);

            var controlFactory = this.container.Resolve<IControlFactory>();
            foreach (CheckBoxFilter filterControl in controlFactory.GetFilters(target, null))
            {
                checkBooxGroupFilter.AddChildCheckBoxFilter(filterControl);
            }
        }

        private FilterExpander CreateFilterExpanderAndAddToListOfFilters(string expanderTitle, bool isExpanded)
        {
            var headerTextBlock = new TextBlock { Text = expanderTitle, FontSize = HeaderTextSize };
            var filterExpander = new FilterExpander { Header = headerTextBlock, IsExpanded = isExpanded };
            // The expander is registered in two places: the panel shows it and the model's list
            // lets the model reset it.
            this.spFilters.Children.Add(filterExpander);
            this.model.FilterContainerControls.Add(filterExpander);

            return filterExpander;
        }

        private void CreateTestFilter()
        {
            var filterExpander = this.CreateFilterExpanderAndAddToListOfFilters(StringResources.SearchFilterGroupTitle, true);

            var checkBoxGroupFilter = new CheckBoxGroupFilter();
            filterExpander.AddChildFilter(checkBoxGroupFilter);

            var checkBoxMontiored = new CheckBoxFilter(StringResources.Monitored);
            var checkBoxDiscovered = new CheckBoxFilter(StringResources.Discovered);
            var checkBoxIgnored = new CheckBoxFilter(StringResources.Ignored);

            checkBoxGroupFilter.AddChildCheckBoxFilter(checkBoxMontiored);
            checkBoxGroupFilter.AddChildCheckBoxFilter(checkBoxDiscovered);
            checkBoxGroupFilter.AddChildCheckBoxFilter(checkBoxIgnored);
        }

        private void BtnClearFiltersClick(object sender, RoutedEventArgs e)
        {
            inClearFilters = true;
            // The flag stays set across the whole reset, and one search then runs with the cleared
            // filters.
            this.model.ResetFilterControls();
            inClearFilters = false;
            this.SearchButtonClick(null, null);
        }

        private void SearchButtonClick(object sender, RoutedEventArgs e)
        {
            this.model.Search();
        }

        private void HideFiltersClick(object sender, RoutedEventArgs e)
        {
            this.OnWidthChanged(30.0);
        }

        private void ShowFiltersClick(object sender, RoutedEventArgs e)
        {
            // If the stored width is 30 or less while collapsed, OnWidthChanged matches no branch
            // and the panel stays collapsed.
            this.OnWidthChanged(this.expandedWidth);
        }

        /// <summary>
        /// Width updates go through the collapse flag. For example, when collapsed with newWidth
        /// 250, the width is stored and the flag is cleared, and the property-changed handler then
        /// sets Width to 250. When expanded with newWidth 20, the current Width is saved and the
        /// flag is set. When collapsed with newWidth 20, nothing happens.
        /// </summary>
        public void OnWidthChanged(double newWidth)
        {
            if (installedModel.IsProductFiltersPanelCollapsed && newWidth > 30)
            {
                this.expandedWidth = newWidth;
                installedModel.IsProductFiltersPanelCollapsed = false;
            }
            else if (!installedModel.IsProductFiltersPanelCollapsed && newWidth <= 30)
            {
                // The current width is saved before collapsing so ShowFiltersClick can restore it.
                this.expandedWidth = this.Width;
                installedModel.IsProductFiltersPanelCollapsed = true;
            }
            else if (!installedModel.IsProductFiltersPanelCollapsed && newWidth > 30)
            {
                // This is a plain resize while expanded, so Width is set directly without changing
                // the flag.
                this.expandedWidth = newWidth;
                this.Width = newWidth;
            }
        }
    }
}
