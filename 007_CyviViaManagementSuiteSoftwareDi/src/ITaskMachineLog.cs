/*
 * Declares a COM-visible dual interface, identified by its GUID, with one call that stores a log
 * string for a task id and computer id through the supplied connection string.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Data.SqlClient;
using System.Data.OleDb;

using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary> Interface for TaskMachineLog. </summary>
    [ComVisible(true)]
    [Guid("F85F5217-554A-4f9f-B1B0-4A01A0E76E12")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface ITaskMachineLog
    {
        [System.MTAThread]
        void SaveLog(string connectionString, int taskId, int computerId, string log);
    }

}
