namespace CyviVia.ManagementSuite.PatchManagement
{
    // Positions in the image list PatchForm.LoadViewImageList builds (its bitmaps array, in
    // order): the patch, security activity and security configuration trees all show that list.
    // A file added to or taken from the array moves these values, as it moves the plain numbers
    // other nodes use.

    /// <summary>
    /// Images of the antivirus activity nodes and of the reported patch nodes.
    /// </summary>
    public enum PatchManagementImages
    {
        ReportedPatches = 78,           // scanrepairnode.bmp
        AntiVirus = 82,                 // avNode.bmp
        ComputerRecentVulnerable = 83,  // avNodeUrgent.bmp
        PatternFileDate = 128,          // pattern_file_dates.bmp
        PatternFilesUpToDate = 129,     // up_to_date.bmp
        PatternFilesOutOfDate = 130,    // out_of_date.bmp
        PatternFilesUnknown = 131,      // unknown.bmp
        PatchIssueReport = 133,         // patchFailure.bmp
        Licenses = 142,                 // licenses.png
        LicensesUpToDate = 143,         // licenses_up_to_date.png
        LicensesOutOfDate = 144,        // licenses_out_of_date.png
        LicensesUnknown = 145,          // licenses_unknown.png
    }

    /// <summary>
    /// Images of the backup and firewall activity nodes.
    /// </summary>
    public enum SecurityImages
    {
        BackupByVirus = 103,                     // avQuarantine.bmp
        HIPS = 108,                              // hips_root.bmp
        HIPSComputersWithMostPreventions = 113,  // hips_actionsByComputerNode.bmp
    }

    /// <summary>
    /// Images of the security configuration nodes.
    /// </summary>
    public enum PmSecImages
    {
        pmsLDFNode = 118,     // cyviviaFirewallNode.bmp
        DeviceControl = 120,  // deviceControlNode.bmp
    }

    /// <summary>
    /// Images of the settings nodes.
    /// </summary>
    public enum ImageIndexValues
    {
        PatchSettings = 124,  // patchSettingsNode.bmp
    }
}
