/*
 * Registers other-security behaviors with the common agent-settings framework. It supplies the
 * rights, images, behavior type number and titles, and it forwards default and new-behavior
 * creation to OtherSecurityBehavior.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.PatchBiz.UI;
using CommonAgentSettingsProvider;
using System.Drawing;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
    /// <summary>
    /// Summary description for OtherSecuritySettingsProvider.
    /// </summary>
    public class OtherSecuritySettingsProvider : BaseAgentSettingsProvider<OtherSecuritySettingsForm, OtherSecurityBehavior>
    {


        /// <summary>
        /// Passes the edit, save-default-existing and create rights to the base, in that order.
        /// </summary>
        public OtherSecuritySettingsProvider():base(DALSALORRights.OtherSecurityBehavior_Edit, 
                DALSALORRights.OtherSecurityBehavior_Save_Default_Existing, 
                DALSALORRights.OtherSecurityBehavior_Create)
        {
        }

		#region Properties

		protected override string GetUserDataItemKey
		{
			get
			{
				return "OtherSecuritySettingsDefaultIsThere";
			}
		}

		private static Bitmap _image;
		public override Bitmap Image
		{
			get
			{
				// The bitmap is loaded once and cached in a static field, so all provider
				// instances share it; ImageDefault works the same way.
				if (_image == null)
					_image = PatchResources2.otherSecurityNode;
				return _image;
			}
		}

		private static Bitmap _imageDefault;
		public override Bitmap ImageDefault
		{
			get
			{
				if (_imageDefault == null)
					_imageDefault = PatchResources2.otherSecurityNodeDefault;
				return _imageDefault;
			}
		}

		public override int BehaviorType
		{
			get { return (int)BehaviorTypeEnum.OtherSecurity; }
		}
		#endregion

		public override void EnsureDefaultBehaviorExists()
		{
			// Delegates to the behavior class, which owns how the default is found or created.
			OtherSecurityBehavior.EnsureDefaultBehaviorExists();
		}

		public override AgentBehavior GetNewBehavior()
		{
			return OtherSecurityBehavior.GetNewBehavior();
		}


		public override string GetManageBehaviorsTitle()
		{
			return PatchResources2.OtherSecurityBehavior_ManageBehaviorsTitle;
		}
    }
}
