/*
 * Two parameterless exception types that carry no message or data and can be told apart only by
 * catching each type.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class WorkflowReferencesTaskException : Exception
    {
        public WorkflowReferencesTaskException() { }
    }

    public class WorkflowReferencesTaskTemplateException : Exception
    {
        public WorkflowReferencesTaskTemplateException() { }
    }
}
