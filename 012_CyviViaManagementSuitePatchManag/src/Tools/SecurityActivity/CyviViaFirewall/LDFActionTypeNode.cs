/*
 * Wraps each firewall security action record as a tree node whose text is the action code's
 * display string. Its properties expose the action code, the type and the number of reporting
 * computers. ConvertBizToUI turns a business list into an ArrayList of these nodes, which offer
 * neither properties nor column configuration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Validation;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using ShutdownReboot = CyviVia.ManagementSuite.WinConsole.ShutdownReboot;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
	public class LDFActionTypeNode : SecurityActivityNode
	{
		/// <summary>
		/// Set once in the constructor; every property reads through it.
		/// </summary>
		protected SecurityAction _data;

		public SecurityActionCode ActionCode
		{
			get { return _data.ActionCode; }
		}

		public string ActionCodeAsString
		{
			// Display strings come from SecurityAction's static helpers, given the stored code or
			// type.
			get { return SecurityAction.GetActionCodeAsString(_data.ActionCode); }
		}

		public SecurityActionType ActionType
		{
			get { return _data.Type; }
		}

		public string ActionTypeAsString
		{
			get { return SecurityAction.GetActionTypeAsString(_data.Type); }
		}

		public int NumberOfComputersReporting
		{
			get { return _data.NumberOfComputersReporting; }
		}

		#region Business Object Conversion
		/// <summary>
		/// Returns null for null input; otherwise one node per action, with the order kept.
		/// </summary>
		internal static ArrayList ConvertBizToUI(List<CyviVia.ManagementSuite.PatchBiz.SecurityAction> actionList)
		{
			if(actionList == null)
				return null;

			ArrayList uiList = new ArrayList();
			foreach(CyviVia.ManagementSuite.PatchBiz.SecurityAction item in actionList)
			{
				LDFActionTypeNode action = new LDFActionTypeNode(item);
				uiList.Add(action);
			}

			return uiList;
		}
		#endregion


		public LDFActionTypeNode(CyviVia.ManagementSuite.PatchBiz.SecurityAction data)
		{
			_data = data;
			// Text is assigned after _data because ActionCodeAsString reads it.
			this.Text = this.ActionCodeAsString;
			this.ImageIndex = (int)SecurityImages.HIPS;
			this.SelectedImageIndex = this.ImageIndex;
		}

		public override bool CanProperties
		{
			get { return false; }
		}

		public override bool CanConfigureColumns
		{
			get { return false; }
		}
	}
}
