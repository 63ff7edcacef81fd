/*
 * Exposes the kernel32 calls that open an existing named event, signal it and close its handle; it
 * keeps no state.
 */
using System;
using System.Runtime.InteropServices;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Base class for IPC via named events.
	/// </summary>
	public class NamedEvent
	{
		public NamedEvent()
		{
		}

		/// <summary>
		/// 0x0002 is the event right that SetEvent needs; the all-access value adds the standard
		/// and synchronize rights.
		/// </summary>
		public const uint cEventModifyState = 0x0002;
		public const uint cEventAllAccess= 0x000F0000 | 0x00100000 | 0x0003;
		
		[DllImport("kernel32.dll", EntryPoint = "OpenEvent", CharSet=CharSet.Ansi )]
		public static extern IntPtr OpenNamedEvent(uint desiredAccess, int bInheritHandle, string name);
		
		[DllImport("kernel32.dll", EntryPoint = "SetEvent" )]
		public static extern int SetNamedEvent(IntPtr hEvent);
		
		[DllImport("kernel32.dll", EntryPoint = "CloseHandle" )]
		public static extern int CloseNamedEvent(IntPtr hEvent);
	}
}
