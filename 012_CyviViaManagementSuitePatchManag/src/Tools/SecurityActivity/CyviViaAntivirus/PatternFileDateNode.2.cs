/*
 * Supplies an abstract base for antivirus tree nodes that list devices with their antivirus
 * software details, taken from the "AntiVirus" table through a fixed set of nine custom columns.
 * Subclasses get the column definitions and the row-to-device conversion from here. They also get
 * a date string, set back by the out-of-date threshold, for comparing definition dates.
 */
using System.Windows.Forms;
using System.Collections;
using System.Data;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Database.Bnf;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	public abstract class PatternFileDateNode : CustomColumnSetNode
	{
		public override bool CanViewAsReport
		{
			get { return true; }
		}

		/// <summary>
		/// This is built from the current time each time it is read. For example, a threshold of 7
		/// gives the moment seven days ago, formatted by the database's PrepToString.
		/// </summary>
		protected string MinimumPatternFileDate
		{
			get {
                return DBCache.db.PrepToString(System.DateTime.Now.AddDays(-1 * GlobalBiz.OutOfDateThreshold));
			}
		}
		
		public PatternFileDateNode() : base()
		{
			this.Type = PatchBiz.SecurityActivity.SecurityActivityType.AntiVirus;
		}
	
		protected override CustomColumnStruct[] CustomColumnStructArray
		{
			get
			{
				// The third argument runs from 0 to 8 and follows the order of the entries, with
				// the definition publish date first.
				CustomColumnStruct[] columnStructs = new CustomColumnStruct[] 
					{
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.VirusDefinitions"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Definition Publish Date\"", 0),
						new CustomColumnStruct(Resources.GetString("ColumnHeader.DeviceName"), Computer.DisplayName, 1),
						new CustomColumnStruct(Resources.GetString("ColumnHeader.OsName"), Computer.OperatingSystem.Name, 2),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.AVProduct"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Name\"", 3),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.AVProductVersion"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Product Version\"", 4),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.AVEngineVersion"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Engine Version\"", 5),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.AVRealtime"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Auto Protect\"", 6),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.PatternServer"), "\"Computer\".\"Security\".\"Antivirus Software\".\"Antivirus\".\"Virus Definition Server\"", 7),
						new CustomColumnStruct(PatchResources.GetString("ColumnHeader.IPAddress"), Computer.Network.TcpIp.Address, 8)
					};
				return columnStructs;
			}
		}

		public override System.Windows.Forms.ImageList SmallImageList
		{
			get { return Global.Bitmaps._imageList; }
		}

		protected override string TableName
		{
			get { return "AntiVirus"; }
		}

		/// <summary>
		/// Each row becomes a device item tied to this node's list view.
		/// </summary>
		protected override object BuildComputer(System.Data.DataRow row, ArrayList columnBnfs)
		{
			ComputerWithNoGroupMenuOptions computer = new ComputerWithNoGroupMenuOptions(row, columnBnfs);
			computer.ListView = this.ListView;
			return computer;
		}
	}
}
