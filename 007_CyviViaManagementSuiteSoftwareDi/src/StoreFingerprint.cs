/*
 * Runs an executable from the setup folder once for each IP address of managed devices or
 * unmanaged nodes, answering a host key prompt on its error stream. Device ids come from a custom
 * group, and addresses come from the TCP or UNMANAGEDNODES tables, each normalized by FormatIP.
 * RunExeForLinux and ThreadJobError share the single Process instance, the flag and the counter,
 * so runs must not overlap.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using Microsoft.Win32;
using System.Data;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class StoreFingerPrint
	{
		#region Fields (3) 

		/// <summary>
		/// One Process object is reused for every run, and RunExeForLinux sets its start info again
		/// each time.
		/// </summary>
		private Process proc = new Process();
		/// <summary>
		/// The reader thread sets this after answering the prompt, and RunExeForLinux polls it.
		/// </summary>
		private bool procStdErrClose = false;
		private int Count = 0;
		private string _ldmainpath = string.Empty;

		#endregion Fields 

		#region Properties (1) 

        /// <summary>
        /// This will be Removed, use DB.SetupPath instead
        /// </summary>
		[Obsolete("This method is no longer used, use DB.SetupPath")]
		public string LDMainPath
		{
            get { return CyviVia.ManagementSuite.Data.DB.SetupPath; }
        }

		#endregion Properties 

		#region Methods (11) 

        /// <summary>
        /// Format IP Address
        /// </summary>
        /// <param name="IPAddress">string IP Address</param>
        /// <returns>formatted IP Address</returns>
		public string FormatIP(String IPAddress)
		{
			var FormatedIP=String.Empty;
			String[] val1=IPAddress.Split(new Char[] {'.'});
			for(int i=0;i<val1.Length;i++)
			{
				String octet=val1[i].TrimStart(new Char[] {'0'});
				if(octet.Length==0 && val1[i].Length>0)
					octet="0";
				if(i==0)
					FormatedIP=octet;
				else FormatedIP=FormatedIP+"."+octet;
			}
			return FormatedIP;
		}

        /// <summary>
        /// Run Plink Exe for Linux machines
        /// </summary>
        /// <param name="args">Arguments for PLINK</param>
        /// <param name="file">File name for PLINK</param>
        /// <returns></returns>
		public string RunExeForLinux(String args, String file)
		{
			String ExecCommand = String.Empty;
			procStdErrClose = false;
			Count = 0;
			try 
			{
				if(proc!=null)
				{
					// The file is resolved inside the setup folder, and the callers here pass the
					// bare IP address as the argument string.
					proc.StartInfo.FileName=Path.Combine( DB.SetupPath , file);
					proc.StartInfo.Arguments =args;
					proc.StartInfo.UseShellExecute=false;
					proc.StartInfo.RedirectStandardInput=true;
					proc.StartInfo.RedirectStandardError=true;
					proc.StartInfo.CreateNoWindow=true;
					proc.StartInfo.WorkingDirectory=DB.SetupPath;
					if(proc.Start())
					{
						ThreadStart Job = new ThreadStart(ThreadJobError);
						Thread threadError = new Thread(Job);
						threadError.Start();
						// Waits at most three sleeps of 250 ms, about 750 ms, for the reader
						// thread to answer the prompt. If no answer arrives the thread is aborted,
						// and in both cases the process handle is then closed.
						while (!procStdErrClose && Count < 3) // Couldn't find "when stdErr closed"... known MS Bug... Fixed in 2.0
						{
							Thread.Sleep(250); // allow time for the thread to process the error
							Count++;
						}
						if(!procStdErrClose)
							threadError.Abort(); // do your thing...
						proc.Close();
					}
				}
			}
			catch (Exception)
			{
				if(!proc.HasExited)
					proc.Close();
			}
			return ExecCommand;
		}
       
        /// <summary>
        /// Plink Multithread Error Job
        /// </summary>
		public void ThreadJobError()
		{
			try
			{
				String Error=String.Empty;
				// Reads only the first error line. If it holds the host key message, the error
				// stream is closed and yes is written to the process input to accept the key; any
				// other first line leaves the flag false, and exceptions end the thread quietly.
				Error=proc.StandardError.ReadLine();
				if(Error.IndexOf("server's host key is not cached")>=0)
				{
					proc.StandardError.Close();
					proc.StandardInput.WriteLine("yes");
					proc.StandardInput.Flush();
                    proc.StandardInput.Close();
					procStdErrClose = true;
				}
			}
			catch (Exception)
			{
			}
		}

        /// <summary>
        /// Read Values from Registry
        /// </summary>
        /// <param name="path">Registry Path</param>
        /// <param name="key">Registry Key</param>
        /// <returns></returns>
		public string ReadFromRegistry(String path, String key)
		{
			String ReturnValue=String.Empty;		 
			RegistryKey keyllc;
			// Opens the key under HKEY_LOCAL_MACHINE and returns the value as a string, or an
			// empty string when the key or the value is missing.
			keyllc=Registry.LocalMachine.OpenSubKey(path);
			if(keyllc !=null)
			{
				Object regvalue= keyllc.GetValue(key);
				if(regvalue !=null)
					ReturnValue=regvalue.ToString();
				keyllc.Close();
			}
			return ReturnValue;
		}

        /// <summary>
        /// List of Computer IDs from Group
        /// </summary>
        /// <param name="connectionString">Database Connection String</param>
        /// <param name="groupID">Group ID</param>
        /// <returns></returns>
        public ArrayList GetDeviceListFromGroup(String connectionString, int groupID)
		{
            String stringSQLCommand = String.Empty;
            DataTable temp1Table = new DataTable();
            ArrayList tempManagedList = new ArrayList();

            stringSQLCommand = @"SELECT * FROM CUSTOMGROUPCOMPUTER WITH(NOLOCK) "
                     + "WHERE CUSTOMGROUP_IDN = ?";
            // The query runs on the cached database with the group id as its only parameter. Each
            // row's Member_Idn is added as an object, and a group with no members gives an empty
            // list.
            temp1Table = DBCache.db.ExecuteDataTableP(stringSQLCommand, groupID);

            if (temp1Table != null && temp1Table.Rows.Count > 0)
            {
                foreach (DataRow dr in temp1Table.Rows)
                {
                    tempManagedList.Add(dr["Member_Idn"]);
                }
            }
			return tempManagedList;
		}

        /// <summary>
        /// Run PLINK on Managed Nodes
        /// </summary>
        /// <param name="connectionString">Database Connection String</param>
        /// <param name="ManagedList">Managed Nodes List</param>
        /// <param name="PLINK">PLINK file name</param>
		public void RunPLINKonManagedNodes(String connectionString, ArrayList ManagedList, String PLINK)
		{
			DataTable temp1Table = new DataTable();
			ArrayList ManagedIPAddress = new ArrayList();
			String stringSQLCommand = String.Empty;
			stringSQLCommand="SELECT * FROM TCP WITH(NOLOCK) WHERE COMPUTER_IDN in (?)";
			// Ids are queried one at a time. A device with several TCP rows yields several
			// addresses, and the executable then runs once for each address in the order
			// collected.
			foreach (Object id in ManagedList)
			{
				temp1Table = DBCache.db.ExecuteDataTableP(stringSQLCommand, id);
				if(temp1Table!=null && temp1Table.Rows.Count>0)
				{
					// populate LD object
					foreach(DataRow dr in temp1Table.Rows)
					{
						ManagedIPAddress.Add(FormatIP(dr["Address"].ToString()));
					}
				}
			}
			foreach(String ip in ManagedIPAddress)
			{
				RunExeForLinux(ip,PLINK);
			}
		}

        /// <summary>
        /// Run PLINK on Unmanaged Nodes
        /// </summary>
        /// <param name="connectionString">Database Connection String</param>
        /// <param name="unmanagedList">Unmanaged Nodes List</param>
        /// <param name="PLINK">PLINK File name</param>
		public void RunPLINKonUnmanagedNodes(String connectionString, ArrayList unmanagedList, String PLINK)
		{
			DataTable temp1Table = new DataTable();
			ArrayList NonManagedIPAddress = new ArrayList();
			String stringSQLCommand = String.Empty;
			stringSQLCommand="SELECT * FROM UNMANAGEDNODES WITH(NOLOCK) WHERE UNMANAGEDNODES_IDN in (?)";
			// Follows the same pattern as the managed run, but reads the IPADDRESS column of each
			// unmanaged node.
			foreach (Object id in unmanagedList)
			{
				temp1Table = DBCache.db.ExecuteDataTableP(stringSQLCommand, id);
				if(temp1Table!=null && temp1Table.Rows.Count>0)
				{
					// populate LD object
					foreach(DataRow dr in temp1Table.Rows)
					{
						NonManagedIPAddress.Add(FormatIP(dr["IPADDRESS"].ToString()));
					}
				}
			}
			foreach(String ip in NonManagedIPAddress)
			{
				RunExeForLinux(ip,PLINK);
			}
		}
		#endregion Methods 
	}
}
