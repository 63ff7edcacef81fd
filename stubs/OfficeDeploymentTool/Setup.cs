// Stand-in for the Office Deployment Tool's setup.exe, its "/download <configuration.xml>" only: writes the Office
// content the configuration asks for under its SourcePath, and logs to the configuration's Logging file.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

[assembly: AssemblyVersion("16.0.1.0")]

namespace OfficeDeploymentTool
{
    static class Setup
    {
        static string logFile;

        /// <summary>
        /// Office/Data/&lt;version&gt; gets, for the edition asked (X64 or X86), the stream of the products
        /// (stream.X64.x-none.dat) and one stream per language (stream.X64.en-us.dat), each with a cab
        /// (s640.cab, s641033.cab: zips here) that holds the stream's SHA-256 as uppercase hex in UTF-16. Files
        /// already downloaded are kept, as the tool does.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length != 2 || !args[0].Equals("/download", StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("usage: setup.exe /download <configuration.xml>");
                return 1;
            }
            XElement add = XDocument.Load(args[1]).Root.Element("Add");
            XElement logging = XDocument.Load(args[1]).Root.Element("Logging");
            if (logging != null)
                logFile = Path.Combine(logging.Attribute("Path").Value, logging.Attribute("Template").Value);

            string channel = (string)add.Attribute("Channel") ?? string.Empty;
            bool x64 = (string)add.Attribute("OfficeClientEdition") == "64";
            string edition = x64 ? "X64" : "X86";
            string cabPrefix = x64 ? "s64" : "s32";
            string version = typeof(Setup).Assembly.GetName().Version.ToString();
            string data = Path.Combine(add.Attribute("SourcePath").Value, "Office", "Data", version);
            Directory.CreateDirectory(data);
            Log("Download of Office {0} {1} {2} to {3}", channel, version, edition, data);

            string[] products = add.Elements("Product").Select(p => p.Attribute("ID").Value).ToArray();
            Download(data, cabPrefix + "0.cab", "stream." + edition + ".x-none",
                string.Format("Office {0} {1} {2}: {3}", channel, version, edition, string.Join(", ", products)));
            foreach (string language in add.Elements("Product").Elements("Language").Select(l => l.Attribute("ID").Value).Distinct())
            {
                Download(data, cabPrefix + CultureInfo.GetCultureInfo(language).LCID + ".cab", "stream." + edition + "." + language,
                    string.Format("Office {0} {1} {2} language {3}", channel, version, edition, language));
            }
            Log("Download complete");
            return 0;
        }

        static void Download(string folder, string cab, string stream, string content)
        {
            string dat = Path.Combine(folder, stream + ".dat");
            if (File.Exists(dat) && File.Exists(Path.Combine(folder, cab)))
            {
                Log("{0} is already downloaded", dat);
                return;
            }
            File.WriteAllText(dat, content);
            string hash;
            using (SHA256 sha256 = SHA256.Create())
            using (Stream file = File.OpenRead(dat))
                hash = string.Concat(sha256.ComputeHash(file).Select(b => b.ToString("X2")));
            File.Delete(Path.Combine(folder, cab));
            using (ZipArchive zip = ZipFile.Open(Path.Combine(folder, cab), ZipArchiveMode.Create))
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(stream + ".hash").Open(), Encoding.Unicode))
                writer.Write(hash);
            Log("Downloaded {0}", dat);
        }

        static void Log(string format, params object[] args)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + string.Format(format, args);
            Console.WriteLine(line);
            if (logFile != null)
                File.AppendAllText(logFile, line + Environment.NewLine);
        }
    }
}
