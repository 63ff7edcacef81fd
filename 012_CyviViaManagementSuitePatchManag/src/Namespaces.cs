// Namespaces of this assembly that its files import but that hold no type of their own yet.
namespace CyviVia.ManagementSuite.PatchManagement.Base { }
namespace CyviVia.ManagementSuite.PatchManagement.Charts.Trending { }
namespace CyviVia.ManagementSuite.PatchManagement.PatchConfiguration { }
namespace CyviVia.ManagementSuite.PatchManagement.PatchFiltering { }
namespace CyviVia.ManagementSuite.PatchManagement.PatchRemediation { }
namespace CyviVia.ManagementSuite.PatchManagement.Reboot.Localization { }
namespace CyviVia.ManagementSuite.PatchManagement.Settings { }
namespace CyviVia.ManagementSuite.PatchManagement.UI { }
namespace CyviVia.ManagementSuite.PatchManagement.Vulnerabilities { }
// Outside libraries' namespaces that some files import but take no type from.
namespace Crownwood.Magic.Collections { }
namespace MagicLibrary { }
namespace PanelObjectInterface { }
namespace PatchAutomation { }
namespace WindowsWrapper { }
