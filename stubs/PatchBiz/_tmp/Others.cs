// TEMPORARY (not committed).
namespace CyviVia.ManagementSuite.Data
{
    public enum SWDTYPE { MSI, GenericEXE, BatchFile, WindowsScript, PowerShell }
    public enum ProgressEventTypes { A }
}
namespace CyviVia.ManagementSuite.Data { public class VulTag { public int ID; public string Name; } }
namespace CyviVia.ManagementSuite.Data {
  public class PatchReport { public int ID; public string AppName, ProductName, CompanyName, Version, Description, UserName, Md5, Notes, DeviceIP, Owner, DeviceName, ImageName; public int? FileSize; public bool? Crashed; public bool IsGoodApp; public int? Reason; public bool? PatchAssociated; public System.DateTime ReportDate; }
}
