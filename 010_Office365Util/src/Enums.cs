/*
 * Declares uint-backed and plain enumerations whose member values are all set explicitly, with the
 * client edition values matching the 32- and 64-bit widths.
 */
using System.Runtime.ConstrainedExecution;
using System.Security.Principal;

namespace Office365Util
{
    public enum OfficeClientEdition
    {
        X86 = 32,
        X64 = 64,
    }

    public enum LogonProvider : uint
    {
        Default = 0,
        WinNT35 = 1,
        WinNT40 = 2,
        WinNT50 = 3
    }

    public enum LogonType : uint
    {
        Interactive = 2,
        Network = 3,
        Batch = 4,
        Service = 5,
        Unlock = 7,
        NetworkClearText = 8,
        NewCredentials = 9
    }
}
