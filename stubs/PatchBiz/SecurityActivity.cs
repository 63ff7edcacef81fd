// Stand-in for the patch business layer's security activity catalogue: the kinds of activity the security activity
// tool shows and which security action codes belong to each.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public class SecurityActivity
    {
        public enum SecurityActivityType
        {
            AllComputers,
            AntiVirus,
            CyviViaAntivirus,
            AntivirusDefinition,
            Infected,
            Backup,
            ApplicationControl,
            ApplicationBehavior,
            HIPSActionsByApp,
            HIPSClientApplicationExceptions,
            Hips7,
            Firewall,
            CyviViaFirewall,
            DeviceControl,
            DeviceControlActivity,
            OtherBlockedDevice,
            ShadowCopy,
            TransferredFile,
            EndpointSecurity,
            ApplicationManager,
        }

        public static readonly SecurityActionCode[] HipsActionsCodes =
        {
            SecurityActionCode.ApplicationBlocked, SecurityActionCode.ApplicationTerminated, SecurityActionCode.FileProtectionViolation,
            SecurityActionCode.RegistryProtectionViolation, SecurityActionCode.MemoryProtectionViolation, SecurityActionCode.ApplicationLearned,
            SecurityActionCode.ScriptBlocked, SecurityActionCode.ApplicationBehaviorBlocked, SecurityActionCode.ApplicationExecuted,
            SecurityActionCode.ApplicationExceptionRequest, SecurityActionCode.MonitoredFolderModified,
        };

        public static readonly SecurityActionCode[] FirewallActionsCodes =
        {
            SecurityActionCode.FirewallConnectionBlocked, SecurityActionCode.FirewallConnectionAllowed, SecurityActionCode.FirewallExceptionRequest,
        };

        public static readonly SecurityActionCode[] DeviceControlActionsCodes =
        {
            SecurityActionCode.DeviceControlActionCode, SecurityActionCode.DeviceControlSecondaryActionDenyAccess,
            SecurityActionCode.DeviceControlSecondaryActionDeviceBlockedCDROM, SecurityActionCode.DeviceControlSecondaryActionDenySharingExecution,
            SecurityActionCode.DEVICE_CLASS_ACTION_CODE, SecurityActionCode.ENUMERATOR_ACTION_CODE, SecurityActionCode.DECOY_DEVICE_CODE,
            SecurityActionCode.SecurityDeviceFileCopied, SecurityActionCode.CopyToShadowStarted, SecurityActionCode.SUCCESSFUL_COPY_TRANSFER,
            SecurityActionCode.SDC_VOLUME_ENCRYPTED_ACTION_CODE,
        };

        /// <summary>The privilege management codes by number, with their names.</summary>
        public static readonly Dictionary<int, string> ApplicationManagerCodes = new[]
        {
            SecurityActionCode.PrivilegeElevated, SecurityActionCode.PrivilegeDenied, SecurityActionCode.PrivilegeAudited,
        }.ToDictionary(c => (int)c, c => c.ToString());

        /// <summary>Everything endpoint security reports: application control, firewall, device control and automatic responses.</summary>
        public static readonly SecurityActionCode[] EndpointSecurityActionsCodes = HipsActionsCodes.Concat(FirewallActionsCodes).Concat(DeviceControlActionsCodes)
            .Concat(new[] { SecurityActionCode.ClientApplicationAllowed, SecurityActionCode.ExceptionEventAllowed })
            .Concat(Enumerable.Range(135, 6).Select(i => (SecurityActionCode)i)).ToArray();

        /// <summary>The malware kind behind an action code: the automatic responses are to malware; others have none.</summary>
        public static ViolationType GetViolationTypeByActionCode(SecurityActionCode code)
        {
            int value = (int)code;
            return value >= (int)SecurityActionCode.SecurityActionCodeAutoIsolate && value <= (int)SecurityActionCode.SecurityActionCodeAutoDeployPackage
                ? ViolationType.Malware : ViolationType.None;
        }

        /// <summary>The action codes (comma list) of a violation type: every code with no violation type for None.</summary>
        public static string GetActionCodesAsString(ViolationType type)
        {
            return string.Join(",", EndpointSecurityActionsCodes.Where(c => GetViolationTypeByActionCode(c) == type).Select(c => (int)c));
        }
    }
}
