/*
 * Formats each policy status as one line of key=value text and writes it as UTF-8 over a named
 * pipe to a helper process started from this assembly's own folder. On the first call, Update
 * starts the helper and connects the pipe through InitPipe. It restarts both whenever the message
 * counter reaches a multiple of the renew count, which is read from apmservice.ini and is never
 * below 100. _proc, _clientPipe and _counter are shared between Update and InitPipe. An
 * IOException causes a restart and one resend, while other exceptions are logged and reported as
 * false.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO.Pipes;
using System.Text;
using CyviVia.ManagementSuite.APM.Interfaces;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	[ComVisible(true), Guid("520E9F7E-2BB3-46a5-A983-64F628D6F043"), ClassInterface(ClassInterfaceType.None)]
	public class APMPolicyStatusObserver : IPolicyStatusObserver
	{
		private UTF8Encoding _encoding;
		private int _counter;
		private Process _proc;
		private NamedPipeClientStream _clientPipe;
		
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError=true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnString, int nSize, string lpFilename);
		
		private const int _bufSize = 512;

		public APMPolicyStatusObserver()
		{
			_encoding = new UTF8Encoding();
		}
		
		private int UTF8StringLength(byte[] buf)
		{
			// returns count without null terminator
			int c = 0;
			// Stops one past the first zero byte, so c - 1 is the text length; a buffer with no
			// zero byte throws IndexOutOfRangeException.
			while (buf[c++] != 0)
				;
			
			return c-1;
		}

		private void SendMessageToHandler(String msg)
		{
			byte[] bytes = this._encoding.GetBytes(msg);
			this._clientPipe.Write(bytes, 0, bytes.Length);
		}
		
		private void InitPipe()
        {
            if (this._proc != null)
            {
                // The shutdown message goes out on the old pipe before that pipe is closed below,
                // and WaitForExit blocks until the old helper has exited.
                SendMessageToHandler("$$ShutDown$$");
                this._proc.WaitForExit();
                this._proc.Dispose();
                this._proc = null;
            }

            if (this._clientPipe != null)
            {
                this._clientPipe.Close();
                this._clientPipe.Dispose();
                this._clientPipe = null;
            }

            string procLocation = Assembly.GetExecutingAssembly().Location;

            // Keeps the folder path with its trailing backslash and drops the file name.
            procLocation = procLocation.Substring(0, procLocation.LastIndexOf('\\') + 1);
            procLocation = Path.Combine(procLocation, "ApmStatusUpdateHandler.exe");

            this._proc = Process.Start(procLocation);

            this._clientPipe = new NamedPipeClientStream(".", "___CyviVia_WSD_APM_Status_Pipe___",
                PipeDirection.InOut);

            // Connect with no timeout blocks until the helper has created the pipe.
            this._clientPipe.Connect();
        }

		private static int GetRenewCount()
		{
			StringBuilder temp = new StringBuilder(256);
			string apmPath = Assembly.GetExecutingAssembly().Location;
			apmPath = apmPath.Substring(0, apmPath.LastIndexOf('\\')+1);
			apmPath = Path.Combine(apmPath, "apmservice.ini");
			// A missing key or file yields the default "2".
			GetPrivateProfileString("Config", "RenewCount", "2", temp, temp.Capacity, apmPath);
			int result;
			// Unparsable text and any value below 100 both give 100; for example RenewCount=50
			// gives 100, and 250 stays 250.
			if(!int.TryParse(temp.ToString(), out result) || result < 100)
			{
				return 100;
			}
			return result;
		}
		
		[MTAThread]
		public bool Update(IPolicyStatus status)
		{
			string statusMsg = "";
			
			try
			{
				int renewCount = GetRenewCount();

                statusMsg = string.Format("taskid={0} packageid={1} complete={2} retcode={3} devideid=\"{4}\" ldapinfo=\"{5}\" custmessage=\"{6}\" statustime=\"{7}\" logfile=\"{8}\" file=\"{9}\"",
                    status.TaskID(), status.PackageId(), status.Completed().ToString(), status.RetCode(), status.DeviceId(), status.LDAPInformation(), status.CustomMessage(), status.StatusTime(), status.LogFile(), status.StatusFileName());

                // With renewCount 100, the first call starts the helper at counter 0, and the call
                // made after 100 sends restarts it at counter 100.
                if (this._proc == null || (this._proc != null && (this._counter % renewCount == 0)))
                {
                    InitPipe();
                }

                SendMessageToHandler(statusMsg);
                this._counter++;

                return true;
			}
			catch (System.IO.IOException exc)
			{
                RollingLog.Log("IOException: {0}", exc.Message);
                RollingLog.Log("Recreate pipe");
                
                // Clearing _proc makes InitPipe skip the shutdown message and the wait, which
                // would otherwise run on the failed pipe.
                _proc = null;
                _counter = 0;
                InitPipe();
                // An exception thrown inside this catch block is not handled by the general catch
                // below and leaves Update.
                SendMessageToHandler(statusMsg);
                _counter++;
                return true;
            }
			catch(Exception e)
			{
                // Any non-IO failure, including one inside the status getters or GetRenewCount,
                // ends here.
                RollingLog.Log("sdstatus update exception: {0}", e.Message);
				return false;
			}
		}
	}
}
