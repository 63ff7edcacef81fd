namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.Core
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void CoreFQDNameCompletedEventHandler(object sender, CoreFQDNameCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void CoreGMTTimeZoneCompletedEventHandler(object sender, CoreGMTTimeZoneCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void ListAvailableScriptsCompletedEventHandler(object sender, ListAvailableScriptsCompletedEventArgs e);
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.33440")]
    public delegate void SynchronizeDirectoryWithDbCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
