/*
 * A dialog that shows vulnerability groups as a tree and lets the user pick one. Each constructor
 * builds the controls, then LoadGroupPickList clears the tree and fills it through the recursive
 * LoadCustomGroupChildren, which preselects the first node, depth first, whose ID matches the
 * requested ID. Selecting a node refreshes the owner label and enables or disables OK through
 * ShouldEnableOK. OK copies the selected node's group into SelectedGroup.
 * CopyOfTreeViewCustomGroups copies the loaded tree into another tree, with group IDs as tags.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.LDCommon;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.PatchRemediation;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    [DesignerCategory("Form")]
    public class GroupPicker : SaveableForm
    {
        private Button buttonCancel;
        private Button buttonOk;
        private TreeView treeViewCustomGroups;
        private Label labelCustomGroups;
        private Container components = null;

        /// <summary>
        /// Stays null until OK is clicked, so callers should read it only after the dialog returns
        /// DialogResult.OK.
        /// </summary>
        public CustomVulnerabilityGroup SelectedGroup;
        /// <summary>
        /// Read only while the tree is loading, so changing it after construction has no effect on
        /// the nodes already shown.
        /// </summary>
        public bool ShowReadOnlyGroups = true;
        private Label label19;
        private Label labelOwner;
        private Label label1;

        /// <summary>
        /// Passes 0 to the loader, which means no node is preselected, and keeps ShowReadOnlyGroups
        /// at its initial true.
        /// </summary>
        public GroupPicker()
        {
            this.InitializeComponent();
            this.SelectedGroup = null;
            this.LoadGroupPickList(0);
        }

        /// <summary>
        /// Turns the string into a group ID with ECustomGroup.GetGroupIdnFromPossibleGuid, then
        /// uses the ID constructor.
        /// </summary>
        public GroupPicker(string guid, bool showReadOnlyGroups = true)
          : this(ECustomGroup.GetGroupIdnFromPossibleGuid(guid), showReadOnlyGroups)
        {
        }

        public GroupPicker(int groupID, bool showReadOnlyGroups = true)
        {
            this.InitializeComponent();
            this.SelectedGroup = null;
            this.ShowReadOnlyGroups = showReadOnlyGroups;
            this.LoadGroupPickList(groupID);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager res = new ComponentResourceManager(typeof(GroupPicker));
            treeViewCustomGroups = new TreeView();
            buttonCancel = new Button();
            buttonOk = new Button();
            labelCustomGroups = new Label();
            label1 = new Label();
            label19 = new Label();
            labelOwner = new Label();
            SuspendLayout();
            //
            // maximizeButton
            //
            res.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            //
            // closeButton
            //
            res.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            //
            // minimizeButton
            //
            res.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            //
            // treeViewCustomGroups
            //
            res.ApplyResources(treeViewCustomGroups, "treeViewCustomGroups");
            treeViewCustomGroups.ForeColor = SystemColors.WindowText;
            treeViewCustomGroups.ItemHeight = 16;
            treeViewCustomGroups.Name = "treeViewCustomGroups";
            treeViewCustomGroups.AfterSelect += treeViewCustomGroups_AfterSelect;
            //
            // buttonCancel
            //
            res.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            //
            // buttonOk
            //
            res.ApplyResources(buttonOk, "buttonOk");
            buttonOk.ForeColor = SystemColors.WindowText;
            buttonOk.Name = "buttonOk";
            buttonOk.Click += buttonOk_Click;
            //
            // labelCustomGroups
            //
            labelCustomGroups.ForeColor = SystemColors.WindowText;
            res.ApplyResources(labelCustomGroups, "labelCustomGroups");
            labelCustomGroups.Name = "labelCustomGroups";
            //
            // label1
            //
            res.ApplyResources(label1, "label1");
            label1.ForeColor = SystemColors.WindowText;
            label1.Name = "label1";
            //
            // label19
            //
            res.ApplyResources(label19, "label19");
            label19.ForeColor = SystemColors.WindowText;
            label19.Name = "label19";
            //
            // labelOwner
            //
            res.ApplyResources(labelOwner, "labelOwner");
            labelOwner.ForeColor = SystemColors.WindowText;
            labelOwner.Name = "labelOwner";
            //
            // GroupPicker
            //
            AcceptButton = buttonOk;
            res.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            Controls.Add(labelOwner);
            Controls.Add(label19);
            Controls.Add(label1);
            Controls.Add(labelCustomGroups);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOk);
            Controls.Add(treeViewCustomGroups);
            ForeColor = Color.White;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "GroupPicker";
            ShowIcon = false;
            ShowInTaskbar = false;
            VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2013;
            Controls.SetChildIndex(treeViewCustomGroups, 0);
            Controls.SetChildIndex(buttonOk, 0);
            Controls.SetChildIndex(buttonCancel, 0);
            Controls.SetChildIndex(labelCustomGroups, 0);
            Controls.SetChildIndex(label1, 0);
            Controls.SetChildIndex(label19, 0);
            Controls.SetChildIndex(labelOwner, 0);
            Controls.SetChildIndex(this.maximizeButton, 0);
            Controls.SetChildIndex(this.closeButton, 0);
            Controls.SetChildIndex(this.minimizeButton, 0);
            ResumeLayout(false);
        }

        /// <summary>
        /// Creates a list holding one image at index 0, which GetTreeNode gives to every node. If
        /// the bitmap fails to load, the error is logged and the list is returned empty.
        /// </summary>
        internal static ImageList LoadGroupImageList()
        {
            ImageList list = new ImageList();
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.TransparentColor = Color.Fuchsia;
            list.ImageSize = new Size(24, 18);
            string bitmapFolder = Application.StartupPath + "/resources/patch/bmps/";
            try
            {
                list.Images.Add(new Bitmap(bitmapFolder + "SecurityFolder.bmp"));
            }
            catch (Exception ex)
            {
                RollingLog.Log(String.Format("GroupPicker: Error loading bitmap {0}, {1}",
                    bitmapFolder + "SecurityFolder.bmp", ex.ToString()), new object[0]);
            }
            return list;
        }

        /// <summary>
        /// Builds a group that is not read from the database, using the ID text as its Guid, so ID
        /// -1 gives Guid "-1". Owner ID 1 and the public user name are set so ShouldEnableOK can
        /// show an owner.
        /// </summary>
        private CustomVulnerabilityGroup CreateHardcodedGroup(string name, int id)
        {
            CustomVulnerabilityGroup vulnerabilityGroup = new CustomVulnerabilityGroup();
            vulnerabilityGroup.Name = name;
            vulnerabilityGroup.ID = id;
            vulnerabilityGroup.Guid = id.ToString();
            vulnerabilityGroup.OwnerID = new int?(1);
            vulnerabilityGroup.Owner = PatchResources.GetString("UserName.PublicUser");
            return vulnerabilityGroup;
        }

        /// <summary>
        /// Loads the children of parent, or the top-level roots when parent is null, and recurses
        /// into each one. It returns true once a node in this subtree has been selected, so callers
        /// stop matching.
        /// </summary>
        protected bool LoadCustomGroupChildren(TreeNode parent, int groupIdn)
        {
            bool selected = false;
            List<ECustomGroup> list;
            if (parent == null)
            {
                list = new List<ECustomGroup>();
                // Top-level order: the current user's root, each team's root, owner 1's root, the
                // -1 root for admins only, the optional renamed read-only root, then the Alert
                // (-1) and Compliance (-2) groups.
                ECustomGroup root = ECustomGroup.GetRoot(DBCache.db, GroupMemberType.Vulnerability, GlobalBiz.UserID);
                list.Add(root);
                List<DBConsoleUser> myTeams = DBConsoleUser.MyTeams;
                foreach (DBConsoleUser dbConsoleUser in myTeams)
                {
                    root = ECustomGroup.GetRoot(DBCache.db, GroupMemberType.Vulnerability, dbConsoleUser.ID);
                    list.Add(root);
                }
                root = ECustomGroup.GetRoot(DBCache.db, GroupMemberType.Vulnerability, 1);
                list.Add(root);
                if (CyviVia.ManagementSuite.WinConsole.Global.MainForm.User.IsAdmin)
                {
                    root = ECustomGroup.GetRoot(GroupMemberType.Vulnerability, -1);
                    list.Add(root);
                }

                if (ShowReadOnlyGroups)
                {
                    root = ECustomGroup.GetRoot(DBCache.db, GroupMemberType.Vulnerability, 1);
                    // Marked read-only so that, when it has no parent guid, ShouldEnableOK keeps
                    // OK disabled for this node.
                    root.ReadOnly = true;
                    root.Name = PatchResources.GetString("PredefinedGroupsNode");
                    list.Add(root);
                }
                // The built group is converted to the data-layer type so it can sit in the same
                // list as the roots.
                list.Add((ECustomGroup)CreateHardcodedGroup(PatchResources.GetString("Vulnerability.Alert"), -1));
                list.Add((ECustomGroup)CreateHardcodedGroup(PatchResources.GetString("Vulnerability.Compliance"), -2));
            }
            else
            {
                // The node's Tag is the console's group node; its data-layer group is had through
                // the group's conversion.
                ECustomGroup eCustomGroup = (ECustomGroup)(CustomVulnerabilityGroup)parent.Tag;
                list = eCustomGroup.FindSubGroups();
                // Read-only subgroups are dropped only under a writable group, and every subgroup
                // is kept under a read-only group.
                if (!eCustomGroup.ReadOnly)
                {
                    for (int index = 0; index < list.Count; ++index)
                    {
                        if (list[index].ReadOnly)
                        {
                            list.RemoveAt(index);
                            // Steps back so the item that moved into the removed slot is checked
                            // too: after removing index 2, index 2 is checked again.
                            --index;
                        }
                    }
                }
            }
            foreach (CustomVulnerabilityGroup group in list)
            {
                TreeNode treeNode = this.GetTreeNode(group);
                if (parent == null)
                    this.treeViewCustomGroups.Nodes.Add(treeNode);
                else
                    parent.Nodes.Add(treeNode);
                // A groupIdn of 0 means "select nothing", and the selected flag makes sure only
                // the first match wins.
                if (!selected && groupIdn != 0 && group.ID == groupIdn)
                {
                    this.treeViewCustomGroups.SelectedNode = treeNode;
                    selected = true;
                }
                // Once a match is found, 0 is passed down so the child subtrees select nothing,
                // and ORing the result stops later siblings from matching.
                selected |= this.LoadCustomGroupChildren(treeNode, selected ? 0 : groupIdn);
            }
            return selected;
        }

        /// <summary>
        /// The Tag keeps the whole group object, and buttonOk_Click, ShouldEnableOK and the copy
        /// methods read it back.
        /// </summary>
        protected TreeNode GetTreeNode(CustomVulnerabilityGroup group)
        {
            if (group == null)
                return null;
            return new TreeNode()
            {
                Text = group.Name,
                Tag = group,
                ImageIndex = 0
            };
        }

        /// <summary>
        /// Clearing first lets a second call replace the tree, and BeginUpdate/EndUpdate hold back
        /// repainting while nodes are added.
        /// </summary>
        protected void LoadGroupPickList(int groupID)
        {
            this.treeViewCustomGroups.BeginUpdate();
            this.treeViewCustomGroups.Nodes.Clear();
            this.treeViewCustomGroups.ImageList = GroupPicker.LoadGroupImageList();
           
            this.LoadCustomGroupChildren(null, groupID);
            this.treeViewCustomGroups.EndUpdate();
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The group comes from the selected node's Tag, and setting DialogResult closes the
            // modal dialog.
            this.SelectedGroup = this.treeViewCustomGroups.SelectedNode.Tag as CustomVulnerabilityGroup;
            this.DialogResult = DialogResult.OK;
        }

        private void treeViewCustomGroups_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.buttonOk.Enabled = this.ShouldEnableOK();
        }

        /// <summary>
        /// True only for the Alert (-1) and Compliance (-2) groups built by CreateHardcodedGroup.
        /// </summary>
        private bool IsAlertOrComplianceFolderSelected()
        {
            if (this.treeViewCustomGroups.SelectedNode == null)
                return false;
            CustomVulnerabilityGroup tag = this.treeViewCustomGroups.SelectedNode.Tag as CustomVulnerabilityGroup;
            if (tag.ID != -1)
                return tag.ID == -2;
            return true;
        }

        private bool ShouldEnableOK()
        {
            if (this.treeViewCustomGroups.SelectedNode == null)
            {
                this.labelOwner.Text = "";
                return false;
            }
            CustomVulnerabilityGroup tag = this.treeViewCustomGroups.SelectedNode.Tag as CustomVulnerabilityGroup;
            // OK stays disabled for a group whose Guid is "fake" (case is ignored) and for a
            // read-only group with no parent guid. In both cases the owner label is cleared.
            if (String.Compare("fake", tag.Guid, true) == 0 || tag.ReadOnly && String.IsNullOrEmpty(tag.parentGuid))
            {
                this.labelOwner.Text = "";
                return false;
            }
            this.IsAlertOrComplianceFolderSelected();
            this.labelOwner.Text = tag.Owner;
            return true;
        }

        /// <summary>
        /// The target gets the same structure and text, but each Tag holds the int group ID and not
        /// the group object.
        /// </summary>
        public void CopyOfTreeViewCustomGroups(TreeViewEx tree)
        {
            this.CopyTreeNodes(this.treeViewCustomGroups, tree);
        }

        private void CopyTreeNodes(TreeView source, TreeView target)
        {
            foreach (TreeNode sourceNode in source.Nodes)
            {
                // The image index is used as both the normal and the selected image.
                TreeNode copy = new TreeNode(sourceNode.Text, sourceNode.ImageIndex, sourceNode.ImageIndex);
                copy.Tag = ((CustomVulnerabilityGroup)sourceNode.Tag).ID;
                this.CopyChildren(copy, sourceNode);
                target.Nodes.Add(copy);
            }
        }

        /// <summary>
        /// Copies child nodes depth first, in their original order, giving each copy the ID of the
        /// source node's group.
        /// </summary>
        private void CopyChildren(TreeNode parent, TreeNode original)
        {
            foreach (TreeNode child in original.Nodes)
            {
                TreeNode node = new TreeNode(child.Text, child.ImageIndex, child.ImageIndex);
                node.Tag = ((CustomVulnerabilityGroup)child.Tag).ID;
                parent.Nodes.Add(node);
                this.CopyChildren(node, child);
            }
        }
    }
}
