namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Core_Secure
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void AVScanMacWithInfoCompletedEventHandler(object sender, AVScanMacWithInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void AVScanWithInfoCompletedEventHandler(object sender, AVScanWithInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ApproveAVPilotDefinitionsCompletedEventHandler(object sender, ApproveAVPilotDefinitionsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void EBACheckinWithInfoCompletedEventHandler(object sender, EBACheckinWithInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void EncryptStringCompletedEventHandler(object sender, EncryptStringCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ExecuteMobileActionCompletedEventHandler(object sender, ExecuteMobileActionCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void ExecuteSecureMailActionCompletedEventHandler(object sender, ExecuteSecureMailActionCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetAndDecryptClientDataCompletedEventHandler(object sender, GetAndDecryptClientDataCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetCredentialsSecureCompletedEventHandler(object sender, GetCredentialsSecureCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetLDMainPathCompletedEventHandler(object sender, GetLDMainPathCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetPrinterDesignatorCompletedEventHandler(object sender, GetPrinterDesignatorCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetRevisionsCompletedEventHandler(object sender, GetRevisionsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetTargetCoreInfo2CompletedEventHandler(object sender, GetTargetCoreInfo2CompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetTargetCoreInfoCompletedEventHandler(object sender, GetTargetCoreInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void GetWakeOnLanPortCompletedEventHandler(object sender, GetWakeOnLanPortCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void InventoryScanLinuxWithInfoCompletedEventHandler(object sender, InventoryScanLinuxWithInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void InventoryScanLinuxWithInfoExCompletedEventHandler(object sender, InventoryScanLinuxWithInfoExCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void InventoryScanWithInfoCompletedEventHandler(object sender, InventoryScanWithInfoCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    public delegate void InventoryScanWithInfoExCompletedEventHandler(object sender, InventoryScanWithInfoExCompletedEventArgs e);
}
