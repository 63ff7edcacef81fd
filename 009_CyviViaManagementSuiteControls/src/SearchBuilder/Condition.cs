/*
 * Describes one comparison that a search row can use. Its ConditionType selects both a label from
 * the ObdeNorStrings resources and the operator text that ExpressionPanel places between the field
 * id and the value. Criteria builds the list of allowed conditions for each field type, and
 * ExpressionPanel reads Type, DisplayName and Value from the condition the user picks.
 */
using System.ComponentModel;
using CyviVia.ManagementSuite.Controls.Resources;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    /// <summary>
    /// Represents a search condition for searching inventory database.
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Condition(ConditionType type)
        {
            // DisplayName and Value are not stored; they are worked out from Type on every read,
            // so they always match the current Type, even after the setter changes it.
            Type = type;
        }

        //Supported condition types.
        public enum ConditionType
        {
            Is,
            IsNot,
            IsBefore,
            IsAfter,
            IsInTheLast,
            IsNotInTheLast,
            IsBetween,
            Contains,
            DoesNotContain,
            StartsWith,
            EndsWith
        };

        /// <summary>
        /// Get/Set the Type of the expression.
        /// </summary>
        public ConditionType Type { get; set; }

        /// <summary>
        /// Get display name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // Each enum member maps to its own resource string, in the same order as the enum.
                switch (Type)
                {
                    case ConditionType.Is:
                        return ObdeNorStrings.CONDITION_IS;
                    case ConditionType.IsNot:
                        return ObdeNorStrings.CONDITION_IS_NOT;
                    case ConditionType.IsBefore:
                        return ObdeNorStrings.CONDITION_IS_BEFORE;
                    case ConditionType.IsAfter:
                        return ObdeNorStrings.CONDITION_IS_AFTER;
                    case ConditionType.IsInTheLast:
                        return ObdeNorStrings.CONDITION_IS_IN_THE_LAST;
                    case ConditionType.IsNotInTheLast:
                        return ObdeNorStrings.CONDITION_IS_NOT_IN_THE_LAST;
                    case ConditionType.IsBetween:
                        return ObdeNorStrings.CONDITION_IS_BETWEEN;
                    case ConditionType.Contains:
                        return ObdeNorStrings.CONDITION_CONTAINS;
                    case ConditionType.DoesNotContain:
                        return ObdeNorStrings.CONDITION_DOES_NOT_CONTAIN;
                    case ConditionType.StartsWith:
                        return ObdeNorStrings.CONDITION_STARTS_WITH;
                    case ConditionType.EndsWith:
                        return ObdeNorStrings.CONDITION_ENDS_WITH;
                }

                // Reached only for an integer cast to ConditionType that is not one of the
                // declared members.
                return string.Empty;
            }        
        }

        /// <summary>
        /// Operator text for the query. Some types share an operator and differ only in how
        /// ExpressionPanel wraps the value. Contains, StartsWith and EndsWith all give LIKE, and
        /// the panel adds % around the text, after it, or before it. IsInTheLast and IsBetween give
        /// &gt;=, and the panel then appends a second "AND field &lt;=" bound. IsNotInTheLast gives
        /// &lt;, so a matching date must be earlier than the computed start of the interval.
        /// </summary>
        public string Value
        {
            get
            {
                switch (Type)
                {
                    case ConditionType.Is:
                        return "=";
                    case ConditionType.IsNot:
                        return "<>";
                    case ConditionType.IsBefore:
                        return "<";
                    case ConditionType.IsAfter:
                        return ">";
                    case ConditionType.IsInTheLast:
                        return ">=";
                    case ConditionType.IsNotInTheLast:
                        return "<";
                    case ConditionType.IsBetween:
                        return ">=";
                    case ConditionType.Contains:
                        return "LIKE";
                    case ConditionType.DoesNotContain:
                        return "NOT LIKE";
                    case ConditionType.StartsWith:
                        return "LIKE";
                    case ConditionType.EndsWith:
                        return "LIKE";
                }

                return string.Empty;      
            }
        }


    }
}
