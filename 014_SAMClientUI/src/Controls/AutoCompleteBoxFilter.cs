/*
 * A multi-value filter control built from an "All" checkbox, a panel of "top" checkboxes, a panel
 * of other checkboxes and an autocomplete box whose picks become new checkboxes. The current picks
 * live in SelectedFilters, which can be two-way bound to a property of a parent object; the
 * control writes to that source only through UpdateBindingSource. Top items and autocomplete
 * suggestions are requested through the MvvmLight Messenger using tokens, and the replies arrive
 * on completed and error tokens that are registered once, on first load. Setting checkboxes or
 * collections raises events that lead back into this class, so four flags tell each handler
 * whether the change came from a clear, a checkbox sync, the UI or the bound source. An empty
 * SelectedFilters means "All", and a single NothingSelected entry means nothing is checked.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using SAM.Client.UI.Controls.Core;
using SAM.Client.UI.Resources;
using SAM.Client.UI.ViewModel;
using SAM.Client.UI.Business;
using System.Collections.Specialized;
using System.Windows.Data;
using System.ComponentModel;
using System.Reflection;

namespace SAM.Client.UI.Controls
{
    public class AutoCompleteBoxFilter : FilterControlBase, IFilterContainer, INotifyPropertyChanged
    {
        /// <summary>
        /// Registered with null metadata, so there is no default value and no change callback; the
        /// value comes from the constructor or from the binding.
        /// </summary>
        public static readonly DependencyProperty SelectedFiltersProperty;
        private const string SelectedFiltersPropertyName = "SelectedFilters";

        static AutoCompleteBoxFilter()
        {
            // Marker entry (Idn -1) that keeps SelectedFilters non-empty when no child is checked,
            // so the bound source can tell "nothing" apart from the empty "All" state.
            NothingSelected = new AutoCompleteDisplaySummary()
                                  {
                                      DisplayName = "Nothing Selected",
                                      Idn = -1
                                  };
            SelectedFiltersProperty = DependencyProperty.Register(SelectedFiltersPropertyName,
                                                                  typeof(ObservableCollection<AutoCompleteDisplaySummary>), typeof(AutoCompleteBoxFilter),
                                                                  null);
        }

        /// <summary>
        /// With null arguments no binding is created, so GetBindingExpression finds none and
        /// UpdateBindingSource writes nothing.
        /// </summary>
        public AutoCompleteBoxFilter()
            : this(null, null)
        {
        }

        private readonly StackPanel spContent;
        private readonly StackPanel spTopCheckBoxes;
        private readonly StackPanel spCheckBoxes;
        private readonly CheckBox allCheckbox;
        private readonly TextBlock errorText;
        /// <summary>
        /// Set while All is being reset or cleared, so the checkbox handlers and
        /// NotifyBindingPropertyChanged ignore the events those resets raise.
        /// </summary>
        private bool inClearFilters;
        /// <summary>
        /// Set only inside SyncChildCheckBoxFiltersWithAllCheckBox, so ChildFilterChanged ignores
        /// the bulk changes to child IsChecked.
        /// </summary>
        private bool inCheckBoxFilterSync;
        /// <summary>
        /// Set while a change that starts in the UI is applied; the Unchecked handler then keeps
        /// the selection and does not raise FilterChanged.
        /// </summary>
        private bool updatingFiltersFromUi;
        /// <summary>
        /// Set while values from the bound source are applied; it stops additions to
        /// SelectedFilters and stops UpdateBindingSource, so the source is not written back.
        /// </summary>
        private bool updatingFiltersFromBackEnd;
        private IList<IFilterControl> controlFilters = new List<IFilterControl>();
        /// <summary>
        /// Ensures the Messenger registrations in AutoCompleteBoxLoaded happen only once, even
        /// though ClearChildFilters also calls that handler.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// Replies on the top and autocomplete tokens are dropped unless this instance has a
        /// request pending, and each flag is cleared by the first reply or error.
        /// </summary>
        private bool topItemsRequested;
        private bool summaryItemsRequested;
        private readonly AutoCompleteBoxEx autoCompleteBox;
        private readonly PropertyInfo savedMappedProperty;
        private readonly Binding autoCompleteBoxFilterValueBinding;
        
        public AutoCompleteBoxFilter(PropertyInfo mappedProperty, object parentTarget) : base()
        {
            savedMappedProperty = mappedProperty;
            var allTextBlock = new TextBlock()
            {
                Text = StringResources.AllCheckbox,
                FontWeight = FontWeights.Bold
            };
            allCheckbox = new CheckBox()
            {
                Content = allTextBlock,
                IsChecked = true
            };
            ToolTipService.SetToolTip(allCheckbox, allTextBlock.Text);

            // IsChecked is already true in the initializer, so subscribing afterwards keeps that
            // initial state from firing CheckboxFilterChecked.
            allCheckbox.Checked += CheckboxFilterChecked;            
            allCheckbox.Unchecked += CheckboxFilterUnchecked;


            errorText = new TextBlock()
                            {
                                Text = StringResources.UnableToReadTopItemsError,
                                Margin = new Thickness(20, 0, 0, 0)
                            };
            updatingFiltersFromUi = true;

            SelectedFilters = new ObservableCollection<AutoCompleteDisplaySummary>();
            SelectedFilters.CollectionChanged += SelectedFiltersCollectionChanged;

            updatingFiltersFromUi = false;
            if (parentTarget != null && mappedProperty != null) {
                // Explicit trigger: the source changes only when UpdateBindingSource calls
                // UpdateSource; TwoWay still lets the source's value flow in.
                autoCompleteBoxFilterValueBinding = new Binding() { Mode = BindingMode.TwoWay, Source = parentTarget, Path = new PropertyPath(mappedProperty.Name), UpdateSourceTrigger = UpdateSourceTrigger.Explicit };
                SetBinding(SelectedFiltersProperty, autoCompleteBoxFilterValueBinding);

                // The parent's PropertyChanged is used so NotifyBindingPropertyChanged can rebuild
                // the checkboxes from the source's current collection.
                if (parentTarget is INotifyPropertyChanged) {
                    (parentTarget as INotifyPropertyChanged).PropertyChanged += NotifyBindingPropertyChanged;
                }
            }

            // Layout, top to bottom: All checkbox, top panel, other panel, autocomplete box; each
            // panel starts with a bold header TextBlock that ClearChildFilters recreates.
            spContent = new StackPanel();
            spContent.Children.Add(allCheckbox);
                        
            spTopCheckBoxes = new StackPanel();
            var topText = new TextBlock()
                              {
                                  Text = StringResources.TopLabel,
                                  FontWeight = FontWeights.Bold
                              };
            spTopCheckBoxes.Children.Add(topText);
            spContent.Children.Add(spTopCheckBoxes);

            spCheckBoxes = new StackPanel();
            var textHeader = new TextBlock
                                 {
                                     Text = StringResources.OtherLabel,
                                     FontWeight = FontWeights.Bold
                                 };
            spCheckBoxes.Children.Add(textHeader);
            spContent.Children.Add(spCheckBoxes);

            // FilterMode None makes the box show whatever ItemsSource holds, without filtering it;
            // population starts after 3 typed characters and a 300 ms pause.
            autoCompleteBox = new AutoCompleteBoxEx
                                  {
                                      FilterMode = AutoCompleteFilterMode.None,
                                      MinimumPopulateDelay = 300,
                                      MinimumPrefixLength = 3
                                  };
            autoCompleteBox.DropDownClosed += AutoCompleteBoxDropDownClosed;
            autoCompleteBox.Populating += AutoCompleteBoxPopulating;
            spContent.Children.Add(autoCompleteBox);

            

            autoCompleteBox.Loaded += AutoCompleteBoxLoaded;
            // SetDefaults is sealed here, so the call from the constructor runs this class's
            // version.
            SetDefaults();
        }


            

        public string FilterGroup { get; set; }

        public ObservableCollection<AutoCompleteDisplaySummary> SelectedFilters {
            get {
                return (ObservableCollection<AutoCompleteDisplaySummary>)GetValue(SelectedFiltersProperty);
            }
            
            // The WPF binding engine sets the dependency property directly, so this
            // PropertyChanged is raised only when code assigns through this setter.
            set {
                this.SetValue(SelectedFiltersProperty, value);
                OnPropertyChanged(new PropertyChangedEventArgs(SelectedFiltersPropertyName));
            }
        }

        public static AutoCompleteDisplaySummary NothingSelected;

        /// <summary>
        /// Applies a selection that comes from the bound source. An empty collection resets the
        /// control to All. A non-empty one unchecks everything, then checks or creates one child
        /// for each entry.
        /// </summary>
        public void NotifyBindingPropertyChanged(Object sender, PropertyChangedEventArgs e) {
            if (inClearFilters || inCheckBoxFilterSync || updatingFiltersFromUi) {
                return;
            }

            if (savedMappedProperty == null) {
                return;
            }

            if (e.PropertyName == savedMappedProperty.Name) {
                // Reads the source property by reflection, using the binding's own path, so the
                // value is current even if the binding has not yet pushed it.
                Object bindingPropertyValue = autoCompleteBoxFilterValueBinding.Source.GetType().GetProperty(autoCompleteBoxFilterValueBinding.Path.Path).GetValue(autoCompleteBoxFilterValueBinding.Source, null);
                if (bindingPropertyValue != null && bindingPropertyValue is ObservableCollection<AutoCompleteDisplaySummary>) {
                    var selectedFilterCollection = bindingPropertyValue as ObservableCollection<AutoCompleteDisplaySummary>;
                    if (selectedFilterCollection.Count == 0) {
                        if (SelectedFilters.Count() != 0) {
                            inClearFilters = true;
                            ClearChildFilters();
                            inClearFilters = false;
                        }
                        return;
                    }
                    // With this flag set, unchecking All below keeps the Unchecked handler from
                    // replacing the list with NothingSelected and from writing to the source.
                    updatingFiltersFromBackEnd = true;
                    allCheckbox.IsChecked = false;
                    SyncChildCheckBoxFiltersWithAllCheckBox();
                    // A copy of the source collection, so later edits to SelectedFilters do not
                    // change the source's collection object.
                    var newRepositoryVersionFilters = new ObservableCollection<AutoCompleteDisplaySummary>(selectedFilterCollection);

                    // Example: source {Idn 7}, and a child with 7 exists. Sync has unchecked every
                    // child, AddAutoCompleteDisplaySummaryFilter checks child 7, and the flag
                    // stops a second entry being added.
                    foreach (AutoCompleteDisplaySummary item in newRepositoryVersionFilters) {
                        var newItem = new AutoCompleteDisplaySummary() {
                            DisplayName = item.DisplayName,
                            Idn = item.Idn
                        };
                        AddAutoCompleteDisplaySummaryFilter(newItem);
                    }

                    SelectedFilters = newRepositoryVersionFilters;
                    updatingFiltersFromBackEnd = false;
                }
            }
        }

        public void SelectedFiltersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
            if (inClearFilters | inCheckBoxFilterSync)
                return;
        }

        public MessageTokens AutoCompleteMessageTokens { get; set; }
        public MessageTokens TopMessageTokens { get; set; }

        

        /// <summary>
        /// Sends the value 5 on the top request token; the answer comes back through
        /// TopMessageCompleted or TopMessageError.
        /// </summary>
        private void AddTopItems()
        {
            if (TopMessageTokens != null && !string.IsNullOrEmpty(TopMessageTokens.MessageToken))
            {
                topItemsRequested = true;
                Messenger.Default.Send(5, TopMessageTokens.MessageToken);
            }
        }

        /// <summary>
        /// When a token is set, the box's own population is cancelled and the request is sent on
        /// the dispatcher with the typed text. The reply handler must call PopulateComplete to end
        /// the cancelled populate.
        /// </summary>
        private void AutoCompleteBoxPopulating(object sender, PopulatingEventArgs e)
        {
            if (AutoCompleteMessageTokens != null && !string.IsNullOrEmpty(AutoCompleteMessageTokens.MessageToken))
            {
                summaryItemsRequested = true;
                e.Cancel = true;
                autoCompleteBox.ItemsSource = null;
                autoCompleteBox.Dispatcher.BeginInvoke(new Action(() => Messenger.Default.Send(autoCompleteBox.Text, AutoCompleteMessageTokens.MessageToken)));
            }
        }

        /// <summary>
        /// Shows the replied suggestions and ends the populate that AutoCompleteBoxPopulating
        /// cancelled.
        /// </summary>
        private void AutoCompletePopulatingCompleted(IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            if (!summaryItemsRequested)
                return;
            summaryItemsRequested = false;
            autoCompleteBox.ItemsSource = displaySummaries;
            autoCompleteBox.PopulateComplete();
        }

        /// <summary>
        /// On error the drop-down is emptied; PopulateComplete is still called so the box does not
        /// stay waiting.
        /// </summary>
        private void AutoCompletePopulatingError(Exception e)
        {
            if (!summaryItemsRequested)
                return;
            summaryItemsRequested = false;
            autoCompleteBox.ItemsSource = null;
            autoCompleteBox.PopulateComplete();
        }

        /// <summary>
        /// Puts the replied items in the top panel and removes any earlier error text. A child that
        /// already has the same Idn has its element moved from the other panel to the top panel
        /// instead of being duplicated.
        /// </summary>
        private void TopMessageCompleted(IEnumerable<AutoCompleteDisplaySummary> displaySummaries)
        {
            if (!topItemsRequested)
                return;

            topItemsRequested = false;

            if (spTopCheckBoxes.Children.Contains(errorText))
            {
                spTopCheckBoxes.Children.Remove(errorText);
            }

            foreach (AutoCompleteDisplaySummary displaySummary in displaySummaries)
            {
                CheckBoxValueFilter checkBoxValueFilter = null;
                //this block makes sure that existing check boxes are moved to the top
                foreach (CheckBoxValueFilter checkBoxFilter in ControlFilters)
                {
                    if (checkBoxFilter.ParameterValue == displaySummary.Idn)
                    {
                        checkBoxValueFilter = checkBoxFilter;
                        if (!spTopCheckBoxes.Children.Contains(checkBoxValueFilter.MainUIElement))
                        {
                            spCheckBoxes.Children.Remove(checkBoxValueFilter.MainUIElement);
                            spTopCheckBoxes.Children.Add(checkBoxValueFilter.MainUIElement);
                        }

                        break;
                    }
                }
                if (checkBoxValueFilter == null)
                {
                    // A new top child takes the All checkbox's state; see
                    // AddTopChildCheckBoxFilter.
                    var childCheckBoxFilter = new CheckBoxValueFilter(displaySummary.DisplayName, displaySummary.Idn);
                    AddTopChildCheckBoxFilter(childCheckBoxFilter);
                }
            }
        }

        /// <summary>
        /// Shows the error text once in the top panel; a later successful reply removes it.
        /// </summary>
        private void TopMessageError(Exception e)
        {
            if (!topItemsRequested)
                return;
            
            topItemsRequested = false;
            
            if (!spTopCheckBoxes.Children.Contains(errorText))
            {
                spTopCheckBoxes.Children.Add(errorText);
            }
        }

        /// <summary>
        /// Runs when the drop-down closes; an item is added only if the selection is an
        /// AutoCompleteDisplaySummary, and the result is then pushed to the source.
        /// </summary>
        private void AutoCompleteBoxDropDownClosed(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            if (autoCompleteBox.SelectionBoxItem == null)
                return;

            var displaySummary = autoCompleteBox.SelectionBoxItem as AutoCompleteDisplaySummary;

            if (displaySummary == null)
                return;

            AddAutoCompleteDisplaySummaryFilter(displaySummary);
            UpdateBindingSource();
        }

        /// <summary>
        /// Looks for an existing child with the same Idn and checks it. Otherwise it creates a
        /// checked child in the other panel. The flag holds for the whole method and is reset on
        /// both return paths.
        /// </summary>
        private void AddAutoCompleteDisplaySummaryFilter(AutoCompleteDisplaySummary summary) {
            updatingFiltersFromUi = true;
            
            foreach (CheckBoxValueFilter checkBoxFilter in ControlFilters) {
                if (checkBoxFilter.ParameterValue == summary.Idn) {
                    checkBoxFilter.IsChecked = true;
                    autoCompleteBox.Text = null;

                    // While All is checked the list stays empty ("All"), so the pick only checks
                    // the box.
                    if (!updatingFiltersFromBackEnd && (allCheckbox.IsChecked == false)) {
                        SelectedFilters.Add(new AutoCompleteDisplaySummary() { DisplayName = checkBoxFilter.DisplayName, Idn = checkBoxFilter.ParameterValue });
                    }
                    updatingFiltersFromUi = false;
                    return;
                }
            }

            var childCheckBoxFilter = new CheckBoxValueFilter(summary.DisplayName, summary.Idn);
            AddChildCheckBoxFilter(childCheckBoxFilter);
            autoCompleteBox.Text = null;
            updatingFiltersFromUi = false;
        }


        /// <summary>
        /// Registers this instance as recipient for each completed and error token that is set. The
        /// null arguments passed from ClearChildFilters are fine, because neither argument is read.
        /// </summary>
        private void AutoCompleteBoxLoaded(object sender, RoutedEventArgs e)
        {
            if (loaded)
                return;
            loaded = true;
            if (TopMessageTokens != null)
            {
                if (!string.IsNullOrEmpty(TopMessageTokens.MessageCompletedToken))
                    Messenger.Default.Register<IEnumerable<AutoCompleteDisplaySummary>>(this, TopMessageTokens.MessageCompletedToken, TopMessageCompleted);
                if (!string.IsNullOrEmpty(TopMessageTokens.MessageErrorToken))
                    Messenger.Default.Register<Exception>(this, TopMessageTokens.MessageErrorToken, TopMessageError);
            }
            if (AutoCompleteMessageTokens != null)
            {
                if (!string.IsNullOrEmpty(AutoCompleteMessageTokens.MessageCompletedToken))
                    Messenger.Default.Register<IEnumerable<AutoCompleteDisplaySummary>>(this, AutoCompleteMessageTokens.MessageCompletedToken, AutoCompletePopulatingCompleted);
                if (!string.IsNullOrEmpty(AutoCompleteMessageTokens.MessageErrorToken))
                    Messenger.Default.Register<Exception>(this, AutoCompleteMessageTokens.MessageErrorToken, AutoCompletePopulatingError);
            }
        }

        /// <summary>
        /// Checking All empties SelectedFilters (meaning All), checks every child, writes the empty
        /// list to the source and raises FilterChanged.
        /// </summary>
        private void CheckboxFilterChecked(object sender, RoutedEventArgs e) {
            if (inClearFilters || inCheckBoxFilterSync)
                return;

            inClearFilters = true;

            autoCompleteBox.Text = string.Empty;
            SelectedFilters.Clear();
            SyncChildCheckBoxFiltersWithAllCheckBox();

            UpdateBindingSource();
            inClearFilters = false;
            FireFilterChanged(new EventArgs());
        }

        /// <summary>
        /// Gives every child the All checkbox's state, which may be null when All is indeterminate.
        /// </summary>
        private void SyncChildCheckBoxFiltersWithAllCheckBox() {
            inCheckBoxFilterSync = true;
            foreach (CheckBoxValueFilter checkBoxValueFilter in ChildCheckBoxValueFilters) {
                checkBoxValueFilter.IsChecked = allCheckbox.IsChecked;
            }
            inCheckBoxFilterSync = false;
        }

        /// <summary>
        /// When the user unchecks All, the selection becomes the single NothingSelected entry and
        /// every child is unchecked. Example: All on, children 1 and 2 checked → afterwards
        /// SelectedFilters = {-1} and both children are off.
        /// </summary>
        private void CheckboxFilterUnchecked(object sender, RoutedEventArgs e)
        {
            if (inClearFilters || inCheckBoxFilterSync)
                return;

            

            inClearFilters = true;
            autoCompleteBox.Text = string.Empty;

            if (!updatingFiltersFromBackEnd && !updatingFiltersFromUi) {
                // This is meant to stop this from clearing filters when SelectedFilters is set from UI.
                SelectedFilters.Clear();
                SelectedFilters.Add(NothingSelected);
                SyncChildCheckBoxFiltersWithAllCheckBox();
            }

            UpdateBindingSource();
            inClearFilters = false;
            // During a UI-driven change the caller raises FilterChanged itself, so it is not
            // raised twice.
            if (!updatingFiltersFromUi) {
                FireFilterChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Only entries that are CheckBoxValueFilter are returned; any other IFilterControl in
        /// ControlFilters is skipped.
        /// </summary>
        private IEnumerable<CheckBoxValueFilter> ChildCheckBoxValueFilters
        {
            get
            {
                return ControlFilters.Where(controlFilter => controlFilter as CheckBoxValueFilter != null).Select(controlFilter => controlFilter as CheckBoxValueFilter);
            }
        }

        /// <summary>
        /// A top child starts in the same state as All and is added to SelectedFilters only when it
        /// is checked while All is off.
        /// </summary>
        public void AddTopChildCheckBoxFilter(CheckBoxValueFilter checkBoxFilter) {
            checkBoxFilter.IsChecked = allCheckbox.IsChecked == true;

            ControlFilters.Add(checkBoxFilter);
            checkBoxFilter.FilterChanged += ChildFilterChanged;
            spTopCheckBoxes.Children.Add(checkBoxFilter.MainUIElement);

            if (!updatingFiltersFromBackEnd) {
                if (allCheckbox.IsChecked == false && checkBoxFilter.IsChecked == true) {
                    SelectedFilters.Add(new AutoCompleteDisplaySummary() { DisplayName = checkBoxFilter.DisplayName, Idn = checkBoxFilter.ParameterValue });
                }
            }
        }

        /// <summary>
        /// Children added from the autocomplete box always start checked; they enter
        /// SelectedFilters only when All is off, because an empty list already means All.
        /// </summary>
        public void AddChildCheckBoxFilter(CheckBoxValueFilter checkBoxFilter)
        {
            checkBoxFilter.IsChecked = true;

            ControlFilters.Add(checkBoxFilter);
            checkBoxFilter.FilterChanged += ChildFilterChanged;
            spCheckBoxes.Children.Add(checkBoxFilter.MainUIElement);

            if (!updatingFiltersFromBackEnd) {
                if (allCheckbox.IsChecked == false) {
                    SelectedFilters.Add(new AutoCompleteDisplaySummary() { DisplayName = checkBoxFilter.DisplayName, Idn = checkBoxFilter.ParameterValue });
                }
            }
        }

        /// <summary>
        /// Rebuilds SelectedFilters from the checked children whenever one child changes. Example:
        /// children 1 on and 2 off give {1}; all off gives {NothingSelected}. Unchecking All here
        /// skips the Unchecked handler's clearing because updatingFiltersFromUi is set.
        /// </summary>
        public void ChildFilterChanged(object sender, EventArgs e)
        {
            if (inClearFilters || inCheckBoxFilterSync)
                return;

            updatingFiltersFromUi = true;
            allCheckbox.IsChecked = false;

            SelectedFilters.Clear();

            foreach (CheckBoxValueFilter childCheckBoxFilter in ChildCheckBoxValueFilters) {
                if (childCheckBoxFilter.IsChecked == true) {
                    SelectedFilters.Add(new AutoCompleteDisplaySummary() { DisplayName = childCheckBoxFilter.DisplayName, Idn = childCheckBoxFilter.ParameterValue });
                }
            }

            if (SelectedFilters.Count == 0) {
                SelectedFilters.Add(NothingSelected);
            }
            UpdateBindingSource();
            
            updatingFiltersFromUi = false;
            FireFilterChanged(new EventArgs());
        }

        /// <summary>
        /// Created on demand if the field is null, so callers always receive a list.
        /// </summary>
        public IList<IFilterControl> ControlFilters
        {
            get
            {
                return controlFilters ?? (controlFilters = new List<IFilterControl>());
            }
        }

        public bool FiltersAreChanged
        {
            get
            {
                // Counts as changed when All is false or indeterminate.
                return allCheckbox.IsChecked != true;
            }
        }


        /// <summary>
        /// Full reset: All checked, every child and its element removed, headers rebuilt, the empty
        /// list pushed to the source, then a fresh top-items request sent.
        /// </summary>
        public void ClearChildFilters()
        {
            inClearFilters = true;
            // Makes sure the reply tokens are registered before AddTopItems sends its request,
            // even if the box was never loaded.
            AutoCompleteBoxLoaded(null, null);
            // inClearFilters is already set, so this does not run CheckboxFilterChecked.
            allCheckbox.IsChecked = true;
            autoCompleteBox.Text = string.Empty;
            SyncChildCheckBoxFiltersWithAllCheckBox();
            SelectedFilters.Clear();
            if (controlFilters != null)
                controlFilters.Clear();
            if (spTopCheckBoxes != null)
            {
                spTopCheckBoxes.Children.Clear();
                spTopCheckBoxes.Children.Add(new TextBlock
                                                 {
                                                     Text = StringResources.TopLabel,
                                                     FontWeight = FontWeights.Bold
                                                 });
            }
            if (spCheckBoxes != null)
            {
                spCheckBoxes.Children.Clear();
                spCheckBoxes.Children.Add(new TextBlock
                                                 {
                                                     Text = StringResources.OtherLabel,
                                                     FontWeight = FontWeights.Bold
                                                 });
            }
            UpdateBindingSource();
            inClearFilters = false;
            AddTopItems();
        }


        public override void ClearFilters()
        {
            ClearChildFilters();
        }

        public override bool FilterIsChanged
        {
            get
            {
                return FiltersAreChanged;
            }
        }


        /// <summary>
        /// Lighter than ClearChildFilters: children stay in place and are only rechecked; no
        /// top-items request is sent.
        /// </summary>
        public override sealed void SetDefaults() {
            inClearFilters = true;

            allCheckbox.IsChecked = true;
            SelectedFilters.Clear();
            UpdateBindingSource();
            
            SyncChildCheckBoxFiltersWithAllCheckBox();

            inClearFilters = false;
        }

        public override UIElement MainUIElement
        {
            get
            {
                return spContent;
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
                
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null) {
                PropertyChanged(this, e);
            }
        }
        #endregion

        /// <summary>
        /// Stops the source being updated when changes come in on the back end, which
        /// might otherwise cause an update that triggers a change from the back end again.
        /// </summary>
        private void UpdateBindingSource() {
            if (updatingFiltersFromBackEnd) {
                return;
            }

            // The expression is null when no binding was set, as with the parameterless
            // constructor.
            BindingExpression bindingExpression = GetBindingExpression(SelectedFiltersProperty);
            if (bindingExpression != null) {
                bindingExpression.UpdateSource();
            }
        }
    }
}
