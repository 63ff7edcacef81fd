/*
 * Works out which libraries an RPM package provides and requires, and caches the answer in a
 * database keyed by a hash of the package's first bytes. DiscoverRPMDependencies hashes the
 * package, looks up stored dependency rows under that hash, and reads the package header through
 * RPMFile only when no rows come back, storing what it parses. In both cases it then drops from
 * the required list any library the package provides itself. The cached path appends to the
 * existing lists, while the parse path replaces them.
 */
using System;
using System.Data;
using System.Net;
using CyviVia.ManagementSuite.Diagnostics;
using System.Collections;
using CyviVia.SWD.Package.Data;
using CYVIVIA.LDCrypto.Facade;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class ParseRPM
    {
        #region private variables
        private string srcPath = null;
        private ArrayList dependencyLibrariesRequires = new ArrayList();
        private ArrayList dependencyLibrariesProvides = new ArrayList();
        private CyviVia.SWD.Package.Data.RPMPackageMethods dataMethods = null;
        #endregion

        public enum LIBRARYTYPES
        {
            PROVIDES = 1,
            REQUIRES = 2
        }

        public ArrayList RequiredLibraries
        {
            get { return dependencyLibrariesRequires; }
        }

        public ArrayList ProvidedLibraries
        {
            get { return dependencyLibrariesProvides; }
        }

        public ParseRPM(string connectionString)
        {
            dataMethods = new CyviVia.SWD.Package.Data.RPMPackageMethods();
            dependencyLibrariesRequires = new ArrayList();
            dependencyLibrariesProvides = new ArrayList();
        }

        /// <summary>
        /// Reads the 96-byte header block from the path through WebClient and returns the LDMD5
        /// hash of those bytes as Base64, so the rest of the file is never downloaded here.
        /// </summary>
        private string QuickHash(string inPath)
        {
            //Calculate hash code
            string hashCodeString = string.Empty;

            //RPMHEADER header size is 96 bytes.
            byte[] data = new byte[96];
            using (WebClient wc = new WebClient())
            using (Stream stream = wc.OpenRead(inPath))
            {
                //Try to read 96 bytes from the stream (Max of 4 tries)
                int readBytes = 0;
                int retryBytes = 0;
                int retryCounter = 0;
                // A single Read may return fewer bytes than asked for, so reads are repeated, but
                // the counter is checked after each read. With reads of 50, 30 and 16 bytes the
                // loop ends after three reads, while a fourth read throws even if it completes the
                // 96 bytes.
                while (readBytes < 96)
                {
                    retryBytes = stream.Read(data, readBytes, (96 - readBytes));
                    readBytes += retryBytes;
                    retryCounter++;
                    if (retryCounter > 3)
                    {
                        throw new Exception("Failed to download");
                    }
                }
                                               
                var hash = LDMD5.GetHash(data);
                hashCodeString = Convert.ToBase64String(hash);
                stream.Close();
            }

            return hashCodeString;
        }

        public void DiscoverRPMDependencies(string inPath)
        {
            try
            {
                srcPath = inPath;
                string hashCodeString = QuickHash(inPath);

                //If info not needed from package file
                DataTable libraryDataTable = dataMethods.GetRPMDependencies(hashCodeString);
                // Stored rows mean the package was parsed before, so its file is not opened again.
                if (libraryDataTable != null && libraryDataTable.Rows != null && libraryDataTable.Rows.Count > 0)
                {
                    foreach (DataRow drTemp in libraryDataTable.Rows)
                    {
                        // Type 1 marks a provided library, and any other value is treated as
                        // required, matching the 1 and 2 written by AddParseInformationToDatabase.
                        if (Convert.ToInt32(drTemp["LibraryType"]) == 1)
                        {
                            dependencyLibrariesProvides.Add(drTemp["LibraryName"]);
                        }
                        else
                        {
                            dependencyLibrariesRequires.Add(drTemp["LibraryName"]);
                        }
                    }
                }
                else //Info needed from package file
                {
                    try //This will throw errors if the file can't be downloaded. As a result, we want to eliminate this package and move on to the next one to cache.
                    {
                        RPMFile file = new RPMFile(this.srcPath);
                        file.ReadRPMHeader();

                        // For the moment the lists hold RPMDependency objects, because
                        // AddParseInformationToDatabase casts every element to that type.
                        dependencyLibrariesProvides = file.Provides;
                        dependencyLibrariesRequires = file.Requires;

                        AddParseInformationToDatabase(inPath, hashCodeString);

                        // After storing, the lists are swapped for plain names, which the
                        // properties expose and RemoveProvidedLibraries compares as strings.
                        dependencyLibrariesRequires = file.RequiresNames;
                        dependencyLibrariesProvides = file.ProvidesNames;
                    }
                    catch
                    {
                        // On a parse failure the lists keep whatever they held before, and the
                        // method still goes on to RemoveProvidedLibraries.
                        RollingLog.Log("Error parsing the Linux package for dependencies");
                    }
                }

                RemoveProvidedLibraries();
            }
            catch (Exception e)
            {
                RollingLog.Log("Error in DiscoverRPMDependencies: {0}", e.ToString());
            }
        }

        private void RemoveProvidedLibraries()
        {
            // ArrayList.Remove drops only the first match, so a name listed twice as required
            // keeps one copy.
            foreach (string s in dependencyLibrariesProvides)
            {
                if (dependencyLibrariesRequires.Contains(s))
                {
                    dependencyLibrariesRequires.Remove(s);
                }
            }
        }

        public void AddParseInformationToDatabase(string rpmName, string hashCode)
        {
            try
            {
                // The returned id links every dependency row written below to this package's hash.
                int packageRPMInfoIdn = dataMethods.AddRPMInfo(rpmName, hashCode);

                string[] parametersPackageRPMDependency =
                    new string[] {"PACKAGE_RPM_INFO_IDN", "LibraryName", "LibraryType"};
                foreach (RPMDependency depLibrary in dependencyLibrariesProvides)
                {
                    object[] valuesPackageRPMDependency = new object[] {packageRPMInfoIdn, depLibrary.Library, 1};
                    dataMethods.AddRPMDependency(parametersPackageRPMDependency, valuesPackageRPMDependency);
                }

                foreach (RPMDependency depLibrary in dependencyLibrariesRequires)
                {
                    object[] valuesPackageRPMDependency = new object[] {packageRPMInfoIdn, depLibrary.Library, 2};
                    dataMethods.AddRPMDependency(parametersPackageRPMDependency, valuesPackageRPMDependency);
                }
            }
            catch( Exception ex )
            {
                // The error is logged and not rethrown, so DiscoverRPMDependencies still switches
                // the lists to names afterwards.
                RollingLog.Log("Error adding parsed rpm ({0}) to the database: {1}", rpmName, ex.ToString());
            }
        }

    }
}
