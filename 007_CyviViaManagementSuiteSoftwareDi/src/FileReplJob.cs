using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.Queries;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	using Database = CyviVia.ManagementSuite.Database.Database;

	/// <summary>
	/// Data class mapped to the FileReplJob table.
	/// </summary>
	public class FileReplJob : DBSaveable
	{
        [EColumn]
		public int FileReplSourcePath_Idn;
		[EColumn]
		public int PreferredServer_Idn;
		[EColumn]
		public DateTime LastResultDate;
		[EColumn]
		public DateTime? CurrentStartTime;
		[EColumn]
		public DateTime? LastStartTime;
		[EColumn]
		public ReplicatorResultEnum LastResultCode;
		[EColumn]
		public int? LastResultReplicatorIdn;
		[EColumn]
		public string LastResultMessage;
		[EColumn]
		public int LastProgressPercent;
		[EColumn]
		public ReplicatorActionEnum Paused;
		[EColumn]
		public DateTime LastContactDate;
		[EColumn]
		public ReplicatorResultEnum CurrentCode;
		[EColumn]
		public int? CurrentReplicatorIdn;
		[EColumn]
		public string CurrentMessage;
		[EColumn]
		public int CurrentProgressPercent;
		[EColumn(true)]
		public string PreferredServer;
		[EColumn(true)]
		public string SourcePath;
		[EColumn(true)]
		public string AssignedReplicator;
		[EColumn(true)]
		public string CurrentReplicator;
		[EColumn(true)]
		public string LastReplicator;
		[EColumn(true)]
		public int AssignedReplicatorIdn;
        [EColumn(true)]
		public DateTime CurrentDate;     
		public string JobLog;

		private int _id;
		public int ID { get { return _id; } set { _id = value; } }
		public string IDColumnName { get { return "FileReplJob_Idn"; } }

		private static DateTime _lastUpdatedJobStatusForLostContactJobs = DateTime.MinValue;

		private const string Columns = " " +
			"f.*, ps.ServerName as PreferredServer, source.Name as SourceName, source.SourcePath as SourcePath, \r\n\t\t\t" +
			"ar.DeviceName as AssignedReplicator, ar.Computer_Idn as AssignedReplicatorIdn, " +
			"cr.DeviceName as CurrentReplicator, " +
			"lr.DeviceName as LastReplicator, #CURRENT_DATE# as CurrentDate ";
		private const string Tables= " " +
			"FileReplJob f \r\n\t\t\t" +
			"Left outer Join Computer lr on f.LastResultReplicatorIdn = lr.Computer_Idn \r\n\t\t\t" +
			"Left outer Join Computer cr on f.CurrentReplicatorIdn = cr.Computer_Idn, \r\n\t\t\t" +
			"FileReplSourcePath source, PreferredServer ps Left outer Join Computer ar on ps.Replicator_Idn = ar.Computer_Idn ";
		private const string Filter = " " +
			"f.FileReplSourcePath_Idn = source.FileReplSourcePath_Idn AND f.PreferredServer_Idn = ps.PreferredServer_Idn ";

        /// <summary>
        /// This is a kludge that will improve usability for a couple orders of magnitude less work than
        /// the necessary UI interaction with replicator components that would be needed to catch all the 
        /// potential lost-contact events.
        /// 
        /// It simply runs a query on the db that grabs all in-progress jobs that havent had their
        /// last contact date set in the last 10 minutes and updates them to reflect lost contact.
        /// </summary>
		public static void UpdateJobStatusForLostContactJobs()
		{
			// Jobs still marked in progress whose replicator has not reported for ten minutes
			// count as lost. Database time is used so the cutoff matches LastContactDate, which is
			// also set from GetDate.
			DateTime lostContactDate = ((Database)DBCache.db).GetDate() - new TimeSpan(0, 10, 0);
			List<FileReplJob> j = DB.Load<FileReplJob>(
                @"Select" + Columns + @"from" + Tables + @"WHERE" + Filter +
					  "AND CurrentCode != 0 AND LastContactDate < ?"
				, DBLoadSaveLevel.SaveLoad, lostContactDate);
			foreach (FileReplJob job in j)
			{
				// Failing the job as a final status moves the current fields into the Last* fields
				// and clears the current state. After that, CurrentCode is no longer non-zero, so
				// the next sweep skips the job.
				job.UpdateReplicatorStatusWithoutSaving(true, ReplicatorResultEnum.Failed, job.CurrentReplicatorIdn,
					L10n.GetString("FileReplJob.ReplicatorStoppedReporting"), job.CurrentProgressPercent);
				job.Save();
			}
		}



		public void OnLoadFromDB(RowHelper rh, DBLoadSaveLevel whatToLoad)
		{
			
		}

		public string TableName { get { return "FileReplJob"; } }

		/// <summary>
		/// Saves all DBLoadSaveLevel.SaveLoad or DBLoadSaveLevel.SaveOnly data table in this object
		/// to the database.
		/// </summary>
		/// <returns>the number of rows that were changed or inserted into the database.</returns>
		public int Save()
		{

			int r = DB.Save(this);
			return r;
		}

		public static FileReplJob Load(int sourceIdn, int targetIdn)
		{
			// A source path and preferred server pair is taken to identify one job. Only the first
			// matching row is returned; null means no job exists for the pair.
			List<FileReplJob> j = DB.Load<FileReplJob>(
				@"Select" + Columns + @"from" + Tables + @"WHERE" + Filter +
				"AND f.FileReplSourcePath_Idn = ?" +
                " AND f.PreferredServer_Idn = ?"
				, DBLoadSaveLevel.SaveLoad, sourceIdn, targetIdn);
			if (j.Count > 0)
				return j[0];

			return null;
		}

		public static List<FileReplJob> Load(FileReplJobTypeEnum jobType)
		{
			// Lost-contact jobs are swept at most once a minute per process, so repeated listing
			// does not run the update query each time. The static timestamp is not locked, so
			// concurrent callers may both sweep.
			if (DateTime.Now - _lastUpdatedJobStatusForLostContactJobs > new TimeSpan(0, 1, 0))
			{
				UpdateJobStatusForLostContactJobs();
				_lastUpdatedJobStatusForLostContactJobs = DateTime.Now;
			}
			switch (jobType)
			{
				case FileReplJobTypeEnum.All:
					return DB.Load<FileReplJob>(
						 @"Select" + Columns + @"from" + Tables + @"WHERE" + Filter +
						"ORDER BY source.SourcePath, PreferredServer"
						, DBLoadSaveLevel.SaveLoad);
				case FileReplJobTypeEnum.Current:
					return DB.Load<FileReplJob>(
						@"Select" + Columns + @"from" + Tables + @"WHERE" + Filter +
						"AND CurrentCode <> 0 AND CurrentCode is NOT NULL" +
						" ORDER BY source.SourcePath, PreferredServer"
						, DBLoadSaveLevel.SaveLoad);
				case FileReplJobTypeEnum.Future:
				case FileReplJobTypeEnum.NotScheduled:
					{
						List<FileReplJob> j = DB.Load<FileReplJob>(
							@"Select" + Columns + @"from" + Tables + @"WHERE" + Filter +
							"AND (CurrentCode = 0 OR CurrentCode is NULL)" +
							" ORDER BY source.SourcePath, PreferredServer"
							, DBLoadSaveLevel.SaveLoad);

						// The database cannot say whether a job is scheduled, so that split is
						// made in memory from the replication behaviors.
						return TrimResultsBasedOnWhetherScheduledOrNot(j, jobType == FileReplJobTypeEnum.Future);
					}
				case FileReplJobTypeEnum.Past:
					return DB.Load<FileReplJob>(
						@"Select" + Columns + @"from" + Tables + @"WHERE" + Filter +
						"AND LastResultCode > 0" +
						" ORDER BY f.LastContactDate"
						, DBLoadSaveLevel.SaveLoad);
				default:
					throw (new Exception("Unexpected FileReplJobTypeEnum value: " + jobType.ToString()));
			}
		}


		/// <summary>
		/// Keeps scheduled jobs when scheduled is true and unscheduled ones otherwise. A job whose
		/// assigned replicator has no behavior counts as not scheduled.
		/// </summary>
		static private List<FileReplJob> TrimResultsBasedOnWhetherScheduledOrNot(List<FileReplJob> results, bool scheduled)
		{
			List<FileReplJob> trimmedResults = new List<FileReplJob>();

			List<Exportable> replicationBehaviors = Exportable.EnumerateInDB(typeof(ReplicationBehavior), DBLoadSaveLevel.LoadOnly);
			Dictionary<int, ReplicationBehavior> repBehaviorByReplicatorIdn = new Dictionary<int, ReplicationBehavior>();
			foreach (ReplicationBehavior repBehavior in replicationBehaviors)
				repBehaviorByReplicatorIdn[repBehavior.ReplicatorIdn] = repBehavior;

			foreach (FileReplJob fileReplJob in results)
			{
				ReplicationBehavior repBehavior = null;
				if (!repBehaviorByReplicatorIdn.TryGetValue(fileReplJob.AssignedReplicatorIdn, out repBehavior))
				{
					if (!scheduled)
						trimmedResults.Add(fileReplJob);
					continue;
				}

				if (repBehavior.IsTargetScheduled(fileReplJob.PreferredServer_Idn))
				{
					if (scheduled)
						trimmedResults.Add(fileReplJob);
				}
				else
				{
					if (!scheduled)
						trimmedResults.Add(fileReplJob);
				}
			}

			return trimmedResults;
		}

		public static void ContinuePauseCancel(FileReplJobTypeEnum jobType, ReplicatorActionEnum action)
		{
			switch (jobType)
			{
				case FileReplJobTypeEnum.All:
					((Database)DBCache.db).ExecuteNonQueryP("update FileReplJob set Paused = ?", -1, (int)action);
					return;
				case FileReplJobTypeEnum.Current:
					((Database)DBCache.db).ExecuteNonQueryP("update FileReplJob set Paused = ? WHERE CurrentCode <> 0 AND CurrentCode is NOT NULL", -1, (int)action);
					return;
				case FileReplJobTypeEnum.Future:
				case FileReplJobTypeEnum.NotScheduled:
					{
						// Load already trims by schedule for these types, so trimming again here
						// returns the same set.
						List<FileReplJob> j = TrimResultsBasedOnWhetherScheduledOrNot(FileReplJob.Load(jobType), jobType == FileReplJobTypeEnum.Future);
						// Idns are inlined into IN lists of at most 80, so each statement stays
						// short. With 170 jobs this runs three updates of 80, 80 and 10.
						int batchSize = 80;
						for (int i = 0; i < j.Count; i += batchSize)
						{
							string idnsString = "";
							for (int idnIdx = i; idnIdx < j.Count && idnIdx < i + batchSize; idnIdx++)
								idnsString += ( j[idnIdx].ID.ToString() + "," );
							// get that last comma off
							idnsString = idnsString.TrimEnd(',');
							((Database)DBCache.db).ExecuteNonQueryP(string.Format("update FileReplJob set Paused = ? WHERE FileReplJob_Idn in ({0})", idnsString), -1, (int)action);
						}
						return;
					}

				case FileReplJobTypeEnum.Past:
					// can't do much with these, really.
					return;
			}
		}
		public static void Continue(FileReplJobTypeEnum jobType)
		{
			ContinuePauseCancel(jobType, ReplicatorActionEnum.Continue);
		}
		public static void Pause(FileReplJobTypeEnum jobType)
		{
			ContinuePauseCancel(jobType, ReplicatorActionEnum.Pause);
		}
		public static void Cancel(FileReplJobTypeEnum jobType)
		{
			ContinuePauseCancel(jobType, ReplicatorActionEnum.Cancel);
		}


		/// <summary>
		/// The field is set as well as the row, so this object agrees with the database without a
		/// reload.
		/// </summary>
		public void ContinuePauseCancel(ReplicatorActionEnum action)
		{
			Paused = action;
			((Database)DBCache.db).ExecuteNonQueryP("update FileReplJob set Paused = ? WHERE FileReplJob_Idn = ?", -1, (int)action, ID);
		}

		public void Continue()
		{
			ContinuePauseCancel(ReplicatorActionEnum.Continue);
		}
		public void Pause()
		{
			ContinuePauseCancel(ReplicatorActionEnum.Pause);
		}
		public void Cancel()
		{
			ContinuePauseCancel(ReplicatorActionEnum.Cancel);
		}

		public static void SendReplicatorStatusLog(int sourceIdn, int targetIdn, string log)
		{
			FileReplJob j = Load(sourceIdn, targetIdn);
			if (j == null)
				return;
			j.JobLog = log;
			// Logs that use bare LF line endings are converted to CRLF. A log that already
			// contains any CR is left as it is.
			if (j.JobLog.IndexOf("\n") >= 0 && j.JobLog.IndexOf("\r") < 0)
				j.JobLog = j.JobLog.Replace("\n", "\r\n");
			j.SaveLog();
		}

		public void SaveLog()
		{
			((Database)DBCache.db).ExecuteUpdate("FileReplJob", "JobLog", JobLog, ID);
		}
		public void LoadLog()
		{
			JobLog = null;
			DataRow dr = ((Database)DBCache.db).ExecuteRowP("Select JobLog from FileReplJob Where FileReplJob_Idn = ?", ID);
			if (dr != null)
				JobLog = RowHelper.GetString(dr, "JobLog");
		}


		public static ReplicatorActionEnum ReportReplicatorStatus(bool finalStatus, ReplicatorResultEnum code, int replicatorIdn,
			int sourceIdn, int targetIdn, string message, int percent)
		{
			FileReplJob j = Load(sourceIdn, targetIdn);
			// Cancel tells a replicator reporting for a job that no longer exists to stop.
			if (j == null)
				return ReplicatorActionEnum.Cancel;

			return j.ReportReplicatorStatus(finalStatus, code, replicatorIdn, message, percent);
		}

		/// <summary>
		/// Job state 8 is refreshed for every job on this replicator, so queued jobs waiting behind
		/// others are not marked lost by the ten-minute sweep.
		/// </summary>
		private static void UpdateQueuedJobsLastContactDate(int replicatorIdn)
		{
			// We would normally do this whole thing in the next command, but we'd rather not have more than 1 or 2 jobs in the Queued
			// state when the replicator has more items in its download queue since it might be a while before the jobs get downloaded
			// and the database would show them as queued instead of downloading into the automatic console queue state.
			((Database)DBCache.db).ExecuteNonQueryP(
				"Update FileReplJob set LastContactDate = #CURRENT_DATE# where CurrentReplicatorIdn = ? and CurrentCode = 8",
				-1, replicatorIdn);
		}

		public ReplicatorActionEnum ReportReplicatorStatus(bool finalStatus, ReplicatorResultEnum code, int replicatorIdn,
			string message, int percent)
		{
			// This is set before the status update because the update copies LastContactDate into
			// LastResultDate and CurrentStartTime.
			LastContactDate = ((Database)DBCache.db).GetDate();
			ReplicatorActionEnum newPaused = UpdateReplicatorStatusWithoutSaving(finalStatus, code, replicatorIdn, message, percent);
			UpdateQueuedJobsLastContactDate(replicatorIdn);
			// The log is cleared after the save so that a fresh log is sent from the queued point.
			Save();
			// Request a new log send now.
			// Hack to accommodate the "CoreFarm-Socket-Fix" changes that made the job idn appear twice in the log:
			// We now only request a log send the first time this job is added to the console on that replicator
			// in an effort to place it towards the top of the log. Otherwise we'd end up sending a new log with
			// a duplicate idn appended to the end of the log.
			if (code == ReplicatorResultEnum.Queued)
			{
				JobLog = null;
				SaveLog();
			}
			return newPaused;
		}

		public ReplicatorActionEnum UpdateReplicatorStatusWithoutSaving(bool finalStatus, ReplicatorResultEnum code, int? replicatorIdn,
			string message, int percent)
		{
			// The action returned is the one in force before the update. Clearing a Cancel below
			// does not change what this report's caller is told.
			ReplicatorActionEnum newPaused = this.Paused;
			if (finalStatus)
			{
				LastResultDate = LastContactDate;
				LastResultCode = code;
				LastResultReplicatorIdn = replicatorIdn;
				LastResultMessage = message;
				LastProgressPercent = percent;
				LastStartTime = CurrentStartTime;
				CurrentCode = ReplicatorResultEnum.None;
				CurrentReplicatorIdn = 0;
				CurrentMessage = "";
				CurrentProgressPercent = 0;
				CurrentStartTime = null;
				// A cancel applies only to the run that just ended. It is reset so the next run is
				// not cancelled too.
				if (this.Paused == ReplicatorActionEnum.Cancel)
					this.Paused = ReplicatorActionEnum.Continue;
			}
			else
			{
				// The start time is stamped on entering or leaving Queued. Later progress reports
				// keep the start time they already have.
				if ((CurrentCode == ReplicatorResultEnum.Queued) || (code == ReplicatorResultEnum.Queued))
					CurrentStartTime = LastContactDate;
				CurrentCode = code;
				CurrentReplicatorIdn = replicatorIdn;
				CurrentMessage = message;
				CurrentProgressPercent = percent;
			}
			return newPaused;
		}
	}
}
