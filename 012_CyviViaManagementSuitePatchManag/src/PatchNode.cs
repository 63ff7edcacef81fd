namespace CyviVia.ManagementSuite.PatchManagement
{
	using System;
	using System.Windows.Forms;
	using CyviVia.ManagementSuite.Data;
	using CyviVia.ManagementSuite.PatchBiz;
	using CyviVia.ManagementSuite.WinConsole;
	using CyviVia.ManagementSuite.Data.DataObjects;

	/// <summary>
	/// Tree node for one patch state and vulnerability type; the parameterless form is the root
	/// group whose text depends on whether a filter is active.
	/// </summary>
	public class PatchNode : PatchTreeListNode
	{
        public PatchBiz.Patch.States state = PatchBiz.Patch.States.Missing;
        public VulnerabilityType Type;

        public string Name
        {
            get
            {
                return this.Text;
            }
        }

        public PatchNode()
        {
            // A filter counts as active only when its id is positive, so zero or negative ids show
            // the unfiltered caption.
            bool filterActive = GlobalBiz.CurrentFilterIdn > 0;
            this.Text = PatchResources.GetString(filterActive? "PatchGroup.TextFiltered" : "PatchGroup.Text");
            this.ImageIndex = 1; // Group image
            this.SelectedImageIndex = this.ImageIndex;
        }

		/// <summary>
		/// Constructor
		/// </summary>        
        public PatchNode(string name, PatchBiz.Patch.States patchState, VulnerabilityType type)
        {
            this.Type = type;
			this.state = patchState;
			this.Text = name;
			// Sub-groups use image 3, unlike the root group's image 1.
			this.ImageIndex = 3;
			this.SelectedImageIndex = this.ImageIndex;
		}

        public override bool CanSearch
        {
            get
            {
                return true;
            }
        }

		protected override DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
		{
			bool allowed = true;

			// Don't allow any drags on the "Enabled and Superseded" node.
			if(state == PatchBiz.Patch.States.EnablePatch)
			{
				return DragDropEffects.None;
			}

			// Don't allow any drags on the "Replacement not found" node.
			if(state == PatchBiz.Patch.States.PatchNotFound)
			{
				return DragDropEffects.None;
			}

			// Check that the patches about to be dragged aren't already here.
			foreach(Patch patch in nodes)
			{
				// Patches already shown under a node of this state, or not under a patch group at
				// all, block the whole drop, so one bad item rejects the batch.
				if(patch.Parent is PatchNode)
				{
					if(patch.State == this.state)
					{
						allowed = false;
					}
				}
				else
				{
					allowed = false;
				}
			}
			if(!allowed)
			{
				return DragDropEffects.None;
			}
			return DragDropEffects.Move;
        }

        /// <summary>
        /// Every dropped patch is moved to this node's state, then all siblings are refreshed so
        /// the source group drops the moved items.
        /// </summary>
        protected override void DragDrop(DragEventArgs e, TreeListNodeCollection nodes)
		{
			Cursor.Current = Cursors.WaitCursor;
 
            foreach (TreeListNode node in nodes)
            {
                (node as Patch).UpdateState(this.state);
            }

            // The root group has no parent, so there is no patch-group
            // parent to refresh.
            if (this.Parent != null)
            {
                foreach (TreeListNode node in this.Parent.Nodes)
                {
                    node.Refresh();
                }
            }

			Cursor.Current = Cursors.Default;
		}

        protected override void OnInitializeColumns()
        {
            Patch.AddColumns(_columns, false, this.Type);
        }

		protected override void OnShowListItems(System.Collections.ArrayList items)
		{
			items.Clear();
            // The list is rebuilt from the database each time and narrowed by the active filter's
            // SQL; a null result leaves it empty.
            System.Collections.ArrayList patches = Patch.GetPatches(this.state, this.Type, GlobalBiz.CurrentActiveFilter.GetSQL());
			// Add the patches we got from DB to the collection
			if(patches != null)
			{
				foreach(Patch p in patches)
				{
					items.Add(p);
				}
			}
		}

		protected override void OnShowTreeNodes() 
		{
             // Children are built once; later expansions keep the existing sub-groups.
             if (this.Nodes.Count > 0)
                return;

			// The two special nodes only need is when dealing with the enabled folder
            if (this.Type != VulnerabilityType.Other && this.Type != VulnerabilityType.OS && state == PatchBiz.Patch.States.EnabledPatch)
            {
                this.Nodes.Add(new PatchNode(PatchResources.GetString("PatchGroup.Text.EnabledAndSuperceded"), PatchBiz.Patch.States.EnablePatch, Type));
				this.Nodes.Add(new PatchNode(PatchResources.GetString("TreeNode.ReplacementNotFound"), PatchBiz.Patch.States.PatchNotFound, Type));
			}
        }
    }
}
