// Keeps each device's antivirus status table (LdavTableData rows) in the core database.
using System;
using CyviVia.ManagementSuite.Database;

namespace WSVulnerabilityCore.AntiVirus
{
	public class AntiVirusDataAccess
	{
		/// <summary>
		/// Replaces the device's rows with the given ones.
		/// </summary>
		public bool Update(int computerIdn, LdavTableData[] data)
		{
			using (CyviViaDatabase db = DBCache.GetFresh())
			{
				db.BeginTransaction();
				try
				{
					db.ExecuteNonQueryP("delete from LdavTableData where Computer_Idn = ?", computerIdn);
					foreach (LdavTableData item in data ?? new LdavTableData[0])
					{
						db.ExecuteNonQueryP("insert into LdavTableData (Computer_Idn, Name, Value) values (?, ?, ?)", computerIdn, item.Name, item.Value);
					}
					db.CommitTransaction();
					return true;
				}
				catch (Exception ex)
				{
					db.RollbackTransaction();
					RollingLog.Log("AntiVirusDataAccess.Update: {0}", ex.Message);
					return false;
				}
			}
		}

		public bool Remove(int computerIdn)
		{
			return DBCache.db.ExecuteNonQueryP("delete from LdavTableData where Computer_Idn = ?", computerIdn) >= 0;
		}
	}
}
