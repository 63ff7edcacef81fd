/*
 * Base class for panels that pair with a tree view item. A PanelManager calls DoLoad, which stores
 * itself in _panelManager and then runs the derived OnLoad; Ok later runs the derived OnOk, and
 * OnClosed is an empty hook for when the panel closes by OK or Cancel. ShowPanel and HidePanel
 * only switch Visibility. TreeViewItem, TreeViewItemName, ID, ChildPanels and UsePanel are plain
 * state that the owner reads to build, select and filter the tree.
 */
using System.Collections.Generic;
using Telerik.Windows.Controls;

namespace CyviVia.ManagementSuite.Controls
{
    public class PanelObject : LDUserControl
    {
        /// <summary>
        /// Assigned only in DoLoad, so a derived panel sees null here until DoLoad has run; OnLoad
        /// and anything after it can use it.
        /// </summary>
        protected PanelManager _panelManager;

        /// <summary>
        /// Get/set the tree view item associated with this panel.
        /// </summary>
        public RadTreeViewItem TreeViewItem { get; set; }

        /// <summary>
        /// Get/set the name of the tree view item associated with this panel.
        /// </summary>
        public string TreeViewItemName { get; set; }

        /// <summary>
        /// Make it visible.
        /// </summary>
        public virtual void ShowPanel()
        {
            Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Make it invisible.
        /// </summary>
        public virtual void HidePanel()
        {
            // Collapsed rather than Hidden, so a hidden panel also gives up its layout space.
            Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Should this panel be enabled in the tree view?  Used to enable or disable (visually) tree view items based
        /// upon the status of controls within the panel.
        /// </summary>
        public virtual bool ShouldEnableControl()
        {
            // The default keeps the tree item enabled; a derived panel overrides this to return
            // false based on the state of its own controls.
            return true;
        }

        /// <summary>
        /// Defaults to true, so every panel is in use unless something sets UsePanel to false.
        /// </summary>
        private bool _usePanel = true;
        /// <summary>
        /// Should this panel be used?  Can they even see or use this panel?
        /// </summary>
        public bool UsePanel
        {
            get { return _usePanel; }
            set { _usePanel = value; }
        }

        /// <summary>
        /// List of child objects, those that are children of this panel within the tree view.
        /// </summary>
        public List<PanelObject> ChildPanels { get; set; }

        /// <summary>
        /// Unique identifier of panel, for selection purposes by GUI.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// Get topic description of this panel.
        /// </summary>
        public virtual string GetHelpTopicText()
        {
            // Null means the panel has no help topic; derived panels override this to supply the
            // text.
            return null;
        }

        /// <summary>
        /// Performs the ok function of the panel for the user... 
        /// </summary>
        public bool Ok()
        {
            // Returns whatever the derived OnOk returns.
            return OnOk();
        }
        /// <summary>
        /// Perform any necessary initialization of the panel for the user. 
        /// </summary>
        public bool DoLoad(PanelManager panelManager)
        {
            _panelManager = panelManager;
            // _panelManager is set before OnLoad runs, so the override can already use it; the
            // result of DoLoad is the result of OnLoad.
            return OnLoad();
        }

        /// <summary>
        /// Perform any necessary initialization of the panel.  Derived classes MUST override this method.
        /// </summary>
        public virtual bool OnLoad()
        {
            // Throwing here makes a panel that lacks an override fail as soon as it is loaded,
            // instead of appearing to load successfully.
            throw new System.NotImplementedException("The method or operation is not implemented.  The OnLoad method must be overridden.");
        }

        /// <summary>
        /// Perform the ok operation of the panel.  Derived classes MUST override this method.
        /// </summary>
        public virtual bool OnOk()
        {
            // OnOk has no default either, so Ok throws for any panel that does not override it.
            throw new System.NotImplementedException("The method or operation is not implemented.  The OnOk method must be overridden.");
        }

        /// <summary>
        /// Called when the panel is closed by the user via OK or Cancel.
        /// </summary>
        public virtual void OnClosed()
        {

        }
    }
}
