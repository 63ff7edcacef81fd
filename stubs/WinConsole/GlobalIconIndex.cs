// Stand-in for the indexes of the console's shared small images (Global.Bitmaps).
namespace CyviVia.ManagementSuite.WinConsole
{
    public enum GlobalIconIndex
    {
        Miscellaneous,
        Vulnerability,
        VulnerabilityAll,
        VulnerabilityFolder,
        VulnerabilityVulnerabilityPatch,
        PatchItem,
        AVItem,
        Spyware,
        Recommendation,
        Restart,
        Telemetry
    }
}
