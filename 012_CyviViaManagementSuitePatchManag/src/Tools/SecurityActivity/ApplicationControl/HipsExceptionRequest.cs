/*
 * Represents one client exception request in the security activity list and handles its approval
 * or denial. The constructor turns the stored status number into text, sets the action code from
 * the parent node's type, and uses the status value as the image index. The context menu offers
 * deny or approve, either through the client's own policy lists or across every trusted file list.
 * Each handler runs once for the whole selection. It asks for a comment, and for approval a set of
 * rights, updates the lists, then saves each selected request with its new status and comment.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;
using System.IO;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	internal class HipsExceptionRequest : ComputerWithEPSOptions
	{
		public HipsExceptionRequest(HipsExceptionRequestsNode node, DataRow row, ArrayList columns)
			: base(row, columns)
		{
			// Replaces the numeric status stored under the exception-request key with its display
			// text, in place.
			Inventory[SecurityAction.ExceptionRequest] = SecurityAction.GetExceptReqStatusAsString(
				(ExceptionRequestStatus)System.Convert.ToInt32(Inventory[SecurityAction.ExceptionRequest]));

			if (node.Type == SecurityActivityType.HIPSClientApplicationExceptions)
				_action.ActionCode = SecurityActionCode.ClientApplicationAllowed;
			else
				_action.ActionCode = SecurityActionCode.ExceptionEventAllowed;

			// The numeric status value is used directly as both the normal and the selected image
			// index.
			ExceptionRequestStatus exceptReqStatus = _action.ExceptionRequestStatus;
			int imageIndex = (int)exceptReqStatus;
			base.SelectedImageIndex = (int)exceptReqStatus;
			base.ImageIndex = imageIndex;
		}

		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			bool stateChanged = true;
			// True when any selected request is no longer NotHandled. One handled request in the
			// selection hides all four items. The Cast requires every selected node to be a
			// HipsExceptionRequest.
			stateChanged = Parent.SelectedNodes.Cast<HipsExceptionRequest>().Any(request => request._action.ExceptionRequestStatus != ExceptionRequestStatus.NotHandled);

			if (stateChanged == false)
			{
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.DenyExceptRequest"), new EventHandler(DenyExceptionRequest), true, SecurityActivityForm.UserHasEditRight);
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.DenyExceptReqAllList"), new EventHandler(DenyExceptionRequestAllList), true, SecurityActivityForm.UserHasEditRight);
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.ApproveExceptRequest"), new EventHandler(ApproveExceptionRequest), true, SecurityActivityForm.UserHasEditRight);
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.ApproveExceptReqAllList"), new EventHandler(ApproveExceptionRequestAllList), true, SecurityActivityForm.UserHasEditRight);
			}
		}

		public override void SetComputerIndexFromStatus()
		{
			base.ImageIndex = (int)_action.ExceptionRequestStatus;
		}

		/// <summary>
		/// deny action for the selected requests list
		/// </summary>
		private void DenyExceptionRequest(object sender, EventArgs e)
		{
			// Only the node first in the selection goes on, and it processes every selected
			// request, so the work is not repeated.
			if (this != Parent.SelectedNodes[0])
				return;

			// A cancelled comment dialog gives null and nothing changes. An empty comment
			// confirmed with OK still proceeds.
			string comment = InputComment(true);
			if (comment != null)
				UpdateRequestsState(false, comment);
		}

		/// <summary>
		/// deny action for all trusted lists
		/// </summary>
		private void DenyExceptionRequestAllList(object sender, EventArgs e)
		{
			if (this != Parent.SelectedNodes[0])
				return;

			string comment = InputComment(true);
			if (comment != null)
			{
				// For each selected request, its file is updated in every trusted file list with a
				// rights value of 0 and true as the last argument.
				ArrayList trustedFileList = TrustedFileList.GetTrustedFileLists();
				foreach (HipsExceptionRequest request in Parent.SelectedNodes)
				{
					SecurityActionNode securityActionNode = new SecurityActionNode(request._action);
					foreach (TrustedFileList tfList in trustedFileList)
						securityActionNode.UpdateFileToList(tfList, (FileRights)0, true);
				}
				UpdateRequestsState(false, comment);
			}
		}

		/// <summary>
		/// approve action for the selected requests list
		/// </summary>
		private void ApproveExceptionRequest(object sender, EventArgs e)
		{
			if (this != Parent.SelectedNodes[0])
				return;

			string comment = InputComment(false);
			if (comment == null)
				return;

			// Zero rights means the rights dialog was cancelled, and the approval stops before any
			// list is touched.
			FileRights allowedRights = InputFileRight();
			if (allowedRights == (FileRights)0)
				return;

			foreach (HipsExceptionRequest request in Parent.SelectedNodes)
			{
				SecurityActionNode securityActionNode = new SecurityActionNode(request._action);
				// The client's learning list receives the rights with true as the last argument.
				// Every other list of the same policy receives them with false.
				SecurityPolicy securityPolicy = securityActionNode.GetSecurityPolicyOfClient();
                TrustedFileList learningTfList = AgentBehavior.FindWithGuid((int)AgentBehaviorID.TrustedFileList,
                    securityPolicy.LearningListGuid) as TrustedFileList;

				securityActionNode.UpdateFileToList(learningTfList, allowedRights, true);
				foreach (TrustedFileList tfList in securityPolicy.TrustedFileLists)
					if (tfList.Guid != securityPolicy.LearningListGuid)
						securityActionNode.UpdateFileToList(tfList, allowedRights, false);
			}
			UpdateRequestsState(true, comment);
		}

		/// <summary>
		/// approve action for all trusted lists
		/// </summary>
		private void ApproveExceptionRequestAllList(object sender, EventArgs e)
		{
			if (this != Parent.SelectedNodes[0])
				return;

			string comment = InputComment(false);
			if (comment == null)
				return;

			FileRights allowedRights = InputFileRight();
			if (allowedRights == (FileRights)0)
				return;

			// Unlike ApproveExceptionRequest, every trusted file list receives the rights with
			// true, whatever the client's policy.
			ArrayList trustedFileList = TrustedFileList.GetTrustedFileLists();
			foreach (HipsExceptionRequest request in Parent.SelectedNodes)
			{
				SecurityActionNode securityActionNode = new SecurityActionNode(request._action);
				foreach (TrustedFileList tfList in trustedFileList)
					securityActionNode.UpdateFileToList(tfList, allowedRights, true);
			}
			UpdateRequestsState(true, comment);
		}

		/// <summary>
		/// Returns the entered comment on OK and null on cancel; bDeny only picks the caption.
		/// </summary>
		private string InputComment(bool bDeny)
		{
			RequestCommentForm commentForm = new RequestCommentForm();
			if (bDeny)
				commentForm.Text = PatchResources.GetString("Caption.DenyExRequest");
			else
				commentForm.Text = PatchResources.GetString("Caption.ApproveExRequest");
			if (commentForm.ShowDialog() == DialogResult.OK)
				return commentForm.Comment;
			else
				return null;
		}

		/// <summary>
		/// Prefills the trusted-file dialog. With one selected request it uses that file's name,
		/// company, SHA1, product, version and size, plus the current time. With several it uses a
		/// generic name and empty hashes. Cancel returns 0, which callers treat as abort.
		/// </summary>
		private FileRights InputFileRight()
		{
			// get the default values of trusted file
			SecurityConfig.TrustedFileList.TrustedFile wrapper = new SecurityConfig.TrustedFileList.TrustedFile();
            if (Parent.SelectedNodes.Count == 1)
            {
                SecurityAction securityAction = (Parent.SelectedNodes[0] as HipsExceptionRequest)._action;
                FileDetails details = wrapper._data.Details;
                details.Name = Path.GetFileName(securityAction.Application);
                details.CompanyName = securityAction.CompanyName;
                details.SHA1Hash = securityAction.SHA1Hash;
                details.ProductName = securityAction.ProductName;
                details.Version = securityAction.FileVersion;
                details.Size = securityAction.FileSize;

                wrapper._data.TrustDate = System.DateTime.Now;
            }
            else
            {
                wrapper.FileName = PatchResources.GetString("HIPS_Node.ExceptionRequests");
                wrapper.FileSize = 0;
                wrapper.MD5Hash = string.Empty;
                wrapper.SHA1Hash = string.Empty;
                wrapper.SHA256Hash = string.Empty;
            }
			wrapper.AddDefaultRights();
			SecurityConfig.TrustedFileList.TrustedFileForm trustedFileForm = new SecurityConfig.TrustedFileList.TrustedFileForm(wrapper, true);

			// disable the block button
			trustedFileForm.DisableBlockButton();

			// return rights
			if (trustedFileForm.ShowDialog() != DialogResult.OK)
				return (FileRights)0;
			return wrapper._data.Rights;
		}

		/// <summary>
		/// Each selected request gets the same status and comment and is saved on its own; the
		/// parent is refreshed once afterwards.
		/// </summary>
		private void UpdateRequestsState(bool isApprove, string comment)
		{
			foreach (HipsExceptionRequest request in Parent.SelectedNodes)
			{
				request._action.ExceptionRequestStatus = isApprove ? ExceptionRequestStatus.Approved : ExceptionRequestStatus.Denied;
				request._action.CommentToClient = comment;
				request._action.SaveExceptionRequest();
			}

			Parent.Refresh(true);
		}
	}
}
