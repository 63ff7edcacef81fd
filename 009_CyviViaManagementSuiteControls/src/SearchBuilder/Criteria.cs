/*
 * Describes one searchable field: the name the user sees, the field id that goes into the
 * generated query text, and a data type that decides which conditions the user may pick. Setting
 * FieldType rebuilds ValidConditions. ValidValues holds the choices offered for enum fields.
 * ExpressionPanel binds these lists to its combo boxes and switches on FieldType to choose a value
 * editor.
 */
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public class Criteria
    {
        /// <summary>
        /// Always stored in lowercase, so it matches the Constants values in the switches here and
        /// in ExpressionPanel.
        /// </summary>
        private string fieldType;
        private List<Condition> validConditions = new List<Condition>();
        private List<SearchValue> validValues = new List<SearchValue>();

        /// <summary>
        /// Get/Set the display name.
        /// </summary>
        public string DisplayName { get; set; }
       
        /// <summary>
        /// Get/Set the database field id
        /// </summary>
        public string DBFieldId { get; set; }

        /// <summary>
        /// Get/Set the data type of this field.
        /// </summary>
        public string FieldType
        {
            get
            {
                return this.fieldType;
            }
            set
            {
                this.fieldType = value;
                // Lowercasing lets "String" or "DATETIME" match the constants. The value must not
                // be null, because ToLower is called on it.
                this.fieldType = this.fieldType.ToLower();

                //Clear any conditions/values added for another field type.
                validConditions.Clear();

                // The order in which conditions are added is the order shown in the condition
                // combo box. ExpressionPanel selects index 0 by default, so a string field starts
                // on Contains and every other known type starts on Is.
                switch (this.fieldType)
                {
                    case Constants.FIELDTYPE_STRING:
                        {
                            validConditions.Add(new Condition(Condition.ConditionType.Contains));
                            validConditions.Add(new Condition(Condition.ConditionType.StartsWith));
                            validConditions.Add(new Condition(Condition.ConditionType.EndsWith));
                            validConditions.Add(new Condition(Condition.ConditionType.Is));
                            validConditions.Add(new Condition(Condition.ConditionType.IsNot));
                            validConditions.Add(new Condition(Condition.ConditionType.DoesNotContain));

                            break;
                        }
                    case Constants.FIELDTYPE_INT:
                        {
                            validConditions.Add(new Condition(Condition.ConditionType.Is));
                            validConditions.Add(new Condition(Condition.ConditionType.IsNot));
                            break;
                        }
                    case Constants.FIELDTYPE_BOOL:
                        {
                            validConditions.Add(new Condition(Condition.ConditionType.Is));
                            validConditions.Add(new Condition(Condition.ConditionType.IsNot));
                            break;
                        }
                    case Constants.FIELDTYPE_DATETIME:
                        {
                            validConditions.Add(new Condition(Condition.ConditionType.Is));
                            validConditions.Add(new Condition(Condition.ConditionType.IsNot));
                            validConditions.Add(new Condition(Condition.ConditionType.IsBefore));
                            validConditions.Add(new Condition(Condition.ConditionType.IsAfter));
                            validConditions.Add(new Condition(Condition.ConditionType.IsInTheLast));
                            validConditions.Add(new Condition(Condition.ConditionType.IsNotInTheLast));
                            validConditions.Add(new Condition(Condition.ConditionType.IsBetween));

                            break;
                        }
                    case Constants.FIELDTYPE_ENUM:
                        {
                            validConditions.Add(new Condition(Condition.ConditionType.Is));
                            validConditions.Add(new Condition(Condition.ConditionType.IsNot));

                            break;
                        }
                    // An unknown type leaves ValidConditions empty, so the panel has no condition
                    // to select for it.
                    default:
                        {
                            //Do nothing for now.
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Collection of valid search conditions depending upon the data type of this criteria.
        /// </summary>
        public List<Condition> ValidConditions
        {
            get { return validConditions; }
            // Assigning a list skips the FieldType rules. A later FieldType assignment clears and
            // refills whatever list object is held at that time, including one that was passed in
            // here.
            set { validConditions = value; }
        }

        /// <summary>
        /// Collection of valid search values for the criteria.
        /// </summary>
        public List<SearchValue> ValidValues
        {
            get { return validValues; }
            // ExpressionPanel compares this list reference with its combo box's ItemsSource to
            // decide whether to rebind. Replacing the list therefore causes a rebind, while
            // changing the existing list in place does not.
            set { validValues = value; }
        }
    }
}
