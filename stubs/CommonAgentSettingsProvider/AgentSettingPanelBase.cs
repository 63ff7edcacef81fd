// Stand-in for the suite's agent-settings page base: a property-sheet page that validates and saves its part
// of the behavior when its manager asks, and is offered only while IsPanelActive.
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CommonAgentSettingsProvider
{
    /// <summary>What a settings page manager asks of its pages.</summary>
    internal interface IAgentSettingPanel
    {
        bool IsPanelActive();
        bool Validate();
        bool Save();
    }

    public class AgentSettingPanelBase<TManager, TBehavior> : PanelObject, IAgentSettingPanel
    {
        /// <summary>Name of the page's help page.</summary>
        protected virtual string HelpPageString
        {
            get { return null; }
        }

        public override string HelpUrl
        {
            get { return HelpPageString; }
        }

        /// <summary>False when the page is not offered (for example, not licensed): it is shown disabled and
        /// neither validated nor saved.</summary>
        public virtual bool IsPanelActive()
        {
            return true;
        }

        public override void ShowPanel()
        {
            Enabled = IsPanelActive();
        }

        /// <summary>Checks the page's entries before anything is saved; false keeps the sheet open on it.</summary>
        protected virtual bool ValidateFields()
        {
            return true;
        }

        /// <summary>Writes the page's entries into the behavior.</summary>
        protected virtual bool OnOkInternal()
        {
            return true;
        }

        bool IAgentSettingPanel.Validate() { return ValidateFields(); }
        bool IAgentSettingPanel.Save() { return OnOkInternal(); }
    }
}
