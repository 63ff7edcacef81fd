/*
 * Root tree node that groups the tag nodes for one vulnerability type. It registers itself on the
 * current PatchForm so that the static RefreshTags can reach it. Children are built once on first
 * expansion, limited to the active filter's tags when the filter has any. Refresh2 later syncs the
 * children with the stored tags: it removes deleted tags, renames changed ones and adds new ones.
 * It keeps alphabetical order and updates the list view when this node is selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchManagement.Tags;

namespace CyviVia.ManagementSuite.PatchManagement
{
  

    public class TagsNode : VulnerabilityGroup
    {
        public TagsNode(CyviVia.ManagementSuite.Data.VulnerabilityType type)
            : base(type)
        {
            ImageIndex = SelectedImageIndex = 150;            
            // Each construction replaces any earlier reference, so RefreshTags targets the most
            // recently created tags root.
            PatchForm.CurrentInstance.TagsNode = this;
        }

        protected override void UpdateText()
        {
            // Any filter ID above zero switches to the filtered caption.
            bool filtered = GlobalBiz.CurrentFilterIdn > 0;
            if (filtered)
            {
                Text = PatchBiz.PatchResources.GetString("TagsRootNodeFiltered");
            }
            else
            {
                Text = PatchBiz.PatchResources.GetString("TagsRootNode");
            }
        }

        protected override void OnShowListItems(ArrayList items)
        {
           
        }

        protected override void OnShowTreeNodes()
        {
            // Existing children mean the tree was already built, so repeated expansions do not
            // duplicate tag nodes.
            if (Nodes.Count > 0)
                return;

            Dictionary<int, bool> filter_idns = new Dictionary<int, bool>();

            ViewFilter filter = GlobalBiz.CurrentActiveFilter;
            if (null != filter && null != filter.Tags && filter.Tags.Count > 0)
            {
                foreach (int filter_idn in filter.Tags)
                {
                    filter_idns[filter_idn] = true;
                }
            }

            foreach (VulTag tag in VulTag.GetAllTags())
            {
                // An empty set means no tag filter, so every tag is shown. For example, filter
                // tags 3 and 7 with stored tags 1 to 8 yield nodes for 3 and 7 only.
                if (filter_idns.Count == 0 || filter_idns.ContainsKey(tag.ID))
                {
                    TagNode tag_node = new TagNode(tag, Type);
                    Nodes.Add(tag_node);
                }
            }

        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            menu.Add("@"+CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("MenuItem.NewTag"), new EventHandler(HandleNewTag), true, PatchForm.HasCustomDefinitionRights);
            menu.Add("@"+CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("MenuItem.ManageTags"), new EventHandler(HandleManageTags));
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

        public override bool OnAskDeleteMultiple(TreeListNodeCollection nodes)
        {
            // The prompt shows SelectedNodesCount, not the count of the nodes argument.
            return DialogResult.Yes == StyledMessageBox.Show(string.Format(PatchResources.GetString("Patch.AskDeleteMultiple"), SelectedNodesCount), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
        }

        public void Refresh2()
        {
            List<VulTag> tags = VulTag.GetAllTags();
            Dictionary<int, VulTag> dict = new Dictionary<int, VulTag>();

            // Indexing by ID lets each child be checked against the stored tags without rescanning
            // the list.
            foreach (VulTag tag in tags)
                dict[tag.ID] = tag;

            for (int i = 0; i < Nodes.Count; i++)
            {
                TreeListNode tlnode = Nodes[i] as TreeListNode;
                if (!dict.ContainsKey(tlnode.ID))
                {
                    if (null != tlnode.ListView && null != TreeView && TreeView.SelectedNode == this)
                        tlnode.ListView.RemoveItem(tlnode);
                    // Decrementing i after removal makes the loop revisit the index that now holds
                    // the next node.
                    Nodes.RemoveAt(i--);
                }
            }
            Dictionary<int, TagNode> dict2 = new Dictionary<int, TagNode>();
            foreach (TagNode node in Nodes)
                dict2[node.ID] = node;

            foreach (VulTag tag in tags)
            {
                if (dict2.ContainsKey(tag.ID))
                {
                    TagNode tn = (TagNode)dict2[tag.ID];
                    if (string.Compare(tn._tag.Name, tag.Name) != 0)
                    {
                        // Text and the cached record's Name are updated together. The node is then
                        // repositioned because its sort key changed.
                        tn.Text = tn._tag.Name = tag.Name;
                        tn.MoveAlphabetical();
                        if (null != tn.ListView && null != TreeView && TreeView.SelectedNode == this)
                            tn.ListView.UpdateItem(tn);
                    }
                }                    
                else
                {
                    TagNode tag_node = new TagNode(tag, Type);
                    Nodes.Add(tag_node);
                    // Pending window messages are processed before the new node is moved into
                    // alphabetical position.
                    Application.DoEvents();
                    tag_node.MoveAlphabetical();
                    // The list row is added only while this root is the selected node.
                    if (null != TreeView && null != ListView && TreeView.SelectedNode == this)
                        ListView.AddItem(tag_node);
                }
            }
        }

        public override bool SortChildren
        {
            get
            {
                return true;
            }
        }

        internal static void RefreshTags()
        {
            // Does nothing when there is no form, or when the form has no tags root yet.
            if (null != PatchForm.CurrentInstance && null != PatchForm.CurrentInstance.TagsNode)
                PatchForm.CurrentInstance.TagsNode.Refresh2();
        }
    }
}
