// Stand-in for the endpoint-security agent's shared types: component modes, components and permission bits.
using System;

namespace CyviVia.ManagementSuite.EPS
{
    /// <summary>
    /// Operating mode of a protection component. Disabled is 0: it is the mode a component has
    /// before anything switched it on.
    /// </summary>
    public enum Mode
    {
        Disabled,
        Learning,
        Logging,
        Blocking
    }

    public enum Component
    {
        Hips,
        WhiteList,
        Firewall,
        Dcm,
        AppControl
    }

    /// <summary>
    /// Permission bits stored with each trusted file entry.
    /// </summary>
    [Flags]
    public enum EpsPermissions
    {
        elmAllowExecution = 0x1,
        elmPass3UnfilteredProcess = 0x2,
        elmProtectProcess = 0x4,
        elmAddToStartup = 0x8,
        elmAuthorizedInstaller = 0x10
    }
}
