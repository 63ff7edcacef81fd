/*
 * Moves delivery methods between the database and an XML layout: a DeliveryMethods root holding
 * one Method element per method, each with a Settings child and a Multicast child. Export runs
 * MethodsToXml, which calls BuildDeliveryMethodNode for each method and copies the properties
 * named in the option arrays into elements. Import runs ImportDeliveryMethods, then XmlToMethods,
 * then ExtractDeliveryMethod for each child. ExtractDeliveryMethod fills a new DeliveryMethod from
 * Settings, switches to the stored method of the same name when replacing is allowed, applies the
 * multicast data and commits. Failures during extraction go to the callback as progress messages
 * and are not thrown.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class DeliveryMethodPorter
	{
		#region Static Schema Variables
		/// <summary>
		/// Element names shared by export and import. Renaming one means files written under the
		/// old name no longer match the name checks on import.
		/// </summary>
		internal class DMSchemaNames
		{
			internal static readonly string Root = "DeliveryMethods";
			internal static readonly string DeliveryMethodEnvelope = "Method";
			internal static readonly string DeliveryMethodOptions = "Settings";
			internal static readonly string DeliveryMethodMulticast = "Multicast";
		}

		/// <summary>
		/// Property names copied between a DeliveryMethod and the Settings element in both
		/// directions. The getter builds a new array on each call.
		/// </summary>
		protected static string[] DeliveryMethodOptions
		{
			get
			{
				return new string[] {
					"Type",
					"Name",
					"Description",
					"BandwidthOption",
					"HideAllFeedback",
					"AllowCancel",
					"AllowPreDownloadPopup",
					"AllowPackagePreCache",
					"AllowPreDeployPopup",
					"ShowFullUI",
					"OnlyDownloadFromPeer",
					"DownloadFromSourceOnly",
					"AllowedBandwidthLAN",
					"AttemptPeer",
					"AttemptPreferredServer",
					"AllowSource",
					"EnableLoggedOffUserInstall",
					"AllowedBandwidthWAN",
					"UseDynamicBandwidth",
					"MinDynamicBandwidth",
					"PeerPacketDelay",
					"SourcePacketDelay",
					"RebootOption",
					"DelayUntilLogin",
					"AllowUserDelay",
					"AllowOfflineInstall",
					"UseCustomMessage",
					"CustomMessage",
					"CustomMessageTimeout",
					"CustomMessageTimeoutPeriod",
					"MaxDistThreads",
					"APMType",
					"APMFrequency",
					"APMPeriodicPeriod",
					"OSDowngrade",
					"ClientDowngrade",
					"DiscoveryRetries",
					"DiscoveryTimeout",
					"DiscoverySubnetBroadcastTimeout",
					"IsSubnetBroadcastDisabled",
					"IsDNSWINSLookupDisabled",
					"DiscoveryMethod",
					"RunFromSource",
					"DeferralSnoozeTime",
					"DeferralSnoozeTimePeriod",
					"MaximumNumberOfDeferrals",
					"WaitForUserResponse",
					"DefaultTimeoutAction",
					"DisplayResultToUser",
					"AllowedBandwidthLAN",
					"AllowedBandwidthWAN",
					"EnableTaskBasedCustomMessage" };
			}
		}

		/// <summary>
		/// Passed as the required list when Settings is read, so a Settings node is judged against
		/// these two names.
		/// </summary>
		protected static string[] RequiredDeliveryMethodOptions
		{
			get
			{
				return new string[] {
					"Type",
					"Name" };
			}
		}

		/// <summary>
		/// Properties of MulticastOptions written to and read from the Multicast element. On import
		/// none of them is required.
		/// </summary>
		protected static string[] MulticastOptions
		{
			get
			{
				return new string[] {
					"DomainDiscoveryOption",
					"MaxThreads",
					"FailedMachineLimit",
					"DaysInCache",
					"RepDaysInCache",
					"WANMaxSleep",
					"WANMinSleep",
					"LocalMinSleep",
					"LocalMaxSleep",
					"MCRepWOL",
					"WOLSleep"
				};
			}
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// The Multicast element is always appended, and it stays empty when UseMulticast is false.
		/// Import reads an empty Multicast as multicast off, so that state survives a round trip.
		/// </summary>
		protected static XmlNode BuildDeliveryMethodNode(XmlDocument document, DeliveryMethod method, IPorterProcessCallback callback)
		{
			callback.ReportProgress(String.Format(L10n.GetString("ImportExport.ExportingDeliveryMethod"), method.Name));

			XmlNode methodEnv = document.CreateElement(DMSchemaNames.DeliveryMethodEnvelope);
			XmlNode stgNode = document.CreateElement(DMSchemaNames.DeliveryMethodOptions);
			XmlPorterHelper.FillXmlNode(document, ref stgNode, method, method.GetType(), DeliveryMethodOptions);
			methodEnv.AppendChild(stgNode);

			XmlNode multicastNode = document.CreateElement(DMSchemaNames.DeliveryMethodMulticast);
			// we have to pull out those pesky multicast settings too...
			if (method.UseMulticast)
			{
				// The multicast settings come from the method's marshalled data combined with the
				// cached database connection, not from properties of the method itself.
				MulticastOptions mdrMethod = new MulticastOptions(CyviVia.ManagementSuite.Database.DBCache.db.ConnectionString, method.MarshallData());
				XmlPorterHelper.FillXmlNode(document, ref multicastNode, mdrMethod, mdrMethod.GetType(), MulticastOptions);
			}
			methodEnv.AppendChild(multicastNode);
			// end marshalling multicast

			return methodEnv;
		}

		/// <summary>
		/// The path must point to a document in the DeliveryMethods layout. The reader and the
		/// stream are closed after XmlToMethods returns.
		/// </summary>
		public static void ImportDeliveryMethods(string connectionString, string path, bool bReplace, IPorterProcessCallback callback)
		{
			StreamReader rdr = new StreamReader(path);
			XmlTextReader reader = new XmlTextReader(rdr);
			// With no resolver on either the reader or the document, external DTDs and entities
			// referenced by the file are not fetched while loading.
			reader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;

			doc.Load(reader);
			XmlToMethods(connectionString, doc, bReplace, callback);

			reader.Close();
			rdr.Close();
		}

		/// <summary>
		/// Imports one Method element. Any exception is caught and reported, so a bad method does
		/// not stop the loop in XmlToMethods from reaching the remaining methods.
		/// </summary>
		public static void ExtractDeliveryMethod(string connectionString, XmlNode child, bool bReplace, IPorterProcessCallback callback)
		{
			try
			{
				// Settings must be the first child and must have at least one child. Otherwise the
				// method is skipped with a message.
				XmlNode stgNode = child.FirstChild;
				if ((stgNode == null) || (stgNode.ChildNodes == null) || (stgNode.ChildNodes.Count == 0) ||
					(DMSchemaNames.DeliveryMethodOptions != stgNode.Name))
				{
					callback.ReportProgress(L10n.GetString("ImportExport.DeliveryMethod.NoSettingsNode"));
					return;
				}

				// The settings are read into a new object first so that its Name is available for
				// the lookup of an existing method.
				DeliveryMethod method = new DeliveryMethod(connectionString);
				if (!XmlPorterHelper.InitializeObjectFromXml(stgNode, method, method.GetType(), DeliveryMethodOptions, RequiredDeliveryMethodOptions, callback))
				{
					return;
				}

				callback.ReportProgress(String.Format(L10n.GetString("ImportExport.ImportingDeliveryMethod"), method.Name));

				try
				{
					// If this lookup raises DeliveryMethodNotFoundException, the empty catch below
					// keeps the newly built method, and the import goes on as an insert.
					DeliveryMethod existingMethod = new DeliveryMethod(connectionString, method.Name, 1);

					// A method with the same name exists and replacing is off, so the import
					// reports it and leaves the stored method unchanged.
					if (!bReplace)
					{
						callback.ReportProgress(String.Format(L10n.GetString("ImportExport.DeliveryMethod.MethodAlreadyExists"), method.Name));
						return;
					}

					// run through the same steps as the above
					method = existingMethod;
					// Applies the same Settings to the stored method so it is updated in place
					// instead of being added a second time under the same name.
					XmlPorterHelper.InitializeObjectFromXml(stgNode, method, method.GetType(), DeliveryMethodOptions, RequiredDeliveryMethodOptions, callback);
				}
				catch (DeliveryMethodNotFoundException)
				{ }

				// Multicast is looked for only as the sibling right after Settings. If it is
				// missing, misnamed or empty, multicast is turned off.
				XmlNode multicastNode = stgNode.NextSibling;
				if ((multicastNode == null) || (DMSchemaNames.DeliveryMethodMulticast != multicastNode.Name) ||
					(multicastNode.ChildNodes == null) || (multicastNode.ChildNodes.Count == 0))
				{
					method.UseMulticast = false;
				}
				else
				{
					// The parsed options reach the method as a dictionary through UnMarshallData,
					// the reverse of the MarshallData call used on export.
					MulticastOptions mOpt = new MulticastOptions();
					if (!XmlPorterHelper.InitializeObjectFromXml(multicastNode, mOpt, mOpt.GetType(), MulticastOptions, new string[] { }, callback))
					{
						return;
					}
					HybridDictionary d = mOpt.ToDictionary();
					method.UnMarshallData(d);
				}

				method.ConsoleUserIdn = 1;
				// A failed commit is reported through the callback and not raised.
				if (!method.Commit())
				{
					callback.ReportProgress(String.Format(L10n.GetString("ImportExport.DeliveryMethod.ErrorCommitting"), method.Name));
				}
			}
			catch (Exception e)
			{
				callback.ReportProgress(String.Format(L10n.GetString("ImportExport.DeliveryMethod.ExceptionOccured"), e.ToString()));
			}
		}

		/// <summary>
		/// Gathers methods from every type returned by GetTypes. Each type's Filter is set to
		/// Public before GetMethods, which changes those type objects.
		/// </summary>
		public static DeliveryMethod[] GetAllPublicDeliveryMethods(string connectionString)
		{
			ArrayList methods = new ArrayList();
			DeliveryMethodTypes[] types = DeliveryMethodTypes.GetTypes(connectionString);
			foreach (DeliveryMethodTypes type in types)
			{
				type.Filter = VIEW_FILTERS.Public;
				foreach (DeliveryMethod method in type.GetMethods())
				{
					methods.Add(method);
				}
			}
			return (DeliveryMethod[])methods.ToArray(typeof(DeliveryMethod));
		}
		#endregion

		#region Static Export Methods
		/// <summary>
		/// Returns true only when at least one Method element was added. An empty array yields a
		/// document with an empty root and false.
		/// </summary>
		public static bool MethodsToXml(DeliveryMethod[] methods, out XmlDocument exported, IPorterProcessCallback callback)
		{
			exported = new XmlDocument();

			XmlNode root = exported.CreateElement(DMSchemaNames.Root);
			exported.AppendChild(root);

			foreach (DeliveryMethod method in methods)
			{
				XmlNode envelopeNode = BuildDeliveryMethodNode(exported, method, callback);

				if (envelopeNode != null)
				{
					root.AppendChild(envelopeNode);
				}
			}

			return ((root.ChildNodes != null) && (root.ChildNodes.Count != 0));
		}
		#endregion

		#region Static Import Methods
		/// <summary>
		/// Returns false for an empty document, a wrong root or a root with no children. Otherwise
		/// it returns true even when single methods failed, because ExtractDeliveryMethod reports
		/// its own failures.
		/// </summary>
		public static bool XmlToMethods(string connectionString, XmlDocument document, bool bReplace, IPorterProcessCallback callback)
		{
			if ((document.ChildNodes == null) || (document.ChildNodes.Count == 0))
			{
				callback.ReportProgress(L10n.GetString("ImportExport.DeliveryMethod.EmptyXmlDocument"));
				return false;
			}

			XmlNode root = document.ChildNodes[0];
			// A loaded XML declaration appears as the first child with the name xml, so the real
			// root is the node after it. Any other node placed before the root fails the root name
			// check below.
			if ("xml" == root.Name)
			{
				root = root.NextSibling;
			}

			if (DMSchemaNames.Root != root.Name)
			{
				callback.ReportProgress(L10n.GetString("ImportExport.DeliveryMethod.IncorrectXmlRoot"));
				return false;
			}

			if ((root.ChildNodes == null) || (root.ChildNodes.Count == 0))
			{
				callback.ReportProgress(L10n.GetString("ImportExport.DeliveryMethod.NoDeliveryMethods"));
				return false;
			}

			// Every child is passed on regardless of its element name. Only the inner Settings and
			// Multicast names are checked.
			foreach (XmlNode child in root.ChildNodes)
			{
				ExtractDeliveryMethod(connectionString, child, bReplace, callback);
			}
			return true;
		}
		#endregion
	}
}
