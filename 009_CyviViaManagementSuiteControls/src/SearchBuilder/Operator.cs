/*
 * Wraps the All/Any choice that joins search expressions and maps it to a localized label from the
 * resource strings; a Type outside the enum's named values gets an empty label.
 */
using System;
using CyviVia.ManagementSuite.Controls.Resources;

namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public class Operator
    {
        public Operator(OperatorType type)
        {
            this.Type = type;
        }

        public OperatorType Type { get; set; }

        public enum OperatorType
        {
            All,
            Any
        }

        public string DisplayName
        {
            get
            {
                switch (this.Type)
                {
                    case OperatorType.All:
                        return ObdeNorStrings.OPERATOR_ALL;

                    case OperatorType.Any:
                        return ObdeNorStrings.OPERATOR_ANY;

                    default:
                        return String.Empty;
                }
            }
        }
    }
}
