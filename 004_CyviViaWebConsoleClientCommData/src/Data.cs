/*
 * Reads connection settings from the current web session and runs SQL queries and updates,
 * returning results as DataRow arrays, DataTables or flags. Most methods call CyviViaDatabase.Open
 * with the stored connection string only when it is non-empty, work inside a using block on
 * GetFresh(), then call Close; getTable goes through DBProvider instead. The paging methods wrap a
 * caller's command with createSqlStr, whose SQL form follows the session's IsOracle flag, and
 * count the unpaged command's rows to fill total. Exceptions are caught, so callers receive empty
 * arrays, null tables, zero or false instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Collections.Specialized;

using CyviVia.DataServices;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.WebConsole.ClientComm.Data
{
	public class Data
	{
		/// <summary>
		/// Holds the session's "Dictionary" entry; it stays null when there is no session or no
		/// such entry.
		/// </summary>
		private HybridDictionary dictionary;
        public string ConnectionString { get { return m_connectionString; } }
        private string m_connectionString = string.Empty;
        private bool m_isOracle;
		/// <summary>
		/// Without a session or dictionary, the connection string stays empty and m_isOracle stays
		/// false, so methods skip the explicit Open/Close and createSqlStr builds the non-Oracle
		/// form.
		/// </summary>
		public Data()
		{
			HttpSessionState s = HttpContext.Current.Session;
			if (null!=s)
			{
				dictionary = (HybridDictionary)s["Dictionary"];
				if (null!=dictionary)
				{
                    // The dictionary must contain ConnectionString, since ToString on a missing
                    // entry throws from the constructor.
                    m_connectionString = dictionary["ConnectionString"].ToString();
                    // A missing IsOracle entry converts from null to false.
                    m_isOracle = Convert.ToBoolean(dictionary["IsOracle"]);
				}
			}
		}


        /// <summary>
        /// Copies the table's rows into an array. A failed query (getTable returns null) and an
        /// empty result both give a zero-length array, so callers cannot tell them apart.
        /// </summary>
        public DataRow[] getTableRows(string queryString,params object[] parameters)
        {
            DataTable table = getTable(queryString,parameters);
            DataRow[] rows = null;
            if (table != null && table.Rows != null && table.Rows.Count > 0)
            {
                int i = 0;
                rows = new DataRow[table.Rows.Count];
                foreach (DataRow row in table.Rows)
                {
                    rows[i] = row;
                    i++;
                }
            }
            else
            {
                rows = new DataRow[0];
            }

            return rows;
        }

        /// <summary>
        /// Retrieves one page of data through a fresh database object and
        /// sets the total row count of the unpaged command.
        /// </summary>
        public DataRow[] getTableRowsxdLong(string sqlCmd, string sortCol, string sortOrd, int itemPerPage, int endIndex, ref int total, string lang)
        {
            // createSqlStr does not change total; it is set only after the page query runs.
            string sqlStr = createSqlStr(sqlCmd, sortCol, sortOrd, itemPerPage, endIndex, ref total, lang);
            DataRow[] resultRows = null;
            int nRow = 0;
            try
            {
                if (m_connectionString != string.Empty) CyviViaDatabase.Open(m_connectionString);
                using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
                {
                    Database.PrepDateTime(DateTime.Now, db.IsOracle, db.IsUnicode);              

                    DataTable dt = db.ExecuteDataTable(sqlStr);
                    // With zero rows, resultRows stays null, so an empty page returns null here,
                    // while an exception returns an empty array.
                    if (dt.Rows.Count > 0)
                    {
                        resultRows = new DataRow[dt.Rows.Count];

                        foreach (DataRow dr in dt.Rows)
                        {
                            resultRows[nRow] = dr;
                            nRow++;
                        }
                    }
                    // Takes the total by running the whole unpaged command and counting the
                    // returned rows.
                    total = db.ExecuteDataTable(sqlCmd).Rows.Count;
                }
                if (m_connectionString != string.Empty) CyviViaDatabase.Close();
            }
            catch (Exception)
            {
                // On failure, total keeps whatever value the caller passed in.
                resultRows = new DataRow[0];
            }

            return resultRows;
        }

        /// <summary>
        /// Retrieves one page of data and sets the total row count of the unpaged command.
        /// </summary>
        public DataRow[] getTableRowsLong(string sqlCmd, string sortCol, string sortOrd, int itemPerPage, int endIndex, ref int total, string lang) 
        {
            string sqlStr = createSqlStr(sqlCmd, sortCol, sortOrd, itemPerPage, endIndex, ref total, lang);
            DataTable table = getTable(sqlStr);
            DataRow[] rows = null;
            if (table != null && table.Rows != null && table.Rows.Count > 0)
            {
                int i = 0;
                rows = new DataRow[table.Rows.Count];
                foreach (DataRow row in table.Rows)
                {
                    rows[i] = row;
                    i++;
                }
                // total is refreshed only when the page has rows; for an empty page the caller's
                // value is left as it was.
                total = getTableRowsCount(sqlCmd);
            }
            else
            {
                rows = new DataRow[0];
            }

            return rows;
        }

        private string createSqlStr(string sqlCmd, string sortCol, string sortOrd, int itemPerPage, int endIndex, ref int total, string lang)        
        {
            string ascDesc = string.Empty;
            string sortDir = string.Empty;
            // The match is exact and case-sensitive, so "desc" or any other value sorts ascending.
            // ascDesc always holds the direction opposite to sortDir.
            if (sortOrd.Equals("DESC")) 
            { 
                ascDesc = "ASC"; 
                sortDir = "DESC";
            }
            else 
            { 
                ascDesc = "DESC"; 
                sortDir = "ASC";
            }            

            string sqlStr = string.Empty;
            if (isOracle())
            {
                // ROWNUM < n+1 keeps n rows, matching TOP n below. ROWNUM is assigned before the
                // ORDER BY at the same level, so each level filters the already-sorted rows of the
                // level inside it.
                sqlStr = string.Format(@"
							SELECT * FROM (
								SELECT * FROM (
									{2}
									ORDER BY {3} {4}
								) WHERE ROWNUM < {0} ORDER BY {3} {5}
							) WHERE ROWNUM < {1} ORDER BY {3} {4}
						", endIndex + 1, itemPerPage + 1, sqlCmd, sortCol, sortDir, ascDesc);
            }
            else
            {
                // Worked example with ascending sort, endIndex 30 and itemPerPage 10: the inner
                // query takes rows 1–30, the middle query takes 30 down to 21, and the outer query
                // reorders them as 21–30. With only 25 rows, the page is 16–25. sqlCmd is spliced
                // in as text, and sortCol must name a column of its result.
                sqlStr = string.Format(@"
						SELECT * FROM (
							SELECT top {1} * FROM (
								SELECT top {0} * FROM 
								(
									{2}
								) 
								AS newtbl0 ORDER BY {3} {4}
							) AS newtbl ORDER BY {3} {5}
						) AS newtbl2 ORDER BY {3} {4}
						", endIndex, itemPerPage, sqlCmd, sortCol, sortDir, ascDesc);
            }            

            return sqlStr;
        }

        /// <summary>
        /// Returns 0 on any exception, which is indistinguishable from an empty result.
        /// </summary>
        private int getTableRowsCount(string sqlCmd)
        {
            int num = 0;
            try
            {
                if (m_connectionString != string.Empty) CyviViaDatabase.Open(m_connectionString);
                using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
                {
                    num = db.ExecuteDataTable(sqlCmd).Rows.Count;
                }
                if (m_connectionString != string.Empty) CyviViaDatabase.Close();
            }
            catch (Exception)
            {
            }
            return num;
        }

		/// <summary>
		/// Uses a DBProvider instance rather than the stored connection string. Returns null when
		/// the query throws.
		/// </summary>
		public DataTable getTable(string queryString,params object[] parameters)
		{
			DataTable table = null;
			
			try
			{
                using (IDatabase db = DBProvider.GetDatabaseInstance())
                {
                    table = db.ExecuteDataTable(queryString, parameters);
                }
			}
			catch (Exception e)
			{
                string s = e.Message;
			}

			return table;
		}

        /// <summary>
        /// Returns null when the query yields no rows, and an empty array only when an exception is
        /// caught.
        /// </summary>
        public DataRow[] getTableRowsxd(string queryString)
        {
            int nRow = 0;
            DataRow[] rows = null;
            try
            {
                if (m_connectionString != string.Empty) CyviViaDatabase.Open(m_connectionString);
                using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
                {
                    Database.PrepDateTime(DateTime.Now, db.IsOracle, db.IsUnicode);
                    DataTable dt = db.ExecuteDataTable(queryString);
                    if (dt.Rows.Count > 0)
                    {
                        rows = new DataRow[dt.Rows.Count];

                        foreach (DataRow dr in dt.Rows)
                        {
                            rows[nRow] = dr;
                            nRow++;
                        }
                    }
                }
                if (m_connectionString != string.Empty) CyviViaDatabase.Close();
            }
            catch (Exception)
            {
                rows = new DataRow[0];
            }

            return rows;
        }

        /// <summary>
        /// Replaces each DBNull field with an empty string in place, on the rows themselves; the
        /// array reference is not reassigned.
        /// </summary>
        public void makeSafeDataRows(ref DataRow[] rows)
        {
            if (rows == null) return;
            int i;
            foreach (DataRow dr in rows)
            {
                for (i = 0; i < dr.ItemArray.Length; i++)
                {
                    if (dr.ItemArray[i] == System.DBNull.Value)
                    {
                        dr[i] = string.Empty;
                    }
                }
            }

        }
        /// <summary>
        /// Returns null if opening or executing throws.
        /// </summary>
        public DataTable ExecDataTable(string sqlStr)
        {
            DataTable dt = null;
            try
            {
                if (m_connectionString != string.Empty) CyviViaDatabase.Open(m_connectionString);
                using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
                {
                    dt = db.ExecuteDataTable(sqlStr);
                }
                if (m_connectionString != string.Empty) CyviViaDatabase.Close();
            }
            catch (Exception)
            {
            }
            return dt;
        }


		/// <summary>
		/// The existence check goes through getTableRows, so a failed lookup also leads to an
		/// insert. Otherwise the row keyed by Computer_idn is updated.
		/// </summary>
		public bool updateAssetInfo(string name,string position,string phone,string location,string department,string cidn,string tag)
		{
			bool bRtn = false;
		    
            DataRow[] rows = getTableRows("select SMAssetInfo_idn from SMAssetInfo where Computer_idn = ?",cidn);
		    
			try
			{
                if (m_connectionString != string.Empty) CyviViaDatabase.Open(m_connectionString);
                using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
                {
                    // Convert.ToInt32 throws for a non-numeric cidn; the catch below then leaves
                    // the result false.
                    if (rows == null||rows.Length==0)
                        db.ExecuteInsert("SMAssetInfo", new string[] { "Department", "Location", "Designation", "PhoneNumber", "Position", "AssetTag", "Computer_idn" },
                        department, location, name, phone, position, tag, Convert.ToInt32(cidn));
                    else
                        db.ExecuteUpdate("SMAssetInfo", new string[] { "Department", "Location", "Designation", "PhoneNumber", "Position", "AssetTag" },
                        new object[] { department, location, name, phone, position, tag }, Convert.ToInt32(cidn), "Computer_idn");
                    
                    string sql = "select a.* from SMAssetInfo a where a.Computer_idn = ?";
                    DataTable dt = db.ExecuteDataTableP(sql, cidn);
                    // Success means the re-query returned a table; whether it contains rows is not
                    // checked.
                    if (dt != null)
                        bRtn = true;
                }
                if (m_connectionString != string.Empty) CyviViaDatabase.Close();

			}
			catch (Exception e)
			{
                string s = e.Message;
			}

			return bRtn;
		}

        public bool isOracle()
        {
            return m_isOracle;
        }

        /// <summary>
        /// Uses whatever connection GetFresh provides, without opening the stored connection string
        /// first.
        /// </summary>
        public string getLangCode()
        {
            using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
            {
                return db.CurrentLanguage;
            }
        }

        /// <summary>
        /// With no verify query, the result is true whenever execution does not throw.
        /// </summary>
        public bool ExecuteNonQuery(string Sql, int secsTimeout)
        {
            return ExecuteNonQuery(Sql, string.Empty, secsTimeout);
        }

        public bool ExecuteNonQuery(string Sql, string SqlVerify, int secsTimeout)
        {
            bool rtn = false;
            try
            {
                if (m_connectionString != string.Empty) CyviViaDatabase.Open(m_connectionString);
                using (CyviViaDatabase db = CyviViaDatabase.GetFresh())
                {
                    db.ExecuteNonQuery(Sql, secsTimeout);
                    // A verify query counts as success when it returns a non-null table, whatever
                    // its row count.
                    if (SqlVerify != string.Empty)
                    {
                        DataTable table = db.ExecuteDataTable(SqlVerify);
                        if (table != null)
                            rtn = true;
                    }
                    else
                        rtn = true;
                }
                if (m_connectionString != string.Empty) CyviViaDatabase.Close();
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
            return rtn;
        }
	}
}
