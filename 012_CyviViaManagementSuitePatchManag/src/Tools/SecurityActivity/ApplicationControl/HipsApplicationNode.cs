/*
 * Adapts a SecurityAction into a read-only list row describing the application file involved: its
 * name, version, size, date, hashes and how many computers reported it. ConvertBizToUI is the bulk
 * entry point used by the applications list. It keeps every input and leaves any cap to the
 * caller.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	#region HipsApplicationNode
	public class HipsApplicationNode : WinConsole.TreeListNode
	{
		#region Members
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

		public string ActionTypeAsString
		{
			get
			{
				switch (_data.Type)
				{
					case SecurityActionType.Automatic:
						return PatchResources.GetString("HIPS_Mode.Automatic");
					case SecurityActionType.Learning:
						return PatchResources.GetString("HIPS_Mode.Learn");
					default:
						// Types other than Automatic and Learning fall back to unlocalized text
						// holding the raw enum value.
						return String.Format("Unknown: {0}", _data.Type);
				} 
			}
		}
		
		public int NumberOfComputersReporting
		{
			get
			{
				return _data.NumberOfComputersReporting;
			}
		}

		public string Filename
		{
			get
			{
				// Strips the directory, so C:\Tools\app.exe shows as app.exe. This value also
				// becomes the node's Text.
				return Path.GetFileName(_data.Application);
			} 
		}

		public string Version
		{
			get
			{
				return _data.FileVersion;
			}
		}

		public long Size
		{
			get
			{
				return _data.FileSize;
			}
		}

		public string SizeAsString
		{
			get
			{
				// A size of 0 is shown as a blank cell rather than "0".
				if (_data.FileSize == 0)
				{
					return "";
				}

				return _data.FileSize.ToString();
			}
		}

		public DateTime Date
		{
			get
			{
				return _data.FileDate;
			}
		}

		public string DateAsString
		{
			get
			{
				// Dates before 1 January 1970, including the DateTime default, show as blank.
				// Later dates use the current culture's default format.
				if (_data.FileDate < new DateTime(1970, 1, 1))
				{
					return "";

				}
				return _data.FileDate.ToString();
			}
		}

		public string MD5Hash
		{
			get
			{
				return _data.MD5Hash;
			}
		}

		public string SHA1Hash
		{
			get
			{
				return _data.SHA1Hash;
			}
		}

		public string SHA256Hash
		{
			get
			{
				return _data.SHA256Hash;
			}
		}
		
		public int Computer_Idn
		{
			get
			{
				return _data.Computer_Idn;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Null input returns null. Otherwise it returns one node per action, in input order and
		/// with no limit.
		/// </summary>
		internal static ArrayList ConvertBizToUI(System.Collections.Generic.List<SecurityAction> actionList)
		{
			if (actionList == null)
			{
				return null;
			}

			ArrayList output = new ArrayList();
			foreach (SecurityAction action in actionList)
			{
				HipsApplicationNode node = new HipsApplicationNode(action);
				output.Add(node);
			}
			return output;
		}
		#endregion

		#region Constructors
		public HipsApplicationNode(SecurityAction data)
		{
			_data = data;

			Text = Filename;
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

		public override bool CanConfigureColumns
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
