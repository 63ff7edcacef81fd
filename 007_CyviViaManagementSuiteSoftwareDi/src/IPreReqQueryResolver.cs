/*
 * Declares a COM-visible dual interface identified by its GUID attribute. Its one call takes a
 * database connection string and resolves all prerequisite queries. COM clients bind to that GUID
 * and to the vtable layout, so changing the GUID or reordering members breaks existing clients.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data.OleDb;


using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;
using ILANSchedulerType = CyviVia.ManagementSuite.ScheduledTasks.ILANScheduler;
using CyviVia.ManagementSuite.ScheduledTasks.Data;


#endregion


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Class with methods used to resolve queries
    /// </summary>
    [ComVisible(true)]
    [Guid("1569152D-17CA-4f1a-8FBD-FB0A62707894")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IPreReqQueryResolver
    {
        [System.MTAThread]
        void ResolveAllPreReqQueries(string connectionString);
    }
}
