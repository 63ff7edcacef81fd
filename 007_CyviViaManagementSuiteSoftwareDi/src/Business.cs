/*
 * Declares two targeting contracts. One exposes a read-only enumerable of query source
 * descriptions. The other maps an LDAP query id or a database query id to an array of task
 * strings, and each call takes its own connection string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Data.SqlClient;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Database;
using Microsoft.Win32;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public interface ITargetQueryDataSource
    {
        IEnumerable<QuerySourceInfo> DataSource
        {
            get;
        }
    }

    public interface ITargetedTasks
    {
        string[] GetTasksByLDAPQuery(string connectionString, int ldapQueryId);

        string[] GetTasksByDatabaseQuery(string connectionString, int dbQueryId);
    }
}
