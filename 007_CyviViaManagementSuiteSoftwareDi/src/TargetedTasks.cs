/*
 * Finds the names of the tasks that target a given LDAP or database query, looking rows up in
 * TargetedTasksTable by query type and id.
 */
using System;
using System.Data;
using System.Collections;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TargetedTasks : ITargetedTasks
    {
        /// <summary>
        /// Returns null, not an empty array, when the lookup yields no table, no rows collection or
        /// zero rows. Otherwise it returns one name per row, in table order.
        /// </summary>
        protected String[] GetTasksByQuery(string connectionString, int queryType, int queryId)
        {
            DataTable dt = TargetedTasksTable.GetTasksByQuery(queryType, queryId);
            if (dt == null || dt.Rows == null || dt.Rows.Count == 0 )
            {
                return null;
            }

            ArrayList retval = new ArrayList(dt.Rows.Count);
            foreach (DataRow row in dt.Rows)
            {
                // Convert.ToString turns a DBNull task name into an empty string.
                retval.Add(Convert.ToString(row["TASK_NAME"]));
            }
            return (string[])retval.ToArray(typeof(string));
        }

        public String[] GetTasksByLDAPQuery(string connectionString, int ldapQueryId)
        {
            return GetTasksByQuery(connectionString, ETask.TASK_SOURCE_LDAPQUERY, ldapQueryId);
        }

        public String[] GetTasksByDatabaseQuery(string connectionString, int dbQueryId)
        {
            return GetTasksByQuery(connectionString, ETask.TASK_SOURCE_DBQUERY, dbQueryId);
        }
    }
}
