/*
 * Wraps a SecurityAction record as a tree or list node and exposes its fields as read-only display
 * properties. It also lets the user allow the action by adding the file to trusted file lists. The
 * context-menu allow item runs AllowAction on each selected node in turn and stops at the first
 * one the user cancels. AllowAction gets the client's policy from GetSecurityPolicyOfClient, walks
 * the policy's trusted file lists with the learning list last, and for each matching list merges
 * the action into an entry, lets the user edit it in a dialog and saves the list. UpdateFileToList
 * writes given rights into one list without any prompt.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.ldPropertySheet;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.Database;

using PanelObjectInterface;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	public class SecurityActionNode : TreeListNode
	{
		protected SecurityAction _action = null;

		SecurityAction Action
		{
			get { return _action; }
		}

		public SecurityActionCode ActionCode
		{
			get { return Action.ActionCode; }
		}

		public string ActionCodeAsString
		{
			get { return SecurityAction.GetActionCodeAsString( Action.ActionCode ); }
		}

		public string ActionTypeAsString
		{
			get { return SecurityAction.GetActionTypeAsString(Action.Type);  }
		}

		public int NumberOfComputersReporting
		{
			get { return Action.NumberOfComputersReporting; }
		}

		public DateTime ActionDate
		{
			get { return Action.ActionDate; }
		}

		public string ActionTaken
		{
			get { return Action.ActionTaken; }
		}

		public string Application
		{
			get { return Action.Application; }
		}

		public string Filename
		{
			get { return Path.GetFileName( Action.Application ); }
		}

		public string MD5Hash
		{
			get	{ return Action.MD5Hash; }
		}

		public string SHA1Hash
		{
			get	{ return Action.SHA1Hash; }
		}

		public string SHA256Hash
		{
			get	{ return Action.SHA256Hash; }
		}

		public string Version
		{
			get { return Action.FileVersion; }
		}

		public long Size
		{
			get { return Action.FileSize; }
		}

		public string SizeAsString
		{
			// A zero size is shown as an empty cell instead of 0.
			get { return (Action.FileSize == 0) ? "" : Action.FileSize.ToString(); }
		}

		public DateTime Date
		{
			get { return Action.FileDate; }
		}

		public string DateAsString
		{
			// File dates before the cutoff built here are treated as unset and shown empty.
			get { return (Action.FileDate < new DateTime(1970, 1, 1)) ? "" : Action.FileDate.ToString(); }
		}

		public int Computer_Idn
		{
			get { return Action.Computer_Idn; }
		}

		public override int ID
		{
			get { return Action.ID; }
		}

		public string ConfigGUID
		{
			get { return Action.ConfigGUID; }
		}

		public string LocationID
		{
			get { return Action.LocationID; }
		}

		public string UserName
		{
			get { return Action.UserName; }
		}

		public string CompanyName
		{
			get { return Action.CompanyName; }
		}

		public string ProductName
		{
			get { return Action.ProductName; }
		}

		public string ProductVersion
		{
			get { return Action.ProductVersion; }
		}

		internal static List<SecurityActionNode> ConvertBizToUI( List<SecurityAction> input )
		{
			// Null input gives null, not an empty list; an empty input gives an empty list.
			if( input == null )
				return null;

			List<SecurityActionNode> actionNodes = new List<SecurityActionNode>();
			foreach( SecurityAction action in input )
			{
				SecurityActionNode actionNode = new SecurityActionNode( action );
				actionNodes.Add( actionNode );
			}

			return actionNodes;
		}

		public SecurityActionNode( SecurityAction action )
		{
			_action = action;
			// The label is only the file-name part of Application, so actions from different
			// folders can share a label.
			Text = Filename;
			ImageIndex = 5;
			SelectedImageIndex = ImageIndex;
		}

		/// <summary>
		/// Sets only the application, MD5 hash and action code; the text and image indexes stay
		/// unset.
		/// </summary>
		public SecurityActionNode( string application, string md5Hash, SecurityActionCode actionCode )
		{
			_action = new SecurityAction();
			Action.Application = application;
			Action.MD5Hash = md5Hash;
			Action.ActionCode = actionCode;
		}

		public override bool CanProperties
		{
			get{return false;}
		}

		public override bool CanConfigureColumns
		{
			get { return false; }
		}

		protected override void OnShowContextMenu( WinConsoleContextMenu menu )
		{
			// The allow item is offered only on a non-rollup database and is enabled only when the
			// user has edit rights.
			if (!DBCache.db.IsRollup)
			{
				menu.Add(PatchResources.GetMenuString("HIPS_MenuItem.AllowAction"), HandleAllowAction, false, SecurityActivityForm.UserHasEditRight);
			}
			base.OnShowContextMenu( menu );
		}

		private void HandleAllowAction( object sender, System.EventArgs e )
		{
			WinconsoleEventArgs ae = e as WinconsoleEventArgs;
			// Only the first handler acts, and it walks all of ae.Nodes itself, so one call covers
			// the whole selection.
			if( ae == null || !ae.bFirstHandler )
				return;

			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			foreach( SecurityActionNode actionNode in ae.Nodes )
			{
				// A false result means the user cancelled, so the remaining selected nodes are
				// skipped.
				if( !actionNode.AllowAction() )
					break;
			}
			Cursor.Current = oldCursor;
		}

		internal void UpdateFileToList( TrustedFileList fileList, FileRights rights, bool insertIfNotExist )
		{
			if( fileList == null )
				return;
			// Looks up MD5 first and SHA1 as a fallback; a found entry is used only to carry its
			// description into the written entry.
			TrustedFile file = fileList.GetFileByHash( MD5Hash );
			if (file == null)
			{
				file = fileList.GetFileByHash( SHA1Hash );
			}
			// With no existing entry, a new entry is added only when insertIfNotExist is set.
			if (file == null && !insertIfNotExist)
				return;

			TrustedFile file2 = SecurityAction.AddAction( fileList, Action, Action.Computer_Idn, false );
			// The entry from AddAction has its rights replaced by the given rights.
			file2.Rights = rights;

			if (file != null)
			{
				file2.Description = file.Description;
			}
			fileList.SaveFromUI();
		}

		internal bool AllowAction()
		{
			SecurityPolicy policy = GetSecurityPolicyOfClient();
			// Set by the first list that qualifies, not only by the learning list. Example: with
			// lists A, B and then learning list L, LearningMatchAnyList set and a match in A, L is
			// handled only if it also matches; if nothing matches, L is reached through its guid.
			bool bLearningListTried = false;
			foreach( string guid in policy.TrustedFileListGuids )
			{
				TrustedFileList fileList = (TrustedFileList) Data.AgentBehavior.FindWithGuid( AgentBehaviorType.TrustedFileList, guid );
				if( fileList != null )
				{
					if(	( policy.LearningMatchAnyList && SecurityAction.GetMatchingFile( fileList, Action ) != null ) ||
						( !bLearningListTried && guid == policy.LearningListGuid ) )
					{
						bLearningListTried = true;
						//The user has selected that this is ok; add it now 
						TrustedFile existingFile = fileList.GetFileByHash( MD5Hash );	//merge into existing
						// Prompts only when an entry with this MD5 already exists and does not
						// already allow this action code.
						if( existingFile != null && !SecurityAction.AllowAction( ref existingFile, ActionCode ) )		//don't prompt if definitively OK
						{
							DialogResult response = 
								StyledMessageBox.Show( string.Format( PatchResources.GetString( "TrustedFileList.AlreadyTrustedContinue" ),fileList.Name, Filename, ActionCodeAsString ),
													   PatchResources.GetString( "SecurityActivity.Caption" ),
													   System.Windows.Forms.MessageBoxButtons.YesNoCancel,
													   System.Windows.Forms.MessageBoxIcon.Question,
													   System.Windows.Forms.MessageBoxDefaultButton.Button1 );
							// Cancel ends the whole operation, including any other selected nodes.
							if( response == DialogResult.Cancel )
								return false;
							// No skips only this list and goes on to the next guid.
							if( response == DialogResult.No )
								continue;
						}
						TrustedFile newFile = SecurityAction.AddAction( fileList, Action, Action.Computer_Idn, false );
						// A newly added entry starts with an empty description.
						if( existingFile == null )
							newFile.Description = "";

						SecurityConfig.TrustedFileList.TrustedFile file2 = new SecurityConfig.TrustedFileList.TrustedFile( newFile );
						SecurityConfig.TrustedFileList.TrustedFileForm trustedFileForm = new SecurityConfig.TrustedFileList.TrustedFileForm( file2, false );
						trustedFileForm.Text = string.Format( PatchResources.GetString( "TrustedFileList.UpdateEntry" ),fileList.Name );
						// Closing the dialog without OK returns false; lists saved earlier in the
						// loop stay saved.
						if( DialogResult.OK != trustedFileForm.ShowDialog() )
							return false;
						fileList.SaveFromUI();
					}
				}
			}

			return true;
		}
		
		internal SecurityPolicy GetSecurityPolicyOfClient()
		{
			EndpointSecurity endpointSecurity = SecurityAction.GetEndpointSecurityConfig( Computer_Idn, ConfigGUID );
			if( endpointSecurity == null ) 
				endpointSecurity = EndpointSecurity.GetDefaultBehavior();

			SecurityPolicy policy = endpointSecurity.DefaultPolicy;
			// Moving the learning list last lets matching lists be handled before it, which the
			// bLearningListTried check in AllowAction depends on.
			policy.SortLearningListGuidToLast();	//learning list comes last in the list of guids

			return policy;
		}

	}
}
