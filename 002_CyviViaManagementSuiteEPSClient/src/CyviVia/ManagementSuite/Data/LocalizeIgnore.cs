/*
 * Marker attribute for classes only, with no data and no behavior.
 */
using System;

namespace CyviVia.ManagementSuite.Data
{
    [AttributeUsage(AttributeTargets.Class)]
    public class LocalizeIgnore : Attribute
    {
        public LocalizeIgnore()
        {
        }
    }
}
