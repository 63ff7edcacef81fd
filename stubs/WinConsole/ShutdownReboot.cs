// Stand-in for the console's device commands: the core server and its agents are not rebuilt, so a command
// the console sends to a device is recorded in the core database's DeviceCommand table, where a test or a
// person can read it.
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class ShutdownReboot
    {
        /// <summary>What the agent is asked to run.</summary>
        public enum CommandType
        {
            Shutdown,
            Reboot,
            InventoryScan,
            RefreshAndForget,
            LDMsi,
            LDAV,
            DoLDAVCommand,
            CyviViaAVScanNow,
            Quarantine2,
            VulnerabilityScan
        }
    }

    public static class ShutdownRebootForm
    {
        /// <summary>Sends a command with its arguments to the computer's agent: records it for the core.</summary>
        public static void Go(Computer computer, ShutdownReboot.CommandType command, object owner, string arguments)
        {
            int userId = Global.MainForm != null && Global.MainForm.User != null ? Global.MainForm.User.ID : 0;
            DBCache.db.ExecuteNonQueryP(
                "insert into DeviceCommand (Computer_Idn, DeviceName, CommandType, Arguments, ConsoleUser_Idn, Issued) values (?, ?, ?, ?, ?, ?)",
                computer.ID, computer.DisplayName, command.ToString(), arguments ?? string.Empty, userId, DateTime.Now);
            RollingLog.Log("Command {0} {1} sent to {2}", command, arguments, computer.DisplayName);
        }
    }

    /// <summary>Shows the wait cursor until it is disposed.</summary>
    public class WaitCursor : IDisposable
    {
        private readonly Cursor _previous = Cursor.Current;

        public WaitCursor()
        {
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _previous;
        }
    }
}
