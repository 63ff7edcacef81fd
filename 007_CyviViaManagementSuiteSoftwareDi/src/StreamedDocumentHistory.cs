using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Lists streamed documents from task history and saves or loads a task's selected ones as XML
	/// on the core server's shared files folder; failures are logged and yield empty results rather
	/// than exceptions.
	/// </summary>
	public class StreamedDocumentHistory
	{
		#region ---- Fields and Properties ----

		List<StreamedDocumentSummary> _dataSource = null;
		DataTable AvailableStreamedDocuments
		{
			get
			{
				try
				{
					string documentQuery =
						"select distinct PackageID as PackageId, PkgName as PackageName " +
						"from TaskHistory where PackageType = ?";
					// The package type is passed as a query parameter, so only rows of type
					// "Streamed Document" are returned, one per distinct id and name pair.
					return DBCache.db.ExecuteDataTableP(documentQuery, "Streamed Document");
				}
				catch (Exception e)
				{
					RollingLog.Log("StreamedDocumentHistory.AvailableStreamedDocuments: Got an exception getting streamed documents, exception was '{0}'", e.Message);
                    return new DataTable();
				}
			}
		}

		public List<StreamedDocumentSummary> DataSource
		{
			get 
			{
				try
				{
					if (_dataSource == null)
					{
						// Built only on the first successful read and cached; if the query fails,
						// the empty table gives an empty list that is cached too, so later reads
						// do not retry.
						_dataSource = (from row in AvailableStreamedDocuments.AsEnumerable() 
										select new StreamedDocumentSummary
										{
											Name = row.GetString("PackageName"),
											Id = row.GetInt("PackageId"),
											Selected = false
										}).ToList();
					}

					return _dataSource;
				}
				catch (Exception e)
				{
					RollingLog.Log("StreamedDocumentHistory.DataSource: Got an exception getting streamed documents, exception was '{0}'", e.Message);
                    // Returned without caching, so a later read queries again.
                    return new List<StreamedDocumentSummary>();
				}
			}
			set
			{
				_dataSource = value;
			}
		}
		#endregion

		#region ---- Constructors/Destructors ----

		private StreamedDocumentHistory()
		{
		}
		#endregion

		#region ---- Methods ----

		#region ---- Private Methods ----

		/// <summary>
		/// Creates a formatted string for the path+filename
		/// </summary>
		/// <param name="iTaskId">The ID of the results task</param>
		/// <returns>Formatted string for the path+filename of the xml file that stores the streamed documents</returns>
		private string FormattedXmlFile(int iTaskId)
		{
			// The localized format string must hold a {0} placeholder for the task id; it yields
			// the file name only, which Export returns and Import appends to the shared path.
			return string.Format(L10n.GetString("Package.AdditionalStreamedDocumentRemoveFile"), iTaskId);
		}

		/// <summary>
		/// Creates a formatted string for the path where the xml files are stored
		/// </summary>
		/// <returns>Formatted string for the path where the xml files are stored</returns>
		private string FormattedXmlPath()
		{
			// The UNC share is built from the core server name; the trailing backslash lets a file
			// name be appended directly.
			return string.Format(@"\\{0}\ldmain\cyvivia\files\", DBCache.db.CoreName);
		}
		#endregion

		#region ---- Public Methods ----

		/// <summary>
		/// Returns a new instance
		/// </summary>
		/// <returns>A new instance</returns>
		public static StreamedDocumentHistory Instance()
		{
			return new StreamedDocumentHistory();
		}

		/// <summary>
		/// Exports the streamed document for the given task ID
		/// </summary>
		/// <param name="selectedSummaries">The selected summaries to export</param>
		/// <param name="iTaskId">The task ID</param>
		/// <returns>String containing the name of the export file, or an empty string if there was a problem</returns>
		public string ExportStreamedDocumentHistory(List<StreamedDocumentSummary> selectedSummaries, int iTaskId)
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(List<StreamedDocumentSummary>));
				

				string fileName = FormattedXmlFile(iTaskId);

				// StreamWriter overwrites any earlier export for the same task id.
				TextWriter textWriter = new StreamWriter(FormattedXmlPath() + fileName);
				serializer.Serialize(textWriter, selectedSummaries);
				textWriter.Close();

				// Callers receive the bare file name, not the full path; an empty string signals
				// failure.
				return fileName;
			}
			catch (Exception e)
			{
				RollingLog.Log("StreamedDocumentHistory.ExportStreamedDocumentHistory: Got an exception saving streamed document history, exception was '{0}'", e.Message);
                return string.Empty;
			}
		}

		/// <summary>
		/// Imports a list of streamed documents from the results directory for the given ID
		/// </summary>
		/// <param name="iTaskId">The task ID</param>
		public List<StreamedDocumentSummary> ImportStreamedDocumentHistory(int iTaskId)
		{
			try
			{
				string fullPath = FormattedXmlPath() + FormattedXmlFile(iTaskId);
				// A missing file is logged and treated as an empty selection, not an error.
				if (!File.Exists(fullPath))
				{
					RollingLog.Log("Unable to find file '{0}', the file does not exist", fullPath);
					return new List<StreamedDocumentSummary>();
				}

				FileStream readFileStream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.Read);
				XmlSerializer serializer = new XmlSerializer(typeof(List<StreamedDocumentSummary>));

				// The "as" cast gives null if the XML root is not a list of summaries, so callers
				// can receive null here.
				List<StreamedDocumentSummary> summaries = serializer.Deserialize(readFileStream) as List<StreamedDocumentSummary>;
				readFileStream.Close();


				return summaries;
			}
			catch (Exception e)
			{
				RollingLog.Log("StreamedDocumentHistory.ImportStreamedDocumentHistory: Got an exception reading streamed document history, exception was '{0}'", e.Message);
                return new List<StreamedDocumentSummary>();
			}
		}
		#endregion
		#endregion
	}
}
