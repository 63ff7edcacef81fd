/*
 * Wraps one SecurityAction record as a tree-list node. Its read-only properties expose the action
 * code and the action type, each also as display text, plus the count of computers reporting the
 * action. ConvertBizToUI turns a business list into an ArrayList of these nodes for a parent list,
 * capped by the HipsActivityMaxEntries setting.
 */
using System;
using System.Collections;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	#region HipsActionTypeNode
	public class HipsActionTypeNode : SecurityActivityNode
	{
		#region Members
		/// <summary>
		/// The wrapped record. Every accessor reads straight from it, so it must be assigned before
		/// the constructor sets Text from ActionCodeAsString.
		/// </summary>
		protected SecurityAction _data;
		#endregion

		#region Accessors
		public SecurityActionCode ActionCode
		{
			get
			{
				return _data.ActionCode;
			}
		}

		public string ActionCodeAsString
		{
			get
			{
				return SecurityAction.GetActionCodeAsString(_data.ActionCode);
			}
		}

		public SecurityActionType ActionType
		{
			get
			{
				return _data.Type;
			}
		}

		public string ActionTypeAsString
		{
			get
			{
				return SecurityAction.GetActionTypeAsString(_data.Type);
			}
		}

		public int NumberOfComputersReporting
		{
			get
			{
				return _data.NumberOfComputersReporting;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Null input yields null rather than an empty list. The cap is checked after each add, so
		/// with a setting of 3 and five actions the loop stops once the third node has been added.
		/// </summary>
		internal static ArrayList ConvertBizToUI(System.Collections.Generic.List<SecurityAction> input)
		{
			if (input == null)
			{
				return null;
			}

			int maxItems = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
			int count = 0;
			ArrayList output = new ArrayList();
			foreach (SecurityAction app in input)
			{
				HipsActionTypeNode node = new HipsActionTypeNode(app);
				output.Add(node);

				count++;
				if (count >= maxItems)
				{
					break;
				}
			}
			
			return output;
		}
		#endregion

		#region Constructors
		public HipsActionTypeNode(SecurityAction data)
		{
			_data = data;
			
			Text = ActionCodeAsString;
			ImageIndex = 112;
			SelectedImageIndex = ImageIndex;
		}
		#endregion

		#region TreeListNode implementation
		public override bool CanProperties
		{
			get
			{
				return false;
			}
		}
		#endregion
	}
	#endregion
}
