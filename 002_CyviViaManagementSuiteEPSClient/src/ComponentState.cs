using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.EPS.Client.Properties;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// One choice of a mode combo: a component and the mode it would switch to.
    /// </summary>
    public class ComponentState
    {
        public readonly Component component;
        public readonly Mode mode;

        public ComponentState(Component component, Mode mode)
        {
            this.component = component;
            this.mode = mode;
        }

        public string ComponentString
        {
            get
            {
                switch (component)
                {
                    case Component.WhiteList:
                        return Resources.ComponentNameWhitelist;
                    case Component.Firewall:
                        return Resources.ComponentNameFirewall;
                    case Component.Dcm:
                        return Resources.ComponentNameDcm;
                    default:
                        return Resources.ComponentNameApplicationControl;
                }
            }
        }

        public string ModeString => mode.ToString();

        public override string ToString()
        {
            return ModeString;
        }

        /// <summary>
        /// Selects the combo's item of the given mode; none is selected when no item has it.
        /// </summary>
        public static void SetComboIndex(ComboBox combo, Mode mode)
        {
            combo.SelectedIndex = combo.Items.Cast<ComponentState>().ToList().FindIndex(state => state.mode == mode);
        }
    }
}
