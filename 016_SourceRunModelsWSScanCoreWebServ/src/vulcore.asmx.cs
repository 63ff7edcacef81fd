using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.Script.Services;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Linq;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Antivirus;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchBiz.Patch2zero;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using PatchApiInfrastructure.Models.PatchProcess;
using PatchApiInfrastructure.Services.PatchProcessStatus;
using Ninject;

namespace CyviVia.ManagementSuite.WSVulnerabilityCore
{
	/// <summary>
	/// Methods marked WebMethod are callable as SOAP operations, and ScriptService also exposes
	/// them to script callers; public methods without the attribute are used from code, and some
	/// are reached through the reflection dispatch in GetPatchesForGroup.
	/// </summary>
	[ScriptService]
	public class VulCore : WebService
	{
		/// <summary>
		/// The parameterless constructor that the web service runtime uses first runs the injecting
		/// constructor with the status service taken from the IoC kernel. It then refreshes the
		/// static caches and settings and deletes old result files unless the calling assembly's
		/// name begins with the prefix checked here. It also calls OutbreakChecker.Start on every
		/// construction.
		/// </summary>
		public VulCore()
			: this(global::WSVulnerabilityCore.IoC.Kernel.Instance.Get<IPatchProcessStatusService>())
		{
			//CODEGEN: This call is required by the ASP.NET Web Services Designer
			InitializeComponent();

			// Runs before any web method, so _keepResultsFile, _rollupURL and the result folders
			// are loaded or created by the time a request handler uses them; later calls refresh
			// them again once more than 60 seconds have passed.
			ClearInMemoryCaches();

			// GetCallingAssembly returns the assembly whose code invoked this constructor, and an
			// assembly full name begins with its simple name, so a caller with that prefix skips
			// the file cleanup.
			string callerAssemblyName = System.Reflection.Assembly.GetCallingAssembly().FullName;

			if (false == callerAssemblyName.StartsWith("VulScanService"))
				DeleteOldVulscanResultFiles();

			OutbreakChecker.Start();
		}

		/// <summary>
		/// One semaphore shared by every instance and request; Acquire and Release bracket each
		/// guarded web method, and a request that cannot get it within Acquire's wait fails with
		/// ApplicationException.
		/// </summary>
		protected static SemaphoreWrapper sem = new SemaphoreWrapper();

		/// <summary>
		/// Prefixes that GetPatchesForGroup looks for in GroupID; each is a method name followed by
		/// '='. The '=' is trimmed before Type.GetMethod, which finds only public methods and
		/// throws when a name is overloaded, so every entry must name a single public method of
		/// this class that takes an int and a string.
		/// </summary>
		private static readonly string[] getPatchesMethods = new string[] { "GetAutofixPatchesForGroup=", "GetAllPatches2=", "GetPatchesForVulnerability=", "GetPatchesForGroup=", "GetPatchUninstallInfoAsList=" };

		protected static FileSystemWatcher m_FSWatcher = null;

		/// <summary>
		/// Cache of AgentBehavior objects keyed by the lowercased key text, by ID and by lowercased
		/// name; it is also the lock for GetAgentBehavior and is emptied by the periodic refresh in
		/// ClearInMemoryCaches.
		/// </summary>
		protected static Hashtable _agentBehaviorHashTable = new Hashtable();
		protected static List<PatchTask> _tasks = null;

		protected static DateTime _lastPatchTaskLoadTime = DateTime.MinValue;
		/// <summary>
		/// Time of the last full refresh in ClearInMemoryCaches; starting at MinValue makes the
		/// first call do a full refresh.
		/// </summary>
		protected static DateTime _lastClearedOtherCacheData = DateTime.MinValue;


		/// <summary>
		/// Rollup target read from the RollupURL setting during the periodic refresh; a null or
		/// empty value makes RollUpResults return without doing anything.
		/// </summary>
		protected static string _rollupURL = null;
		private string _stagingFolderPath = DB.LDLogonPath;
		private string[] _languages = { "ENU" };

		private static bool _alreadyDeletedOldVulscanResultFiles = false;
		/// <summary>
		/// Result-file retention mode reloaded from the KeepVulscanResultsFile setting. With None,
		/// which is also the fallback when reading fails, DumpResultsToVR writes nothing and
		/// PutResultsByFile deletes processed files; Consolidated is passed on to the deserializer.
		/// </summary>
		private static KeepVulscanResultsFileEnum _keepResultsFile = KeepVulscanResultsFileEnum.None;

		/// <summary>
		/// Template for a .vr file shaped like a PutResults SOAP request: {0} is the types string,
		/// {1} the device id, {2} the platform, {3} the language and {4} a complete LastScanDate
		/// element. DumpResultsToVR writes the result elements after it, and dumpFooter closes the
		/// open results, PutResults, Body and Envelope elements.
		/// </summary>
		const string dumpHeader = "<?xml version=\"1.0\"?>\r\n" +
								  "<soap:Envelope xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\">\r\n" +
								  "<soap:Body>\r\n" +
								  "\t<PutResults xmlns=\"http://tempuri.org/\">\r\n" +
								  "\t\t<types>{0}</types>\r\n" +
								  "\t\t<DeviceID>{1}</DeviceID>\r\n" +
								  "\t\t<Platform>{2}</Platform>\r\n" +
								  "\t\t<Lang>{3}</Lang>\r\n" +
								  "\t\t{4}\r\n" +
								  "\t\t<results soapenc:arrayType=\"q1:VulScanResult[1]\" xmlns:q1=\"http://tempuri.org/\">\r\n";

		const string dumpFooter = "\t\t</results>\r\n" +
								  "\t</PutResults>\r\n" +
								  "</soap:Body>\r\n" +
								  "</soap:Envelope>";

		/// <summary>
		/// Lets the core itself clear the HashCalculator cache. The caller's certificate must map
		/// to a computer row whose name is this machine, and the request must be local; otherwise
		/// the call only logs and returns.
		/// </summary>
		[WebMethod]
        public void ClearHashCache()
        {
            try
            {
                MethodCallLogger.LogStart();

                ClientAuthStatus authStatus = VerifyClientCertificateReal();

                if (authStatus == null)
                {
                    RollingLog.Log("ClearHashCache - could not get the device information from the request.");
                    return;
                }

                if (!IsRequestLocal(authStatus.Computer_Idn))
                {
                    RollingLog.Log("Ignoring request to clear hash cache.  It did not come from local.");
                    return;
                }

                HashCalculator.Clear();
                
            }
            finally
            {
                MethodCallLogger.LogEnd();
            }
        }

		/// <summary>
		/// Wrapper for callers that do not need the ClientAuthStatus; callerName is passed on
		/// explicitly so the logs show the web method's name rather than this wrapper's.
		/// </summary>
		private void VerifyClientCertificate([CallerMemberName] string callerName = "")
		{
			VerifyClientCertificateReal(callerName);
		}

		/// <summary>
		/// Logs whether a certificate came with the request, then asks ClientAuthStatus for the
		/// device's auth state. On failure it sets 403 Forbidden, tells IIS not to replace it with
		/// a custom error page, and ends the response. Response.End throws ThreadAbortException in
		/// ASP.NET, so the caller's remaining code is skipped while its finally blocks (logging,
		/// Release) still run.
		/// </summary>
		private ClientAuthStatus VerifyClientCertificateReal([CallerMemberName] string callerName = "")
		{
			RollingLog.Log($"{callerName}: client certificate is present: {Context.Request.ClientCertificate.IsPresent}.");

			ClientAuthStatus authStatus = ClientAuthStatus.GetClientAuthStatusEx(Context, null, true, true);
			if (!authStatus.AuthSucceeded)
			{
				RollingLog.Log($"{callerName}: rejecting request, client certificate for device ID: {authStatus.DeviceID} is not authorized.");
				Context.Response.TrySkipIisCustomErrors = true;
				Context.Response.StatusCode = (int)(HttpStatusCode.Forbidden);
				Context.Response.End();
			}

			return authStatus;
		}

		/// <summary>
		/// Finds tasks for which the device's newest recorded report for this patch is a user
		/// cancel. The patch GUID and computer come from the first entry only, so the whole batch
		/// is treated as one patch on one device. Reports are grouped by TaskID, and the newest one
		/// by Time is kept per group. Example: task 5's newest report is USER_CANCEL and task 9's
		/// is some other code, so the result is [5].
		/// </summary>
		private List<int> GetTaskIdsByCoherence(List<AgentPatchProcessStatus> agentPatchProcessStatus)
		{
			var agentPatchProcess = new PatchProcess(agentPatchProcessStatus.First());

			var reportStatuses = _patchProcessStatusService.GetPatchStatusByPatchGuidAndComputer(agentPatchProcess.PatchGuid.Value, agentPatchProcess.ComputerID);
			var latestStatusByTaskId = reportStatuses.GroupBy(r => r.TaskID)
				.Select(group => new { TaskId = group.Key, LastStateDataReceived = group.OrderByDescending(e => e.Time).First()
			});
			var taskIdList = new List<int>();

			foreach (var taskStatus in latestStatusByTaskId)
			{
				if (taskStatus.LastStateDataReceived.ReturnCode == PatchApiInfrastructure.Models.Common.PatchStateTarget.USER_CANCEL)
				{
					taskIdList.Add(taskStatus.TaskId);
				}
			}			

			return taskIdList;
		}

		/// <summary>
		/// Stores a batch of patch-process status entries from the agent. If GetTaskIdsByCoherence
		/// finds no cancelled task, the batch is saved as is; otherwise it is saved once per task
		/// found, with every entry's TaskID set to that task. Any exception, including one thrown
		/// when the first entry has no patch GUID, is logged and swallowed, so the caller gets no
		/// failure signal.
		/// </summary>
		[WebMethod]
		public void UpdateTimberStatus(List<AgentPatchProcessStatus> agentPatchProcessStatus) 
		{
			try
			{
				VerifyClientCertificate();
								
				if(agentPatchProcessStatus != null && agentPatchProcessStatus.Any())
				{
					var taskIdList = GetTaskIdsByCoherence(agentPatchProcessStatus);

					if(taskIdList.Count == 0)
					{
						bool success = _patchProcessStatusService.AddPatchProcess(agentPatchProcessStatus);
						if (success)
						{
							RollingLog.Log($"UpdateTimberStatus: Agent Patch Process Status successfully added!");
						}
						else
						{
							RollingLog.Log($"UpdateTimberStatus: Fail to add Agent Patch Process Status!");
						}
					}
					else
					{
						foreach (var taskId in taskIdList)
						{
							foreach (var process in agentPatchProcessStatus)
							{
								// The same entry objects are overwritten on each pass: with [5, 7]
								// the batch is saved with TaskID 5, then again with 7, and the
								// entries end up holding 7.
								process.TaskID = taskId;
							}

							bool success = _patchProcessStatusService.AddPatchProcess(agentPatchProcessStatus);
							if(success)
							{
								RollingLog.Log($"UpdateTimberStatus: Agent Patch Process Status successfully added!");
							}
							else
							{
								RollingLog.Log($"UpdateTimberStatus: Fail to add Agent Patch Process Status!");
							}
						}
						
					}					
				}
				else
				{
					RollingLog.Log($"UpdateTimberStatus: Invalid Received data.");
				}				
			}
			catch(Exception e)
			{
				RollingLog.Log("UpdateTimberStatus: Failed to add Agent Patch Process Status {0}.", e.Message);
			}
		}

        /// <summary>
        /// Returns true only when the device row exists, its DeviceName equals this machine's name
        /// ignoring case, and ASP.NET reports the request as local. A missing row or any query
        /// error yields false, which the callers treat as a refusal.
        /// </summary>
        private bool IsRequestLocal(int deviceId)
        {
            try
            {
                DataRow row = DBCache.db.ExecuteRowP("select DeviceName from computer where Computer_Idn = ?", deviceId);

                if (row == null)
                    return false;

                string computerName = row.GetString("DeviceName");
                return Context.Request.IsLocal && (0 == string.Compare(computerName, Environment.MachineName, true));
            }
            catch (Exception ex)
            {
                RollingLog.Log("IsRequestLocal: Failed to check if device is local. Error: {0}.", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Applies the same local-only checks as ClearHashCache. It then passes the
        /// VulnerabilityData folder under the logon path to StreamHelper.DeleteOldFiles with 0, and
        /// calls ClearCachesIfStale with true, unlike the false that ClearInMemoryCaches passes on
        /// every request.
        /// </summary>
        [WebMethod]
        public void ClearVulnerabilityCache()
        {
            try
            {
                MethodCallLogger.LogStart();

                ClientAuthStatus authStatus = VerifyClientCertificateReal();

                if (authStatus == null)
                {
                    RollingLog.Log("ClearVulnerabilityCache - could not get the device information from the request.");
                    return;
                }

                if (!IsRequestLocal(authStatus.Computer_Idn))
                {
                    RollingLog.Log("Ignoring request to clear vulnerability cache.  It did not come from local.");
                    return;
                }

                string saveLocation = Path.Combine(DB.LDLogonPath, "VulnerabilityData/");

                StreamHelper.DeleteOldFiles(saveLocation, "*.*", 0);
                
                VulnerabilityData.ClearCachesIfStale(true);
            }
            finally
            {
                MethodCallLogger.LogEnd();
            }
        }
		
		
		/// <summary>
		/// Returns the names and hashes of files matched by the wildcard through HashCalculator.
		/// This method takes no semaphore, and any exception is logged and turned into a null
		/// result.
		/// </summary>
		[WebMethod]
		public List<NameAndHash> GetHashForWildcardRecursive( string wildcard )
		{
			try
			{
				RollingLog.Log("Debug: Start GetHashForWildcardRecursive on the Core");

				List<NameAndHash> list;

				MethodCallLogger.LogStart();
				TimeLogger timelog = new TimeLogger();

				list = HashCalculator.GetHashForWildcardRecursive( wildcard );

                timelog.LogIt("GetHashForWildcardRecursive", 2);

				return list;
			}
			catch( Exception e )
			{
				RollingLog.Log("Debug: Error GetHashForWildcardRecursive on the Core");
				RollingLog.Log( e.ToString() );
				return null;
			}finally{
				MethodCallLogger.LogEnd();
				RollingLog.Log("Debug: End GetHashForWildcardRecursive on the Core");
			}
		}

		/// <summary>
		/// Non-recursive counterpart; it also takes no semaphore and returns null on error.
		/// </summary>
		[WebMethod]
		public List<NameAndHash> GetHashForWildcard( string wildcard )
		{
			try
			{
                MethodCallLogger.LogStart();
				return HashCalculator.GetHashForWildcard( wildcard );
			}
			catch( Exception e )
			{
				RollingLog.Log( e.ToString() );
				return null;
			}finally{
				MethodCallLogger.LogEnd();
			}
		}

		/// <summary>
		/// Hashes each file in the SHA-256-preferring mode and returns one string per input, in
		/// input order. If a hash call throws, the loop stops and that slot and all later ones stay
		/// null. A null input array throws at the Length read, before the semaphore is taken.
		/// </summary>
		[WebMethod]
		public string[] GetHashForFile( string[] strFileNameList )
		{
			string[] strSHAList = new string[strFileNameList.Length];
			Acquire();
			try
			{
                MethodCallLogger.LogStart();

				for( int i = 0;i < strFileNameList.Length;i++ )
				{
					string strFileName = strFileNameList[i];

					string strSHA = HashCalculator.GetHashForSingleFile( strFileName, HashType.PreferSHA256 );
					strSHAList[i] = strSHA;
				}

			}
			catch( Exception e )
			{
				RollingLog.Log( e.ToString() );
			}finally{
				MethodCallLogger.LogEnd();
				Release();
			}

			return strSHAList;
		}

		/// <summary>
		/// Single-file form; errors are logged and return null, and Release runs in finally because
		/// Acquire was called before the try.
		/// </summary>
		[WebMethod]
		public string GetHashForSingleFile( string strFileName )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				return HashCalculator.GetHashForSingleFile( strFileName, HashType.PreferSHA256 );
			}
			catch( Exception e )
			{
				RollingLog.Log( e.ToString() );
				return null;
			}finally{
				MethodCallLogger.LogEnd();
				Release();
			}
		}

		/*****************************************************************************/
		private void m_FSWatcher_Changed( object sender,FileSystemEventArgs e )
		{
		}

		/// <summary>
		/// Injecting constructor; the parameterless constructor chains here, so
		/// _patchProcessStatusService is set before the rest of that constructor's body runs.
		/// </summary>
		public VulCore( IPatchProcessStatusService patchProcessStatusService )
		{
			_patchProcessStatusService = patchProcessStatusService;

		}

		private IPatchProcessStatusService _patchProcessStatusService;

		//CODEGEN: This procedure is required by the ASP.NET Web Services Designer
		//Do not modify it using the code editor.
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
		}

		/// <summary> 
		///    Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
				components = null;
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Maps a device ID string to its Computer_Idn through ComputerManager; exceptions reach
		/// the caller after Release.
		/// </summary>
		[WebMethod]
		public int ResolveDeviceID( string DeviceID )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				return ComputerManager.ResolveDeviceID( DeviceID );
			}finally{
				MethodCallLogger.LogEnd();
				Release();
			}
		}
		/// <summary>
		/// Returns the TCP peer address when ComputerManager.bUseConnectionAddress is set, and
		/// otherwise the address the client reported; if reading the request address throws, the
		/// reported address is used.
		/// </summary>
		string GetClientIPAddress( string ipAddr )
		{
			if( ComputerManager.bUseConnectionAddress )
			{
				try
				{
					return Context.Request.UserHostAddress;
				}
				catch
				{
				}
			}
			return ipAddr;
		}

		/// <summary>
		/// Oldest resolve form: it has no behavior data, so ResolveDeviceID5 gets empty names and
		/// -1 ids and revisions for all four behavior slots.
		/// </summary>
		[WebMethod]
		public int ResolveDeviceID2( string DeviceID, string machineName, string macAddr, string hostname, string ipAddr )
		{
			try
			{
                MethodCallLogger.LogStart();
				return ResolveDeviceID5( DeviceID, machineName, macAddr, hostname, ipAddr, "", -1, -1, "", -1, -1, "", -1, -1, "", -1, -1 );
			} 
			finally
			{
                MethodCallLogger.LogEnd();
			}
		}

		[WebMethod]
		public bool RemoveComputer( int DeviceID )
		{
			return true;
		}

		/// <summary>
		/// Removes the stored vulnerability results for the computer; any exception becomes false,
		/// unlike ClearVulnerabilityResults, which lets the exception reach the caller.
		/// </summary>
		[WebMethod]
		public bool RemoveComputer2( int DeviceID )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return Vulnerability.RemoveVulnerabilitiesForComputer( DeviceID );
			}
			catch( Exception )
			{
				return false;
			}
			 finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Format and save the PutResults as a .vr file to the appropriate folder
		/// </summary>
		/// <param name="succeeded">if success move the file to the .../Succeeded folder; otherwise, to .../Failed folder</param>
		private void DumpResultsToVR( bool succeeded, string deviceID, string platform, string lang, DateTime? date, VulScanResult[] results, string types )
		{
			// With retention None nothing is written, so formatting and file creation are skipped
			// entirely.
			if( _keepResultsFile == KeepVulscanResultsFileEnum.None )
				return;

			// A missing scan date is written as DateTime.MinValue in the LastScanDate element.
			if( !date.HasValue )
				date = DateTime.MinValue;

			// Path.GetFileName keeps only the text after the last directory separator, so the file
			// always lands in the chosen folder. Device 123 with types 7 gives
			// ScanResultsExported_123_7.vr, while a deviceID of a\b gives b_7.vr. File.CreateText
			// overwrites any earlier file with the same name.
			string fileName = Path.GetFileName( $"ScanResultsExported_{deviceID}_{types}.vr" );
			string fullFileName = Path.Combine( succeeded ? VulscanResultsDirSucceeded : VulscanResultsDirFailed,
												fileName );
			try
			{
				//Format and write the results
				using( StreamWriter tw = File.CreateText( fullFileName ) )
				{
					// XElement escapes and formats the date, and its ToString output fills the {4}
					// slot of dumpHeader.
					XElement lastScanDate = new XElement( "LastScanDate", date );
					//Write file header
					tw.Write( string.Format( dumpHeader, types, deviceID, platform, lang, lastScanDate.ToString() ) );

					//Write VulScanResult
					foreach( VulScanResult result in results )
					{
						// Builds one child element per VulScanResult field, written in this fixed
						// order with the indentation that matches the header.
						XElement[] arrElmts = new XElement[]
                        {
                            new XElement("Vul_ID", result.Vul_ID),
                            new XElement("Lang", result.Lang),
                            new XElement("Reason", result.Reason),
                            new XElement("Expected", result.Expected),
                            new XElement("Found", result.Found),
                            new XElement("Detected", result.Detected),
                            new XElement("PatchDetected", result.PatchDetected),
                            new XElement("Patch", result.Patch),
                        };

						tw.Write( "\t<VulScanResult>\r\n" );
						foreach( XElement elmt in arrElmts )
							tw.Write( string.Format( "\t\t{0}\r\n", elmt ) );
						tw.Write( "\t</VulScanResult>\r\n" );
					}

					//Write footer
					tw.Write( dumpFooter );
				}
			}
			catch( Exception ex )
			{
				// A write failure is only logged; the result that the calling web method returns
				// is unaffected.
				RollingLog.Log( "Failed to dump results to VR for device id: {0}.  {1}", deviceID, ex.Message );
			}
		}

		/// <summary>
		/// Integer-typed upload: the computer is already known by Computer_Idn, so the int overload
		/// of PutVulnerabilityResults runs without device-ID resolution, with a null platform and
		/// language and the type number as the types string. Timing is logged only for calls that
		/// take a second or longer, and the .vr copy records the current time as its scan date.
		/// </summary>
		[WebMethod( EnableSession = true )]
		public bool PutResults2( int type, int computerIdn, VulScanResult[] results )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				ClearInMemoryCaches();

				DateTime t1 = DateTime.Now;

				// The auth status is fetched with the computer id and then discarded, and any
				// exception from the call is ignored, so this step cannot stop the upload; only
				// the certificate check above can end the request.
				try
				{
		            ClientAuthStatus authStatus = ClientAuthStatus.GetClientAuthStatus(Context, computerIdn, true);
				}
				catch
				{
				}

				bool ret = PutVulnerabilityResults( computerIdn, null, null, null, results, type.ToString() );
				TimeSpan tempSpan = DateTime.Now.Subtract( t1 );

				if( tempSpan.TotalSeconds >= 1 )
					RollingLog.Log( "PutResults {4} for idn {0}, type {1}, count {2}, taking {3} seconds", computerIdn, type, results.Length, DateTime.Now.Subtract( t1 ).TotalSeconds, ret ? "succeeded" : "FAILED" );

				DumpResultsToVR( ret, computerIdn.ToString(), null, null, DateTime.Now, results, type.ToString() );

				return ret;
			}
			finally
			{
				MethodCallLogger.LogEnd();
				Release();
			}


		}

		/// <summary>
		/// When calling from the vulscan service, pass true to "types" to indicate that we'll include the group id's for the device, too.
		/// </summary>
		[WebMethod( EnableSession = true )]
		public bool PutResults( string types, string DeviceID, string Platform, string Lang, DateTime? LastScanDate, VulScanResult[] results )
		{
			// String-typed upload from the scanner: DeviceID is resolved to a Computer_Idn, and
			// unlike PutResults2 the outcome and duration are always logged.
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				ClearInMemoryCaches();

				DateTime t1 = DateTime.Now;
				try
				{
					ClientAuthStatus authStatus = ClientAuthStatus.GetClientAuthStatus(Context, DeviceID, true);
				}
				catch
				{
				}
	
				bool ret = PutVulnerabilityResults( DeviceID, Platform, Lang, LastScanDate, results, types );

				RollingLog.Log( "PutResults {6} for {0}, type(s) {1}, platform {2}, lang {3}, count {4}, taking {5} seconds", DeviceID, types, Platform, Lang, results.Length, DateTime.Now.Subtract( t1 ).TotalSeconds, ret ? "succeeded" : "FAILED" );

				// The .vr copy is written after processing so that its folder, Succeeded or
				// Failed, reflects ret; it records the client's scan date rather than the current
				// time.
				DumpResultsToVR( ret, DeviceID, Platform, Lang, LastScanDate, results, types );

				return ret;
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

        /// <summary>
        /// Minimal upload with no platform, language, date or types; the null date makes the
        /// processing step use database time.
        /// </summary>
        [WebMethod]
		public bool PutVulnerabilityResults( string DeviceID, VulScanResult[] results )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				bool ret = PutVulnerabilityResults( DeviceID, null, null, null, results, null );
				DumpResultsToVR( ret, DeviceID, null, null, null, results, null );

				return ret;
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Linux definitions path: stamps the results with the current server time and passes them
		/// through device-ID resolution to Patch2Zero.
		/// </summary>
		[WebMethod]
		public bool PutLinuxVulnerabilityDefinitions(string DeviceID, LinuxVulnerability[] results)
		{
            Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				bool ret = PutLinuxVulnerabilityResults( DeviceID, null, null, DateTime.Now, results, null );
				return ret;
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Resolves the device ID and rejects ids of zero or below before forwarding, returning
		/// false without processing.
		/// </summary>
		public bool PutLinuxVulnerabilityResults( string DeviceID, string platform, string lang, DateTime? date, LinuxVulnerability[] results, string types )
		{
			int id = ComputerManager.ResolveDeviceID( DeviceID );
			RollingLog.Log( "PutVulnerabilityResults - DeviceID: {0}, idn: {1} platform: {2}, lang: {3}, types: {4}", DeviceID, id, platform, lang, types );

			if( id <= 0 )
			{
				RollingLog.Log( "ERROR: Failed to resolve the device id. Unable to process the results." );
				return false;
			}

			return PutLinuxVulnerabilityDefinitions( id, platform, lang, date, results, types );
		}

		/// <summary>
		/// Applies the same resolution step to Windows-style results; a non-positive idn means the
		/// device could not be resolved, and the results are dropped with false.
		/// </summary>
		public bool PutVulnerabilityResults( string DeviceID, string platform, string lang, DateTime? date, VulScanResult[] results, string types )
		{
            int id = ComputerManager.ResolveDeviceID(DeviceID);
			RollingLog.Log("PutVulnerabilityResults - DeviceID: {0}, idn: {1} platform: {2}, lang: {3}, types: {4}", DeviceID, id, platform, lang, types);

			if(id <= 0)
			{
				RollingLog.Log("ERROR: Failed to resolve the device id. Unable to process the results.");
				return false;
			}

			return PutVulnerabilityResults(id, platform, lang, date, results, types);
		}

		/// <summary>
		/// Final step for all scan uploads: it chooses the scan time and passes everything to
		/// CVResults.ProcessScanResults, returning that method's success flag.
		/// </summary>
		public bool PutVulnerabilityResults( int id, string platform, string lang, DateTime? currentTime, VulScanResult[] results, string types )
		{
			CyviViaDatabase db = DBCache.db;
            // Database time replaces the client's time when that time is missing, equals MinValue,
            // or comes from a platform starting with win and has a millisecond part of exactly 1;
            // for example, 10:00:00.001 from such a platform becomes db.GetDate(). The null and
            // MinValue tests run first, so a caller passing a null platform with a null date does
            // not reach ToLower.
            if ((currentTime == null) || (currentTime == DateTime.MinValue) || (platform.ToLower().StartsWith("win") && currentTime.Value.Millisecond == 1))
                currentTime = db.GetDate();

			if(!CVResults.ProcessScanResults(id, platform, lang, currentTime.Value, types, results))
			{
				RollingLog.Log("Failed to process scan results.");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates a new Patch2Zero for each call and returns its ProcessScanResults result; no
		/// device resolution happens here, so DeviceID must already be a Computer_Idn.
		/// </summary>
		public bool PutLinuxVulnerabilityDefinitions( int DeviceID, string platform, string lang, DateTime? date, LinuxVulnerability[] vulnerabilities, string types )
		{
			Patch2Zero patch2zero = new Patch2Zero();
			return patch2zero.ProcessScanResults( DeviceID, platform, lang, date, vulnerabilities, types );
		}

		/// <summary>
		/// Performs the same removal as RemoveComputer2, but exceptions reach the caller after
		/// Release.
		/// </summary>
		[WebMethod]
		public bool ClearVulnerabilityResults( int computer_Idn )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return Vulnerability.RemoveVulnerabilitiesForComputer( computer_Idn );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Forwards with null types; the semaphore and the certificate check happen in
		/// GetAllPatches2.
		/// </summary>
		[WebMethod]
		public List<WebPatch> GetAllPatches( int Computer_Idn )
		{
			return GetAllPatches2( Computer_Idn, null );
		}

		/// <summary>
		/// Returns every patch the computer needs for the given types; it returns null both for an
		/// empty list and after a logged exception, so the caller cannot tell the two apart.
		/// </summary>
		[WebMethod]
		public List<WebPatch> GetAllPatches2( int Computer_Idn, string types )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				List<WebPatch> retVal = ComputerManager.GetAllPatches( Computer_Idn, types );
				if( retVal.Count == 0 )
					return null;
				return retVal;
			}
			catch( System.Exception e )
			{
				RollingLog.Log( "Threw exception from GetAllPatches " + e.Message );
				return null;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// GroupID also works as a dispatch channel. When it starts with one of the
		/// getPatchesMethods prefixes, the rest of the string is passed as the string argument to
		/// the named method, found by reflection; for example, GetPatchesForVulnerability=123;456
		/// calls GetPatchesForVulnerability(Computer_Idn, "123;456"). The dispatch runs before
		/// Acquire because the target methods take the semaphore themselves
		/// (GetPatchUninstallInfoAsList does so through GetPatchUninstallInfo).
		/// </summary>
		[WebMethod]
		public List<WebPatch> GetPatchesForGroup( int Computer_Idn, string GroupID )
		{
			VerifyClientCertificate();

			//It's ugly, but we need to be controlled in how we call this function, because 
			//the vulner module calls GetPatchesForGroup, and we need to invoke a different
			//function in that case
			foreach( string getPatchesMethod in getPatchesMethods )
				if( GroupID.StartsWith( getPatchesMethod ) )
				{
					GroupID = GroupID.Substring( getPatchesMethod.Length );
					System.Reflection.MethodInfo methodInfo = this.GetType().GetMethod( getPatchesMethod.TrimEnd( '=' ) );
					// MethodInfo.Invoke wraps any exception from the target in
					// TargetInvocationException, and no catch surrounds this call.
					return (List<WebPatch>)methodInfo.Invoke( this, new object[] { Computer_Idn, GroupID } );
				}


			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				List<WebPatch> retVal;

				// Real patches come from ComputerManager, then dummy patches are added for group
				// vulnerabilities that the device's results do not cover; an empty combined list
				// is returned as null.
				retVal = ComputerManager.GetPatchesForGroup( Computer_Idn, GroupID, false );
				// GetDummyPatchesForMissingVulnerabilitiesInGroup calls GetVulnerabilitiesOfType,
				// which does not take the semaphore, so it can run while this method holds it.
				retVal.AddRange( GetDummyPatchesForMissingVulnerabilitiesInGroup( Computer_Idn, GroupID, false ) );


				if( retVal.Count == 0 )
				{
					return null;
				}
				return retVal;
			}
			catch( System.Exception e )
			{
				RollingLog.Log( "Threw exception from GetPatchesForGroup " + e.Message );
				return null;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Returns the patches for the listed vulnerability ids plus dummy patches for ids the
		/// device has no results for. For the dummy step, the id string is split on commas and
		/// semicolons, and empty pieces are kept as ids.
		/// </summary>
		[WebMethod]
		public List<WebPatch> GetPatchesForVulnerability( int Computer_Idn, string VulnerabilityID )
		{
            Acquire();

            try
            {
                MethodCallLogger.LogStart();
                VerifyClientCertificate();
                List<WebPatch> retVal;

                retVal = ComputerManager.GetPatchesForVulnerability(Computer_Idn, VulnerabilityID);

                retVal.AddRange(GetDummyPatchesForMissingVulnerabilities(Computer_Idn,
                    VulnerabilityID.Split(new char[] { ',', ';' })));

                if (0 == retVal.Count)
                    return null;

                return retVal;
            }
            catch (Exception e)
            {
                RollingLog.Log("Threw exception from GetPatchesForVulnerability " + e.Message);
                return null;
            }
			finally
			{
				MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Logs each automate action the client reports and saves them all in one SaveActions call;
		/// errors are logged and not returned to the client.
		/// </summary>
		[WebMethod]
		public void SetAutomateActions( AutomateAction[] actions )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				ClearInMemoryCaches();
				int changedItemCount = 0;

				RollingLog.Log( "Set ({0}) Automate Actions.", actions.Length );
				foreach( AutomateAction action in actions )
				{
					RollingLog.Log( "Set Automate Action {0}, {1}, {2}, {3}, {4}", action.ActionDate, action.ComputerID, action.ActionTaken, action.Description, action.MalwareType );
				}
				AutomateAction.SaveActions( actions );

				if( changedItemCount > 0 )
					OutbreakChecker.HadAnAVEvent();
			}
			catch( System.Exception e )
			{
				RollingLog.Log( "Set Automate Actions error: " + e.Message );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// computer_idn may be a numeric Computer_Idn or a device ID: "42" is parsed directly, and
		/// anything that is not an integer is resolved through ComputerManager. UpdateActionHistory
		/// reports a count through iVirus, and a positive count notifies the outbreak checker.
		/// </summary>
		[WebMethod]
		public void SetPatchInstallStatuses(string computer_idn, CyviVia.ManagementSuite.PatchBiz.XML.Action[] actions)
		{
			Acquire();

			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				ClearInMemoryCaches();
                int nID = -1;

				int iVirus = 0;

                if (!int.TryParse(computer_idn, out nID))
                    nID = ComputerManager.ResolveDeviceID(computer_idn);

                Patch.UpdateActionHistory(nID, out iVirus, actions);

				if (iVirus > 0)
					OutbreakChecker.HadAnAVEvent();

			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Forwards with type -1.
		/// </summary>
		[WebMethod]
		public void SetPatchInstallStatus( int Computer_Idn, string patch, string status, int iStatus )
		{
			SetPatchInstallStatus2( Computer_Idn, patch, status, iStatus, -1 );
		}

		/// <summary>
		/// Decides whether to drop an incomplete-task status. Only statuses containing
		/// complete=false# are considered. The task id is the text after taskid= up to the next #,
		/// and the status is dropped when that task's package command line contains
		/// sendtaskstatus=false in any letter case. Example: ...complete=false#taskid=42#... yields
		/// 42, and task 42 is looked up. A missing or non-numeric id, or no matching row, keeps the
		/// status; any exception drops it.
		/// </summary>
		private bool ShouldSuppressTaskStatus(string status)
		{
			try
			{
				if (!status.Contains("complete=false#"))
					return false;

				const string taskId = "taskid=";
				int ix = status.IndexOf(taskId);
				if (ix < 0)
					return false;
				status = status.Substring(ix + taskId.Length);
				ix = status.IndexOf("#");
				if (ix >= 0)
					status = status.Substring(0, ix);
				int taskIdn;
				if (!int.TryParse(status, out taskIdn))
					return false;

				// Joins the task to its package to read the package's command line.
				DataRow row = DBCache.db.ExecuteRowP("select command_line from package p, ld_task t where t.package_idn = p.package_idn and t.LD_TASK_IDN = ?", taskIdn);
				if (row == null)
					return false;
				string commandLine = row.GetString("command_line");
				if(commandLine.ToLower().Contains("sendtaskstatus=false"))
					return true;
				return false;
			}
			catch
			{
				return true;
			}
		}

		/// <summary>
		/// Records a patch install status. An AVDAT type notifies the outbreak checker before the
		/// suppression test, so the event still counts when the status itself is dropped.
		/// </summary>
		[WebMethod]
		public void SetPatchInstallStatus2( int Computer_Idn, string patch, string status, int iStatus, int type )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				ClearInMemoryCaches();

				if (type == (int)VulnerabilityType.AVDAT)
					OutbreakChecker.HadAnAVEvent();

				if( !ShouldSuppressTaskStatus( status ) )
					Patch.SetPatchInstallStatus( Computer_Idn, patch, status, iStatus, -1, type );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Returns all product definitions copied from the untyped list into a typed array, or null
		/// when there are none.
		/// </summary>
		[WebMethod]
		public ProductDefinition[] GetProductDefinitions()
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				ArrayList list = ProductDefinition.GetProductDefinitions();
				if( list.Count == 0 )
					return null;
				ProductDefinition[] array = new ProductDefinition[list.Count];
				for( int i = 0;i < list.Count;i++ )
					array[i] = (ProductDefinition)list[i];

				return array;
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

        /// <summary>
        /// Uses the fixed type "100", which GetVulnerabilitiesOfTypeInternal maps to
        /// supportsTrimming false; the certificate is checked here and again inside
        /// GetVulnerabilitiesOfType.
        /// </summary>
        [WebMethod]
        public VulnerabilityData GetVulnerabilitiesForPlatformAndLanguage(string platform, string language, int lastUpdated)
        {
            VerifyClientCertificate();
            VulnerabilityData retVal = GetVulnerabilitiesOfType("100", platform, language, lastUpdated);

            return retVal;
        }

		/// <summary>
		/// Two-level cache refresh that runs at the start of most web methods. The definition
		/// caches get ClearCachesIfStale(false) on every call. The agent-behavior cache, Patch
		/// static values, result folders, rollup URL, retention mode and duplicate switches are
		/// refreshed only when more than 60 seconds have passed since the last refresh.
		/// </summary>
		protected void ClearInMemoryCaches()
		{
			DateTime now = DateTime.Now;

			VulnerabilityData.ClearCachesIfStale(false);


			if( now.Subtract( _lastClearedOtherCacheData ).TotalSeconds > 60 ) //don't clear everything all the time--just some things once per minute
			{
				// The timestamp moves forward before the refresh work runs, so other requests in
				// the same minute skip the block; a refresh that throws partway still counts as
				// done.
				_lastClearedOtherCacheData = now;
				// Locked because GetAgentBehavior reads and fills the table under the same lock;
				// when this runs from inside GetAgentBehavior the lock is already held, and C#
				// locks are reentrant on the same thread.
				lock( _agentBehaviorHashTable )
				{
					if( _agentBehaviorHashTable.Count > 0 )
						_agentBehaviorHashTable.Clear();
				}


				Patch.ClearStaticValues();
				EnsureVulscanResultDirectories();
				_rollupURL = PatchSettings.GetStringValue( "RollupURL" );
				try
				{
					// Any exception while reading the setting falls back to None, which turns off
					// result-file retention.
					_keepResultsFile = (KeepVulscanResultsFileEnum)PatchSettings.GetIntValue( "KeepVulscanResultsFile", (int)KeepVulscanResultsFileEnum.None );
				}
				catch
				{
					_keepResultsFile = KeepVulscanResultsFileEnum.None;
				}

				ComputerManager.ReadDupSwitchesFromReg();
			}
		}

		/// <summary>
		/// Deletes files older than 24 hours from the top level of the results folder;
		/// Directory.GetFiles with a pattern and no search option does not look into the
		/// Processing, Failed or Succeeded folders. The flag is set before the scan, so a scan that
		/// throws is not retried in this application domain.
		/// </summary>
		protected void DeleteOldVulscanResultFiles()
		{
			if( _alreadyDeletedOldVulscanResultFiles )
				return;
			_alreadyDeletedOldVulscanResultFiles = true; //only delete old files on the first request

			DateTime now = DateTime.Now;

			string dir = VulscanResultsDir.TrimEnd( '\\' );
			try
			{
				string[] fileNames = Directory.GetFiles( dir, "*.*" );
				RollingLog.Log( "{0} file(s) were found in {1} when checking for old vulscan result files to delete", fileNames.Length, dir );
				foreach( string fileName in fileNames )
				{
					DateTime lastWrite = File.GetLastWriteTime( fileName );
					// Compares local times: a file last written 25 hours ago is deleted, and one
					// written 23 hours ago is kept.
					if( now - lastWrite > TimeSpan.FromHours( 24 ) ) //don't care about local time here--it must be close enough in general
						StreamHelper.DeleteFile( fileName );
				}
			}
			catch( Exception ex )
			{
				RollingLog.Log( ex.ToString() );
			}
		}

		/// <summary>
		/// Returns the precompressed bytes of the data that GetVulnerabilitiesOfType builds. Any
		/// error is logged and returns null, including the one thrown when an unresolved group GUID
		/// leaves the data null.
		/// </summary>
		[WebMethod]
		public byte[] GetVulnerabilitiesOfTypeCompressed( string type, string platform, string language, int lastUpdated )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				VulnerabilityData data = GetVulnerabilitiesOfTypeInternal( type, platform, language, lastUpdated );
				return data.compressedVersion;
			}
			catch( Exception ex )
			{
				RollingLog.Log( ex.ToString() );
				return null;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Uncompressed form, built while holding a lock on this instance. When the data says the
		/// client must download the file, the compressed file name with its trailing z characters
		/// trimmed names an uncompressed serialized copy. That copy is read back and returned
		/// instead; for example, defs.xmlz becomes defs.xml.
		/// </summary>
		[WebMethod]
		public VulnerabilityData GetVulnerabilitiesOfType( string type, string platform, string language, int lastUpdated )
		{
			try
			{
	            MethodCallLogger.LogStart();
				VerifyClientCertificate();

				lock( this )
				{
					VulnerabilityData data = GetVulnerabilitiesOfTypeInternal( type, platform, language, lastUpdated );
					if( data.ShouldForceClientToDownloadFile )
					{
						string fileNameStub = data.CompressedFilename.TrimEnd( 'z' );
						data = (VulnerabilityData)GlobalBiz.DeserializeObjectFromFile( fileNameStub, typeof( VulnerabilityData ) );
					}
					return data;
				}
			}
			finally
			{
				MethodCallLogger.LogEnd();
			}
		}

		/// <summary>
		/// Reports the state of an exception request for a file hash on one computer. A
		/// 32-character hash is matched against MD5Hash and a 40-character hash against SHA1Hash,
		/// which are the hex lengths of those digests. Any other length returns
		/// NOT_PENDING_NOT_FOUND with an empty comment. The column name in the SQL comes only from
		/// this fixed switch, while the hash and id are bound as parameters.
		/// </summary>
		[WebMethod]
		public int QueryEPSRequestStatus( string Hash, int computerIdn, out string commentToClient )
		{
			string columnName = string.Empty;
			switch( Hash.Length )
			{
				case 32: columnName = "MD5Hash";
					break;
				case 40: columnName = "SHA1Hash";
					break;
				default:
					{
						commentToClient = string.Empty;
						return (int)SecurityExceptionStatus.NOT_PENDING_NOT_FOUND;
					};
			}

			// Ordering by ActionDate descending makes the single row read the most recent security
			// action for that hash and computer.
			string sql = "SELECT [Request].ExceptReqStatus, [Request].CommentToClient FROM SecurityExceptionRequest Request " +
						$"INNER JOIN SecurityAction ON Request.SecurityAction_Idn = SecurityAction.SecurityAction_Idn WHERE SecurityAction.{columnName}=? and SecurityAction.Computer_Idn=? ORDER BY SecurityAction.ActionDate DESC";

			commentToClient = string.Empty;
			VerifyClientCertificate();
			DataRow row = ((Database.Database)DBCache.db).ExecuteRowP( sql, Hash, computerIdn );
			if( row == null )
				return (int)SecurityExceptionStatus.NOT_PENDING_NOT_FOUND;

			// ExceptReqStatus is unboxed directly to int, so the column must hold an integer
			// value.
			commentToClient = row["CommentToClient"].ToString();
			return (int)row["ExceptReqStatus"];
		}


		/// <summary>
		/// Core lookup for definition data, run entirely under the lock on the shared hash table:
		/// memory cache first, then the serialized file, then the database, whose result is
		/// serialized for later use. Whatever the source, the full data is cached under the key and
		/// then read back through TrimVulnerabilityDataFromHashTable with the client's lastUpdated,
		/// so first and later requests are trimmed the same way. Exceptions are logged and
		/// rethrown.
		/// </summary>
		private VulnerabilityData GetVulnerabilitiesOfTypeInternal( string type, string platform, string language, int lastUpdated )
		{
			try
			{
				lock( VulnerabilityData._vulnerabilityDataHashTable )
				{
					DateTime t1 = DateTime.Now;
					// A numeric type string comes back as the same number, and anything else is
					// looked up as a custom group GUID. Example: a GUID for group 3 gives typeNum
					// 3, which no longer prints as the input, so it becomes 103 and is built by
					// GetVulnerabilityDataByGroup(3). A GUID that does not resolve to a positive
					// id makes the method return null.
					int typeNum = ECustomGroup.GetGroupIdnFromPossibleGuid( type );

					if( typeNum.ToString() != type ) //it was converted from guid
					{
						if( typeNum <= 0 )
							return null;
						typeNum += 100; //real types 0-99; anything >= 100 is a custom group 0-xxx
					}

					ClearInMemoryCaches();

					// The cache key uses the caller's original type string, so a GUID and its
					// numeric equivalent are cached under different keys.
					string hashKey = VulnerabilityData.GetHashKey( type, platform, language );
					//Beginning in 7.8, the plug-ins support the new payload.  We can trim response based on the incoming lastUpdated value
					//to save bandwidth and latency.
					bool supportsTrimming = (typeNum >= 10) && (typeNum != 100); //everything but vulnerabilities and SD packages would like zero timestamps--do not trim the response in these cases
					// supportsTrimming is false for type numbers below 10 and for exactly 100:
					// type 7 or 100 gives false, and type 103 gives true.
					VulnerabilityData data = VulnerabilityData.TrimVulnerabilityDataFromHashTable( hashKey, lastUpdated, supportsTrimming );
					if( data != null )
						return data;

					//Not found in our memory cache--check the serialized file
					bool readFromFile = false;
					// Looks for a serialized file that matches the current
					// VulnerabilityData.LastUpdate.
					data = VulnerabilityData.Deserialize( type, platform, language, VulnerabilityData.LastUpdate );
					if( data != null )
					{
						readFromFile = true;
					}
					else
					{
						//Couldn't find in file either--get from database
						if( typeNum < 10 || typeNum == 100 )
							data = GetVulnerabilitiesOrSpyware( new VulnerabilityType[] { (VulnerabilityType)typeNum }, platform, language, 0 ); //always get ALL changes of the request type(s), the zero
						else //custom vulnerability groups
							data = GetVulnerabilityDataByGroup( typeNum - 100, platform, language );

						// Only database results are serialized; data that came from the file is
						// not written back.
						data.Serialize( type, platform, language );
					}

					//If it doesn't support trimming, remove all the entries from before the latest lastUpdate date
					if( !supportsTrimming )
						data.RemoveAllButLatestVulnerabilities();


					//Previously cached trimmed at the time--we want an untrimmed version now
					data.Cache( hashKey );

					RollingLog.Log( "***GetVulnerabilities type={0}, {1}, {2} {4} access took {3} seconds.", typeNum, language, platform, DateTime.Now.Subtract( t1 ).TotalSeconds, readFromFile ? "FILE" : "DB" );
					// Returns through the cache rather than returning data directly, so the caller
					// gets the copy trimmed for its own lastUpdated.
					return VulnerabilityData.TrimVulnerabilityDataFromHashTable( hashKey, lastUpdated, supportsTrimming );
				}
			}
			catch( Exception ex )
			{
				RollingLog.Log( ex.ToString() );
				throw ex;
			}
		}



		/// <summary>
		/// Builds definition data for a custom group from one IN clause, made by BuildGroupInClause
		/// for the group id, that drives both the vulnerability and the product query; any language
		/// starting with ES is queried as ESN.
		/// </summary>
		public VulnerabilityData GetVulnerabilityDataByGroup( int groupIdn, string platform, string language )
		{
			VulnerabilityData retVal = new VulnerabilityData();

			CyviViaDatabase db = DBCache.db;
			if( language.StartsWith( "ES" ) )
				language = "ESN";

			string groupInClause = CustomVulnerabilityGroup.BuildGroupInClause( groupIdn );
			retVal.vulnerabilities = VulnerabilityLeanXML.GetVulnerabilitiesByGroup( groupInClause, language, platform );
			retVal.products = PatchProductXML.GetProductsByGroup( groupInClause, language, platform );

			return retVal;
		}

		/// <summary>
		/// Builds definition data for built-in types from the database. lastUpdated is a
		/// time_t-style value converted with TimeTToDateTime. When it is at or below
		/// _mergeAfterDate it is reset to 0, which sets Merge to false. Example: with
		/// _mergeAfterDate at 1000, a client at 900 is queried with 0, and a client at 1200 gets
		/// Merge true and a query dated from 1200. GetVulnerabilitiesOfTypeInternal always passes
		/// 0.
		/// </summary>
		public VulnerabilityData GetVulnerabilitiesOrSpyware( VulnerabilityType[] types, string platform, string language, int lastUpdated )
		{
			ClearInMemoryCaches();

			VulnerabilityData retVal = new VulnerabilityData();

			if( language.StartsWith( "ES" ) )
				language = "ESN";

			if( VulnerabilityData._mergeAfterDate >= lastUpdated )
				lastUpdated = 0; //we want to force client to download everything, so it can delete depricated items
			retVal.Merge = lastUpdated > 0;


			retVal.vulnerabilities = VulnerabilityLeanXML.GetVulnerabilitiesOrSpyware( types, language, platform, Database.Database.TimeTToDateTime( lastUpdated ) );
			retVal.products = PatchProductXML.GetProductsForPlatform( types, platform, Database.Database.TimeTToDateTime( lastUpdated ) );

			return retVal;
		}
		
		// get a collection of WebPatch for uninstalling
		public List<WebPatch> GetPatchUninstallInfoAsList( int computer_Idn, string patchName )
		{
			{
				// The patch name can carry a GUID: nameParameterSeparatorguid splits into name and
				// guid, while a name without the separator is passed with a null guid. The method
				// returns a one-item list or null, and it is public so that GetPatchesForGroup can
				// reach it through the GetPatchUninstallInfoAsList= prefix.
				WebPatch patchUninstallInfo;
				if ( patchName.Contains("ParameterSeparator"))
				{
				    string[] parameters = patchName.Split(new string[] {"ParameterSeparator"},StringSplitOptions.None );
					patchUninstallInfo = this.GetPatchUninstallInfo(computer_Idn, parameters[0], parameters[1]);
				}
				else
				{
					patchUninstallInfo = this.GetPatchUninstallInfo(computer_Idn, patchName, null);
				}
				
				if (patchUninstallInfo == null)
				{
					return null;
				}

				List<WebPatch> forUninstall = new List<WebPatch>();

				forUninstall.Add(patchUninstallInfo);
				return forUninstall;
			}
		}

		/// <summary>
		/// Looks up uninstall information for one patch on a computer; errors are logged and turned
		/// into null.
		/// </summary>
		[WebMethod]
		public WebPatch GetPatchUninstallInfo( int computer_Idn, string patchName, string guid = null)
		{
			Acquire();
			try
			{
				VerifyClientCertificate();
                MethodCallLogger.LogStart();
				return ComputerManager.GetPatchUninstallInfo( computer_Idn, patchName, guid);
			}
			catch( System.Exception e )
			{
				RollingLog.Log( "Threw exception from GetAllPatches " + e.Message );
				return null;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Returns the agent behavior for a key that is a name, a GUID string or a numeric id, and
		/// caches each result. It tries the lowercased key text in the cache, then a search by
		/// name, then a search by GUID. If nothing is found, it creates a placeholder with null
		/// values: a string key becomes its name with ID -1, and an int key becomes its ID. A key
		/// that is neither a string nor an int throws at the cast.
		/// </summary>
		public AgentBehavior GetAgentBehavior( object key )
		{
			//No need to acquire--not a webservice
			OutbreakChecker.KeepAlive(); //no cost--I want to know about the outbreak more quickly, and I call this function regularly
			lock( _agentBehaviorHashTable )
			{
				DateTime now = DateTime.Now;
				ClearInMemoryCaches();

				if(_agentBehaviorHashTable.Contains(key.ToString().ToLower()))
					return (AgentBehavior)_agentBehaviorHashTable[key.ToString().ToLower()];

				AgentBehavior retVal = null;
				retVal = AgentBehavior.Find( key.ToString(), 0 ); //look up by name
				if( retVal == null ) //wasn't a name--may be a guid
					retVal = AgentBehavior.FindWithGuid( 0, key.ToString() );
				if( retVal == null ) //Although when we lookup by index we expect it to be there, it's possible the agent knows the number because a different console (on the same machine?) created the numbered item
				{
					retVal = (AgentBehavior)AgentBehavior.New( 0 );
					retVal.Name = key is string ? (string)key : "";
					retVal.ID = key is string ? -1 : (int)key;
					retVal.values = null;
					RollingLog.Log( "Client requested non-existent agent behavior {0}", key );
				}

				// Stores the result under its ID and, when it has a name, under its lowercased
				// name, so later lookups by name hit the cache.
				_agentBehaviorHashTable[retVal.ID] = retVal;
				if(retVal.Name != null)
					_agentBehaviorHashTable[retVal.Name.ToLower()] = retVal;

				RollingLog.Log( "GetAgentBehavior looked up settings index {0} ({1}) in {2} seconds.", key, retVal.Name, DateTime.Now.Subtract( now ).TotalSeconds );
				return retVal;
			}
		}


		/// <summary>
		/// Must pair with a successful Acquire; every guarded method calls it from its finally
		/// block.
		/// </summary>
		private void Release()
		{
            MethodCallLogger.LogStart();
			sem.Release(); 
            MethodCallLogger.LogEnd();
		}

		/// <summary>
		/// Passes 240 to SemaphoreWrapper.Acquire as the wait; on timeout it logs and throws
		/// ApplicationException. Callers call it before their try block, so a throw here skips
		/// their finally block and no Release happens for a semaphore that was never taken.
		/// </summary>
		private void Acquire()
		{
            MethodCallLogger.LogStart();
			OutbreakChecker.KeepAlive(); //no cost
			bool succeeded = sem.Acquire( 240 );
            MethodCallLogger.LogEnd();
			if( !succeeded )
			{
				RollingLog.Log( "Timed out waiting to Acquire.  Throwing ApplicationException." );
				throw new ApplicationException( "Timed out waiting to Acquire.  Try again later." );
			}
		}

		[WebMethod]
		public string GetFileVersion( string strFileName )
		{
			string fileversion = "";
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				if( 0 == string.Compare( "#DALSALORCoreVersion", strFileName, true ) )
					return DBCache.GetCoreDataItem<string>( "DALSALORCoreVersion", () => GlobalBiz.GetCoreVersionFromRegistry(), 1*60 );

				string file = GlobalBiz.LDLogon + strFileName;
				fileversion = System.Diagnostics.FileVersionInfo.GetVersionInfo( file ).FileVersion;
				if( fileversion == null || fileversion.Length == 0 )
					fileversion = "0.0.0.0";

			}
			catch( Exception ex )
			{
				RollingLog.Log( ex.ToString() );
			}finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}

			return fileversion;
		}

		/// <summary>
		/// Returns the compliance state from ComputerManager, and also returns false on error.
		/// </summary>
		[WebMethod]
		public bool IsCompliant( int computerIdn )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return ComputerManager.IsCompliant( computerIdn );
			}
			catch( Exception ex )
			{
				RollingLog.Log( ex.ToString() );
				return false;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}


		/// <summary>
		/// Builds dummy patches for vulnerability ids that the device's scan results do not cover.
		/// An empty collection, or one containing all, returns an empty list. With no stored
		/// results or no language, the core's three-letter language is used, one null-entry dummy
		/// is added first, and every known id gets a dummy.
		/// </summary>
		public static List<WebPatch> GetDummyPatchesForMissingVulnerabilities( int Computer_Idn, ICollection<string> vul_ids )
		{
			bool forceAddDummyPatches = false;
			List<WebPatch> retVal = new List<WebPatch>();

			if (vul_ids.Count < 1 || vul_ids.Contains("all"))
				return retVal;

			CVResults results = FindAndUpdateCVResults( Computer_Idn );
			if( results == null || results.Lang == null )
			{
				forceAddDummyPatches = true;
				results = new CVResults();
				results.Lang = PatchResources.GetThreeLetterLanguage();
				retVal.Add( WebPatch.CreateDummy( null ) );
			}

			foreach( string vul_id in vul_ids )
			{
				// Each id is looked up in the device's language first, then among the INTL
				// entries.
				VulnerabilityCacheEntry entry = VulnerabilityCache.LookupEntry( vul_id, results.Lang, false );
				if( entry == null )
					entry = VulnerabilityCache.LookupEntry( vul_id, "INTL", false );

				// Ids unknown in both languages get a dummy of type VULNERABILITY.
				if( entry == null )
				{
					//This vulnerability is unknown to us.  It might just have been posted, so we don't know about it this instant.  We can tell the client
					//there is a dummy fix for it, so if they don't have it, it'll get ignored.
					entry = new VulnerabilityCacheEntry();
					entry.Vul_ID = vul_id;
					entry.Type = VulnerabilityType.VULNERABILITY;
					retVal.Add( WebPatch.CreateDummy( entry ) );
				}
				else if( forceAddDummyPatches || !results.ContainsResultsOrNotRelevant( entry ) )
				{
					// Known ids get a dummy only when dummies are forced or when the device's
					// results neither include the id nor mark it as not relevant.
					retVal.Add( WebPatch.CreateDummy( entry ) );
				}
			}
			return retVal;
		}

		/// <summary>
		/// Reads the patch task list with GetTasks(false) and passes it to CVResults.FindAndUpdate
		/// to get the computer's stored results.
		/// </summary>
		private static CVResults FindAndUpdateCVResults( int Computer_Idn )
		{
			List<PatchTask> tasks = PatchTask.GetTasks( false );

			return CVResults.FindAndUpdate( Computer_Idn, tasks );
		}

		/// <summary>
		/// Group version of the dummy-patch logic. With no stored results, platform or language, it
		/// returns a single null-entry dummy. Otherwise it loads the group's definitions for the
		/// device's platform and language with lastUpdated 0, and adds a dummy for each known entry
		/// that the results neither contain nor mark as not relevant; when autofixOnly is true,
		/// only AutoFix entries are kept.
		/// </summary>
		public List<WebPatch> GetDummyPatchesForMissingVulnerabilitiesInGroup( int Computer_Idn, string sGroupID, bool autofixOnly )
		{
			List<WebPatch> retVal = new List<WebPatch>();

			CVResults results = FindAndUpdateCVResults( Computer_Idn );

			if( results == null || results.Platform == null || results.Lang == null )
			{
				retVal.Add( WebPatch.CreateDummy( null ) );
				return retVal;
			}

			//On entry, groupid is 0-99 for real groups; otherwise, it's the custom group id.  Here
			//we're go to going to do a quick translation for all real groups.
			int value;
			// Shifts a numeric id by 100: 0 becomes "100", the built-in vulnerability type, and 7
			// becomes "107", which GetVulnerabilitiesOfTypeInternal serves as custom group 7. A
			// GUID string passes through unchanged.
			if( Int32.TryParse( sGroupID, out value ) )
			{//zero from the client will become 100, which GetVulnerabilitiesOfType calls ALL
				sGroupID = ( value + 100 ).ToString();
			}

			// GetVulnerabilitiesOfType also checks the client certificate and logs, but takes no
			// semaphore, which matters because GetPatchesForGroup calls this method while holding
			// it.
			VulnerabilityData data = GetVulnerabilitiesOfType( sGroupID, results.Platform, results.Lang, 0 );
			if( data != null )
			{
				foreach( VulnerabilityLeanXML vuln in data.vulnerabilities )
				{
					if( !autofixOnly || vuln._v.AutoFix ) //if this is an autofix ONLY query, only missing items whose fixes are autofix=true
					{
						VulnerabilityCacheEntry entry = VulnerabilityCache.LookupEntry( vuln.Vul_ID, vuln.Lang, false );
						if( entry != null && !results.ContainsResultsOrNotRelevant( entry ) )
						{
							retVal.Add( WebPatch.CreateDummy( entry ) );
						}
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns the autofix-only patch list for the group, with no dummy patches added; an empty
		/// list and an error both return null.
		/// </summary>
		[WebMethod]
		public List<WebPatch> GetAutofixPatchesForGroup( int Computer_Idn, string groupID )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				List<WebPatch> retVal = ComputerManager.GetPatchesForGroup( Computer_Idn, groupID, true );


				if( retVal.Count == 0 )
					return null;

				return retVal;
			}
			catch( System.Exception e )
			{
				RollingLog.Log( "Threw exception from GetPatchesForGroup " + e.Message );
				return null;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Adds agent-behavior data; the AV, custom-variable and compliance slots get empty names
		/// and -1.
		/// </summary>
		[WebMethod]
		public int ResolveDeviceID3( string DeviceID, string machineName, string macAddr, string hostname, string ipAddr, string agentBehavior, int agentBehaviorID, int agentBehaviorRevision )
		{
			return ResolveDeviceID5( DeviceID, machineName, macAddr, hostname, ipAddr, agentBehavior, agentBehaviorID, agentBehaviorRevision, "", -1, -1, "", -1, -1, "", -1, -1 );
		}

		/// <summary>
		/// Adds AV and custom-variable settings; only the compliance slot is left with an empty
		/// name and -1.
		/// </summary>
		[WebMethod]
		public int ResolveDeviceID4( string DeviceID, string machineName, string macAddr, string hostname, string ipAddr, string agentBehavior, int agentBehaviorID, int agentBehaviorRevision, string AVSettings, int AVSettingsID, int AVSettingsRevision, string CustVarSettings, int CustVarSettingsID, int CustVarSettingsRevision )
		{
			return ResolveDeviceID5( DeviceID, machineName, macAddr, hostname, ipAddr, agentBehavior, agentBehaviorID, agentBehaviorRevision, AVSettings, AVSettingsID, AVSettingsRevision, CustVarSettings, CustVarSettingsID, CustVarSettingsRevision, "", -1, -1 );
		}

		/// <summary>
		/// Fills a fixed four-slot array with name, id and revision in this order: agent, AV,
		/// custom variables, compliance. Each slot is tagged with the prefix string set here before
		/// the array goes to ResolveDeviceID6.
		/// </summary>
		[WebMethod]
		public int ResolveDeviceID5( string DeviceID, string machineName, string macAddr, string hostname, string ipAddr, string agentBehavior, int agentBehaviorID, int agentBehaviorRevision, string AVSettings, int AVSettingsID, int AVSettingsRevision, string CustVarSettings, int CustVarSettingsID, int CustVarSettingsRevision, string ComplianceSettings, int ComplianceSettingsID, int ComplianceSettingsRevision )
		{
			PatchBiz.AgentBehaviors.BehaviorInstance[] bi = new PatchBiz.AgentBehaviors.BehaviorInstance[4];
			bi[0].Prefix = "AgentBehavior";
			bi[0].Name = agentBehavior;
			bi[0].ID = agentBehaviorID;
			bi[0].Revision = agentBehaviorRevision;

			bi[1].Prefix = "AVBehavior";
			bi[1].Name = AVSettings;
			bi[1].ID = AVSettingsID;
			bi[1].Revision = AVSettingsRevision;

			bi[2].Prefix = "CVBehavior";
			bi[2].Name = CustVarSettings;
			bi[2].ID = CustVarSettingsID;
			bi[2].Revision = CustVarSettingsRevision;

			bi[3].Prefix = "ComplianceBehavior";
			bi[3].Name = ComplianceSettings;
			bi[3].ID = ComplianceSettingsID;
			bi[3].Revision = ComplianceSettingsRevision;


			return ResolveDeviceID6( DeviceID, machineName, macAddr, hostname, ipAddr, bi );
		}

		/// <summary>
		/// Most general resolve form. The client IP may be replaced by the connection address
		/// before the semaphore is taken. The device data, with the MAC upper-cased and the
		/// behavior array copied into an ArrayList, goes to ComputerManager.ResolveDeviceID, whose
		/// id is returned.
		/// </summary>
		[WebMethod]
		public int ResolveDeviceID6( string DeviceID, string machineName, string macAddr, string hostname, string ipAddr, PatchBiz.AgentBehaviors.BehaviorInstance[] bi )
		{
			ipAddr = GetClientIPAddress( ipAddr );
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				ClearInMemoryCaches();

                // DeviceIDDataEx is a struct: its fields are assigned without new, which C# allows
                // only for value types.
                DeviceIDDataEx devData;

                devData.deviceID = DeviceID;
                devData.deviceName = machineName;
                devData.hostname = hostname;
                devData.ipAddress = ipAddr;
                // macAddr must not be null; ToUpper on null throws before ComputerManager is
                // called, and the exception reaches the caller after Release.
                devData.macAddress = macAddr.ToUpper();

                devData.behaviorInstances = new System.Collections.ArrayList();
                devData.behaviorInstances.AddRange(bi);

                return ComputerManager.ResolveDeviceID( devData );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// The antivirus upload methods share one shape: semaphore, certificate check, a Save call
		/// for the computer, and false on any exception after logging.
		/// </summary>
		[WebMethod]
		public bool PutInfectedFiles( int computerIdn, InfectedFile[] results )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return InfectedFile.Save( computerIdn, results );
			}
			catch( Exception ex )
			{
				RollingLog.Log( "PutInfectedFiles failed: {0}", ex.ToString() );
				return false;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		[WebMethod]
		public bool PutQuarantinedFiles( int computerIdn, QuarantinedFile[] results )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return QuarantinedFile.Save( computerIdn, results );
			}
			catch( Exception ex )
			{
				RollingLog.Log( "PutQuarantinedFiles failed: {0}", ex.ToString() );
				return false;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		[WebMethod]
		public bool PutTrustedItems( int computerIdn, TrustedItem[] results )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return TrustedItem.Save( computerIdn, results );
			}
			catch( Exception ex )
			{
				RollingLog.Log( "PutTrustedItems failed: {0}", ex.ToString() );
				return false;
			}finally{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

        /// <summary>
        /// Saves the infected, quarantined, backup and trusted lists in that order and stops at the
        /// first Save that returns false; lists saved before that point stay saved.
        /// </summary>
        [WebMethod]
        public bool PutInfectedQuarantinedBackupAndTrusted(int computerIdn, InfectedFile[] infected, QuarantinedFile[] quarantined, BackupFile[] backup, TrustedItem[] trusted)
        {
            bool succeeded = true;

            Acquire();
            try
            {
                MethodCallLogger.LogStart();
                VerifyClientCertificate();

                if (!InfectedFile.Save(computerIdn, infected))
                    return false;

                if (!QuarantinedFile.Save(computerIdn, quarantined))
                    return false;

                if (!BackupFile.Save(computerIdn, backup))
                    return false;

                if (!TrustedItem.Save(computerIdn, trusted))
                    return false;

                return succeeded;
            }
            catch (Exception ex)
            {
                RollingLog.Log("PutInfectedQuarantinedBackupAndTrusted failed: {0}", ex.ToString());
                return false;
            }
            finally
            {
                MethodCallLogger.LogEnd();
                Release();
            }
        }

        /// <summary>
        /// Runs the same sequence without the backup list.
        /// </summary>
        [WebMethod]
        public bool PutInfectedQuarantinedAndTrusted(int computerIdn, InfectedFile[] infected, QuarantinedFile[] quarantined, TrustedItem[] trusted)
        {
            bool succeeded = true;

            Acquire();
            try
            {
                MethodCallLogger.LogStart();
                VerifyClientCertificate();

                if (!InfectedFile.Save(computerIdn, infected))
                    return false;

                if (!QuarantinedFile.Save(computerIdn, quarantined))
                    return false;

                if (!TrustedItem.Save(computerIdn, trusted))
                    return false;

                return succeeded;
            }
            catch (Exception ex)
            {
                RollingLog.Log("PutInfectedQuarantinedAndTrusted failed: {0}", ex.ToString());
                return false;
            }
            finally
            {
                MethodCallLogger.LogEnd();
                Release();
            }
        }

        /// <summary>
        /// Writes antivirus table rows through a new AntiVirusDataAccess on each call; an exception
        /// is logged and leaves succeeded false.
        /// </summary>
        [WebMethod]
        public bool PutLdavTableData(int computerIdn, global::WSVulnerabilityCore.AntiVirus.LdavTableData[] data)
        {
            bool succeeded = false;
            Acquire();
            try
            {
                MethodCallLogger.LogStart();
                VerifyClientCertificate();
                succeeded = (new global::WSVulnerabilityCore.AntiVirus.AntiVirusDataAccess()).Update(computerIdn, data);
            }
            catch (Exception ex)
            {
                RollingLog.Log("PutLdavTableData failed: {0}", ex.ToString());
            }
            finally
            {
                MethodCallLogger.LogEnd();
                Release();
            }
            return succeeded;
        }

        /// <summary>
        /// Removal counterpart, with the same error handling.
        /// </summary>
        [WebMethod]
        public bool RemoveLdavTableData(int computerIdn)
        {
            bool succeeded = false;
            Acquire();
            try
            {
                MethodCallLogger.LogStart();
                VerifyClientCertificate();
                succeeded = (new global::WSVulnerabilityCore.AntiVirus.AntiVirusDataAccess()).Remove(computerIdn);
            }
            catch (Exception ex)
            {
                RollingLog.Log("RemoveLdavTableData failed: {0}", ex.ToString());
            }
            finally
            {
                MethodCallLogger.LogEnd();
                Release();
            }
            return succeeded;
        }

		/// <summary>
		/// Saves a run status record; exceptions reach the caller after Release.
		/// </summary>
		[WebMethod]
		public void SendRunStatus(int id, RunStatus.RunStatusState state, int code)
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				RunStatus runStatus = new RunStatus(id, state, code);
				runStatus.Save();
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Returns the device's repository locations as "MailBoxLoc,MailBoxNumber" strings, one per
		/// row. Errors are swallowed, and an empty result, whether from no rows or from an error,
		/// is sent as a one-item array holding "-1".
		/// </summary>
		[WebMethod]
		public string[] GetRepositoriesLocation( string DeviceID )
		{
			ArrayList list = new ArrayList();
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				CyviViaDatabase db = DBCache.db;
				string sql = "select A.MailBoxLoc, A.MailBoxNumber from AntidoteMboxes A, Computer B where B.DeviceId = ? and A.Computer_Idn = B.Computer_Idn";
				DataTable tbl = ((Database.Database)db).ExecuteDataTableP( sql, DeviceID );
				if( tbl != null && tbl.Rows.Count > 0 )
				{
					foreach( DataRow row in tbl.Rows )
					{
						list.Add( row[0].ToString() + "," + row[1].ToString() );
					}
				}
			}
			catch( Exception )
			{
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}

			list.TrimToSize();
			string[] result;
			if( list.Count > 0 )
			{
				result = new string[list.Count];
				for( int i = 0;i < list.Count;i++ )
					result[i] = (string)list[i];
			}
			else
			{
				result = new string[1];
				result[0] = "-1";
			}

			return result;
		}

		/// <summary>
		/// Forwards a result file to the rollup URL when one is set. A URL containing postcgi.exe
		/// gets a POST with &amp;name= and the file name appended. Any other URL gets a PUT to the
		/// URL, with a slash added by StreamHelper.AddSlash, followed by the file name. Failures do
		/// not throw here; they show up in StreamHelper.LastError and are only logged.
		/// </summary>
		protected void RollUpResults( string filename )
		{
			if( _rollupURL == null || _rollupURL.Length == 0 )
				return;

			string url = _rollupURL;

			string method;
			if( url.IndexOf( "postcgi.exe" ) == -1 )
			{
				method = WebRequestMethods.Http.Put;
				url = StreamHelper.AddSlash( url ) + Path.GetFileName( filename );
			}
			else
			{
				method = WebRequestMethods.Http.Post;
				url += "&name=";
				url += Path.GetFileName( filename );
			}

			RollingLog.Log("Rolling up {0} to {1}", filename, url);
			long size;
			// The file contents are read fully into memory and passed as the body; the returned
			// stream is not read and is disposed at once.
			StreamHelper.GetStreamForPath( url, out size, method, GlobalBiz.GetFileContents( filename ) ).Dispose();
			if( StreamHelper.LastError.Length > 0 )
				RollingLog.Log("FAILED!  {0}",StreamHelper.LastError);
		}

		/// <summary>
		/// Results folder under the setup path; it ends with a slash, so the subfolder properties
		/// and PutResultsByFile append names by plain concatenation.
		/// </summary>
		private string VulscanResultsDir
		{
			get { return Path.Combine( DB.SetupPath, "VulScanResults/" ); }
		}
		private string VulscanResultsDirProcessing
		{
			get { return VulscanResultsDir + "Processing/"; }
		}
		private string VulscanResultsDirFailed
		{
			get { return VulscanResultsDir + "Failed/"; }
		}
		private string VulscanResultsDirSucceeded
		{
			get { return VulscanResultsDir + "Succeeded/"; }
		}

		/// <summary>
		/// Creates the results folder and its three subfolders when missing; a failure is logged
		/// and the remaining folders are still tried. The periodic refresh in ClearInMemoryCaches
		/// calls it.
		/// </summary>
		private void EnsureVulscanResultDirectories()
		{
			string[] directoriesToEnsure = new string[] {
				VulscanResultsDir,
				VulscanResultsDirProcessing,
				VulscanResultsDirFailed,
				VulscanResultsDirSucceeded
			};
			foreach( string dir in directoriesToEnsure )
			{
				try
				{
					if( !Directory.Exists( dir ) )
						Directory.CreateDirectory( dir );
				}
				catch( Exception ex )
				{
					RollingLog.Log( "EnsureDirectories: Failed to create directory {0}.  {1}", dir, ex.Message );
				}
			}
		}

		/// <summary>
		/// Processes a result file that the client has already placed in the results folder. The
		/// file is moved to Processing, rolled up and deserialized; if deserialization fails, the
		/// file goes to Failed and false is returned. Otherwise its results go through
		/// PutVulnerabilityResults, and the file then goes to Succeeded or Failed according to the
		/// outcome when retention is on, or is deleted when retention is off.
		/// </summary>
		[WebMethod( EnableSession = true )]
		public bool PutResultsByFile( string filename )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				bool ret = false;
				filename = Path.GetFileName( filename ); //to protect against hacking attempts like ..\..\..\ etc.
				ClearInMemoryCaches();
				DateTime t1 = DateTime.Now;
				string fullSourceFile = VulscanResultsDir + filename;
				string newFileName = VulscanResultsDirProcessing + filename;

				RollingLog.Log( "{0}", filename );
				// If the move fails, the file is processed where it is; fullSourceFile always
				// holds the current location, so the later move or delete finds it.
				if( StreamHelper.MoveFile( fullSourceFile, newFileName ) )
					fullSourceFile = newFileName;
				RollUpResults( fullSourceFile );

				// fullSourceFile is passed by ref, so the deserializer can change the path, and
				// every later move or delete uses the updated value.
				PutResultsDeserializer desObj = PutResultsDeserializer.DeserializeFromFile( ref fullSourceFile, _keepResultsFile == KeepVulscanResultsFileEnum.Consolidated );

				if( desObj == null )
				{
					StreamHelper.MoveFile( fullSourceFile, Path.Combine( VulscanResultsDirFailed, Path.GetFileName( fullSourceFile ) ) );
					return false;
				}

				if( desObj != null )
				{
					VulScanResult[] results = new VulScanResult[desObj.results.Count];
					desObj.results.CopyTo( results );

					// types defaults to the numeric type and is replaced by the file's types
					// string when it has one.
					string types = desObj.type.ToString();

					if( desObj.types != null )
						types = desObj.types;
                    
					try
					{
						// As in PutResults, the result is discarded and exceptions are ignored.
						ClientAuthStatus authStatus = ClientAuthStatus.GetClientAuthStatus(Context, desObj.DeviceID, true);
					}
					catch
					{
					}
					ret = PutVulnerabilityResults( desObj.DeviceID, desObj.Platform, desObj.Lang, desObj.LastScanDate, results, types );

					RollingLog.Log( "PutResults {4} for {0}, type {1}, count {2}, taking {3} seconds", desObj.DeviceID, types, desObj.results.Count, DateTime.Now.Subtract( t1 ).TotalSeconds, ret ? "succeeded" : "FAILED" );
				}

				if( _keepResultsFile != KeepVulscanResultsFileEnum.None )
				{
					string fileName = Path.GetFileName( fullSourceFile );
					fileName = Path.Combine( ret ? VulscanResultsDirSucceeded : VulscanResultsDirFailed, fileName );
					StreamHelper.MoveFile( fullSourceFile, fileName );
				}
				else
				{
					StreamHelper.DeleteFile( fullSourceFile );
				}



				return ret;
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Stores a task log sent inline with the request.
		/// </summary>
		[WebMethod]
		public void SetTaskLog( int computerIdn, int taskid, string log )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				GlobalBiz.SetDistributionTaskLog( computerIdn, taskid, log );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Reads a task log file from the results folder, deletes it right after reading,
		/// decompresses it when the name ends in z, and stores it as UTF-8 text; errors are only
		/// logged.
		/// </summary>
		[WebMethod]
		public void SetTaskLogByFile( int computerIdn, int taskid, string filename )
		{
			Acquire();
			try
			{
	            MethodCallLogger.LogStart();
				VerifyClientCertificate();
				string fullFileName = VulscanResultsDir + Path.GetFileName( filename );
				byte[] bytes = GlobalBiz.GetFileContents( fullFileName );
				File.Delete( fullFileName );
				if( filename.EndsWith( "z" ) )
					bytes = GlobalBiz.DecompressBytes( bytes );
				GlobalBiz.SetDistributionTaskLog( computerIdn, taskid, Encoding.UTF8.GetString( bytes ) );
			}
			catch( Exception ex )
			{
				RollingLog.Log( ex.ToString() );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Resolves the device ID first; an unresolved device is reported as not in the query
		/// result.
		/// </summary>
		[WebMethod]
		public bool IsDeviceIDInQueryResult( string queryGuid, string deviceID )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				int deviceIdn = ComputerManager.ResolveDeviceID( deviceID );
				if( deviceIdn <= 0 )
					return false;
				return GlobalBiz.IsComputerInQueryResult( queryGuid, deviceIdn );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		[WebMethod]
		public bool IsComputerIdnInQueryResult( string queryGuid, int computerIdn )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return GlobalBiz.IsComputerInQueryResult( queryGuid, computerIdn );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}


		/// <summary>
		/// Builds a FileIdent from separate fields and asks DBFileInfo for its reputation. Each
		/// hash is converted from hex only when given, so absent hashes keep FileIdent's defaults.
		/// </summary>
		[WebMethod]
		public int GetFileReputation2( string filename, string vendor, string version, long size, string sha1, string md5, string sha256 )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				FileIdent fi = new FileIdent();
				fi.FileName = filename;
				fi.Version_CompanyName = vendor;
				fi.Version_FileVersion = version;
				fi.FileSize = size;
				if( !string.IsNullOrEmpty( sha1 ) )
					fi.SHA1 = SecurityConfiguration.HexToBin( sha1 );
				if( !string.IsNullOrEmpty( md5 ) )
					fi.MD5 = SecurityConfiguration.HexToBin( md5 );
				if(!string.IsNullOrEmpty(sha256))
                    fi.SHA256 = SecurityConfiguration.HexToBin(sha256);

				return DBFileInfo.GetFileReputation( fi );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		[WebMethod]
		public int GetFileReputation( FileIdent fileIdentifier )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				VerifyClientCertificate();
				return DBFileInfo.GetFileReputation( fileIdentifier );
			}
			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}
		}

		/// <summary>
		/// Signs the UTF-8 bytes of a short request with the named core key and returns the
		/// signature in Base64. A request longer than 16 characters, a null signature or a signing
		/// exception all give the empty string; a failed certificate check ends the request before
		/// any of this runs.
		/// </summary>
		[WebMethod]
		public string SecurePing( string request, string keyName )
		{
			Acquire();
			try
			{
                MethodCallLogger.LogStart();
				string result = "";
				VerifyClientCertificateReal();
				try
				{
					if( request.Length <= 16 )
					{
						UTF8Encoding utf8 = new UTF8Encoding();
						byte[] bytes = utf8.GetBytes( request );
						byte[] signature = CoreSign.SignData( bytes, keyName );
						if( signature != null )
						{
							result = Convert.ToBase64String( signature ); // for the DLVS
						}
					}
				}
				catch (Exception ex2)
				{
					RollingLog.Log("SecurePing: ** exception - " + ex2.Message);
				}
				return result;
			}

			finally
			{
                MethodCallLogger.LogEnd();
				Release();
			}

		}

		/// <summary>
		/// Returns the machine's scope ids as a dot-delimited string: scopes 1, 5 and 15 give
		/// .1.5.15., and no scopes give a lone dot. Every id is enclosed by dots, so a search for
		/// .5. does not match 15.
		/// </summary>
		[WebMethod]
		public string GetScopes( int computerIdn )
		{
			VerifyClientCertificate();

			List<int> scopes = Scope2.GetMachineScopes( computerIdn );

			StringBuilder sb = new StringBuilder();
			sb.Append( "." );
			foreach( int item in scopes )
			{
				sb.Append( item.ToString() );
				sb.Append( "." );
			}

			return sb.ToString();
		}

		[WebMethod]
		public bool IsNetworkIsolationRequired( int computerIdn )
		{
			VerifyClientCertificate();
			return SecurityAction.IsNetworkIsolationRequired( computerIdn );
		}

		/// <summary>
		/// Returns the vulnerable product names joined by commas, or the empty string when the
		/// helper returns null.
		/// </summary>
		[WebMethod]
		public string GetVulnerableProductList(int computerIdn)
		{
			VerifyClientCertificate();

			List<string> vulnerableApps = EPSHelpers.GetVulnerableProductListWithCache(computerIdn);

			if (vulnerableApps == null)
				return string.Empty;

			return string.Join(",", vulnerableApps);
		}

		/// <summary>
		/// Applies the isolation status only when the certificate's Computer_Idn equals the
		/// requested computer; a mismatch is logged and nothing changes.
		/// </summary>
		[WebMethod]
		public void SetNetworkIsolationStatus( int computerIdn, bool Isolated )
		{
			ClientAuthStatus authStatus = VerifyClientCertificateReal();

			if (authStatus == null)
				return;

			if (authStatus.Computer_Idn.Equals(computerIdn))
			{
				RollingLog.Log("SetNetworkIsolationStatus - Computer ID: {0}, Isolated: {1}", computerIdn, Isolated);
				SecurityAction.SetIsolationStatus(computerIdn, Isolated);
			}
			else
			{
				RollingLog.Log("SetNetworkIsolationStatus - Computer ID: {0} doesn't map to the correct Device ID: {1}. Network isolation didn't go as expected", computerIdn, authStatus.DeviceID);
			}
		}

		/// <summary>
		/// Uses the same certificate-to-computer match rule to set whether isolation is required.
		/// </summary>
		[WebMethod]
		public void SetNetworkIsolationRequired( int computerIdn, bool required )
		{
			ClientAuthStatus authStatus = VerifyClientCertificateReal();

			if (authStatus == null)
				return;

			if (authStatus.Computer_Idn.Equals(computerIdn))
			{
				RollingLog.Log("SetNetworkIsolationRequired - Computer ID: {0}, required: {1}", computerIdn, required);
				SecurityAction.SetIsolationActionType(computerIdn, required);
			}
			else
			{
				RollingLog.Log("SetNetworkIsolationRequired - Computer ID: {0} doesn't map to the correct Device ID: {1} Network isolation didn't go as expected", computerIdn, authStatus.DeviceID);
			}
		}

		/// <summary>
		/// Creates and starts a one-machine distribution task for a package. The task is saved
		/// first so that its ID exists, then a delivery policy file is written and the machine and
		/// package are attached. A delivery method is configured and saved before the task is
		/// started on the given core for the given console user. Any exception is logged and
		/// returns false.
		/// </summary>
		[WebMethod]
		public bool AddMachineToTask( int computerIdn, string core, int consoleUserIdn, int packageIdn )
		{
			VerifyClientCertificate();
			try
			{
				// The timestamp is precise to the second, so calls made in different seconds get
				// different task names.
				string taskName = "Automate remediation - deploy a package - " + DateTime.Now.ToString( "yyyyMMddHHmmss" );

				ETask task = new ETask();
				task.OwnerID = consoleUserIdn;
				task.packageid = packageIdn;
				task.TaskType = ETask.TaskTypeEnum.DesktopTask;
				task.Name = taskName;
				task.SaveToDB();
				task.taskid = task.ID;

				task.ClientPolicy = new ClientPolicy();
				task.ClientPolicy.PolicyInfo.Mode = PolicyOperationMode.Deliver;
				task.ClientPolicy.PolicyInfo.ItemType = PolicyItemType.DistTask;
				task.ClientPolicy.WriteToFile( true );

				SoftwareDistributionTask distTask = new SoftwareDistributionTask( task );
				distTask.Update();
				distTask.AddMachines( new int[] { computerIdn } );
				distTask.Name = taskName;

				distTask.Package = new Package( packageIdn );

				DefaultDeliveryMethod defDeliMethod = DefaultDeliveryMethod.Instance( task.TaskType );
				EDeliveryMethod customDeliveryMethod = task.deliveryMethod as EDeliveryMethod; 

				if(customDeliveryMethod == null)
				{
					customDeliveryMethod = new EDeliveryMethod();
					customDeliveryMethod.LoadBehaviorDefaults();
					task.deliveryMethod = customDeliveryMethod; 
				}

				customDeliveryMethod.OwnerID = task.OwnerID;
				DELIVERY_METHODS type = DELIVERY_METHODS.RECURSIVE_FIELD;
				customDeliveryMethod.BehaviorType = (int)EDeliveryMethod.MapMethodTypeToBehaviorType( type );
				customDeliveryMethod.Name = task.Name;
				customDeliveryMethod.SetPair( "UseMulticast", false );
				customDeliveryMethod.SetPair( "Description", "" );
				customDeliveryMethod.SetPair( "Type", (int)type );
				customDeliveryMethod.SaveToDB( DBLoadSaveLevel.PairsOnly );
				task.deliveryMethod = defDeliMethod.DefaultDM._eDeliveryMethod;
				task.deliverymethodid = defDeliMethod.DefaultDeliveryMethodId;

				distTask.DeliveryMethod = new DeliveryMethod( (EDeliveryMethod)task.deliveryMethod ); //handles conversion to old school fields

				distTask.StartNow( core, consoleUserIdn );

				return true;
			}
			catch( System.Exception e )
			{
				RollingLog.Log( "AddMachineToTask - {0}", e.ToString() );
				return false;
			}
		}

		/// <summary>
		/// All update-server methods return MethodOutput serialized to JSON with Newtonsoft.Json,
		/// so results and error messages travel inside that string.
		/// </summary>
		private string OutputString(MethodOutput output)
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(output);
		}

		/// <summary>
		/// Initializes the update server and returns its result as JSON.
		/// </summary>
		[WebMethod]
		public string InitAVNew()
		{
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = AVNewUpdateServer.Init();	

			return OutputString(output);
		}

		[WebMethod]
		public string UninitAVNew()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			AVNewUpdateServer.Uninit();	

			return OutputString(output);
		}

		/// <summary>
		/// This method and the other getters fill Result and ErrorMessage, and ResultString where
		/// given, through ref parameters pointing into the output object.
		/// </summary>
		[WebMethod]
		public string InvalidateAVNew()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = AVNewUpdateServer.Invalidate(ref output.ErrorMessage);

			return OutputString(output);
		}

		[WebMethod]
		public string ValidateAVNew()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();

			output.Result = AVNewUpdateServer.Validate(ref output.ErrorMessage);
			return OutputString(output);
		}

		[WebMethod]
		public string IsAVNewValidated()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = AVNewUpdateServer.IsValidated(ref output.ErrorMessage);

			return OutputString(output);
		}

		[WebMethod]
		public string GetAVNewProxySettings()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = AVNewUpdateServer.GetProxySettings(ref output.ResultString, ref output.ErrorMessage);

			return OutputString(output);
		}

		[WebMethod]
		public string GetAVNewMirroringSettings()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = AVNewUpdateServer.GetMirroringSettings(ref output.ResultString, ref output.ErrorMessage);

			return OutputString(output);
		}

		[WebMethod]
		public string GetAVNewMirroringLocations()
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = AVNewUpdateServer.GetMirroringLocations(ref output.ResultString, ref output.ErrorMessage);

			return OutputString(output);
		}

		/// <summary>
		/// Deserializes the proxy settings from JSON first; a parse failure or an exception from
		/// SetProxyServer is reported as Result false with the exception message.
		/// </summary>
		[WebMethod]
		public string SetAVNewProxyServer(string json)
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
		
			try
			{
				ProxyServerSettings server = Newtonsoft.Json.JsonConvert.DeserializeObject<ProxyServerSettings>(json);
				output.Result = AVNewUpdateServer.SetProxyServer(server, ref output.ErrorMessage);
			}
			catch (Exception e)
			{
				output.Result = false;
				output.ErrorMessage = string.Format("Unknown error in SetProxyServer(): {0}.", e.Message);
			}
			return OutputString(output);
		}

		/// <summary>
		/// Passes the frequency straight to the update server; an exception is reported as Result
		/// false with its message.
		/// </summary>
		[WebMethod]
		public string SetAVNewUpdateFrequency(int frequency)
        {
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();

			try
			{
				output.Result = AVNewUpdateServer.SetUpdateFrequency(frequency, ref output.ErrorMessage);
			}
			catch (Exception e)
			{
				output.Result = false;
				output.ErrorMessage = string.Format("Unknown error in SetUpdateFrequency(): {0}.", e.Message);
			}
			return OutputString(output);

		}

		/// <summary>
		/// Runs AVSetup.exe from the logon path with /RefreshSettings and waits for it to exit with
		/// no time limit. Exit code 0 means success; any other code, or a failure to start, returns
		/// false with errorMsg set.
		/// </summary>
		private static bool InvokeRefreshWorker( ref string errorMsg )
		{
			string command = Path.Combine(DB.LDLogonPath, @"avclientbd\updateserverinstall\AVSetup.exe"); ;
			string args = @"/RefreshSettings";

			try
			{
				Process p = Process.Start( command, args );

				p.WaitForExit();

				if( p.ExitCode != 0 )
					errorMsg = string.Format( "Process exit with: {0}", p.ExitCode);

				return p.ExitCode == 0;
			}
			catch( Exception e )
			{
				errorMsg = e.Message;
				return false;
			}
		}

		[WebMethod]
		public string RefreshSettingsRemotely()
		{
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			try
			{
				bool result = true;
				string errorMessage = "";
				
				// Disable RefreshSettingRemotely as running AVModule remotely is not required in Edge Module 2.0

				output.Result = result;
				output.ErrorMessage = errorMessage;
				if (!output.Result && errorMessage.Length == 0)
					output.ErrorMessage = "Unknown error";
			}
			catch (Exception e)
			{
				output.Result = false;
				output.ResultString = "0L";
				output.ErrorMessage = string.Format("Unexpected error while refreshing settings: {0}.", e.Message);
			}
			return OutputString(output);
		}


		[WebMethod]
		public string GetAVNewLastUpdateTime()
		{
			VerifyClientCertificate();
			MethodOutput output = new MethodOutput();
			output.Result = false;
			output.ErrorMessage = "Failed to read last update time via remote console.";

			return OutputString(output);
		}
	}
}
