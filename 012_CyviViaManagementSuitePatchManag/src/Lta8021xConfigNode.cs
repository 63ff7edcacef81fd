/*
 * Tree-list node for one install file, named by its node text. Permissions are checked on each
 * access: the view or edit right allows properties, while delete and rename need the edit right.
 * Actions go to RadiusProxyInstallBuilder for file changes and to Lta8021xRootNode to open the
 * settings dialog loaded from this file.
 */
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class Lta8021xConfigNode : TreeListNode
    {
        public string Name
        {
            get { return base.Text; }
        }
        /// <summary>
        /// Properties open with either right, so a view-only user can still see the settings.
        /// </summary>
        public override bool CanProperties
        {
            get { return UserManagement.Business.ResolutionFactory.CheckRights(DALSALORRights.VulnerabilityView) //permission to view Trusted Access
                            || UserHasEditRight; }//permission to edit Trusted Access
        }

        public override bool CanDelete
        {
            get
            {
                return UserHasEditRight;
            }
        }

        public override bool CanRename
        {
            get
            {
                return UserHasEditRight;
            }
        }

        /// <summary>
        /// Queried on every access, so changed rights take effect without rebuilding the node.
        /// </summary>
        static bool UserHasEditRight
        {
            get
            {
                return UserManagement.Business.ResolutionFactory.CheckRights(DALSALORRights.VulnerabilityEdit);
            }
        }

        public Lta8021xConfigNode(string text, int image, int selectedImage)
            : base(text, image, selectedImage)
        {
        }

        public override string[] SupportedToolBarButtons
        {
            get
            {
                return base.SupportedToolBarButtons;
            }
        }

        /// <summary>
        /// The parent is refreshed after the dialog so the list reflects any change to the install
        /// files.
        /// </summary>
        protected override void OnProperties()
        {
            this.Configure8021x();
            Parent.Refresh();
        }

        /// <summary>
        /// The file is deleted by its current node text, and true is returned whatever the builder
        /// does.
        /// </summary>
        public override bool OnDelete()
        {
            RadiusProxyInstallBuilder.DeleteInstallFile(base.Text);
            Parent.Refresh();
            return true;
        }

        /// <summary>
        /// Renames from the current text to the new one; unlike delete, the parent is not refreshed
        /// here.
        /// </summary>
        protected override bool OnRename(string text)
        {
            RadiusProxyInstallBuilder.RenameInstallFile(Text, text);
            return true;
        }

        /// <summary>
        /// Opens the RADIUS server panel with settings loaded from this node's file.
        /// </summary>
        public bool Configure8021x()
        {
            Lta8021xRootNode.ShowRadiusServerPanel(Text);
            return true;
        }

    }
}
