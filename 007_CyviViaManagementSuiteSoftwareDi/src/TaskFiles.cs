/*
 * Keeps a task's file list in memory as source URI, destination path and hash, keyed by source
 * URI. Load reads it through TaskFilesTable, AddFile edits it, and Count and GetFile read it back.
 * Commit rereads the database and diffs it against the memory list: it updates changed rows,
 * inserts new ones and deletes the rest. Call Load before editing; otherwise Commit deletes every
 * stored row that was not added again.
 */
using System;
using System.Collections;
using NtSola=CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using DataAccess = CyviVia.ManagementSuite.SoftwareDistribution.Business;
using d=CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TaskFiles
	{
		/// <summary>
		/// Entries are structs boxed inside the ArrayList, so an entry is changed by replacing it,
		/// as AddFile does.
		/// </summary>
		protected struct TaskFileInformation
		{
			public string sourceUri;
			public string destinationPath;
			public string hash;
		}

		protected int _taskId;
		protected ArrayList _files = new ArrayList();
		protected TaskFilesTable _table;

		protected int TaskId
		{
			get
			{
				return _taskId;
			}
		}

		protected ArrayList Files
		{
			get
			{
				return _files;
			}

			set
			{
				_files = value;
			}
		}

		protected TaskFilesTable Table
		{
			get
			{
				return _table;
			}
		}

		public int Count
		{
			get
				
			{
				return Files.Count;
			}
		}

		public TaskFiles(string connectionString, int taskId)
		{
			_table = new TaskFilesTable();

			_taskId = taskId;
		}

		public void GetFile(int index, ref string sourceUri, ref string destinationPath, ref string hash)
		{
			// Throws if index is outside 0 to Count-1; the values come back through the ref
			// parameters.
			TaskFileInformation file = (TaskFileInformation)Files[index];

			sourceUri = file.sourceUri;
			destinationPath = file.destinationPath;
			hash = file.hash;
		}

		public void Load()
		{
			Files = LoadTaskFiles();
		}
		protected ArrayList LoadTaskFiles()
		{
			ArrayList taskFiles = new ArrayList();

			System.Data.DataTable t = Table.Load(TaskId);

			// A missing or empty table gives an empty list, never null.
			if (t == null || t.Rows == null || t.Rows.Count == 0)
				return taskFiles;

			foreach (System.Data.DataRow r in t.Rows)
			{
				TaskFileInformation file;

				file.sourceUri = Convert.ToString(r["SourceUri"]);
				file.destinationPath = Convert.ToString(r["DestinationPath"]);
				file.hash = Convert.ToString(r["Hash"]);

				taskFiles.Add(file);
			}

			return taskFiles;
		}

		public void Commit()
		{
			// create a copy of the array
			ArrayList taskFiles = LoadTaskFiles();

			// assumes there aren't a bunch of inserts that should
			// happen at the beginning of the Files collection
			foreach (TaskFileInformation file in Files)
			{
				bool found = false;

				foreach (TaskFileInformation dbFile in taskFiles)
				{
					// Rows are matched by source URI; a matching row is written only when its
					// destination or hash differs.
					if (dbFile.sourceUri == file.sourceUri)
					{
						if (dbFile.destinationPath != file.destinationPath ||
							dbFile.hash != file.hash)
							Table.Update(TaskId, file.sourceUri, file.destinationPath, file.hash);

						// The break right after Remove stops the enumeration of the list that was
						// just changed.
						taskFiles.Remove(dbFile);
						found = true;
						break;
					}
				}

				if (!found)
					Table.Insert(TaskId, file.sourceUri, file.destinationPath, file.hash);
			}

			// Rows still left exist only in the database and are deleted. Example: database {a,
			// b}, Files {a, c}: a is compared, c inserted, b deleted.
			foreach (TaskFileInformation dbFile in taskFiles)
			{
				Table.Delete(TaskId, dbFile.sourceUri);
			}
		}

		public void AddFile(string sourceUri, string destinationPath, string hash)
		{
			// remove the file first in case its been added before
			foreach (TaskFileInformation f in Files)
			{
				// Replacing by source URI keeps one entry per URI and moves the new one to the
				// end; the break avoids continuing the loop over the changed list.
				if (f.sourceUri == sourceUri)
				{
					Files.Remove(f);
					break;
				}
			}

			TaskFileInformation file;

			file.sourceUri = sourceUri;
			file.destinationPath = destinationPath;
			file.hash = hash;

			Files.Add(file);
		}
	}
}
