// Stand-in for the suite's property-sheet page: a user control that the sheet creates by class name and
// shows when its tree node is selected.
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PanelObjectInterface
{
    public class PanelObject : UserControl
    {
        protected PanelManager _panelManager;

        /// <summary>The manager of the sheet this page belongs to; the sheet sets it when it creates the page.</summary>
        public PanelManager PanelManager
        {
            get { return _panelManager; }
            set { _panelManager = value; }
        }

        /// <summary>Text of the page's node in the sheet's tree.</summary>
        public virtual string TreeNodeName
        {
            get { return Name; }
        }

        /// <summary>Help topic of the page, used when it has no HelpUrl.</summary>
        public virtual HelpIDs HelpID
        {
            get { return default(HelpIDs); }
        }

        /// <summary>Help page of the page; when set, it is shown instead of HelpID.</summary>
        public virtual string HelpUrl
        {
            get { return null; }
        }

        /// <summary>Fills the page; called once after the sheet has created all pages.</summary>
        public virtual bool OnLoad()
        {
            return true;
        }

        /// <summary>Validates and takes over the page's values; false keeps the sheet open on this page.</summary>
        public virtual bool OnOk()
        {
            return true;
        }

        /// <summary>Called each time the page is brought into view.</summary>
        public virtual void ShowPanel()
        {
        }

        /// <summary>Called each time the page leaves the view for another page.</summary>
        public virtual void HidePanel()
        {
        }

        public bool Ok()
        {
            return OnOk();
        }
    }
}
