/*
 * Wraps one shadow-copy action record as a computer list row, and lets the user turn it into a
 * device-control shadow-copy exception. The constructor builds the record from the data row, and
 * the read-only properties pass its fields through for list binding. The context-menu handler
 * calls AddException for each selected node. AddException finds the device-control behavior that
 * applies, shows the exception dialog, and on OK merges the exception into that behavior's list
 * through AddOrReplaceDuplicate and then saves it.
 */
using CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.DeviceControl
{
	internal class ComputerWithShadowCopy : Computer
	{
		/// <summary>
		/// Set once in the constructor; every pass-through property below reads from it.
		/// </summary>
		private ShadowCopyAction _data;

		internal ShadowCopyAction ShadowCopyAction { get { return this._data; } }

		public int ID { get { return this._data.ID; } }
		public int Computer_Idn { get { return this._data.Computer_Idn; } }
		public string DeviceDescription { get { return this._data.DeviceDescription; } }
		public string DeviceLabel { get { return this._data.DeviceLabel; } }
		public string FileName { get { return this._data.FileName; } }
		public DateTime FileDate { get { return this._data.FileDate; } }
		public string FileDateAsString { get { return this._data.FileDateAsString; } }
		public long FileSize { get { return this._data.FileSize; } }
		public string VolumeSerial { get { return this._data.VolumeSerial; } }
		public string InstancePath { get { return this._data.InstancePath; } }
		public string CachedFileName { get { return this._data.CachedFileName; } }
		public string Encrypted { get { return this._data.Encrypted; } }
		public SecurityActionCode ActionCode { get { return this._data.ActionCode; } }
		public DateTime ActionDate { get { return this._data.ActionDate; } }
		/// <summary>
		/// The action date is formatted with DateTime's default ToString, which follows the current
		/// culture.
		/// </summary>
		public string DateAsString { get { return this._data.ActionDate.ToString(); } }
		public SecurityActionType ActionType { get { return this._data.ActionType; } }
		public string UserName { get { return this._data.UserName; } }
		public string ComputerName { get { return this._data.ComputerName; } }

		public ComputerWithShadowCopy(DataRow row, ArrayList columnBnfs) :
			base(row, columnBnfs)
		{
			// The PatchBiz record is built from the same row the base class uses for its inventory
			// columns, then wrapped.
			this._data = new ShadowCopyAction(new PatchBiz.ShadowCopyAction(row));
			// The cell is rewritten only when the action-code column is displayed. It shows a
			// localized Yes when the code is SecurityDeviceFileCopied and No for any other code,
			// instead of the raw code.
			if (this.Inventory.ContainsKey(PatchBiz.ShadowCopyAction.ActionCodeBnf))
			{
				if (this._data.ActionCode == SecurityActionCode.SecurityDeviceFileCopied)
					this.Inventory[PatchBiz.ShadowCopyAction.ActionCodeBnf] = PatchBiz.PatchResources.GetString("ColumnValue.Yes");
				else
					this.Inventory[PatchBiz.ShadowCopyAction.ActionCodeBnf] = PatchBiz.PatchResources.GetString("ColumnValue.No");
			}
		}

		protected override void OnShowContextMenu(WinConsoleContextMenu menu)
		{
			// The item is offered only on a database that is not a rollup. The user's edit right
			// is passed to the menu item.
			if (!Database.DBCache.db.IsRollup)
			{
				menu.Add(PatchBiz.PatchResources.GetMenuString("DeviceControl.AddException"),
					new System.EventHandler(this.HandleAddException),
					false, SecurityActivityForm.UserHasEditRight);
			}
		}

		private void HandleAddException(object sender, EventArgs e)
		{
			WinconsoleEventArgs args = e as WinconsoleEventArgs;
			// Only the first handler call does the work, and that call covers every node in
			// args.Nodes.
			if ((args == null) || (args.bFirstHandler == false))
				return;

			Cursor cur = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			// Each selected node must be a ComputerWithShadowCopy, or the cast in the loop throws.
			foreach (ComputerWithShadowCopy cmp in args.Nodes)
				cmp.AddException();

			Cursor.Current = cur;
		}

		internal void AddException()
		{
			// ShadowCopyNode always fetches the configuration the copy was made under.
			string behaviorGuid = Convert.ToString(this.Inventory[PatchBiz.ShadowCopyAction.ConfigGUIDBnf]);
			//check to see if this in the scope of an EPS behavior group
			if (BehaviorTypeEnum.Endpoint == EAgentBehavior.GetBehaviorType(behaviorGuid))
			{
				// When the stored GUID belongs to an endpoint-security behavior, it is replaced
				// with the device-control GUID of that configuration's default policy, so the
				// lookup below always searches device-control behaviors.
				EndpointSecurity epsConfig = SecurityAction.GetEndpointSecurityConfig(this.Computer_Idn, behaviorGuid);
				SecurityPolicy policy = epsConfig.DefaultPolicy;
				behaviorGuid = policy.DeviceControlGuid;
			}

			PatchBiz.AgentBehaviors.DeviceControl deviceControlBehavior = (PatchBiz.AgentBehaviors.DeviceControl)AgentBehavior.FindWithGuid((int)BehaviorTypeEnum.DeviceControl, behaviorGuid);
			// If no device-control behavior has this GUID, the exception goes into the default
			// device-control behavior instead.
			if (deviceControlBehavior == null)
			{
				deviceControlBehavior = PatchBiz.AgentBehaviors.DeviceControl.GetDefaultBehavior();
			}

			DeviceExceptionNode exceptionNode = new DeviceExceptionNode();
			exceptionNode.Name = this._data.DeviceDescription;

			ExceptionPropertiesForm frm = ExceptionPropertiesForm.GetNewShadowCopyExceptionForm(exceptionNode, this.ShadowCopyAction);
			// The parameter is set to the name of the FileCopied volume identifier before the
			// dialog is shown.
			exceptionNode.Parameter = PatchBiz.AgentBehaviors.DeviceControl.VolumeIdentifier.FileCopied.ToString();
			DialogResult res = frm.ShowDialog();
			// Only OK changes and saves the behavior; a cancel leaves it untouched.
			if (res == DialogResult.OK)
			{
				this.AddOrReplaceDuplicate(deviceControlBehavior.ShadowCopyExceptions, exceptionNode.Exception);
				deviceControlBehavior.Save();
			}
		}

		private void AddOrReplaceDuplicate(List<PatchBiz.AgentBehaviors.DeviceControl.DeviceException> exceptionList, PatchBiz.AgentBehaviors.DeviceControl.DeviceException exception)
		{
			List<PatchBiz.AgentBehaviors.DeviceControl.DeviceException> removalList = new List<PatchBiz.AgentBehaviors.DeviceControl.DeviceException>();

			foreach (PatchBiz.AgentBehaviors.DeviceControl.DeviceException exe in exceptionList)
			{
				// A duplicate is an entry with the same Parameter and the same Value. For example,
				// with [A(p,v), B(p,w)] and a new C(p,v), A is removed and the list becomes [B,
				// C].
				if ((exe.Parameter == exception.Parameter) && (exe.Value == exception.Value))
				{
					removalList.Add(exe);
				}
			}

			// Matches are removed in a second pass, because removing items from a List while
			// iterating over it with foreach throws.
			foreach (PatchBiz.AgentBehaviors.DeviceControl.DeviceException exe in removalList)
			{
				exceptionList.Remove(exe);
			}

			exceptionList.Add(exception);
		}
	}
}
