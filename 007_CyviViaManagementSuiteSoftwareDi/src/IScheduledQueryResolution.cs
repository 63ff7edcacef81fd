namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Externally Accessible API for Return Code Resolution.
    /// </summary>
    [ComVisible(true)]
    [Guid("86FB4CAD-123C-4e4f-A624-3BC99ABC196D")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IScheduledQueryResolution
    {
        /// <summary>
        /// Resolves a specfic policy using a given task id
        /// </summary>
        /// <param name="taskId">id of the task to resolve</param>
        /// <returns>result of the query</returns>
        [System.MTAThread]
        bool ResolveTask(string connectionString, int taskId);

        /// <summary>
        /// Resolves all active policies
        /// </summary>
        /// <returns>result of the query</returns>
        [System.MTAThread]
        bool ResolveAllPolicies(string connectionString);

    }
}
