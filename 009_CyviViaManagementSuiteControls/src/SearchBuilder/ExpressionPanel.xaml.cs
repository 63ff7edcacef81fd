/*
 * One row of a search builder. The user picks a Criteria, then one of that criteria's valid
 * Conditions. The condition handler then shows a single value editor inside gridValues: a text
 * box, a single date, the within-interval panel, the between-dates panel or the enum combo box.
 * The read-only properties turn whichever editor is visible into query text, into a
 * SavedExpression that SetValues can later load back into the row, or into a tooltip. Editor
 * visibility is the shared state that every generator branches on, so AvailableCriteria must be
 * set before any selection works. The add, remove and value-entered events let the control that
 * holds several rows manage them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text;
using Telerik.Windows.Controls.Primitives;
using CyviVia.ManagementSuite.Controls.Extensions;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public partial class ExpressionPanel : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ExpressionPanel()
        {
            // This constructor skips InitPanels, so the interval combo has no items and the date
            // pickers keep their XAML defaults.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public ExpressionPanel(bool isOnlyPanel)
        {
            InitializeComponent();
            // InitPanels runs before IsSolePanel is set. The IsSolePanel setter enables or
            // disables btnRemove, which must already exist after InitializeComponent.
            InitPanels();
            IsSolePanel = isOnlyPanel;
        }

        /// <summary>
        /// Raised by the plus button, with this panel as the sender.
        /// </summary>
        public delegate void AddPanel(ExpressionPanel sender);
        public event AddPanel OnAddPanel;

        /// <summary>
        /// Raised by the minus button, with this panel as the sender.
        /// </summary>
        public delegate void RemovePanel(ExpressionPanel sender);
        public event RemovePanel OnRemovePanel;

        /// <summary>
        /// Raised when Return is pressed in the string value text box.
        /// </summary>
        public delegate void ValueEntered();
        public event ValueEntered OnValueEntered;

        /// <summary>
        /// Starts as an empty list, so SelectedCriteria ignores every value until AvailableCriteria
        /// has been set.
        /// </summary>
        private List<Criteria> availCriteria = new List<Criteria>();
        private Criteria selectedCriteria = null;
        private Condition selectedCondition = null;
        /// <summary>
        /// Only the field behind IsSolePanel; when only the field changes, the Remove button is not
        /// updated.
        /// </summary>
        private bool isSolePanel = true;

        /// <summary>
        /// Init other UI controls.
        /// </summary>
        private void InitPanels()
        {
            //Init the "within" text box.
            txtBoxWithinValue.Value = 1;

            // The order of this list is the order shown in the combo box, and index 0 (Days) is
            // the default interval.
            List<SearchDate> dateList = new List<SearchDate>();
            dateList.Add(new SearchDate(SearchDate.DateType.Days));
            dateList.Add(new SearchDate(SearchDate.DateType.Weeks));
            dateList.Add(new SearchDate(SearchDate.DateType.Months));
            dateList.Add(new SearchDate(SearchDate.DateType.Years));

            cbxWithinValue.ItemsSource = dateList;
            cbxWithinValue.SelectedIndex = 0;

            //Init the date picker for single date value.
            datePickerSingle.SelectedDate = DateTime.Today;

            //Init the date picker for the last day in between two days condition.
            datePickerLast.SelectedDate = DateTime.Today;

            //Init the date picker for the first day in between two days condition.
            datePickerFirst.SelectedDate = DateTime.Today.AddMonths(-1);
        }

        /// <summary>
        /// Set the panel to the specified settings.
        /// </summary>
        public void SetValues(string criteriaFieldId, Condition.ConditionType conditionType, object value)
        {
            //Select the criteria in the combo box.
            int count = cbxCriteria.Items.Count;

            // Criteria are matched by DBFieldId. Setting SelectedIndex fires
            // cbxCriteria_SelectionChanged, which reloads the condition list before the condition
            // loop below runs. If nothing matches, the current selection stays.
            if (count > 0)
            {
                for (int idx = 0; idx < count; idx++)
                {
                    if ((cbxCriteria.Items[idx] as Criteria).DBFieldId == criteriaFieldId)
                    {
                        cbxCriteria.SelectedIndex = idx;
                        break;
                    }
                }
            }

            //Select the condition in the combo box.
            count = cbxCondition.Items.Count;

            // This must come after the criteria step, because cbxCondition's items come from the
            // criteria that was just selected. Selecting a condition fires
            // cbxCondition_SelectionChanged, which makes the matching value editor visible before
            // the value is filled in below.
            if (count > 0)
            {
                for (int idx = 0; idx < count; idx++)
                {
                    if ((cbxCondition.Items[idx] as Condition).Type == conditionType)
                    {
                        cbxCondition.SelectedIndex = idx;
                        break;
                    }
                }
            }

            //Set the value to the value text box.
            if (value is string)
            {
               // The runtime type of value decides which editor to fill. These are the same types
               // GenerateSavedExpression stores for each visible editor.
               txtBoxStringValue.Text = value.ToString();
            }
            else if (value is DateTime)
            {
                datePickerSingle.SelectedDate = (DateTime)value;
            }
            else if (value is SearchValue)
            {
                // The enum value is matched by Id, so a stored SearchValue selects the combo item
                // with the same Id even when it is a different object.
                SearchValue searchValue = (SearchValue)value;

                //Select the SearchValue in the combo box.
                count = cbxValues.Items.Count;

                if (count > 0)
                {
                    for (int idx = 0; idx < count; idx++)
                    {
                        if ((cbxValues.Items[idx] as SearchValue).Id == searchValue.Id)
                        {
                            cbxValues.SelectedIndex = idx;
                            break;
                        }
                    }
                }
            }
            else if (value is WithinDate)
            {
                // Both the number and the interval unit are restored; the unit is matched on
                // SearchDate.Type.
                WithinDate withinDateValue = (WithinDate)value;

                //Set the within date value.
                txtBoxWithinValue.Value = withinDateValue.IntervalValue;

                //Select the interval in the combo box.
                count = cbxWithinValue.Items.Count;

                if (count > 0)
                {
                    for (int idx = 0; idx < count; idx++)
                    {
                        if ((cbxWithinValue.Items[idx] as SearchDate).Type == withinDateValue.IntervalType)
                        {
                            cbxWithinValue.SelectedIndex = idx;
                            break;
                        }
                    }
                }
            }
            else if (value is BetweenDates)
            {
                BetweenDates betweenDatesValue = (BetweenDates)value;

                // Both dates are assigned exactly as stored; nothing checks that FirstDate comes
                // before LastDate.
                datePickerFirst.SelectedDate = betweenDatesValue.FirstDate;
                datePickerLast.SelectedDate = betweenDatesValue.LastDate;
            }
        }
        
        /// <summary>
        /// Validate the value controls that are currently visible.
        /// </summary>
        public bool Validate()
        {
            //Text box for string value.
            if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
            {
                // Only editors that are currently visible are checked. Each check first clears the
                // control's earlier validation error and returns false at the first missing value.
                txtBoxStringValue.ClearValidationError();

                // Only an empty string fails; text made only of spaces is accepted.
                if (txtBoxStringValue.Text == string.Empty)
                {
                    //User hasn't entered a value for string value.
                    txtBoxStringValue.SetValidation(CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.SEARCHBLDR_ENTER_VALUE);
                    txtBoxStringValue.RaiseValidationError();

                    return false;
                }
            }

            //Numeric text box and date interval combo with value of days, weeks, months or years.
            if (pnlWithinDate.Visibility == System.Windows.Visibility.Visible)
            {
                txtBoxWithinValue.ClearValidationError();

                // An empty numeric box has no Value, and GenerateSavedExpression and GetWithinDate
                // read .Value from it, so this check has to pass before either is used.
                if (!txtBoxWithinValue.Value.HasValue)
                {
                    txtBoxWithinValue.SetValidation(CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.SEARCHBLDR_ENTER_VALUE);
                    txtBoxWithinValue.RaiseValidationError();

                    return false;
                }
            }

            //Date picker with a single date.
            if (datePickerSingle.Visibility == System.Windows.Visibility.Visible)
            {
                datePickerSingle.ClearValidationError();

                if (!datePickerSingle.SelectedDate.HasValue)
                {
                    datePickerSingle.SetValidation(CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.SEARCHBLDR_ENTER_DATE);
                    datePickerSingle.RaiseValidationError();

                    return false;
                }
            }

            //Date pickers with values between two days.
            if (pnlBetweenDate.Visibility == System.Windows.Visibility.Visible)
            {
                // Both pickers are checked before returning, so each missing date shows its own
                // error in a single pass.
                bool retValue = true;
                datePickerFirst.ClearValidationError();
                datePickerLast.ClearValidationError();

                if (!datePickerFirst.SelectedDate.HasValue)
                {
                    datePickerFirst.SetValidation(CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.SEARCHBLDR_ENTER_DATE);
                    datePickerFirst.RaiseValidationError();
                    retValue = false;
                }

                if (!datePickerLast.SelectedDate.HasValue)
                {
                    datePickerLast.SetValidation(CyviVia.ManagementSuite.Controls.Resources.ObdeNorStrings.SEARCHBLDR_ENTER_DATE);
                    datePickerLast.RaiseValidationError();
                    retValue = false;
                }

                return retValue;
            }

            // Also returns true when no editor is visible, which is the case for field types that
            // cbxCondition_SelectionChanged gives no editor.
            return true;
        }

        /// <summary>
        /// Generate the query string for this panel
        /// </summary>
        private string GenerateExpression()
        {
            // Example: DBFieldId Price with Is and text 10 gives: Price = "10". The field id and
            // operator are always written first, and the value follows in a form chosen by the
            // condition.
            StringBuilder strBldr = new StringBuilder();

            //this shouldn't happen.  Criteria should never be null.
            if (selectedCriteria == null)
                return string.Empty;

            //Append basic query format.
            //DBFieldId + conditionValue(=,!=,etc.) + value.            
            strBldr.Append(selectedCriteria.DBFieldId + " " + selectedCondition.Value + " ");

            // The Is, IsNot, IsBefore and IsAfter case below handles strings, single dates and
            // enum values, because all three of these editors can be visible for those conditions.
            switch (selectedCondition.Type)
            {                
                case Condition.ConditionType.Is:
                case Condition.ConditionType.IsNot:
                case Condition.ConditionType.IsBefore:
                case Condition.ConditionType.IsAfter:
                    {
                        if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
                        {
                            // String values are wrapped in double quotes; dates and enum ids are
                            // written without quotes.
                            strBldr.Append("\"" + txtBoxStringValue.Text + "\"");

                        }
                        else if (datePickerSingle.Visibility == System.Windows.Visibility.Visible)
                        {
                            // ToShortDateString follows the current culture's short date format,
                            // so the exact text depends on the machine it runs on.
                            strBldr.Append(datePickerSingle.SelectedDate.Value.ToShortDateString());
                        }
                        else if (cbxValues.Visibility == System.Windows.Visibility.Visible)
                        {
                            SearchValue value = (SearchValue)cbxValues.SelectedItem;

                            // The query uses the enum value's Id, while the tooltip shows its
                            // DisplayName.
                            strBldr.Append(value.Id);
                        }

                        break;
                    }
                case Condition.ConditionType.Contains:
                case Condition.ConditionType.DoesNotContain:
                    {
                        if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
                        {
                            // With % on both sides, LIKE matches the text anywhere in the field.
                            // StartsWith puts % only after the text and EndsWith only before it.
                            strBldr.Append("\"%" + txtBoxStringValue.Text + "%\"");
                        }

                        break;
                    }
                case Condition.ConditionType.StartsWith:
                    {
                        if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
                        {
                            strBldr.Append("\"" + txtBoxStringValue.Text + "%\"");
                        }

                        break;
                    }
                case Condition.ConditionType.EndsWith:
                    {
                        if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
                        {
                            strBldr.Append("\"%" + txtBoxStringValue.Text + "\"");
                        }

                        break;
                    }
                case Condition.ConditionType.IsInTheLast:
                    {
                        if (pnlWithinDate.Visibility == System.Windows.Visibility.Visible)
                        {
                            //Since "within" condition is >= and <= a date, we need to append
                            //a less than equal.
                            strBldr.Insert(0, "(");
                            // Worked example: field D with IsInTheLast 2 Weeks, built on day T,
                            // gives (D >= T-14 AND D <= T). The opening parenthesis is inserted at
                            // position 0, so the AND-joined pair stays one unit.
                            strBldr.Append(GetWithinDate() + " AND " + selectedCriteria.DBFieldId + " <= " + DateTime.Today.ToShortDateString() + ")");
                        }

                        break;
                    }
                case Condition.ConditionType.IsNotInTheLast:
                    {
                        if (pnlWithinDate.Visibility == System.Windows.Visibility.Visible)
                        {
                            // Combined with the < operator, this gives D < start of the interval;
                            // for example, 3 Days matches dates earlier than today minus 3 days.
                            // No upper bound is added.
                            strBldr.Append(GetWithinDate());
                        }

                        break;
                    }
                case Condition.ConditionType.IsBetween:
                    {
                        if (pnlBetweenDate.Visibility == System.Windows.Visibility.Visible)
                        {
                            strBldr.Insert(0, "(");
                            // Same wrapping as IsInTheLast: (D >= first AND D <= last), with both
                            // picker dates included as chosen.
                            strBldr.Append(datePickerFirst.SelectedDate.Value.ToShortDateString() + " AND " + selectedCriteria.DBFieldId + " <= " + datePickerLast.SelectedDate.Value.ToShortDateString() + ")");
                        }

                        break;
                    }
                default:
                    {
                        //Shouldn't happen!
                        //Strictly for debugging and testing.
                        System.Diagnostics.Debug.Assert(false);
                        break;
                    }
            }

            return strBldr.ToString();
        }

        /// <summary>
        /// Generate the expression object for this panel.
        /// </summary>
        private SavedExpression GenerateSavedExpression()
        {
            // Value gets one of the types that SetValues recognizes, picked by which editor is
            // visible: string, DateTime, WithinDate, BetweenDates or SearchValue.
            SavedExpression savedExpression = new SavedExpression();

            // With no criteria selected, the result is null instead of an empty SavedExpression.
            if (selectedCriteria == null)
                return null;

            savedExpression.CriteriaDBFieldId = selectedCriteria.DBFieldId;
            savedExpression.ConditionType = selectedCondition.Type;
            // The finished query text is stored next to the raw parts, so a saved row can be used
            // as a query as it is and can also be loaded back into the editors.
            savedExpression.SearchExpression = GenerateExpression();

            if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
            {
                savedExpression.Value = txtBoxStringValue.Text;
            }
            else if (datePickerSingle.Visibility == System.Windows.Visibility.Visible)
            {
                savedExpression.Value = datePickerSingle.SelectedDate.Value;
            }
            else if (pnlWithinDate.Visibility == System.Windows.Visibility.Visible)
            {
                WithinDate within = new WithinDate();
                // This reads .Value from a nullable, which requires a number in the box; Validate
                // reports an empty box.
                within.IntervalValue = txtBoxWithinValue.Value.Value;

                SearchDate date = cbxWithinValue.SelectedItem as SearchDate;
                within.IntervalType = date.Type;

                savedExpression.Value = within;
            }
            else if (pnlBetweenDate.Visibility == System.Windows.Visibility.Visible)
            {
                BetweenDates between = new BetweenDates();
                between.FirstDate = datePickerFirst.SelectedDate.Value;
                between.LastDate = datePickerLast.SelectedDate.Value;

                savedExpression.Value = between;
            }
            else if (cbxValues.Visibility == System.Windows.Visibility.Visible)
            {
                SearchValue value = cbxValues.SelectedItem as SearchValue;
                savedExpression.Value = value;
            }

            return savedExpression;
        }

        /// <summary>
        /// Calculate the date the user asked for.
        /// </summary>
        private string GetWithinDate()
        {
            // The interval counts back from today. For example, 3 Days gives today minus 3 days
            // and 2 Weeks gives today minus 14 days. Months and Years keep the day of the month
            // where possible; AddMonths moves to the month's last day when needed, so one month
            // before 31 March is the last day of February.
            int interval = (int)txtBoxWithinValue.Value.Value;

            switch (((SearchDate)cbxWithinValue.SelectedItem).Type)
            {
                case SearchDate.DateType.Days:
                    {
                        DateTime date = DateTime.Today;
                        date = date.AddDays(interval * -1);

                        return date.ToShortDateString();
                    }
                case SearchDate.DateType.Weeks:
                    {
                        DateTime date = DateTime.Today;
                        date = date.AddDays(interval * -7);

                        return date.ToShortDateString();
                    }
                case SearchDate.DateType.Months:
                    {
                        DateTime date = DateTime.Today;
                        date = date.AddMonths(interval * -1);

                        return date.ToShortDateString();
                    }
                case SearchDate.DateType.Years:
                    {
                        DateTime date = DateTime.Today;
                        date = date.AddYears(interval * -1);

                        return date.ToShortDateString();
                    }
                default:
                    {
                        // Reached only for a DateType that none of the cases cover.
                        System.Diagnostics.Debug.Assert(false);
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Generate the tool tips for this panel.
        /// </summary>
        private string GenerateToolTip()
        {
            // Builds the same sentence shape as GenerateExpression, but from display names, so the
            // user sees readable labels instead of operators.
            StringBuilder strBldr = new StringBuilder();

            if (selectedCriteria == null)
                return string.Empty;

            //Append basic display format.
            //Criteria name + condition name + value.            
            strBldr.Append(selectedCriteria.DisplayName + " " + selectedCondition.DisplayName + " ");

            // For the within conditions, the tooltip shows the number and unit (for example "2
            // Weeks") rather than the computed date that the query uses.
            switch (selectedCondition.Type)
            {
                case Condition.ConditionType.Is:
                case Condition.ConditionType.IsNot:
                case Condition.ConditionType.IsBefore:
                case Condition.ConditionType.IsAfter:
                case Condition.ConditionType.Contains:
                case Condition.ConditionType.DoesNotContain:                    
                case Condition.ConditionType.StartsWith:
                case Condition.ConditionType.EndsWith:
                    {
                        if (txtBoxStringValue.Visibility == System.Windows.Visibility.Visible)
                        {
                            strBldr.Append("\"" + txtBoxStringValue.Text + "\"");
                        }
                        else if (datePickerSingle.Visibility == Visibility.Visible)
                        {
                            strBldr.Append(datePickerSingle.SelectedDate.Value.ToShortDateString());
                        }
                        else if (cbxValues.Visibility == Visibility.Visible)
                        {
                            SearchValue value = (SearchValue)cbxValues.SelectedItem;

                            // Here the enum's DisplayName is shown, where the query uses its Id.
                            strBldr.Append(value.DisplayName);
                        }

                        break;
                    }
                case Condition.ConditionType.IsInTheLast:
                case Condition.ConditionType.IsNotInTheLast:
                    {
                        if (pnlWithinDate.Visibility == System.Windows.Visibility.Visible)
                        {
                            strBldr.Append(txtBoxWithinValue.Value.Value.ToString() + " ");

                            SearchDate searchDate = (SearchDate)cbxWithinValue.SelectedItem;
                            strBldr.Append(searchDate.DisplayName);
                        }

                        break;
                    }
                case Condition.ConditionType.IsBetween:
                    {
                        if (pnlBetweenDate.Visibility == System.Windows.Visibility.Visible)
                        {
                            // A between tooltip shows both dates joined by AND, without repeating
                            // the field name the way the query text does.
                            strBldr.Append(datePickerFirst.SelectedDate.Value.ToShortDateString() + " AND " +
                                datePickerLast.SelectedDate.Value.ToShortDateString());
                        }

                        break;
                    }
            }
            return strBldr.ToString();
        }

        /// <summary>
        /// Get/set the list of Criteria.
        /// </summary>
        public List<Criteria> AvailableCriteria
        {
            get { return availCriteria; }
            set
            {
                // Binding the list and selecting index 0 fires cbxCriteria_SelectionChanged, so
                // the first criteria's conditions and value editor are ready right away.
                availCriteria = value;
                cbxCriteria.ItemsSource = value;

                if (cbxCriteria.Items.Count > 0)
                    cbxCriteria.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Get the expression for this panel.
        /// </summary>
        public string Expression
        {
            get { return GenerateExpression(); }
        }

        /// <summary>
        /// Get the expression container for this panel.
        /// </summary>
        public SavedExpression SavedExpression
        {
            get { return GenerateSavedExpression(); }
        }

        /// <summary>
        /// Get the tool tip for this entire panel.
        /// </summary>
        public string ExpressionToolTip
        {
            get { return GenerateToolTip(); }
        }

        /// <summary>
        /// Set the selected criteria.
        /// </summary>
        public Criteria SelectedCriteria
        {
            get { return selectedCriteria; }
            set
            {
                // A value that is not in availCriteria, compared with List.Contains, is ignored
                // without error. Setting SelectedItem also fires the criteria selection handler.
                if (availCriteria.Contains(value))
                {
                    selectedCriteria = value;
                    cbxCriteria.SelectedItem = value;
                }
            }
        }

        /// <summary>
        /// Is this the only panel in the expression list.
        /// </summary>
        public bool IsSolePanel
        {
            get
            {
                return isSolePanel;
            }
            set
            {
                // When this row is the only one, btnRemove is disabled, so the last remaining row
                // cannot be removed from its own button.
                isSolePanel = value;

                if (isSolePanel)
                {
                    //Disable Remove button.
                    btnRemove.IsEnabled = false;
                }
                else
                {
                    //Enable Remove button.
                    btnRemove.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Handle the Criteria combo box selection change.
        /// </summary>
        private void cbxCriteria_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selecting index 0 of the criteria's ValidConditions fires
            // cbxCondition_SelectionChanged, which picks the value editor. A null selection leaves
            // the condition list unchanged.
            selectedCriteria = (Criteria)cbxCriteria.SelectedItem;
            if (selectedCriteria != null)
            {
                cbxCondition.ItemsSource = selectedCriteria.ValidConditions;

                if (cbxCondition.Items.Count > 0)
                    cbxCondition.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Handle the Condition combo box selection change.
        /// </summary>
        private void cbxCondition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selection can be null, for example while ItemsSource is being replaced;
            // returning early keeps the editor that is currently shown.
            selectedCondition = (Condition)cbxCondition.SelectedItem;

            if(selectedCondition == null)
                return;

            //First clear all of the grid's young.
            foreach(object childControl in gridValues.Children)
            {
                // Every editor is collapsed first, so only the one chosen below is visible; the
                // generators and Validate test visibility to find the active editor.
                if (childControl is FrameworkElement)
                    ((FrameworkElement)childControl).Visibility = System.Windows.Visibility.Collapsed;
            }

            // Only the string, datetime and enum field types make an editor visible; any other
            // type leaves all editors collapsed.
            switch(selectedCriteria.FieldType)
            {
                case Constants.FIELDTYPE_STRING:
                    {
                        txtBoxStringValue.Visibility = Visibility.Visible;
                        break;
                    }
                case Constants.FIELDTYPE_DATETIME:
                    {
                        //Single date picker.
                        if (selectedCondition.Type == Condition.ConditionType.Is ||
                            (selectedCondition.Type == Condition.ConditionType.IsNot || 
                            (selectedCondition.Type == Condition.ConditionType.IsAfter) ||
                            (selectedCondition.Type == Condition.ConditionType.IsBefore)))
                        {
                            datePickerSingle.Visibility = Visibility.Visible;
                        }
                        //Within date picker.
                        else if(selectedCondition.Type == Condition.ConditionType.IsInTheLast ||
                                selectedCondition.Type == Condition.ConditionType.IsNotInTheLast)
                        {
                            pnlWithinDate.Visibility = Visibility.Visible;
                        }
                        //Between date picker.
                        else if(selectedCondition.Type == Condition.ConditionType.IsBetween)
                        {
                            pnlBetweenDate.Visibility = Visibility.Visible;
                        }

                        break;
                    }
                case Constants.FIELDTYPE_ENUM:
                    {
                        //Initialize the combo box only if validValues have changed.
                        if (cbxValues.ItemsSource != selectedCriteria.ValidValues)
                        {
                            // Rebinding only when the list has changed keeps the user's enum
                            // choice when they switch conditions on the same criteria; a new list
                            // starts at index 0.
                            cbxValues.ItemsSource = selectedCriteria.ValidValues;

                            if (cbxValues.Items.Count > 0)
                                cbxValues.SelectedIndex = 0;
                        }

                        cbxValues.Visibility = Visibility.Visible;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Method called when user presses the minus button.
        /// </summary>
        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            // Handlers receive this panel as the sender.
            OnRemovePanel(this);
        }

        /// <summary>
        /// Method called when user presses the plus button.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Handlers receive this panel as the sender.
            OnAddPanel(this);
        }

        /// <summary>
        /// Handle the return key being pressed in the string text box.
        /// </summary>
        private void txtBoxStringValue_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Return)
            {
                // The Return key raises OnValueEntered only from the string text box; the other
                // editors have no key handler here.
                OnValueEntered();
            }
        }
    }
}
