/*
 * Exports multicast domain representative machines to XML and marks imported ones in the database.
 * On export, each MACHINE_DATA is wrapped in an MDRMachine and written as a Machine element. That
 * element holds an Attributes element filled by reflection from the MDRAttributes property list.
 * On import, the file is read with external resolution off and the root element is checked. Each
 * Machine's DeviceID is then resolved to an existing computer id through the task API, and for
 * every id found SubnetDomainRep is set to 1 in the cyvivia table, inserting the row when none
 * exists. Progress and problems go to the supplied callback.
 */
using System;
using System.Data;
using System.Xml;
using System.Text;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Queries;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport 
{
	public class MDRPorter
	{
		internal class MDRSchemaNames
		{
			internal static readonly string Root = "MulticastDomainRepresentative";
			internal static readonly string MachineEnvelope = "Machine";
			internal static readonly string MachineAttributes = "Attributes";
		}

		/// <summary>
		/// Property names copied to and from the Attributes element, in this order. A new array is
		/// built on each read, so a caller changing the returned array does not affect later reads.
		/// </summary>
		protected static string[] MDRAttributes
		{
			get 
			{
				return new string[] {
										"DeviceID",
										"DisplayName"
									};
			}
		}

		protected static string[] RequiredMDRAttributes
		{
			get 
			{
				return new string[] {
										"DeviceID"
									};
			}
		}

		private ITaskApi taskApi = new TaskApi();

		/// <summary>
		/// Produces &lt;Machine&gt;&lt;Attributes&gt;…&lt;/Attributes&gt;&lt;/Machine&gt;, with one
		/// child per MDRAttributes name. Attributes must stay the first child because
		/// ExtractMDRMachine reads it through FirstChild.
		/// </summary>
		protected static XmlNode BuildMDRMachineNode(string connectionString, XmlDocument document, MDRMachine machine, IPorterProcessCallback callback)
		{
			callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.ExportingMDRMachine"),machine.DisplayName));
			XmlNode envelopeNode = document.CreateElement(MDRSchemaNames.MachineEnvelope);
			XmlNode attributesNode = document.CreateElement(MDRSchemaNames.MachineAttributes);
			XmlPorterHelper.FillXmlNode(document,ref attributesNode,machine,machine.GetType(),MDRAttributes);
			envelopeNode.AppendChild(attributesNode);
			return envelopeNode;
		}

		/// <summary>
		/// Returns the stored computer id for one Machine element. It returns -1 when the first
		/// child is not a non-empty Attributes element, when DeviceID is absent, when the device is
		/// not registered, or when an exception occurs. Each of these is reported through the
		/// callback, except a swallowed PackageNotFoundException.
		/// </summary>
		protected static int ExtractMDRMachine(string connectionString, XmlNode child, IPorterProcessCallback callback)
		{
			try
			{
				XmlNode attributesNode = child.FirstChild;
				if (attributesNode == null || attributesNode.ChildNodes == null || attributesNode.ChildNodes.Count == 0 || MDRSchemaNames.MachineAttributes != attributesNode.Name)
				{
					callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.MDRMachine.NoAttributesNode"));
					return -1;
				}

				MDRMachine machine = new MDRMachine();
				if (!XmlPorterHelper.InitializeObjectFromXml(attributesNode, machine, machine.GetType(), MDRAttributes, RequiredMDRAttributes, callback))
				{
					return -1;
				}

				// Falls back to DeviceID when DisplayName is null or empty, so the progress
				// message still identifies the machine.
				callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.ImportingMDRMachine"), machine.DisplayName == null || machine.DisplayName.Length == 0 ? machine.DeviceID : machine.DisplayName));

				// If the MDR is already in the system, just return its id.
				try 
				{
					int machineId;
					ITaskApi api = new TaskApi();
					// Only machines already known to the system are accepted; an unknown DeviceID
					// is reported and the method ends with -1.
					if (api.GetComputerObjid(machine.DeviceID, out machineId))
					{
						return machineId;
					}
					else
					{
						callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.MDRMachine.MachineNotFound"),machine.DisplayName == null || machine.DisplayName.Length == 0 ? machine.DeviceID : machine.DisplayName));
					}


				}
				catch (PackageNotFoundException)
				{
				}
			}
			catch (Exception e)
			{
				callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.Package.ExceptionOccured"),e.ToString()));
			}

			return -1;
		}

		public static bool MDRMachinesToXml(string connectionString, MACHINE_DATA[] machines, out XmlDocument exported, IPorterProcessCallback callback)
		{
			exported = new XmlDocument();
			XmlNode root = exported.CreateElement(MDRSchemaNames.Root);
			exported.AppendChild(root);
			
			foreach(MACHINE_DATA machine in machines)
			{
				MDRMachine mdrMachine = new MDRMachine(machine);
				XmlNode node = BuildMDRMachineNode(connectionString,exported,mdrMachine,callback);
				if (node != null)
				{
					root.AppendChild(node);
				}
			}

			// True only when at least one Machine element was added. An empty input array yields
			// false, while exported still holds an empty root.
			return (root.ChildNodes != null && root.ChildNodes.Count != 0);
		}

		public static bool XmlToMDRMachines(string connectionString, XmlDocument document, IPorterProcessCallback callback)
		{
			if (document.ChildNodes == null || document.ChildNodes.Count == 0)
			{
				callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.MDRMachine.EmptyXmlDocument"));
				return false;
			}

			XmlNode root = document.ChildNodes[0];
			// Skips a leading XML declaration, whose node name is "xml", so the check below sees
			// the document element.
			if ("xml" == root.Name)
				root = root.NextSibling;

			if (MDRSchemaNames.Root != root.Name)
			{
				callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.MDRMachine.IncorrectXmlRoot"));
				return false;
			}

			if (root.ChildNodes == null || root.ChildNodes.Count == 0)
			{
				callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.MDRMachine.NoMachines"));
				return false;
			}

			CyviViaDatabase db;

			// Machines are handled independently: one that fails extraction is skipped and the
			// loop goes on. The method still returns true even if no machine matched.
			foreach (XmlNode node in root.ChildNodes)
			{
				int computerId = ExtractMDRMachine(connectionString,node,callback);
				if (computerId > -1)
				{
					db = CyviViaDatabase.Get();
					// Upsert on the cyvivia row for this computer: insert with SubnetDomainRep 1
					// when no row exists, otherwise update the flag in place.
					DataRow CyviviaRow = db.ExecuteRowP("select * from cyvivia where Computer_Idn = ?", new object[] {computerId});
					if (CyviviaRow == null) 
						db.ExecuteInsertP("CyviVia", new string[] {"Computer_Idn", "SubnetDomainRep"}, new object[] {computerId, 1});
					else
						db.ExecuteNonQueryP("update Cyvivia set SubnetDomainRep = 1 where Computer_Idn = ?", new object[] {computerId});
				}
			}

			return true;
		}

		public static bool ImportMDRMachines(string connectionString, string path, IPorterProcessCallback callback)
		{
			System.IO.StreamReader file = new System.IO.StreamReader(path);
			XmlTextReader reader = new XmlTextReader(file);
			// A null resolver stops the reader from fetching external resources such as DTDs or
			// external entities while the file loads.
			reader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			bool success = XmlToMDRMachines(connectionString,doc,callback);
			reader.Close();
			file.Close();
			return success;
		}
	}
}
