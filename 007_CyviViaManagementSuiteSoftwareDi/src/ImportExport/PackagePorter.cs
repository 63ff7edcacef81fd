/*
 * Serializes software distribution packages to a DistributionPackages XML document and rebuilds
 * them in the database from one. Export writes a Package element per package: an Options element
 * filled by reflection from PackageOptions, then optional return code map, prerequisite query,
 * uninstall package and dependency elements, with related packages referenced by name. Import runs
 * in two passes. First each Package element becomes a committed package, either new or overwriting
 * an existing one. Only then are uninstall and dependency names resolved, so they can refer to
 * packages in the same document. XmlPorterHelper does the property-to-XML conversion, and progress
 * and failures go to the callback.
 */
using System;
using System.Data;
using System.Xml;
using System.Collections;
using System.Collections.Specialized;
using System.Text;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Queries;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using static CyviVia.SWD.Package.Data.PackageDependencies;


namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class PackagePorter
	{
		#region Schema Definition
		internal class PackageSchemaNames
		{
			internal static readonly string Root = "DistributionPackages";
			internal static readonly string PackageEnvelope = "Package";
			internal static readonly string PackageOptions = "Options";
			internal static readonly string UninstallPackage = "UninstallPackage";
			internal static readonly string UninstallPackageID = "UninstallPackageID";
			internal static readonly string PackageDependencies = "Dependencies";
            internal static readonly string PackagePreReqQuery  = "PrereqQuery";
			internal static readonly string PackageReturnCodeMap = "ReturnCodeMap";
		}

		#endregion
		#region Package Options

		/// <summary>
		/// Properties exported into and accepted from the Options element, written in this order.
		/// On import the elements may come in any order; names not listed here are reported and
		/// ignored.
		/// </summary>
		protected static string[] PackageOptions
		{
			get 
			{
				return new string [] {	
                                          "Type",
										  "Name",
										  "Id",
										  "Description",
										  "PrimaryFile",
										  "PrimaryFileHash",
										  "PrimaryFileSha256Hash",
										  "Install",
										  "CommandLine",
										  "HealOptions",
										  "Background",
										  "AdditionalFiles",
										  "DetectableItems",
										  "PrereqPackageFileString",
										  "PrereqCommandLine",
                                          "Group",
										  "RunAs",
										  "UACElevation",
										  "HasDesktopShortcut",
										  "ShortcutName",
										  "ShortcutStartMenuPath",
										  "RunMsiexecDirectly",
										  "EnableVirtualAppShortcuts",
										  "IsCyviviaVirtualApp2",
										  "DisableWow64Redirect",
										  "DisableClientQueue",
										  "TimeoutEnabled",
										  "TimeoutPeriod",
										  "Username",
										  "Password",
										  "CategoryName",
										  "CategoryID",
                                          "EnableLoggedOffUserInstall",
                                          "DiscardPeriodHours"
									 };
			}
		}

		/// <summary>
		/// A Package element lacking any of these is rejected by ExtractPackage, with a message
		/// listing the missing names and the element's path.
		/// </summary>
		protected static string[] RequiredPackageOptions
		{
			get 
			{
				return new string [] {
										 "Type",
										 "Name",
										 "Id",
										 "Description",
										 "PrimaryFile",
									 };
			}
		}

		#endregion
		/// <summary>
		/// Process-wide switch read by every import; when set, each imported package has its hashes
		/// cleared after commit.
		/// </summary>
		private static bool _resetPackageHashOnImport = false;

		/// <summary>
		/// Embeds the stored prerequisite query as real child elements of a PrereqQuery element. It
		/// does so by serializing the Query to UTF-8 bytes and parsing that text back into a
		/// fragment of the target document.
		/// </summary>
		protected static XmlNode BuildPreReqQueryNode(XmlDocument document, int queryId)
		{
			XmlNode queryNode = document.CreateElement(PackageSchemaNames.PackagePreReqQuery);

			//Weird hack here, but it seems its the easiest way to get out what we have put in... A LD Query!.
			Query preReqQry = new Query(DBCache.db,queryId);

			System.IO.MemoryStream m = new System.IO.MemoryStream();
			System.Xml.XmlTextWriter t = new System.Xml.XmlTextWriter(m, Encoding.UTF8);
			
			t.Formatting = System.Xml.Formatting.None;
			preReqQry.WriteXml(t);
			
			t.Flush();
			m.Flush();
			t.Close();

			// GetBuffer returns the stream's whole internal buffer, which can be longer than the
			// bytes actually written; that surplus is where the trailing zero bytes come from.
			byte[] buf =  m.GetBuffer();
			
			//3 bytes into the UTF8 buffer is just some type of header, so trim that off
			//Also trim off any trailing null bytes.
			string strPreReqQry = Encoding.UTF8.GetString(buf,3,buf.Length-3).TrimEnd(new char[] { '\0' });

			XmlDocumentFragment fragment = document.CreateDocumentFragment();
			// Setting InnerXml parses the text, so the query arrives as elements rather than
			// escaped text; text that is not well-formed makes this throw.
			fragment.InnerXml = strPreReqQry;
			
			queryNode.AppendChild(fragment);

			return queryNode;
		}

		/// <summary>
		/// Prefixes corePath onto package.Name of the caller's object before writing, so the
		/// prefixed name is both exported and left on the package. Options must stay the first
		/// child because ExtractPackage reads it with FirstChild; the later elements are found by
		/// name.
		/// </summary>
		protected static XmlNode BuildPackageNode(XmlDocument document, Package package, IPorterProcessCallback callback, string corePath)
		{
			package.Name = corePath + package.Name; // prepend the core path
			callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.ExportingPackage"),package.Name));

			XmlNode envelopeNode = document.CreateElement(PackageSchemaNames.PackageEnvelope);
			XmlNode optoinsNode = document.CreateElement(PackageSchemaNames.PackageOptions);
			XmlPorterHelper.FillXmlNode(document,ref optoinsNode,package,package.GetType(),PackageOptions);
			envelopeNode.AppendChild(optoinsNode);

			if (package.PackageReturnCodeTemplateId > 0)
			{
				XmlNode returnCodeMapNode = document.CreateElement(PackageSchemaNames.PackageReturnCodeMap);
				returnCodeMapNode.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document,"SucceededMappings",typeof(System.String),package.GetRetrunCodeMappingString(true)));
				returnCodeMapNode.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document,"FailedMappings",typeof(System.String),package.GetRetrunCodeMappingString(false)));
				returnCodeMapNode.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document,"DefaultAction",typeof(System.String),DBReturnCodeMapping.GetDefaultActionByTemplateId(package.ReturnCodeTemplateId)?"Continue":"Abort"));
				envelopeNode.AppendChild(returnCodeMapNode);
			}

			// Zero means no prerequisite query; ExtractPackagePreReqQuery returns the same 0 for
			// an empty element.
			if (package.PrereqQueryId != 0)
			{
				envelopeNode.AppendChild(BuildPreReqQueryNode(document, package.PrereqQueryId));
			}

			if (package.UninstallPackageID != 0)
			{
				// The uninstall package is exported by name so import can match it by name. If it
				// cannot be loaded, the error is reported and the element is written with empty
				// text, while UninstallPackageID still carries the numeric id.
				string uponm = null;
				try
				{
					Package child = new Package(package.UninstallPackageID);
					uponm = corePath + child.Name;
				}
				catch (PackageNotFoundException pex)
				{
					callback.ReportProgress(pex.Message);
				}
				envelopeNode.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document, PackageSchemaNames.UninstallPackage, typeof(string), uponm));
				envelopeNode.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document, PackageSchemaNames.UninstallPackageID, typeof(Int32), package.UninstallPackageID));  
			}


			System.Collections.Generic.List<int> dependentChildren = package.PackageDependencies;
			if (dependentChildren != null && dependentChildren.Count != 0)
			{
				System.Collections.ArrayList childPkgNames = new System.Collections.ArrayList();
				// Dependencies that cannot be loaded are reported and left out, so the exported
				// name list can be shorter than the id list.
				foreach (int iPkgId in dependentChildren)
				{
					try
					{
						Package childPkg = new Package(iPkgId);
						childPkgNames.Add(corePath + childPkg.Name);
					}
					catch (PackageNotFoundException pex)
					{
						callback.ReportProgress(pex.Message);
					}
				}
				string[] childNames = (string[])childPkgNames.ToArray(typeof(string));
				// A string[] produces one Element child per name, which ExtractPackageDependencies
				// reads back as string[].
				envelopeNode.AppendChild(XmlPorterHelper.CreateXmlNodeForProperty(document, PackageSchemaNames.PackageDependencies, childNames.GetType(), childNames));
			}
			return envelopeNode;
		}



		/// <summary>
		/// Only the first child is read, matching what BuildPreReqQueryNode writes. The query is
		/// rebuilt through Query.ReadXml with the connection string, and its Id is returned.
		/// </summary>
		protected static int ExtractPackagePreReqQuery(string connectionString, XmlNode queryNode)
		{
			if (queryNode == null || queryNode.ChildNodes == null || queryNode.ChildNodes.Count == 0)
				return 0;

			Query q = Query.ReadXml(connectionString, queryNode.ChildNodes[0]);
			return q.Id;
		}

		protected static string ReplaceServerName(string path, string server)
		{
			string schemeName ="\\\\";
			if (PathHelper.IsHTTPPath(path))
				schemeName = "http://";
			else
				if (PathHelper.IsHTTPSPath(path))
				schemeName = "https://";
			string tmp = path.Substring(schemeName.Length);
			int index = tmp.IndexOfAny(new char[] {'\\', '/'});
			return schemeName + server + tmp.Substring(index);
		}

		/// <summary>
		/// Rewrites PrimaryFile and every AdditionalFiles entry, then assigns the array back
		/// through the setter.
		/// </summary>
		protected static void ReplaceServerNameInPaths(ref Package package, string serverName)
		{
			package.PrimaryFile = ReplaceServerName(package.PrimaryFile,serverName);

			string[] additionalFiles = package.AdditionalFiles;
			for(int i=0; i<additionalFiles.Length; i++)
			{
				additionalFiles[i] = ReplaceServerName(additionalFiles[i], serverName);
			}

			package.AdditionalFiles = additionalFiles;
		}

		/// <summary>
		/// Default import path: not publishing, and matching an existing package by name rather
		/// than by LegacyApmGuid.
		/// </summary>
		protected static Package ExtractPackage(string connectionString, XmlNode child, string serverName, bool bReplace, IPorterProcessCallback callback)
		{
			return ExtractPackage(connectionString, child, serverName, bReplace, callback, false, false);
		}

		/// <summary>
		/// Builds and commits one package from a Package element. It returns null in four cases:
		/// the Options element is missing or empty, required options are absent, a same-named
		/// package exists while neither bReplace nor publishing is set, or any exception is thrown.
		/// </summary>
		protected static Package ExtractPackage(string connectionString, XmlNode child, string serverName, bool bReplace, IPorterProcessCallback callback, bool publishing, bool renameReplicatedPackages)
		{
			try
			{
                XmlNode optionsNode = child.FirstChild;
                if (optionsNode == null || optionsNode.ChildNodes == null || optionsNode.ChildNodes.Count == 0 || PackageSchemaNames.PackageOptions != optionsNode.Name)
                {
                    callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.Package.NoOptionsnode"));
                    return null;
                }
                Package package = new Package(connectionString);
                // This first parse fills a fresh package, whose Name or LegacyApmGuid drives the
                // lookup below. If an existing package is found, the same options are applied onto
                // that one instead.
                if (!XmlPorterHelper.InitializeObjectFromXml(optionsNode, package, package.GetType(), PackageOptions, RequiredPackageOptions, callback))
                {
                    return null;
                }

                callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.ImportingPackage"), package.Name));

                try
                {
					// When the lookup throws PackageNotFoundException, control jumps to the empty
					// catch below. The freshly parsed package is then imported as new, and the
					// duplicate check is skipped.
					Package existing = null;
					if (renameReplicatedPackages)
					{
						existing = Package.GetPackageByLegacyApmGuid(connectionString, package.LegacyApmGuid);
					}
					else
					{
						existing = new Package(connectionString, package.Name);
					}

					if (!bReplace && !publishing)
					{
						CyviVia.SWD.Package.Data.EPackage existingPackage = (CyviVia.SWD.Package.Data.EPackage)Exportable.LoadFromDBByNameAndOwner(typeof(CyviVia.SWD.Package.Data.EPackage), package.Name, 1);
						//If package already exists and doesn't overwrite an existing one... Fail.
                        if (existingPackage != null)
                        {
                            callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.Package.PackageAlreadyExists"), package.Name));
                            return null;
                        }
                    }

					//Else, We assume the user wants to overwrite this package. (Possible overwrite of non-core and core packages)
					package = existing;
					package.ReturnCodeTemplateId = existing.ReturnCodeTemplateId;
					// Reapplies the XML options onto the existing package, so its stored identity
					// is kept while its settings come from the file.
					XmlPorterHelper.InitializeObjectFromXml(optionsNode, package, package.GetType(), PackageOptions, RequiredPackageOptions, callback);
                    package.ConsoleUserIdn = 1;
                }
                catch (PackageNotFoundException)
                {
                    // we're overwriting or importing - either way, it doesn't matter.
                }

                // if there is a query node, load it.
                XmlNode preReqNode = child[PackageSchemaNames.PackagePreReqQuery];
                // The prerequisite query is rebuilt from the element's first child; an empty
                // element gives PrereqQueryId 0.
                if (preReqNode != null && preReqNode.ChildNodes != null)
                {
                    package.PrereqQueryId = ExtractPackagePreReqQuery(connectionString, preReqNode);
                }

                // put the server name into the paths
                if (serverName != null)
                    ReplaceServerNameInPaths(ref package, serverName);
				package.ConsoleUserIdn = 1;
				// A failed commit is only reported. The package is still added to the bundle and
				// returned, so the second import pass still processes it.
				if (!package.Commit())
					callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.Pacakge.ErrorCommitting"),package.Name));
				
				package.AddToBundle();

				// Runs after Commit and AddToBundle, controlled by the shared
				// ResetPackageHashOnImport flag.
				if (ResetPackageHashOnImport)	// clears the hash
					package.ClearHashes();
				
				return package;
			}
			catch (Exception e)
			{
				callback.ReportProgress(string.Format(ImportExport.L10n.GetString("ImportExport.Package.ExceptionOccured"),e.ToString()));
				return null;
			}
		}

		/// <summary>
		/// Uses only the first UninstallPackage child and looks its name up as a stored package.
		/// When found, its id is set and the package is committed again; a missing name is reported
		/// and leaves UninstallPackageID unchanged.
		/// </summary>
		protected static void ExtractUninstallPackage(string connectionString, Package package, XmlNode node, IPorterProcessCallback callback)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if(PackageSchemaNames.UninstallPackage == child.Name)
				{
					string uponm = (string)XmlPorterHelper.GetFieldValueFromXmlNode(child,typeof(string));
					Package uninstallPackage = null;
					try
					{
						uninstallPackage = new Package(connectionString, uponm, 1);
					}
					catch (PackageNotFoundException pex)
					{
						callback.ReportProgress(pex.Message);
					}
					if (uninstallPackage != null)
					{
						package.UninstallPackageID = uninstallPackage.Id;
						package.Commit();
					}
					return;
				}
			}
			return;
		}

		/// <summary>
		/// Replaces the package's dependency list with the ids of the named packages, each added
		/// with rebootAfterThisPackage and continueIfFailed set to 0. Unknown names are reported
		/// and dropped. An empty Dependencies element yields an empty list and so clears the
		/// dependencies; packages without the element are left untouched.
		/// </summary>
		protected static void ExtractPackageDependencies(string connectionString, Package package, XmlNode node, IPorterProcessCallback callback)
		{
			foreach (XmlNode child in node.ChildNodes)
			{
				if(PackageSchemaNames.PackageDependencies == child.Name)
				{
					string[] children = (string[])XmlPorterHelper.GetFieldValueFromXmlNode(child,typeof(string[]));
					System.Collections.Generic.List<int> childPkgIds = new System.Collections.Generic.List<int>();
					System.Collections.Generic.List<DependentChild> mychildren = new System.Collections.Generic.List<DependentChild>();
					foreach (string childNm in children)
					{
						try
						{
							Package childPkg = new Package(connectionString, childNm, 1);
							childPkgIds.Add(childPkg.Id);
							mychildren.Add(new DependentChild{childPkgId=childPkg.Id,rebootAfterThisPackage=0,continueIfFailed=0});
						}
						catch (PackageNotFoundException pex)
						{
							callback.ReportProgress(pex.Message);
						}
					}
					package.PackageDependencies = childPkgIds;
					package.PendingCommitDependencyRelations = mychildren;
					package.ResetPackageDependencies = true;
					package.Commit();
					return;
				}
			}
			return;
		}

		/// <summary>
		/// Collects packages of every package type under the Public filter, reading through the
		/// connection string of DBCache.db.
		/// </summary>
		public static Package[] GetAllPublicPackages()
		{
			ArrayList nodes = new ArrayList();
			PackageTypes[] pkgTypes = PackageTypes.GetTypes();
			foreach (PackageTypes pType in pkgTypes)
			{
				pType.Filter = VIEW_FILTERS.Public;
				foreach (Package package in pType.GetPackages(DBCache.db.ConnectionString))
				{
					nodes.Add(package);
				}
			}
			return (Package[])nodes.ToArray(typeof(Package));
		}

		/// <summary>
		/// Uses a single new PackageTypes instance with the NonPublished filter and the given
		/// connection string.
		/// </summary>
		public static Package[] GetAllNonPublishedPackages(string connectionString)
		{
			ArrayList nodes = new ArrayList();
			PackageTypes pkgTypes = new PackageTypes();
			pkgTypes.Filter = VIEW_FILTERS.NonPublished;
			foreach (Package package in pkgTypes.GetPackages(connectionString))
			{
				nodes.Add(package);
			}
			return (Package[])nodes.ToArray(typeof(Package));
		}
		public static bool PackagesToXml(Package[] packages, out XmlDocument exported, IPorterProcessCallback callback)
		{
			return PackagesToXml(packages, out exported, callback,"");
		}

		/// <summary>
		/// Each package's Name is prefixed with corePath by BuildPackageNode and stays prefixed
		/// afterwards. Returns true only when at least one Package element was written.
		/// </summary>
		public static bool PackagesToXml(Package[] packages, out XmlDocument exported, IPorterProcessCallback callback, string corePath)
		{
			exported = new XmlDocument();
			XmlNode root = exported.CreateElement(PackageSchemaNames.Root);
			exported.AppendChild(root);
			
			foreach(Package package in packages)
			{
				XmlNode node = BuildPackageNode(exported, package, callback, corePath);
				if (node != null)
				{
					root.AppendChild(node);
				}
			}

			return (root.ChildNodes != null && root.ChildNodes.Count != 0);
		}

		public static bool XmlToPackages(string connectionString, XmlDocument document, string serverName, bool bReplace, IPorterProcessCallback callback)
		{
			return XmlToPackages(connectionString, document, serverName, bReplace, callback, false);
		}

		public static bool XmlToPackages(string connectionString, XmlDocument document, string serverName, bool bReplace, IPorterProcessCallback callback, bool publishing)
		{
			return XmlToPackages(connectionString, document, serverName, bReplace, callback, publishing, false);
		}

		public static bool XmlToPackages(string connectionString, XmlDocument document, string serverName, bool bReplace, IPorterProcessCallback callback,
			bool publishing, bool renameReplicatedPackages)
		{
			if (document.ChildNodes == null || document.ChildNodes.Count == 0)
			{
				callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.Package.EmptyXmlDocument"));
				return false;
			}

			XmlNode root = document.ChildNodes[0];
			// Skips a leading XML declaration so the next node is checked as the root.
			if ("xml" == root.Name)
				root = root.NextSibling;

			if (PackageSchemaNames.Root != root.Name)
			{
				callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.Package.IncorrectXmlRoot"));
				return false;
			}

			if (root.ChildNodes == null || root.ChildNodes.Count == 0)
			{
				callback.ReportProgress(ImportExport.L10n.GetString("ImportExport.Package.NoPackages"));
				return false;
			}

			// nodeMap keeps each imported package with its source element for the second pass.
			// packagesMap is keyed by Id, so if two elements end up as packages with the same Id,
			// Add throws ArgumentException, and it is not caught here.
			HybridDictionary nodeMap = new HybridDictionary();
			HybridDictionary packagesMap = new HybridDictionary();
			foreach (XmlNode node in root.ChildNodes)
			{
				Package package = ExtractPackage(connectionString,node,serverName,bReplace,callback, publishing, renameReplicatedPackages);
				if (package != null)
				{
					nodeMap.Add(package,node);
					packagesMap.Add(package.Id,0);
				}
			}

			// Second pass runs only after every package is committed, so uninstall and dependency
			// names can refer to packages that appear later in the same document.
			foreach (Package package in nodeMap.Keys)
			{
				ExtractUninstallPackage(connectionString,package,(XmlNode)nodeMap[package],callback);
				ExtractPackageDependencies(connectionString,package,(XmlNode)nodeMap[package],callback);
			}
			// Returns true whenever the root has children, even if every extraction failed.
			return true;
		}

		public static bool ImportPackages(string connectionString, string path, bool bReplace, string server, IPorterProcessCallback callback)
		{
			System.IO.StreamReader file = new System.IO.StreamReader(path);
			XmlTextReader reader = new XmlTextReader(file);
			// A null resolver prevents external resources such as DTDs from being fetched during
			// load. This entry point imports with publishing and replicated-package renaming both
			// off.
			reader.XmlResolver = null;
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			bool success = XmlToPackages(connectionString,doc,server,bReplace,callback);
			reader.Close();
			file.Close();
			return success;
		}

		/// <summary>
		/// Static, so setting it affects every later import in the process until it is set again.
		/// </summary>
		public static bool ResetPackageHashOnImport
		{
			get
			{
				return _resetPackageHashOnImport;
			}
			set
			{
				_resetPackageHashOnImport = value;
			}
		}
	}
}
