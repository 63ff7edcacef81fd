/*
 * Supplies the extra types a data contract serializer must recognize. Each read of KnownTypes
 * builds a new list holding WindowsActionsContent alone.
 */
using System;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public static class DataContractKnownTypes
    {
        public static IEnumerable<Type> KnownTypes
        {
            get
            {
                var knownTypes = new List<Type>();
                knownTypes.Add(typeof(WindowsActionsContent));
                return knownTypes;
            }
        }
    }
}
