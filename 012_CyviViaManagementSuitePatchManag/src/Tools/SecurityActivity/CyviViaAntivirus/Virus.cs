using System.Collections;

using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// A virus in the by-virus lists, with how many devices reported it; selecting it shows those
	/// devices in the list's panel.
	/// </summary>
	public class Virus : TreeListNode
	{
		protected PatchBiz.Virus _data;

		public string Name { get { return _data.Name; } }
		public int NumComputers { get { return _data.NumComputers; } }

		#region Business Object Conversion
		internal static ArrayList ConvertBizToUI(ArrayList input)
		{
			if (input == null)
				return null;

			ArrayList uiList = new ArrayList();
			foreach (PatchBiz.Virus item in input)
			{
				uiList.Add(new Virus(item));
			}
			return uiList;
		}
		#endregion

		/// <summary>
		/// The viruses the devices' infected files name, as list nodes.
		/// </summary>
		public static ArrayList GetViruses()
		{
			return ConvertBizToUI(PatchBiz.Virus.GetViruses());
		}

		public Virus(PatchBiz.Virus data)
		{
			_data = data;
			ImageIndex = (int)PatchManagementImages.ComputerRecentVulnerable;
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
