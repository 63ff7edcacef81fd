using System;
using System.Collections;
using CyviVia.ManagementSuite.WinConsole;

using PatchBiz = CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// UI row wrapping one business-layer infected file; the virus list binds its columns (Virus,
	/// Path, Failure) to these property names.
	/// </summary>
	public class InfectedFile : TreeListNode
	{
		protected PatchBiz.InfectedFile _data;

		public string Virus
		{
			get { return _data.Virus; }
		}
		public string Path
		{
			get { return _data.Filename; }
		}
		public string Failure
		{
			get { return _data.StatusAsString; }
		}
		public DateTime DetectedDate
		{
			get { return _data.DetectedDate; }
		}

		public override int ID { get { return _data.ID; } }

		public InfectedFile(PatchBiz.InfectedFile data)
		{
			_data = data;
			Text = data.Filename;
			this.ImageIndex = 103;
		}

		/// <summary>
		/// Returns null for null input, as the other antivirus rows do.
		/// </summary>
		internal static ArrayList ConvertBizToUI(ArrayList input)
		{
			if (input == null)
				return null;
			ArrayList results = new ArrayList();
			foreach (PatchBiz.InfectedFile file in input)
				results.Add(new InfectedFile(file));
			return results;
		}

		public override bool CanProperties
		{
			get { return false; }
		}
	}
}
