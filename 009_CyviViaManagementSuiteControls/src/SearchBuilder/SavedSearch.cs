using System.Collections.Generic;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    /// <summary>
    /// Holds only what is needed to rebuild a search: the operator and one entry per filter row, in
    /// row order.
    /// </summary>
    public class SavedSearch
    {
        private Operator.OperatorType operatorType;
        private List<SavedExpression> savedExpressions = new List<SavedExpression>();

        public SavedSearch()
        {
        }

        public Operator.OperatorType OperatorType
        {
            get { return operatorType; }
            set { operatorType = value; }
        }

        public List<SavedExpression> SavedExpressions
        {
            get { return savedExpressions; }
            set { savedExpressions = value; }
        }
    }

    /// <summary>
    /// One filter row as saved; the row is rebuilt from the field id, condition and value, not from
    /// the text.
    /// </summary>
    public class SavedExpression
    {
        //this is the db field Id.  This may be a single id
        //or a concatenation of several ids using a '.'
        //used when creating the entire search expression
        private string criteriaDBFieldId;

        private Condition.ConditionType conditionType;
        /// <summary>
        /// This is typed as object because the value's shape depends on the condition, for example
        /// a WithinDate or BetweenDates.
        /// </summary>
        private object value;
        private string searchExpression;

        public SavedExpression()
        {
        }

        public string CriteriaDBFieldId
        {
            get { return criteriaDBFieldId; }
            set { criteriaDBFieldId = value; }
        }

        //condiiton type used when rebuilidng after saving to resource
        public Condition.ConditionType ConditionType
        {
            get { return conditionType; }
            set { conditionType = value; }
        }

        //value used when rebuilding after saving to resource
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        //search expression created when the user applied it
        //just holds it for display purposes, actual search expression
        //created from the saved expressiona nd saved operator type
        public string SearchExpression
        {
            get { return searchExpression; }
            set { searchExpression = value; }
        }
    }
}
