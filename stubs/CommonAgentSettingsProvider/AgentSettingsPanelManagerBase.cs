// Stand-in for the suite's agent-settings page manager base: holds the behavior being edited and the sheet's
// pages; OK validates every offered page, then lets them save, the first page (which stores the behavior) last, or the
// manager saves it.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PanelObjectInterface;

namespace CommonAgentSettingsProvider
{
    public class AgentSettingsPanelManagerBase<TForm, TBehavior> : PanelManager where TForm : ldPropertySheetDialog
    {
        private Hashtable _panels = new Hashtable();

        public AgentSettingsPanelManagerBase(TBehavior behavior)
        {
            Behavior = behavior;
        }

        /// <summary>The behavior the sheet edits.</summary>
        public TBehavior Behavior { get; private set; }

        /// <summary>The sheet; its form sets it.</summary>
        public TForm ParentLDPropSheet { get; set; }

        /// <summary>The sheet's page of a type, or null.</summary>
        public T FindPanel<T>() where T : PanelObject
        {
            foreach (object panel in _panels.Values)
                if (panel is T)
                    return (T)panel;
            return null;
        }

        public bool OnLoad(Hashtable hashTable)
        {
            _panels = hashTable;
            return true;
        }

        public bool OnOk(Hashtable hashTable)
        {
            List<PanelObject> pages = PagesInTreeOrder(hashTable);
            foreach (PanelObject page in pages)
            {
                IAgentSettingPanel settings = page as IAgentSettingPanel;
                if (settings != null && settings.IsPanelActive() && !settings.Validate())
                {
                    ParentLDPropSheet.SelectPanel(page);
                    return false;
                }
            }
            // Child pages write into the behavior first; the top page saves it.
            for (int i = pages.Count - 1; i >= 0; i--)
            {
                IAgentSettingPanel settings = pages[i] as IAgentSettingPanel;
                if (settings != null && settings.IsPanelActive() && !settings.Save())
                {
                    ParentLDPropSheet.SelectPanel(pages[i]);
                    return false;
                }
            }
            if (!SaveBehavior())
                return false;
            ParentLDPropSheet.DialogResult = DialogResult.OK;
            ParentLDPropSheet.Close();
            return true;
        }

        /// <summary>Saves the behavior once the pages wrote it (false keeps the sheet open); the kinds whose top page
        /// saves it have nothing to do here.</summary>
        protected virtual bool SaveBehavior()
        {
            return true;
        }

        public bool OnApply(Hashtable hashTable)
        {
            return false;
        }

        public bool OnCancel(Hashtable hashTable)
        {
            ParentLDPropSheet.DialogResult = DialogResult.Cancel;
            ParentLDPropSheet.Close();
            return true;
        }

        private List<PanelObject> PagesInTreeOrder(Hashtable hashTable)
        {
            List<PanelObject> pages = new List<PanelObject>();
            AddPages(ParentLDPropSheet.ldPropertySheetCtrl.treeView.Nodes, hashTable, pages);
            return pages;
        }

        private static void AddPages(TreeNodeCollection nodes, Hashtable hashTable, List<PanelObject> pages)
        {
            foreach (TreeNode node in nodes)
            {
                PanelObject page = hashTable[node.Tag] as PanelObject;
                if (page != null)
                    pages.Add(page);
                AddPages(node.Nodes, hashTable, pages);
            }
        }
    }
}
