using SAM.Client.UI.Extensions;
using SAM.Client.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Collections.Specialized;
using Telerik.Windows.Controls;
using SAM.Client.UI.ViewModel.interfaces;
using SAM.Client.UI.Views;
using SAM.Client.UI.Common;

namespace SAM.Client.UI.Controls
{
    /// <summary>
    /// Filter panel made of a select link, an 'All' checkbox and one child checkbox per picked
    /// product or manufacturer. The current picks are kept in SelectedFilters and pushed to the
    /// bound view-model property only through UpdateBindingSource.
    /// </summary>
    public class SelectorCheckBoxFilter : FilterControlBase, IFilterContainer, INotifyPropertyChanged
    {
        #region Private Members

        private readonly StackPanel spContent;
        private readonly StackPanel spCheckBoxes;
        private readonly CheckBox allCheckbox;
        private readonly RadHyperlinkButton selectButton;

        private AddProductDialogViewModel addProductDialogViewModel;
        private AddProductDialog productDialog;

        private AddManufacturerDialogViewModel addManufacturerDialogViewModel;
        private AddManufacturerDialog manufacturerDialog;

        // We are going to have our own internal indicators that a particular function (or event) is being executed.
        // If we didn't have this, we would get into an endless loop where events fire off other events that fire off other events... ad infinitum.
        bool inClearFilters;
        /// <summary>
        /// Set only while SyncChildCheckBoxFiltersWithAllCheckBox copies the 'All' state onto the
        /// child boxes.
        /// </summary>
        bool inCheckBoxFilterSync;
        /// <summary>
        /// Set while this control changes 'All' or SelectedFilters itself, so the Unchecked handler
        /// neither clears the list nor raises events.
        /// </summary>
        bool updatingFiltersFromUi;
        /// <summary>
        /// Set while NotifyBindingPropertyChanged copies values in from the view-model. This also
        /// makes UpdateBindingSource a no-op, so those values are not written straight back.
        /// </summary>
        bool updatingFiltersFromBackEnd;

        /// <summary>
        /// Idn -1 marks "All unchecked, nothing chosen", so the bound collection is not empty in
        /// that state. An empty collection is read as "All" by NotifyBindingPropertyChanged. This
        /// one instance is shared by every filter.
        /// </summary>
        public static AutoCompleteDisplaySummary NothingSelected = new AutoCompleteDisplaySummary { DisplayName = "Nothing Selected", Idn = -1 };

        // Our constant DP value.
        public static readonly DependencyProperty SelectedFiltersProperty;
        private readonly Binding autoCompleteBoxFilterValueBinding;

        static SelectorCheckBoxFilter()
        {
            // Registered without metadata, so there is no change callback. Values the binding
            // writes bypass the CLR setter, which is why the view-model's PropertyChanged is
            // watched in the constructor.
            SelectedFiltersProperty = DependencyProperty.Register(SelectedFiltersPropertyName, typeof(ObservableCollection<AutoCompleteDisplaySummary>), typeof(SelectorCheckBoxFilter), null);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Product mode with no binding, so SelectedFilters stays local and UpdateBindingSource
        /// does nothing.
        /// </summary>
        public SelectorCheckBoxFilter() : this(true, null, null) { }

        #region Private Filter Members

        private IList<IFilterControl> controlFilters = new List<IFilterControl>();



        private const string SelectedFiltersPropertyName = "SelectedFilters";

        private readonly PropertyInfo savedMappedProperty;

        #endregion

        /// <summary>
        /// The binding is only made when both mappedProperty and parentTarget are given. The button
        /// text and the dialog used later both depend on showProducts.
        /// </summary>
        public SelectorCheckBoxFilter(bool showProducts, PropertyInfo mappedProperty, object parentTarget)
        {
            savedMappedProperty = mappedProperty;
            ShowProducts = showProducts;

            spContent = new StackPanel();

            // This is our "Select Products" button.
            selectButton = new RadHyperlinkButton
            {
                Content = ShowProducts ? Resources.StringResources.SelectProductsButton : Resources.StringResources.SelectManufacturersButton,
                Margin = new Thickness(0, 0, 0, 5),
                Foreground = Common.Constants.HyperlinkForegroundBrush
            };

            selectButton.Click += SelectButtonClick;

            spContent.Children.Add(selectButton);

            // This is our ('All') checkbox.
            var cbContent = new TextBlock { Text = Resources.StringResources.AllCheckbox, FontWeight = FontWeights.Bold };

            allCheckbox = new CheckBox
              {
                  Content = cbContent,
                  IsChecked = true
              };

            // Make sure a tooltip shows the name of the checkboxes as we may not be able to see the entire name in the control.
            ToolTipService.SetToolTip(allCheckbox, cbContent.Text);

            allCheckbox.Checked += CheckboxFilterChecked;
            allCheckbox.Unchecked += CheckboxFilterUnchecked;
            // 'All' starts checked and disabled. It is enabled only after a dialog returns picks
            // or after it is unchecked.
            allCheckbox.IsEnabled = false;

            spContent.Children.Add(allCheckbox);

            updatingFiltersFromUi = true;
            // Assigned before SetBinding. Once the binding is set, the source's value takes over
            // from this local collection.
            SelectedFilters = new ObservableCollection<AutoCompleteDisplaySummary>();
            SelectedFilters.CollectionChanged += SelectedFiltersCollectionChanged;
            updatingFiltersFromUi = false;

            // Only bind to source if these aren't null...
            if ((parentTarget != null) && (mappedProperty != null))
            {
                // With an Explicit trigger the view-model sees nothing until UpdateSource is
                // called, so every path that edits SelectedFilters has to end in
                // UpdateBindingSource.
                autoCompleteBoxFilterValueBinding = new Binding
                {
                    Mode = BindingMode.TwoWay,
                    Source = parentTarget,
                    Path = new PropertyPath(mappedProperty.Name),
                    UpdateSourceTrigger = UpdateSourceTrigger.Explicit
                };

                // Set up our binding.
                SetBinding(SelectedFiltersProperty, autoCompleteBoxFilterValueBinding);

                // This class derives from DependencyObject, not INotifyPropertyChanged.  Because of this, we
                // can't just bind to it to control when it changes.  However, we can see if its ViewModel, the target,
                // is notifiable.  If it is, we will hook into the PropertyChanged event to check for changes to it de facto.
                // Necessary when we use Saved Views.
                if (parentTarget is INotifyPropertyChanged)
                {
                    (parentTarget as INotifyPropertyChanged).PropertyChanged += NotifyBindingPropertyChanged;
                }
            }
            

            // This is our StackPanel which contains all the child checkboxes (out filters) after a search is performed.
            spCheckBoxes = new StackPanel();

            // Added last so the child boxes appear under the button and the 'All' box.
            spContent.Children.Add(spCheckBoxes);

            // Default everything...
            SetDefaults();
        }
        #endregion
        public string FilterGroup { get; set; }

        /// <summary>
        /// Lazily filters ControlFilters down to CheckBoxValueFilter items, so it reflects the list
        /// at the moment it is enumerated.
        /// </summary>
        private IEnumerable<CheckBoxValueFilter> ChildCheckBoxValueFilters
        {
            get
            {
                return ControlFilters.Where(controlFilter => controlFilter is CheckBoxValueFilter).
                    Select(controlFilter => controlFilter as CheckBoxValueFilter);
            }
        }

        #region DependencyProperty Wrappers

        public ObservableCollection<AutoCompleteDisplaySummary> SelectedFilters
        {
            get { return (ObservableCollection<AutoCompleteDisplaySummary>)GetValue(SelectedFiltersProperty); }
            // Only code that goes through this setter raises PropertyChanged; changes made by the
            // binding do not.
            set { SetValue(SelectedFiltersProperty, value); OnPropertyChanged(new PropertyChangedEventArgs(SelectedFiltersPropertyName)); }
        }

        /// <summary>
        /// Called for every property change on the bound view-model. It acts only on the mapped
        /// property, and not while this control is itself clearing, syncing or updating.
        /// </summary>
        public void NotifyBindingPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (inClearFilters || inCheckBoxFilterSync || updatingFiltersFromUi)
            {
                return;
            }

            if (savedMappedProperty == null)
            {
                return;
            }

            if (e.PropertyName == savedMappedProperty.Name)
            {
                // Have to do this because if this is bound to a Saved View, the view does not contain an ObservableCollection
                // of anything.
                object getPropertyInfo = autoCompleteBoxFilterValueBinding.Source.GetType().GetProperty(autoCompleteBoxFilterValueBinding.Path.Path).GetValue(autoCompleteBoxFilterValueBinding.Source, null);
                // Null or any other type leaves the control as it is.
                if ((getPropertyInfo != null) && (getPropertyInfo is ObservableCollection<AutoCompleteDisplaySummary>))
                {
                    var values = getPropertyInfo as ObservableCollection<AutoCompleteDisplaySummary>;

                    // This means someone actually removed all filters (such as by clicking 'Clear Filters'.
                    // In this scenario, hide all child CheckBox filters and unhide our (mandatory) ('All') CheckBox.
                    // It's up to the control consumer to hide this control when we are in this state.
                    if (values.Count == 0)
                    {
                        // This functionality was reimplemented to all this control is ShowAll aware, which is important
                        // because it effects how the Saved Views are set (whether the value is Idn or passed through
                        // when a very particular parameter specification is set).
                        if (SelectedFilters.Count() > 0 || ControlFilters.Count > 0 || allCheckbox.IsChecked != true)
                        {
                            // An empty value is only acted on while this control still holds
                            // picks; otherwise nothing happens. ClearChildFilters also writes the
                            // empty list back and fires SearchRequested.
                            inClearFilters = true;
                            ClearChildFilters();
                            inClearFilters = false;
                        }

                        return;
                    }

                    // With this flag set, the uncheck below keeps SelectedFilters, fires
                    // FilterChanged but not SearchRequested, and writes nothing back.
                    updatingFiltersFromBackEnd = true;
                    allCheckbox.IsChecked = false;
                    SyncChildCheckBoxFiltersWithAllCheckBox();

                    // Make a copy of the values.  Because we are going to modify the existing collection, we want to iterate
                    // over a copy of it instead of the original.  Otherwise, when we add new filters to that collection, we'll
                    // get caught in a never ending loop...
                    var valueCopies = new ObservableCollection<AutoCompleteDisplaySummary>(values);

                    // Each value either re-checks the child box with the same Idn or adds a new
                    // one. Boxes whose Idn is not in values stay unchecked.
                    foreach (var val in valueCopies)
                    {
                        // Only DisplayName and Idn are copied; Original is not carried over.
                        if (val.Idn == NothingSelected.Idn)
                        {
                            continue;
                        }

                        var filterSummary = new AutoCompleteDisplaySummary { DisplayName = val.DisplayName, Idn = val.Idn };
                        AddAutoCompleteDisplaySummaryFilter(filterSummary);
                    }

                    // The control ends up holding the copy, not the view-model's own instance.
                    SelectedFilters = valueCopies;

                    updatingFiltersFromBackEnd = false;
                }
            }
        }

        /// <summary>
        /// Does nothing past the guard. Any work added below it would run only for changes made
        /// outside the clear, sync and UI paths.
        /// </summary>
        public void SelectedFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Just tracking some state here.  Don't do anything if we are executing a prior function to clear/sync filters or updating.
            if (inClearFilters || inCheckBoxFilterSync || updatingFiltersFromUi)
            {
                return;
            }
        }
        #endregion

        #region FilterControlBase Members

        #region Miscelleneous properties

        /// <summary>
        /// Read in the constructor to choose the button text, and on each click to choose the
        /// dialog.
        /// </summary>
        public bool ShowProducts { get; set; }

        /// <summary>
        /// The Include flags and ShowOnlyMonitored are read when the button is clicked, so changes
        /// apply to the next dialog opened.
        /// </summary>
        public bool IncludeMonitored { get; set; }

        public bool IncludeDiscovered { get; set; }

        public bool IncludeIgnored { get; set; }

        public bool ShowOnlyMonitored { get; set; }

        #endregion

        #region Event handlers

        /// <summary>
        /// User clicked our "Select Products" button.
        /// 
        /// Displays the RadWindow with the ProductListView control.  The control's parent DataContext will be AddProductDialogViewModel,
        /// which contains all the code for filtering the CheckBox filter and updating it so that it reflects the selected values
        /// of products on the associated "hidden" parent ProductListView.
        /// </summary>
        private void SelectButtonClick(object sender, RoutedEventArgs e)
        {
            if (ShowProducts)
            {
                // Two pass approach: We'll always show all controls first and only show products that have been selected.
                addProductDialogViewModel = new AddProductDialogViewModel(ViewModel.ViewModelLocator.Container)
                {
                    IncludeMonitored = IncludeMonitored,
                    IncludeDiscovered = IncludeDiscovered,
                    IncludeIgnored = IncludeIgnored,
                    IncludeProductGroups = true,
                    IncludeWebProducts = true,
                    IncludeDataAnalytics = true
                };

                productDialog = new AddProductDialog(addProductDialogViewModel,
                    Resources.StringResources.SelectProductsTitle, ShowOnlyMonitored);

                productDialog.Closed += AddProductDialogClosed;

                productDialog.ShowDialog();
            }
            else
            {
                addManufacturerDialogViewModel = new AddManufacturerDialogViewModel(ViewModel.ViewModelLocator.Container);
                manufacturerDialog = new AddManufacturerDialog(addManufacturerDialogViewModel, Resources.StringResources.SelectManufacturersTitle);

                manufacturerDialog.Closed += AddManufacturerDialogClosed;

                manufacturerDialog.ShowDialog();
            }
        }

        /// <summary>
        /// The user clicked ok on the ProductListView control.  We should update our own
        /// (hidden to view) instance of it to match.
        /// </summary>
        public void AddProductDialogClosed(object sender, EventArgs e)
        {
            // A cancelled dialog, or one with no picks, changes nothing: 'All' keeps its state and
            // no search is fired.
            if ((productDialog.DialogResult != true) ||
                (addProductDialogViewModel.SelectedProducts == null) ||
                (addProductDialogViewModel.SelectedProducts.Count == 0))
            {
                return;
            }

            // Enable our ('All') checkbox now and show the ('All') checkbox.
            updatingFiltersFromUi = true;
            allCheckbox.IsEnabled = true;
            allCheckbox.IsChecked = false;
            updatingFiltersFromUi = false;

            // Picks are matched by Idn, so re-picking a listed product re-checks its box instead
            // of adding a second one.
            foreach (InventoryService.ProductSummaryDetail selectedProduct in addProductDialogViewModel.SelectedProducts)
            {
                AddAutoCompleteDisplaySummaryFilter(new AutoCompleteDisplaySummary
                {
                    DisplayName = selectedProduct.ToProductNameAndVersion(),
                    Idn = (int)selectedProduct.Product_Idn,
                    Original = selectedProduct
                });
            }

            // The view-model is updated before the events fire, so handlers of FilterChanged and
            // SearchRequested read the new selection.
            UpdateBindingSource();
            FireFilterChanged(new EventArgs());
            FireSearchRequested(new EventArgs());
        }

        /// <summary>
        /// Same sequence as AddProductDialogClosed, keyed on Manufacturer_Idn.
        /// </summary>
        public void AddManufacturerDialogClosed(object sender, EventArgs e)
        {
            if ((manufacturerDialog.DialogResult != true) ||
                (addManufacturerDialogViewModel.SelectedManufacturers == null) ||
                (addManufacturerDialogViewModel.SelectedManufacturers.Count == 0))
            {
                return;
            }

            // Enable our ('All') checkbox now and show the ('All') checkbox.
            updatingFiltersFromUi = true;
            allCheckbox.IsEnabled = true;
            allCheckbox.IsChecked = false;
            updatingFiltersFromUi = false;

            foreach (var selectedManufacturer in addManufacturerDialogViewModel.SelectedManufacturers)
            {
                AddAutoCompleteDisplaySummaryFilter(new AutoCompleteDisplaySummary
                {
                    DisplayName = selectedManufacturer.ManufacturerName,
                    Idn = selectedManufacturer.Manufacturer_Idn,
                    Original = selectedManufacturer
                });
            }

            UpdateBindingSource();
            FireFilterChanged(new EventArgs());
            FireSearchRequested(new EventArgs());
        }

        /// <summary>
        /// We are going to add a new CheckBox filter that corresponds to the one we've just selected on the
        /// hidden 'All' part of the panel.
        /// 
        /// We will check the following:
        /// 
        /// 1) If we should add a new filter or modify an existing one.
        /// 2) If we should add this filter to our collection of AutoCompleteDisplaySummary items, which
        ///    is tracked as a property that can be bound to by saved views.
        /// 
        /// </summary>
        /// <param name="summary">The single ProductList or Manufacturers summary we've selected as a filter.</param>
        private void AddAutoCompleteDisplaySummaryFilter(AutoCompleteDisplaySummary summary)
        {
            // We need to surpress the ControlFilter_Changed event in the ProductListView here.
            // When we AddChildCheckboxFilter, it will ultimately call ControlFilter_Changed.
            // This will cause a refresh and we get stuck in an infinite loop.
            updatingFiltersFromUi = true;

            // Check if this filter exists in our list of filters.  Just modify existing ones instead of adding new ones, if necessary.
            foreach (CheckBoxValueFilter controlFilter in ControlFilters)
            {
                // Matched on Idn only; the display name is not compared.
                if (controlFilter.ParameterValue == summary.Idn)
                {
                    controlFilter.IsChecked = true;

                    // Fixed a bug here where if you select a checkbox in the control and then change your filter settings, it will appear twice in our
                    // list of filters if you modify the existing one.
                    if ((!updatingFiltersFromBackEnd) && (allCheckbox.IsChecked == false))
                    {
                        RemoveNothingSelected();
                        SelectedFilters.Add(new AutoCompleteDisplaySummary { DisplayName = controlFilter.DisplayName, Idn = controlFilter.ParameterValue });
                    }

                    // Must be reset here too, because the method returns from inside the loop.
                    updatingFiltersFromUi = false;

                    return;
                }
            }

            // If we get here, we never resolved an existing filter, so create a new one.
            var checkBoxValueFilter = new CheckBoxValueFilter(summary.DisplayName, summary.Idn);
            // AddChildCheckBoxFilter checks the new box and records it in SelectedFilters under
            // the same backend and 'All' conditions.
            AddChildCheckBoxFilter(checkBoxValueFilter);

            updatingFiltersFromUi = false;
        }

        /// <summary>
        /// Handle the 'All' checkbox being checked.  When checked, we should clear
        /// all filters from our filter control list (under all circumstances).
        /// </summary>
        private void CheckboxFilterChecked(object sender, RoutedEventArgs e)
        {
            // Changes made by ClearChildFilters, SetDefaults or the sync are ignored here.
            if (inClearFilters || inCheckBoxFilterSync)
            {
                return;
            }

            // Clear the regular filter controls.
            inClearFilters = true;
            // An empty list means "All" to the view-model, which is different from the
            // NothingSelected marker.
            SelectedFilters.Clear();

            // 'All' is checked at this point, so every child box becomes checked as well.
            SyncChildCheckBoxFiltersWithAllCheckBox();

            // Pass this through to the associated ViewModel property that consumes us as a filter (so Saved Views still work).
            UpdateBindingSource();
            
            inClearFilters = false;

            FireFilterChanged(new EventArgs());

            // If we were updating this CheckBox from a backend property, such as HeaderFilterText, update our filters
            // to match what we are doing here and don't fire SearchRequested.  Otherwise, destroy the query.  This 
            // happens when a user is selecting or unselecting a Manufacturer in HardwareProfileFilter, for example.
            if (!updatingFiltersFromUi && !updatingFiltersFromBackEnd)
            {
                FireSearchRequested(new EventArgs());
            }
        }

        /// <summary>
        /// Synchronize the values and states of our ChildCheckBoxValueFilters with our 'All' filter.  As this method
        /// is called, it will also fire the Unchecked and Checked events of our child filters respectively.  Consequently,
        /// care should be taken to ensure we do not recurisvely call ourselves anywhere in these new paths - dead end.
        ///
        /// This method defines ChildCheckBoxValueFilters, which is an IEnumerable of type CheckBoxValueFilter defined as:
        /// 
        /// IEnumerable<CheckBoxValueFilter> ChildCheckBoxValueFilters
        ///
        /// The consequence of which is the filters need to be the same type that we are converting to, or this enumerable will be iterated over
        /// incorrectly.  For example, if we were to define ChildCheckBoxValueFilters as IEnumerable of Type IFilterControl, then we would be defining
        /// ChildCheckBoxValueFilters as a subset of IFilterControls to include only CheckBoxValueFilters - but because those are not of type IFilterControl,
        /// they return NULL and that will throw NullReferenceException for ProductListView, ManufacturerView, and HardwareProfileFilter.
        /// 
        /// </summary>
        private void SyncChildCheckBoxFiltersWithAllCheckBox()
        {
            // We need to put in protection to signal we are synchronizing the ChildCheckBoxFilters
            // with our 'All' checkbox.  This is necessary so that we don't add ourselves into a stack overflow
            // where the event handlers are recursively added and then the same function is executed again later
            // if we didn't do this.
            inCheckBoxFilterSync = true;

            // Copies the nullable state as is: checked gives all children checked, unchecked gives
            // all unchecked.
            foreach (var checkBox in ChildCheckBoxValueFilters)
            {
                checkBox.IsChecked = allCheckbox.IsChecked;
            }

            inCheckBoxFilterSync = false;
        }

        /// <summary>
        /// Handle the unchecked state changing.  When unchecked, we should clear
        /// all filter controls (typically completely, but CheckBoxList needs to do
        /// something extra).
        /// </summary>
        private void CheckboxFilterUnchecked(object sender, RoutedEventArgs e)
        {
            if (inClearFilters || inCheckBoxFilterSync)
            {
                return;
            }

            // Always enable the ('All') button if we unchecked it.
            allCheckbox.IsEnabled = true;
            // Raised so the sync and the binding update below do not re-enter these handlers or
            // ChildFilterChanged.
            inClearFilters = true;

            // This fixes a bug where some filters were empty.  Because we need to respond to this event
            // and find out if we should keep the ('All') checkbox disabled and what to do for ControlFilters overall,
            // we don't want to update our UI.  The UI state will get updated from the actual ProductListView control,
            // such as when Manufacturer filters are unselected (this event is fired but the ManufacturerFilter is updated
            // with filter information we'll update to here.
            //
            // If these were true, we would get into a never ending loop where SelectedFilters would continuously get called over
            // and over, which causes a problem when updating filters from the selected manufacturers in ProductListView (the list
            // of our changes is empty because we are resetting it on each loop).
            if (!updatingFiltersFromBackEnd && !updatingFiltersFromUi)
            {
                // Clear the regular filter controls.
                SelectedFilters.Clear();
                // Example: unchecking 'All' with three children unchecks all three and leaves
                // SelectedFilters as just the Idn -1 marker.
                SelectedFilters.Add(NothingSelected);

                SyncChildCheckBoxFiltersWithAllCheckBox();
            }

            // Runs even when the clear was skipped, so the view-model gets whatever
            // SelectedFilters holds. It does nothing during a backend update.
            UpdateBindingSource();
            inClearFilters = false;

            // On the dialog paths the caller fires FilterChanged and SearchRequested once itself.
            if (!updatingFiltersFromUi)
            {
                FireFilterChanged(new EventArgs());

                // See comments for CheckboxFilterChecked(...).
                if (!updatingFiltersFromBackEnd)
                {
                    FireSearchRequested(new EventArgs());
                }
            }
        }
        #endregion

        #region Child filters

        /// <summary>
        /// Add an additional checkbox filter.  Enable the ('All') checkbox, which is disabled
        /// by default.
        /// </summary>
        public void AddChildCheckBoxFilter(CheckBoxValueFilter checkBoxFilter)
        {
            // We start by checking everything...
            checkBoxFilter.IsChecked = true;

            // The box is checked before FilterChanged is subscribed, so that first check never
            // reaches ChildFilterChanged.
            ControlFilters.Add(checkBoxFilter);

            // Make sure we see the filter changes since we are storing all implementers of IFilterControl here...
            checkBoxFilter.FilterChanged += ChildFilterChanged;
            
            // Boxes appear in the order they were added.
            spCheckBoxes.Children.Add(checkBoxFilter.MainUIElement);

            // When we add new checkbox filters, if we have been updating properties from our backend
            // don't add this to the list of SelectedFilters because we'll have stack overflow, since this
            // property was just updated from the backend.
            if (!updatingFiltersFromBackEnd)
            {
                // While 'All' is checked, a new box is shown checked but SelectedFilters stays
                // empty, which means "All".
                if (allCheckbox.IsChecked == false)
                {
                    RemoveNothingSelected();
                    SelectedFilters.Add(new AutoCompleteDisplaySummary { DisplayName = checkBoxFilter.DisplayName, Idn = checkBoxFilter.ParameterValue });
                }
            }

        }

        /// <summary>
        /// Rebuilds SelectedFilters from the checked children on every child toggle, then searches.
        /// Example: A (Idn 5) checked and B (Idn 7) unchecked gives [A]. None checked gives
        /// [NothingSelected].
        /// </summary>
        public void ChildFilterChanged(object sender, EventArgs e)
        {
            // As we iterate down checkbox filters, don't track changes while in this function...
            if (inClearFilters || inCheckBoxFilterSync || updatingFiltersFromUi || updatingFiltersFromBackEnd)
            {
                return;
            }


            // Edit 4/8/2016: CR [3795] Bug fix - when you select everything in a CheckBoxValueFilter,
            // it converts into the ('All') CheckBoxValueFilter.  As a fix, if we select all filters, we are
            // going to behave as if you clicked 'All', which will set our child CheckBoxFilters to unchecked,
            // and effectively force an "All" search as well (which is what happens anyway).
            //
            // Fun bug: this is a problem because ChildFilterChanged gets fired every time a child filter is updated.
            // As we get to the end, the last filter changing will be what causes the problem.  We should kind of catch
            // this another way, by tracking it while we iterate.
            updatingFiltersFromUi = true;
            // Under updatingFiltersFromUi this uncheck does not clear the list or raise events
            // from the Unchecked handler.
            allCheckbox.IsChecked = false;

            // Because we are doing a true/false update here rather than adding 1 by 1, we can use a reference to
            // the actual collection SelectedFilters.
            SelectedFilters.Clear();

            foreach (var controlFilter in ChildCheckBoxValueFilters)
            {
                if (controlFilter.IsChecked == true)
                {
                    SelectedFilters.Add(new AutoCompleteDisplaySummary { DisplayName = controlFilter.DisplayName, Idn = controlFilter.ParameterValue });
                }
            }

            if (SelectedFilters.Count == 0)
            {
                SelectedFilters.Add(NothingSelected);
            }

            UpdateBindingSource();

            // Lowered before the events, so handlers that change the filter again are processed
            // normally.
            updatingFiltersFromUi = false;

            FireFilterChanged(new EventArgs());

            // This is new as of 4/8/2016 as an addition to our CR number 3795 for a bug fix.
            FireSearchRequested(new EventArgs());
        }

        #endregion

        public IList<IFilterControl> ControlFilters
        {
            // Recreated if it was ever set to null. It holds every child filter, and
            // ClearChildFilters empties it.
            get { return controlFilters ?? (controlFilters = new List<IFilterControl>()); }
        }

        #region FilterIsChanged Stuffs

        /// <summary>
        /// Little bit different implementation here.
        /// 
        /// Returns false when our check box is checked.  Returns true
        /// when our checkbox is unchecked.
        /// 
        /// This method is a "is-it-all" and is designed to only check a control's main "All" filter.
        /// </summary>
        public bool FiltersAreChanged
        {
            get
            {
                // A null (indeterminate) 'All' counts as changed.
                if (allCheckbox.IsChecked == true)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion
        #region Filter Clearing

        /// <summary>
        /// Clear all of our child filters.  Iterate over ControlFilters, call
        /// ClearFilters.  When finished, the ('All') checkbox should be checked
        /// (with the SearchFilter.ResetFilter set to "All").
        /// </summary>
        public void ClearChildFilters()
        {
            // Order matters: 'All' is checked and disabled, the children are synced, then the
            // children are removed entirely. SearchRequested fires, but FilterChanged does not.
            inClearFilters = true;

            allCheckbox.IsChecked = true;
            allCheckbox.IsEnabled = false;

            SyncChildCheckBoxFiltersWithAllCheckBox();

            SelectedFilters.Clear();

            // This important.  Because HardwareProfileFilter uses certain selected child filters to break up large multi-wheres into
            // smaller multiple queries, we need to actually remove them instead of just setting their ('All') to 'true'.
            //
            // We are actually failing hard without this because we have certain odd edge cases (like when you massively modify
            // ControlFilters and then they get reapplied as an empty string by SetDefaults() { and, therefore, Clear() }.
            if (controlFilters != null)
            {
                controlFilters.Clear();
            }

            if (spCheckBoxes != null)
            {
                spCheckBoxes.Children.Clear();
            }

            // Writes the empty list, meaning "All", to the view-model before the search is
            // requested.
            UpdateBindingSource();

            inClearFilters = false;

            FireSearchRequested(new EventArgs());
        }

        /// <summary>
        /// Clear our filters so the ('All') checkbox is checked and remove any child filters.
        /// Only update our FilterValue to be "All" for the ('All') checkbox.
        /// </summary>
        public override void ClearFilters()
        {
            ClearChildFilters();
        }

        /// <summary>
        /// As opposed to the "is-it-all" method FiltersAreChanged, this property
        /// checks the state of all child filters and determines if they are ALL
        /// checked or unchecked.
        /// </summary>
        public override bool FilterIsChanged
        {
            get
            {
                // Only the 'All' box is consulted; the child states are not read.
                return FiltersAreChanged;
            }
        }

        /// <summary>
        /// Ensure the (All) checkbox is checked and all child filters are checked (unchecked,
        /// as this (All) checkbox is always checked when CLEARED or SetDefault() is called).
        /// 
        /// We are forcing all CheckBox check states to be unchecked.
        /// </summary>
        public sealed override void SetDefaults()
        {
            // Unlike ClearChildFilters, the child boxes are kept and set to checked. 'All' is not
            // disabled and no events are fired.
            inClearFilters = true;
            allCheckbox.IsChecked = true;

            if (SelectedFilters != null)
            {
                // May be null when the binding supplies null. When bound, this is the view-model's
                // own instance, so it is emptied in place.
                SelectedFilters.Clear();                
            }

            UpdateBindingSource();

            SyncChildCheckBoxFiltersWithAllCheckBox();

            inClearFilters = false;
        }
        #endregion
        public override UIElement MainUIElement
        {
            get { return spContent; }
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        #endregion

        private void RemoveNothingSelected()
        {
            var marker = SelectedFilters.FirstOrDefault(s => s.Idn == NothingSelected.Idn);
            if (marker != null)
            {
                SelectedFilters.Remove(marker);
            }
        }

        /// <summary>
        /// This is the only path to the view-model. It is skipped during backend updates and when
        /// no binding exists.
        /// </summary>
        private void UpdateBindingSource()
        {
            if (updatingFiltersFromBackEnd)
            {
                return;
            }

            // Update our binding source if it's changed...
            var expr = GetBindingExpression(SelectedFiltersProperty);

            if (expr != null)
            {
                expr.UpdateSource();
            }
        }
    }
}
