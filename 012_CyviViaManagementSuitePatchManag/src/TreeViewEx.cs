using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    /// <summary>
    /// Tree whose checkboxes cascade: checking a node checks all its descendants and ancestors, and
    /// unchecking clears ancestors whose children are all unchecked.
    /// </summary>
    public class TreeViewEx : TreeView
    {
        private const int TVM_SETEXTENDEDSTYLE = 0x112C;
        private const int TVM_GETEXTENDEDSTYLE = 0x1113;
        private const int TVS_EX_DOUBLEBUFFER = 0x00000004;

        [DllImport( "user32.dll", EntryPoint = "SendMessage" )]
        private static extern System.IntPtr SendMessage( System.IntPtr hWnd, int msg, System.IntPtr wp, System.IntPtr lp );

        protected override void OnHandleCreated( System.EventArgs e )
        {
            // Double buffering is turned on once the native handle exists, because the message
            // needs that handle.
            SendMessage( Handle, TVM_SETEXTENDEDSTYLE, (System.IntPtr)TVS_EX_DOUBLEBUFFER, (System.IntPtr)TVS_EX_DOUBLEBUFFER );
            base.OnHandleCreated( e );
        }

        public TreeViewEx()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Left empty, so the base double-click handling never runs and double-clicking cannot
        /// toggle a checkbox unexpectedly.
        /// </summary>
        protected override void OnDoubleClick( System.EventArgs e )
        {
        }

        private void CheckAllChildNodes( TreeNode treeNode, bool nodeChecked )
        {
            foreach( TreeNode node in treeNode.Nodes )
            {
                node.Checked = nodeChecked;
                if( node.Nodes.Count > 0 )
                {
                    this.CheckAllChildNodes( node, nodeChecked );
                }
            }
        }


        protected override void OnAfterCheck( System.Windows.Forms.TreeViewEventArgs e )
        {
            base.OnAfterCheck( e );

            // Setting Checked inside this handler raises it again; the Enabled flag makes those
            // nested calls return at once.
            if( !this.Enabled ) return;

            this.Enabled = false;
            if( e.Node.Nodes.Count > 0 )
            {
                if( e.Node.Checked )
                    e.Node.ExpandAll();
                //checks[unchecks all children when the parent control is checked or unchecked
                CheckAllChildNodes( e.Node, e.Node.Checked );
            }
            if( e.Node.Parent != null )
            {
                //when a node is checked, the node and all its parents are checked
                if( e.Node.Checked )
                {
                    TreeNode node = e.Node;
                    while( node.Parent != null )
                    {
                        node.Parent.Checked = true;
                        node = node.Parent;
                    }
                }
                else
                {
                    //when a node is unchecked, its parents are unchecked as long as no sibling stays checked
                    TreeNode node = e.Node;
                    // Walks upward until some sibling differs from this node, so a parent stays
                    // checked while any child is still checked.
                    while( node.Parent != null )
                    {
                        //if a sibling is still checked, the parent node stays checked
                        if( !VerifyBrothers( node ) )
                            break;

                        //no sibling is checked, so the parent is unchecked
                        node.Parent.Checked = node.Checked;
                        node = node.Parent;
                    }
                }
            }

            // Counting happens only in the outermost call, after all cascaded changes are done.
            this.Enabled = true;

            //count all nodes that were checked
            CountCheckedNodes();
        }

        /// <summary>
        /// used to find out if any sibling of the node has a different check state
        /// </summary>
        /// <param name="node"></param>
        /// <returns>false if such a sibling is found, true if no such sibling is found</returns>
        private bool VerifyBrothers( TreeNode node )
        {
            TreeNode parent = node.Parent as TreeNode;

            // Only called on nodes that have a parent.
            foreach( TreeNode tn in parent.Nodes )
            {
                // has some sibling
                if( tn.Checked != node.Checked )
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Counts only checked top-level nodes, not descendants.
        /// </summary>
        public int CheckedNodes { get; set; }

        /// <summary>
        /// loops thru the top-level nodes and counts the checked ones
        /// </summary>
        private void CountCheckedNodes()
        {
            this.CheckedNodes = 0;

            foreach( TreeNode node in this.Nodes )
            {
                if( node.Checked )
                    this.CheckedNodes++;
            }
        }

        #region Auto Generated Code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
