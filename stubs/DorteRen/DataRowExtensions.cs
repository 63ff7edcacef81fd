// Stand-in for the suite's DataRow extension (CyviVia.ManagementSuite.Data) that 005 uses, until stubs/ManagementSuite has that namespace.
using System;
using System.Data;

namespace CyviVia.ManagementSuite.Data
{
    public static class DataRowExtensions
    {
        /// <summary>The column as an int; NULL gives 0.</summary>
        public static int GetInt(this DataRow dr, string sColumn)
        {
            return dr[sColumn] is DBNull ? 0 : Convert.ToInt32(dr[sColumn]);
        }
    }
}
