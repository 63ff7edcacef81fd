/*
 * Represents one vulnerability tag as a tree node whose list shows the vulnerabilities linked to
 * it under the active view filter. Dragging vulnerabilities onto it links them to the tag, or,
 * with the modifier key, moves them from another tag. Renaming checks for name clashes before
 * saving, and deleting removes the stored tag. Editing actions are gated on
 * PatchForm.HasCustomDefinitionRights.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchManagement.Tags;

namespace CyviVia.ManagementSuite.PatchManagement
{
 
    public class TagNode : VulnerabilityNode
    {
        /// <summary>
        /// The stored tag record. Its ID and Name drive the list query, links, rename and delete,
        /// and TagsNode updates Name in place when the stored tag is renamed.
        /// </summary>
        internal VulTag _tag;

        public TagNode(CyviVia.ManagementSuite.Data.VulTag tag, Data.VulnerabilityType type)
            : base(tag.Name, Vulnerability.Statuses.TAGGED, type)
        {
            ID = tag.ID;
            _tag = tag;
            Text = tag.Name;
            // Both indexes use the same icon, so the image does not change when the node is
            // selected.
            ImageIndex = SelectedImageIndex = 149;           
        }

        internal override ArrayList GetListItems()
        {
            string sql = GlobalBiz.CurrentActiveFilter.GetSQL();
            // Appends a subquery to the filter SQL so that only vulnerabilities with a VulToTag
            // row for this tag are returned.
            sql += string.Format(" and v.vulnerability_idn in (select vulnerability_idn from VulToTag where VulTag_Idn = {0})", _tag.ID);
            return Vulnerability.GetVulnerabilities(Status, Type, sql, GlobalBiz.CurrentScopeIdn);
        }

        /// <summary>
        /// Left empty, so tag nodes get no child tree nodes.
        /// </summary>
        protected override void OnShowTreeNodes()
        {
        }

        protected override DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            if (!PatchForm.HasCustomDefinitionRights)
            {
                return DragDropEffects.None;
            }

            bool ctrlKey = (((int)e.KeyState & 32) != 0); // 32 is Alt key

            // If any dragged node is not a vulnerability, lacks the right, or already sits under
            // this tag, the whole drop is rejected.
            foreach (TreeListNode node in nodes)
            {
                Vulnerability vul = node as Vulnerability;
                if (null == vul)
                    return DragDropEffects.None;

                if (!vul.HasRight)
                    return DragDropEffects.None;

                if (vul.Parent == this)
                    return DragDropEffects.None;
            }

            DragDropEffects effect = DragDropEffects.Copy;
            // Only the first node's parent decides between copy and move. Vulnerabilities dragged
            // from another tag with the modifier held are moved; those dragged from anywhere else
            // are always copied.
            if (ctrlKey && nodes[0].Parent is TagNode)
                effect = DragDropEffects.Move; 

            return effect;
        }

        protected override void DragDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            using (new WaitCursor())
            {
                int count = 0, remove_parent_idn = 0;
                TreeListNode list_node_parent = nodes[0].Parent;
                WinConsoleListView view = nodes[0].ListView;
                // A non-zero parent ID marks a move. It stays 0 for copies, so no unlinking
                // happens.
                if (e.Effect == DragDropEffects.Move && list_node_parent is TagNode)
                    remove_parent_idn = nodes[0].Parent.ID;

                view.BeginUpdate();
                foreach (Vulnerability vul in nodes)
                {
                    // Cancelling stops the loop. Vulnerabilities already handled stay linked, and
                    // Done still runs afterwards.
                    if (!ProgressWithCancel.Update(++count, nodes.Count))
                        break;

                    VulTag.Link(vul.ID, _tag);
                    if (remove_parent_idn > 0)
                    {
                        VulTag.Unlink(vul.ID, remove_parent_idn);
                        // On a move, the row is unlinked from the source tag and dropped from the
                        // source view.
                        vul.Remove();
                    }
                }
                view.EndUpdate();
                ProgressWithCancel.Done();
            }
        }

        public override bool CanRename
        {
            get
            {
                return PatchForm.HasCustomDefinitionRights;
            }
        }

        public override bool CanDelete
        {
            get
            {
                return PatchForm.HasCustomDefinitionRights;
            }
            // Assignments are ignored; deletability follows the rights flag alone.
            set
            {
            }
        }

        public override bool OnAskDeleteSingle()
        {
            if (!PatchForm.HasCustomDefinitionRights)
                return false;

            return DialogResult.Yes == StyledMessageBox.Show(string.Format(PatchResources.GetString("Patch.AreYouSureYouWantToDelete"), Text), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }

        public override bool OnDelete()
        {
            _tag.Delete();
            return true;
        }

        protected override bool OnRename(string text)
        {
            VulTag tag = VulTag.Find(text);
            // A match with the same ID is this tag itself, so renaming to its current name is not
            // treated as a clash.
            if (null != tag && tag.ID != _tag.ID)
            {
                StyledMessageBox.Show(string.Format(PatchBiz.PatchResources.GetString("EditTagForm_TagAlreadyExists"), text),
                    PatchBiz.PatchResources.GetString("Patch.PatchManager"), System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Error, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                return false;
            }

            string old_name = _tag.Name;
            _tag.Name = text;
            // Name is assigned before saving. If Save reports no rows, the old name is restored
            // and the rename fails.
            if (_tag.Save() > 0)
            {
                CyviVia.ManagementSuite.PatchManagement.Tags.AvailableTagsForm.UpdateTagsInListView();
                return true;
            }

            _tag.Name = old_name;
            return false;
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            // Only the New Tag entry is given the rights flag; Manage Tags is added without it.
            menu.Add("@" + CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("MenuItem.NewTag"), new EventHandler(HandleNewTag), true, PatchForm.HasCustomDefinitionRights);
            menu.Add("@" + CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("MenuItem.ManageTags"), new EventHandler(HandleManageTags));
        }

        private void HandleNewTag(object sender, EventArgs e)
        {
            EditTagForm.NewTag();
        }

        private void HandleManageTags(object sender, EventArgs e)
		{
            AvailableTagsForm form = new AvailableTagsForm();
            form.ShowDialog();
                
        }      
    }
}
