/*
 * Declares a COM-visible dual interface, identified by its GUID attribute, for a directory queue.
 * Handlers are registered or removed by name, with an executable, parameters, relative path and
 * search filter. InitializeQueue takes a connection string, while CheckQueue and ShutdownQueue
 * take none.
 */
#region Using Directives
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data.OleDb;

using ILANSchedulerType = CyviVia.ManagementSuite.ScheduledTasks.ILANScheduler;



using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

#endregion

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Class with methods used to resolve queries
	/// </summary>

    [ComVisible(true)]
    [Guid("1D44348A-F052-4153-905D-ED413929682E")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface ISchedulerDirectoryQueue
    {
        [System.MTAThread]
        bool SetQueueHandler(string connectionString, string name, string executable, string parameters, string relativePath, string searchFilter);

        [System.MTAThread]
        bool RemoveQueueHandler(string connectionString, string name);

        [System.MTAThread]
        bool InitializeQueue(string connectionString);

        [System.MTAThread]
        void CheckQueue();

        [System.MTAThread]
        void ShutdownQueue();

        /// <summary>
        /// Takes the same inputs as SetQueueHandler plus a processingDelay int.
        /// </summary>
        [System.MTAThread]
        bool SetQueueHandlerWithDelay(string connectionString, string name, string executable, string parameters, string relativePath, string searchFilter, int processingDelay);
    }
}
