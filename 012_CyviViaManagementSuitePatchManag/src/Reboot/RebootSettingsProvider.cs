/*
 * Describes the reboot behavior to the shared agent-settings framework: the read, write and deploy
 * rights, the tree icons, the behavior type id and the manage-dialog title. Creating default and
 * new behaviors is delegated to the generic BehaviorBase helpers for RebootBehavior and
 * RebootBehaviorGroup.
 */
using System.Drawing;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace CyviVia.ManagementSuite.PatchManagement.Reboot
{
	/// <summary>
	/// Settings collection for AgentBehavior objects (RebootBehavior). 
	/// Reboot has Immediate reboot, nag, countdown nag.  
	/// </summary>
	public class RebootSettingsProvider : CommonAgentSettingsProvider.BaseAgentSettingsProvider<RebootSettingsForm, RebootBehavior>
	{
		#region Fields

		/// <summary>
		/// Static caches, loaded from resources on first access and then shared by every provider
		/// instance.
		/// </summary>
		private static Bitmap _image = null;
		private static Bitmap _imageDefault = null;
		#endregion

		#region Properties
		protected override string GetUserDataItemKey
		{
			get { return "RebootSettingsDefaultIsThere"; }
		}
		public override Bitmap Image
		{
			get
			{
				if (_image == null)
				{
					_image = PatchResources2.rebootnode;
				}

				return _image;
			}
		}
		public override Bitmap ImageDefault
		{
			get
			{
				if (_imageDefault == null)
				{
					_imageDefault = PatchResources2.rebootnodedefault;
				}

				return _imageDefault;
			}
		}
		public override int BehaviorType
		{
			// Cast to int because the base contract exposes the type id as an integer.
			get { return (int)CyviViaBehaviorType.Reboot; }
		}

		public override void EnsureDefaultBehaviorExists()
		{
			CommonAgentSettingsProvider.BehaviorBase<RebootBehavior, RebootBehaviorGroup>.EnsureDefaultBehaviorExists();
		}

		public override AgentBehavior GetNewBehavior()
		{
			return CommonAgentSettingsProvider.BehaviorBase<RebootBehavior, RebootBehaviorGroup>.GetNewBehavior();
		}

		public override string GetManageBehaviorsTitle()
		{
			return PatchResources2.RebootBehavior_ManageBehaviorsTitle;
		}

		public override bool HasDeployRights
		{
			get
			{
				// Returns the base value unchanged.
				return base.HasDeployRights;
			}
		}

		#endregion

		/// <summary>
		/// The read, write and deploy rights are passed to the base in that order.
		/// </summary>
		public RebootSettingsProvider()
			: base(DALSALORRights.RebootBehaviorRead, DALSALORRights.RebootBehaviorWrite, DALSALORRights.RebootBehaviorDeploy)
		{	
		}
	}
}
