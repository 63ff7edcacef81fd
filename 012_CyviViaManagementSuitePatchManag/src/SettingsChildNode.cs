/*
 * Provides the abstract tree node for one agent-behavior folder; the constructor fixes the owner
 * ID and behavior type and fetches a root custom group whose Members fill the list view. An
 * OwnerID at or below zero marks the all node, which shows items from many owners and refuses
 * import, paste, export and drops. GetDragDropEffects holds the rules that drag, drop and paste
 * share, and ItemPaste copies or re-parents behaviors, saves them, refreshes, and reselects the
 * pasted rows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Users;
using UMB = CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public abstract class SettingsChildNode : TreeListNode, IComparable
    {
        public int OwnerID;
        protected ECustomGroup _eDummyCustomGroup = null;

        protected DALSALORRights ViewRight;
        protected DALSALORRights EditRight;
        protected DALSALORRights DeployRight;

        public string SyncEnabledAsString
        {
            get
            {
                // Returns an empty string when no root group was found; otherwise it returns the
                // group's sync flag as text.
                if (null != _eDummyCustomGroup)
                    return Exportable.GetSyncEnabledAsString(_eDummyCustomGroup.SyncEnabled);
                return "";
            }
        }

        public string Guid
        {
            // Returns the same text as Name, which is the node's Text.
            get { return Name; }
        }

        public string SourceCore
        {
            get { return ""; }
        }

        private Hashtable defaults = new Hashtable();
        private int BehaviorType = -1;

        public SettingsChildNode(int ownerID, int behaviorType)
        {
            OwnerID = ownerID;
            BehaviorType = behaviorType;

            // The group member type is the behavior type offset by 1000, so behavior type 4 asks
            // for member type 1004 under this owner.
            _eDummyCustomGroup =
                ECustomGroup.GetRoot((GroupMemberType)(behaviorType + 1000), ownerID);
        }

        #region Rights
        public override bool HasRight
        {
            // Returns HasEditRights, which gates drops, pastes and the New menu item.
            get {
                AgentBehavior ab = (AgentBehavior)EAgentBehavior.New(BehaviorType);
                ab.OwnerID = OwnerID;
                return HasEditRights;
            }
        }

        public virtual bool HasViewRights
        {
            // Each rights check hands CheckRights a two-element array whose first entry is the
            // default right value and whose second is this node's right field.
            get { return ResolutionFactory.CheckRights(new DALSALORRights[] { default(DALSALORRights), ViewRight }); }
        }

        public virtual bool HasEditRights
        {
            get { return ResolutionFactory.CheckRights(new DALSALORRights[] { default(DALSALORRights), EditRight }); }
        }

        public virtual bool HasDeployRights
        {
            get { return ResolutionFactory.CheckRights(new DALSALORRights[] { default(DALSALORRights), DeployRight }); }
        }

        public override bool CanDeploy
        {
            get { return HasDeployRights; }
        }
        #endregion

        #region DragDrop support
        internal DragDropEffects DoGetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            return GetDragDropEffects(e, nodes);
        }

        protected override DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            // Bit 8 of KeyState is the Ctrl key; holding it turns a move into a copy.
            bool copy = 0 != (e.KeyState & 8 /*ctrl key*/);

            if (IsAllNode || !HasRight)
                return DragDropEffects.None;

            // The loop returns at the first node that is a child of this folder or lacks rights,
            // so later nodes go unchecked; an empty collection falls through to Move or Copy.
            foreach (TreeListNode node in nodes)
            {
                // An item dropped back on its own folder can only be copied.
                if (node.Parent == this)
                    return DragDropEffects.Copy;

                // Only settings items of this node's own behavior type may land here.
                if (!(node is SettingsTipNode) || ((SettingsTipNode)node).MyAgentBehavior.BehaviorType != BehaviorType)
                    return DragDropEffects.None;

                // Items the user cannot edit may be copied but not moved.
                if (!node.HasRight)
                    return DragDropEffects.Copy;
            }

            // For example, two same-type items from another folder dropped without Ctrl give Move,
            // which DragDrop turns into a cut.
            if (!copy)
                return DragDropEffects.Move;
            else
                return DragDropEffects.Copy;
        }

        internal void DoDragDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            DragDrop(e, nodes);
        }

        protected override void ItemPaste(bool cutting, TreeListNodeCollection nodes)
        {
            // Holds the IDs of the pasted behaviors, which are used at the end to select their
            // rows.
            List<int> pastedIDs = new List<int>();

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            if (!cutting)
            {
                foreach (SettingsTipNode node in nodes)
                {
                    // A copy keeps the source name but takes this folder's owner ID and a null
                    // Owner, and gets its own ID once saved.
                    AgentBehavior newCopy = node.MyAgentBehavior.MakeCopy();
                    newCopy.Name = node.MyAgentBehavior.Name;
                    newCopy.Owner = null;
                    newCopy.OwnerID = OwnerID;
                    
                    // EndpointSecurity copies are saved at the Detached level; every other copy
                    // uses the default save.
                    if (newCopy is EndpointSecurity)
                    {
                        newCopy.SaveToDB(DBLoadSaveLevel.Detached); // Don't save sub-classes.
                    }
                    else
                    {
                        newCopy.SaveToDB();
                    }
                    
                    pastedIDs.Add(newCopy.ID);
                }
            }
            else
            {
                // Just set the OwnerID and save
                // Note: This does not sync parent nodes and any tree data will need to be refreshed.

                foreach (SettingsTipNode node in nodes)
                {
                    // A cut moves the existing behavior by rewriting its owner ID and saving it,
                    // so its ID stays the same. Afterwards only the first node's parent is
                    // refreshed, so the nodes are expected to be non-empty and to share one source
                    // folder.
                    node.MyAgentBehavior.OwnerID = OwnerID;
                    node.MyAgentBehavior.Owner = "";
                    node.MyAgentBehavior.SaveToDB(false, DBLoadSaveLevel.Detached); // Don't save sub-classes.
                    pastedIDs.Add(node.ID);
                }

                //Must refresh the node that needs it.
                nodes[0].Parent.Refresh();
            }

            Refresh();

            // Rows are selected only when this node is the selected tree node and something was
            // pasted, and each row is matched by the ID of its tree node.
            if (TreeView != null && TreeView.SelectedNode == this && ListView != null && pastedIDs.Count > 0)
            {
                foreach (WinConsoleListViewItem item in ListView.Items)
                {
                    if (item.TreeNode != null && pastedIDs.Contains(item.TreeNode.ID))
                        item.Selected = true;
                }
            }

            Cursor.Current = oldCursor;
        }

        protected override void DragDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            // A Move effect means a cut; any other effect means a copy.
            ItemPaste(e.Effect == DragDropEffects.Move, nodes);
        }
        #endregion


        protected override void OnShowListItems(ArrayList items)
        {
            items.Clear();

            // Members is set to null and then read back, and each behavior that passes
            // ShouldShowOwnerID becomes a new SettingsTipNode.
            _eDummyCustomGroup.Members = null;
            List<Exportable> abItems = _eDummyCustomGroup.Members;

            foreach (AgentBehavior listItem in abItems)
            {
                if (ShouldShowOwnerID(listItem.OwnerIDAsInt))
                {
                    items.Add(new SettingsTipNode(listItem));
                }
            }
        }

        private List<int> ownerIDsToShow = null;
        /// <summary>
        /// For the all node, a non-admin user with ID 7 in team 12 sees items owned by 1, 7 or 12,
        /// but not one owned by 9.
        /// </summary>
        protected bool ShouldShowOwnerID(int ownerID)
        {
            if (OwnerID > 0) // Only show items at the current folder level, since Name scope aready includes parents.
                return OwnerID == ownerID;

            if (Global.MainForm.User.IsAdmin || ownerID == 1) //1 = admins root folder
                return true;

            // The user and team IDs are gathered once per node and kept for its lifetime.
            if (null == ownerIDsToShow)
            {
                ownerIDsToShow = new List<int>();
                ownerIDsToShow.Add(Global.MainForm.User.ID);

                foreach (DBConsoleUser team in DBConsoleUser.MyTeams)
                    ownerIDsToShow.Add(team.ID);
            }

            return ownerIDsToShow.Contains(ownerID);
        }

        public string Name
        {
            get { return base.Text; }
        }
        public override bool CanImport
        {
            get { return !IsAllNode; }
        }

        protected override bool CanItemPaste
        {
            get { return !IsAllNode; }
        }

        public override bool CanAcceptPaste
        {
            get
            {
                if (CutCopyNodes == null)
                    return false;
                // A synthetic event with key state 0 reuses the drag rules without the Ctrl bit,
                // so a paste is allowed whenever such a drop would be.
                DragEventArgs e = new DragEventArgs(null, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
                return GetDragDropEffects(e, CutCopyNodes) != DragDropEffects.None;
            }
        }

        public override bool CanExport
        {
            get
            {
                return !IsAllNode;
            }
        }

        public override Exportable ExportableItem
        {
            get
            {
                if (OwnerID <= 0)
                    return null; //This puts export icon state as grey.

                return _eDummyCustomGroup;
            }
        }

        public bool IsAllNode
        {
            get { return 0 >= OwnerID; }
        }

        #region Refresh, DoubleClick
        public void Refresh(bool bNewItem, AgentBehavior ab)
        {
            // Nothing happens without a list view, and when a tree exists this node must be
            // selected; a new item is added and selected before the refresh.
            if (null == ListView)
                return;

            if (null == TreeView || IsSelected)
            {
                if (bNewItem)
                {
                    SettingsTipNode settings = new SettingsTipNode(ab);
                    ListView.AddItem(settings, false);
                    ListView.SelectItem(settings, true);
                }

                Refresh();
            }
        }

        public bool IsReferencedConfiguration
        {
            get
            {
                // These four behavior types pick the alternate delete confirmation text.
                return BehaviorType == 4
                    || BehaviorType == 13
                    || BehaviorType == 8
                    || BehaviorType == 15;
            }
        }

        public override bool OnAskDeleteMultiple(TreeListNodeCollection nodes)
        {
            string msg = IsReferencedConfiguration
                ? PatchResources.GetString("MessageText.BehaviorConfirmDelete2")
                : PatchResources.GetString("MessageText.BehaviorConfirmDelete");

            return DialogResult.Yes == StyledMessageBox.Show(
                msg,
                PatchResources.GetString("AgentSettings.Title"),
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
        }
        #endregion

        #region ContextMenu
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            // All nodes get this.
            menu.Add(PatchResources.GetMenuString("MenuItem.New"), new EventHandler(HandleNewMenuClick), false, HasRight);
            menu.Add("-");
            // Do not add a Close item here. Close calls Dispose, which ruins viewing again if node can be viewed.
        }

        protected virtual void HandleNewMenuClick(object sender, System.EventArgs e)
        {
            // If there is no provider for this behavior type, the menu item does nothing.
            IAgentSettingsProvider provider = AgentSettingsFactory.GetProvider(BehaviorType);
            if (null == provider)
                return;

            AgentBehavior ab = provider.GetNewBehavior();
            // The new behavior is placed in this folder; it is added to the list and selected only
            // if the editor returns true.
            ab.OwnerID = OwnerID;

            if (provider.EditBehavior(ab))
                Refresh(true, ab);
        }

        internal void CallHandleNewMenuClick(object sender, System.EventArgs e)
        {
            HandleNewMenuClick(sender, e);
        }
        #endregion

        public int CompareTo(object obj)
        {
            // Orders nodes by their text using the default culture-sensitive comparison; the
            // argument must be a TreeListNode, or the cast throws.
            return string.Compare(this.Text, ((TreeListNode)obj).Text);
        }

        protected bool IsParentBehaviorType(int behaviorType)
        {
            // Returns false when the behavior type has no parent type; otherwise it returns true
            // only if that parent equals this node's behavior type.
            int? parentType = EAgentBehavior.GetParentBehaviorType(behaviorType);
            return (parentType.HasValue && parentType == this.BehaviorType);
        }
    }
}
