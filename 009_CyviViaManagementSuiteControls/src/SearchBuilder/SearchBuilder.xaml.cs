/*
 * Builds a search string from expression panels, one per criterion row, joined by the All/Any
 * operator chosen in a combo box. Panels raise add, remove and value-entered events that run
 * AddPanel, RemovePanel and ApplySearch. ApplySearch validates every panel, joins their
 * expressions with AND or OR, records a SavedSearch, groups panels by criterion into FilterSummary
 * boxes and raises OnSearchApplied. InitSearch and RunSavedSearch rebuild panels from a
 * SavedSearch. ClearControl resets everything to one empty panel, and setting SearchCriteria
 * triggers it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CyviVia.ManagementSuite.Controls.Resources;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    /// <summary>
    /// Interaction logic for SearchBuilder.xaml
    /// </summary>
    public partial class SearchBuilder : UserControl
    {
        /// <summary>
        /// Backs CanUserSaveSearch, which shows or hides both save buttons.
        /// </summary>
        private bool canUserSaveSearch;

        /// <summary>
        /// Refilled by each successful ApplySearch and replaced by ClearControl; exposed through
        /// SavedSearchObject.
        /// </summary>
        private SavedSearch savedSearch = new SavedSearch();
        /// <summary>
        /// Last applied expression; empty until a search passes validation, and empty again after
        /// ClearControl.
        /// </summary>
        private string searchExpression = String.Empty;

        /// <summary>
        /// Groups panels by their selected Criteria so that panels sharing a criterion share one
        /// FilterSummary box; rebuilt on every ApplySearch.
        /// </summary>
        private Dictionary<Criteria, List<ExpressionPanel>> dictFilterSummary = new Dictionary<Criteria, List<ExpressionPanel>>();

        public delegate void SearchApplied();
        public event SearchApplied OnSearchApplied;

        public delegate void CriteriaRemoved();
        public event CriteriaRemoved OnCriteriaRemoved;

        public delegate void SaveSearch();
        public event SaveSearch OnSaveSearch;

        /// <summary>
        /// Every new panel receives this list as its AvailableCriteria.
        /// </summary>
        private List<Criteria> searchCriteria = new List<Criteria>();
        private List<Operator> operators = new List<Operator>();

        public SearchBuilder()
        {
            InitializeComponent();

            // Defaults are All then Any, and index 0 is selected, so the combo box starts on All.
            operators.Add(new Operator(Operator.OperatorType.All));
            operators.Add(new Operator(Operator.OperatorType.Any));
            cbxAllAny.ItemsSource = operators;
            cbxAllAny.SelectedIndex = 0;
        }

        /// <summary>
        /// Restores a saved search without applying it; a null argument changes nothing, including
        /// visibility. The first operator whose Type matches is selected, and with no match the
        /// current selection stays. Existing panels are cleared and one panel is appended per saved
        /// expression, in order, so an empty SavedExpressions list leaves no panels.
        /// </summary>
        public void InitSearch(SavedSearch savedSearch)
        {
            if (savedSearch == null)
            {
                return;
            }

            if (cbxAllAny.Items.Count > 0)
            {
                for (int i = 0; i < cbxAllAny.Items.Count; i++)
                {
                    if ((cbxAllAny.Items[i] as Operator).Type == savedSearch.OperatorType)
                    {
                        cbxAllAny.SelectedIndex = i;
                        break;
                    }
                }
            }

            //add values for saved expressions
            itemsControlCriteria.Items.Clear();
            foreach (SavedExpression savedExpression in savedSearch.SavedExpressions)
            {
                // Each call appends a fresh panel through AddPanel(null) and then hands it the
                // saved field id, condition and value.
                this.AddPanel(savedExpression.CriteriaDBFieldId, savedExpression.ConditionType, savedExpression.Value);
            }

            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The summary view replaces the builder only when ApplySearch returns true, so a saved
        /// search that fails validation stays open for editing.
        /// </summary>
        public void RunSavedSearch(SavedSearch savedSearch)
        {
            this.InitSearch(savedSearch);
            if (this.ApplySearch())
            {
                this.pnlSearchBuilder.Visibility = Visibility.Collapsed;
                this.pnlSearchSummary.Visibility = Visibility.Visible;
            }
            this.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Removing the last panel returns early with no header change. With one panel left, or
        /// only one operator, the first panel is flagged IsSolePanel and the single-criterion
        /// header is shown; otherwise the multi-criteria header with the All/Any choice is shown.
        /// The search is not re-applied here.
        /// </summary>
        public void RemovePanel(ExpressionPanel pnl)
        {
            itemsControlCriteria.Items.Remove(pnl);

            if (itemsControlCriteria.Items.Count == 0)
            {
                return;
            }

            if (itemsControlCriteria.Items.Count == 1 || operators.Count == 1)
            {
                //mark the remaining panel to show and hide appropriate + - icons
                (itemsControlCriteria.Items[0] as ExpressionPanel).IsSolePanel = true;

                //switch headers
                txtBlkSingleSearchHdr.Visibility = Visibility.Visible;
                pnlMultiSearchHdr.Visibility = Visibility.Collapsed;
            }
            else
            {
                //switch headers
                txtBlkSingleSearchHdr.Visibility = Visibility.Collapsed;
                pnlMultiSearchHdr.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Creates a panel, wires its events back to this control and inserts it after pnlBefore,
        /// or at the end when pnlBefore is null. A panel added to an empty list is built as the
        /// sole panel; adding to a non-empty list clears IsSolePanel on every existing panel. The
        /// new panel preselects the first criterion no other panel uses: with criteria A, B, C and
        /// A and C in use, it gets B. If every criterion is in use, nothing is preselected.
        /// </summary>
        public ExpressionPanel AddPanel(ExpressionPanel pnlBefore)
        {
            ExpressionPanel pnl = null;
            if (itemsControlCriteria.Items.Count == 0)
            {
                pnl = new ExpressionPanel(true);
            }
            else
            {
                foreach (ExpressionPanel p in itemsControlCriteria.Items)
                {
                    p.IsSolePanel = false;
                }
                pnl = new ExpressionPanel(false);
            }

            pnl.OnAddPanel += new ExpressionPanel.AddPanel(OnAddPanel);
            pnl.OnRemovePanel += new ExpressionPanel.RemovePanel(OnRemovePanel);
            pnl.OnValueEntered += new ExpressionPanel.ValueEntered(OnValueEntered);

            pnl.AvailableCriteria = this.SearchCriteria;

            pnl.Margin = new Thickness(4, 0, 4, 0);
            if (itemsControlCriteria.Items.Count > 0)
            {
                foreach (Criteria crt in SearchCriteria)
                {
                    bool found = false;
                    foreach (ExpressionPanel p in itemsControlCriteria.Items)
                    {
                        if (p.SelectedCriteria == crt)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        pnl.SelectedCriteria = crt;
                        break;
                    }
                }
            }

            if (pnlBefore == null)
            {
                itemsControlCriteria.Items.Add(pnl);
            }
            else
            {
                // IndexOf + 1 places the new panel directly below the panel whose add button
                // raised the event.
                itemsControlCriteria.Items.Insert(itemsControlCriteria.Items.IndexOf(pnlBefore) + 1, pnl);
            }

            // A single panel or a single operator leaves nothing to choose, so the
            // single-criterion header is used, the same rule as in RemovePanel.
            if (itemsControlCriteria.Items.Count == 1 || operators.Count == 1)
            {
                //switch headers
                txtBlkSingleSearchHdr.Visibility = Visibility.Visible;
                pnlMultiSearchHdr.Visibility = Visibility.Collapsed;
            }
            else
            {
                //switch headers
                txtBlkSingleSearchHdr.Visibility = Visibility.Collapsed;
                pnlMultiSearchHdr.Visibility = Visibility.Visible;
            }

            return pnl;
        }

        /// <summary>
        /// OnCriteriaRemoved is raised only when raiseEvent is true and a handler is attached.
        /// </summary>
        public void ClearSearch(bool raiseEvent)
        {
            this.ClearControl();
            if (raiseEvent && OnCriteriaRemoved != null)
                OnCriteriaRemoved();
        }

        /// <summary>
        /// Every value entered in a panel re-runs the search; invalid input only makes ApplySearch
        /// return false.
        /// </summary>
        void OnValueEntered()
        {
            ApplySearch();
        }

        void OnAddPanel(ExpressionPanel sender)
        {
            this.AddPanel(sender);
        }

        void OnRemovePanel(ExpressionPanel sender)
        {
            this.RemovePanel(sender);
        }

        /// <summary>
        /// Used by InitSearch to append a panel and fill it from saved data.
        /// </summary>
        public void AddPanel(string criteriaFieldId, Condition.ConditionType conditionType, object value)
        {
            ExpressionPanel pnl = this.AddPanel((ExpressionPanel)null);
            pnl.SetValues(criteriaFieldId, conditionType, value);
        }

        /// <summary>
        /// Calls Validate on every panel without stopping at the first failure, and returns true
        /// only when no panel failed; with no panels it returns true.
        /// </summary>
        public bool ValidateInput()
        {
            bool value = false;
            ExpressionPanel errorPanel = null;

            foreach (ExpressionPanel pnl in this.itemsControlCriteria.Items)
            {
                if (!pnl.Validate())
                {
                    errorPanel = pnl;
                }
            }

            if (errorPanel != null)
            {
                value = false;
            }
            else
            {
                value = true;
            }

            return value;
        }

        /// <summary>
        /// Returns false and leaves the previous expression, saved search and summaries untouched
        /// when any panel fails validation.
        /// </summary>
        bool ApplySearch()
        {
            if (!this.ValidateInput())
            {
                return false;
            }

            searchExpression = String.Empty;

            int count = this.itemsControlCriteria.Items.Count;

            // One panel's expression is used as it is. Otherwise expressions are joined in display
            // order: panels A, B, C give "A AND B AND C" under All and "A OR B OR C" under Any.
            // With no panels the loop adds nothing and the expression stays empty.
            if (count == 1)
            {
                ExpressionPanel pnl = this.itemsControlCriteria.Items[0] as ExpressionPanel;
                searchExpression = pnl.Expression;
            }
            else
            {
                foreach (ExpressionPanel pnl in this.itemsControlCriteria.Items)
                {
                    searchExpression += pnl.Expression;

                    Operator op = this.cbxAllAny.SelectedItem as Operator;

                    // No separator follows the last panel, which is found by reference against the
                    // item at count - 1.
                    if (pnl != this.itemsControlCriteria.Items[count - 1])
                    {
                        if (op.Type == Operator.OperatorType.All)
                        {
                            searchExpression += " AND ";
                        }
                        else
                        {
                            searchExpression += " OR ";
                        }
                    }
                }
            }

            //set operator type
            Operator savedOp = this.cbxAllAny.SelectedItem as Operator;
            // The operator and each panel's SavedExpression are stored so that InitSearch can
            // rebuild this search later.
            this.savedSearch.OperatorType = savedOp.Type;

            //save saved expressions
            this.savedSearch.SavedExpressions.Clear();
            // Both collections are rebuilt from scratch so that removed panels leave no stale
            // entries.
            this.dictFilterSummary.Clear();
            foreach (ExpressionPanel pnl in this.itemsControlCriteria.Items)
            {
                this.savedSearch.SavedExpressions.Add(pnl.SavedExpression);

                if (dictFilterSummary.ContainsKey(pnl.SelectedCriteria))
                {
                    dictFilterSummary[pnl.SelectedCriteria].Add(pnl);
                }
                else
                {
                    List<ExpressionPanel> pnlList = new List<ExpressionPanel>();
                    pnlList.Add(pnl);
                    dictFilterSummary.Add(pnl.SelectedCriteria, pnlList);
                }
            }

            // Old boxes are dropped, then one box is added per distinct criterion.
            pnlFilters.Children.Clear();

            //create filter summary boxes
            foreach (KeyValuePair<Criteria, List<ExpressionPanel>> filter in dictFilterSummary)
            {
                FilterSummary fs = new FilterSummary();
                fs.ExpressionPanels = filter.Value;
                fs.Margin = new Thickness(0, 0, 5, 8);
                fs.OnClearCriteria += new FilterSummary.ClearCriteria(filter_OnClearCriteria);
                pnlFilters.Children.Add(fs);
            }

            //enable save button
            this.btnSaveAs.IsEnabled = true;
            // Saving becomes possible only after a search has been applied; ClearControl disables
            // both buttons again.
            this.btnSaveAs2.IsEnabled = true;

            if (OnSearchApplied != null)
            {
                OnSearchApplied();
            }

            return true;
        }

        /// <summary>
        /// Removes every panel grouped in the cleared box. If panels remain, the search is
        /// re-applied to rebuild the expression and the summaries. Otherwise the builder is reset
        /// and OnCriteriaRemoved tells the owner that no criteria are left.
        /// </summary>
        void filter_OnClearCriteria(FilterSummary sender)
        {
            FilterSummary filter = sender as FilterSummary;
            if (filter != null)
            {
                foreach (ExpressionPanel p in filter.ExpressionPanels)
                {
                    this.RemovePanel(p);
                }

                if (itemsControlCriteria.Items.Count > 0)
                {
                    ApplySearch();
                }
                else
                {
                    this.ClearControl();

                    //raise dataclear to notify form so it can reset datatable
                    if (OnCriteriaRemoved != null)
                        OnCriteriaRemoved();
                }
            }
        }

        /// <summary>
        /// Resets to the initial state: no summaries, empty expression, save buttons disabled and
        /// exactly one new panel, so the builder never starts empty. The builder view is switched
        /// on inside the control, but the whole control is collapsed until InitSearch or
        /// RunSavedSearch shows it.
        /// </summary>
        void ClearControl()
        {
            this.itemsControlCriteria.Items.Clear();
            this.pnlFilters.Children.Clear();
            // A new object rather than a cleared one, so a SavedSearch already handed out through
            // SavedSearchObject keeps its contents.
            this.savedSearch = new SavedSearch();
            this.btnSaveAs.IsEnabled = false;
            this.btnSaveAs2.IsEnabled = false;
            this.searchExpression = String.Empty;
            this.AddPanel((ExpressionPanel)null);
            this.pnlSearchBuilder.Visibility = Visibility.Visible;
            this.pnlSearchSummary.Visibility = Visibility.Collapsed;
            this.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Rebinds the combo box, selects the first operator and sets the single-criterion header
        /// text from that operator's type. An empty list gets All and Any added to that same list
        /// instance, so the caller's list is filled as well.
        /// </summary>
        public List<Operator> SearchOperators
        {
            set
            {
                operators = value;
                if (operators.Count > 0)
                {
                    cbxAllAny.ItemsSource = operators;
                    cbxAllAny.SelectedIndex = 0;
                    if (operators[0].Type == Operator.OperatorType.All)
                    {
                        txtBlkSingleSearchHdr.Text = ObdeNorStrings.SEARCHBLDR_SINGLE_CRITERIA_ALL_HDR;
                    }
                    else
                    {
                        txtBlkSingleSearchHdr.Text = ObdeNorStrings.SEARCHBLDR_SINGLE_CRITERIA_ANY_HDR;
                    }
                }
                else
                {   //operator list is empty so go back to default
                    operators.Add(new Operator(Operator.OperatorType.All));
                    operators.Add(new Operator(Operator.OperatorType.Any));
                    cbxAllAny.ItemsSource = operators;
                    cbxAllAny.SelectedIndex = 0;
                    txtBlkSingleSearchHdr.Text = ObdeNorStrings.SEARCHBLDR_SINGLE_CRITERIA_ALL_HDR;
                }
            }
            get { return operators; }
        }

        /// <summary>
        /// Assigning criteria resets the whole control; the field is stored first because
        /// ClearControl builds the first panel from this list.
        /// </summary>
        public List<Criteria> SearchCriteria
        {
            set 
            { 
                searchCriteria = value;
                ClearControl();
            }
            get { return searchCriteria; }
        }

        /// <summary>
        /// Builds a new list of each panel's criterion in display order, with one entry per panel
        /// even when criteria repeat.
        /// </summary>
        public List<Criteria> SelectedSearchCriteria
        {
            get
            {
                List<Criteria> crtList = new List<Criteria>();

                foreach (ExpressionPanel pnl in this.itemsControlCriteria.Items)
                {
                    crtList.Add(pnl.SelectedCriteria);
                }

                return crtList;
            }
        }                    
        
        public string SearchExpression
        {
            get { return searchExpression; }
        }

        public SavedSearch SavedSearchObject
        {
            get { return savedSearch; }
        }

        /// <summary>
        /// Unlike ClearSearch(false), this always notifies any subscriber so the owner can reset
        /// its data.
        /// </summary>
        private void btnRemoveAll_Click(object sender, RoutedEventArgs e)
        {
            ClearControl();
            //raise dataclear to notify form so it can reset datatable
            if(OnCriteriaRemoved != null)
                OnCriteriaRemoved();
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            ApplySearch();
        }

        /// <summary>
        /// This button and the hide button below only swap between the editable builder and the
        /// summary boxes; the search itself is unchanged.
        /// </summary>
        private void btnShowCriteria_Click(object sender, RoutedEventArgs e)
        {
            this.pnlSearchBuilder.Visibility = Visibility.Visible;
            this.pnlSearchSummary.Visibility = Visibility.Collapsed;
        }

        private void btnHideCriteria_Click(object sender, RoutedEventArgs e)
        {
            this.pnlSearchBuilder.Visibility = Visibility.Collapsed;
            this.pnlSearchSummary.Visibility = Visibility.Visible;
        }

        public bool CanUserSaveSearch
        {
            set
            {
                canUserSaveSearch = value;
                if (canUserSaveSearch)
                {
                    this.btnSaveAs.Visibility = Visibility.Visible;
                    this.btnSaveAs2.Visibility = Visibility.Visible;
                }
                else
                {
                    this.btnSaveAs.Visibility = Visibility.Collapsed;
                    this.btnSaveAs2.Visibility = Visibility.Collapsed;
                }
            }
            get { return canUserSaveSearch; }
        }

        /// <summary>
        /// Saving is left to the subscriber, which can read SavedSearchObject.
        /// </summary>
        private void btnSaveAs_Click(object sender, RoutedEventArgs e)
        {
            if(this.OnSaveSearch != null)
                OnSaveSearch();
        }
    }
}
