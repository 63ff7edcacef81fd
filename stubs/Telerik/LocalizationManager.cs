// Stand-in for the Telerik localization manager: where the controls' own texts would be looked up.
using System.Resources;

namespace Telerik.Windows.Controls
{
    public class LocalizationManager
    {
        public static LocalizationManager Manager { get; set; }

        public ResourceManager ResourceManager { get; set; }
    }
}
