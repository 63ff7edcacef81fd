// Stand-in for the suite's task handler contracts: the machines a scheduled task runs on, as the handler sees them.
namespace CyviVia.ManagementSuite.TaskHandler
{
    public interface ITargetMachine
    {
        string Name();

        /// <summary>
        /// Adds the text to the machine's log of the task.
        /// </summary>
        bool AppendToMachineLog(string message);

        /// <summary>
        /// Whether the machine's address is to be taken anew.
        /// </summary>
        bool UpdateIPAddress();
    }

    /// <summary>
    /// The platforms a target runs. The scheduler's names of a device's OS (TOS_) are the handler's (TGT_) it is
    /// compared with: no other OS family (TOS_None) is Win32, a Mac is one, OS X the 64-bit one, Linux the current.
    /// </summary>
    public enum TargetOS
    {
        TGT_UNKNOWN = 0, TGT_WIN32 = 1, TGT_MAC = 2, TGT_MAC64 = 3, TGT_LINUX = 4, TGT_LINUX64BIT = 5, TGT_LINUXOLD = 6,
        Windows = 7, Windows8x86 = 8, WindowsARM = 9, WindowsARM64 = 10, WindowsPhone7 = 11, Mac = 12,
        TOS_None = TGT_WIN32, TOS_Undefined = 14, TOS_Mac = TGT_MAC, TOS_OSX = TGT_MAC64, TOS_Linux = TGT_LINUX, TOS_Unix = 18,
    }
}
