/*
 * Wraps each firewall security action record as a tree node for the application it concerns,
 * titled by the file-name part of the application path. It exposes the version, size, date,
 * hashes, reporting computer and HIPS mode. Size and date have string forms that blank out
 * placeholder values, and ConvertBizToUI maps a business list to these nodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Validation;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using ShutdownReboot = CyviVia.ManagementSuite.WinConsole.ShutdownReboot;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaFirewall
{
	public class LDFApplicationNode : TreeListNode
	{
		protected SecurityAction _data;

		// Business Interface
		public SecurityActionCode ActionCode
		{
			get { return _data.ActionCode; }
		}

		public string ActionTypeAsString
		{
			get
			{
				// Only the automatic and learn modes have localized text; any other type shows
				// "Unknown: " followed by the enum value.
				switch (_data.Type)
				{
					case CyviVia.ManagementSuite.PatchBiz.SecurityActionType.HIPS_Mode_Auto:
						return CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("HIPS_Mode.Automatic");
					case CyviVia.ManagementSuite.PatchBiz.SecurityActionType.HIPS_Mode_Learn:
						return CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("HIPS_Mode.Learn");

					default:
						return string.Format("Unknown: {0}", _data.Type);
				}
			}
		}

		public int NumberOfComputersReporting { get { return _data.NumberOfComputersReporting; } }
		/// <summary>
		/// Path.GetFileName keeps only the last path segment: C:\Apps\tool.exe gives tool.exe.
		/// </summary>
		public string Filename { get { return Path.GetFileName(_data.Application); } }
		public string Version { get { return _data.FileVersion; } }
		public long Size { get { return _data.FileSize; } }
		public string SizeAsString 
		{
			// A size of 0 shows as empty text; 2048 shows as "2048".
			get { return (Size == 0) ? "" : Size.ToString(); }
		}
		public DateTime Date { get { return _data.FileDate; } }
		public string DateAsString 
		{
			// Dates earlier than 1 January 1970, including DateTime.MinValue, show as empty; later
			// dates use the current culture's format.
			get { return (Date < new DateTime(1970, 1, 1)) ? "" : Date.ToString(); } 
		}
		public string MD5Hash { get { return _data.MD5Hash; } }
		public string SHA1Hash { get { return _data.SHA1Hash; } }
		public string SHA256Hash { get { return _data.SHA256Hash; } }
		public int Computer_Idn { get { return _data.Computer_Idn; } }

		public override int ID
		{
			get { return _data.ID; }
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
				LDFApplicationNode application = new LDFApplicationNode(item);
				uiList.Add(application);
			}

			return uiList;
		}
		#endregion


		//Application Constructor
		public LDFApplicationNode(CyviVia.ManagementSuite.PatchBiz.SecurityAction data)
		{
			_data = data;
			// Text is assigned after _data because Filename reads it.
			this.Text = this.Filename;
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
