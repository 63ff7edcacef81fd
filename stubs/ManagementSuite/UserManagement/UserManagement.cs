// Stand-in for the suite's user management: the console's rights. Sign-in is not rebuilt: the local console user, the
// one the console runs as, holds every right.
using System.Linq;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.UserManagement.Business
{
    /// <summary>
    /// The console's rights; default (Nothing) stands for "no right needed".
    /// </summary>
    public enum DALSALORRights
    {
        Nothing = 0, ADMINISTRATOR = 1, AgentConfigPublic = 2, AgentSettings_Edit = 3, Behavior_AddEdit = 4,
        Behavior_Retrieve = 5, COMPLIANCE = 6, CV_Repair_MyComputers = 7, Carbonite = 8,
        ControlScriptEditAllBehaviors = 9, ControlScriptEditOwnedBehaviors = 10, CustomVariableManagement = 11,
        Customization_Editor = 12, CyviViaFirewall_Deploy = 13, CyviViaFirewall_Edit = 14, CyviViaFirewall_View = 15,
        DALSALORConsole = 16, DALSALORRight_Admin = 17, DALSALORRights_rw = 18, EDIT_SETTING = 19,
        ExecutePermission = 20, GroupPatchConfiguring = 21, GroupPatchDeployment = 22,
        OtherSecurityBehavior_Create = 23, OtherSecurityBehavior_Edit = 24,
        OtherSecurityBehavior_Save_Default_Existing = 25, Override_system_trust = 26,
        PatchAndComplianceSecurityConfigDeploy = 27, PatchAndComplianceSecurityConfigEdit = 28,
        PatchAndComplianceSecurityConfigView = 29, PatchManageCompliance = 30, PatchManageScanRepair = 31,
        PatchManagement_Filters_EnableDisable = 32, PatchOverrideFileReputation = 33, PatchSecurityDeploy = 34,
        PatchSecurityEdit = 35, PatchSecurityView = 36, PatchTask_Deploy = 37, PatchTask_Edit = 38,
        PatchTask_View = 39, Patch_ChangePatchScanStatus = 40, Patch_ChangeScopedPatchScanStatus = 41,
        Patch_DeployPatch = 42, Patch_EditPatch = 43, Patch_SetPublic = 44, Patch_ViewPatchManagement = 45,
        PlatinumSU = 46, PolSecurityRight = 47, RIGHTS_MODIFY_ANTIVIRUS = 48, RIGHTS_MODIFY_CREATE_POLICIES = 49,
        RIGHTS_MODIFY_DAS_VIRUS_SCANNING_PACKAGE = 50, RIGHTS_MODIFY_PATCH_MANAGEMENT = 51,
        RIGHTS_MODIFY_TRUSTEDSOFTWARETOOLS = 52, RIGHTS_VIEW_PATCH_SCAN = 53, RebootBehaviorDeploy = 54,
        RebootBehaviorRead = 55, RebootBehaviorWrite = 56, RemoteControl = 57, RightsGroup2 = 58,
        SETDEFAULTVALUES = 59, SecurityDeviceControlDeploy = 60, SecurityDeviceControlEdit = 61,
        SecurityDeviceControlView = 62, TaskHandlerEditAllBehaviors = 63, TaskHandlerEditOwnedBehaviors = 64,
        TrustedFilesSettings = 65, UICNTR_AGENTCONFIGUI_LEGACY_REBOOT_DEV = 66, UICNTR_PATCHUI_DEPLOY = 67,
        UICNTR_PATCHUI_DISPLAY_RECOVERYKEY = 68, UICNTR_PATCHUI_EDIT = 69, UICNTR_PATCHUI_EDIT_PUBLIC = 70,
        UICNTR_SECUI_DEPLOY = 71, UICNTR_SECUI_EDIT = 72, UIT_SWDUI_DEPLOY = 73, UI_AV_SAVE = 74, VIEW_SETTING = 75,
        ViewPermission = 76, VulnerabilityEdit = 77, VulnerabilityRead = 78, VulnerabilityView = 79,
    }

    public static class ResolutionFactory
    {
        /// <summary>
        /// Whether the console user holds the rights asked for: the local console user, whom the console runs as,
        /// holds them all.
        /// </summary>
        public static bool CheckRights(params DALSALORRights[] rights)
        {
            return DBConsoleUser.CurrentUser.ID > 0 || rights.All(r => r == DALSALORRights.Nothing);
        }
    }
}

namespace CyviVia.ManagementSuite.UserManagement.Common
{
    /// <summary>
    /// The kind of a console user (ConsoleUser.UserType).
    /// </summary>
    public enum ConsoleUserType
    {
        None = 0, User = 1, Group = 2, Team = 3,
    }
}

namespace CyviVia.ManagementSuite.RBA
{
    /// <summary>
    /// The built-in console users.
    /// </summary>
    public enum UserEnum
    {
        public_i = 1,
    }
}
