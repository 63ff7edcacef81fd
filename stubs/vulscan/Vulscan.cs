// Stand-in for the agent's vulscan.exe, its "/unzip=<archive> /dest=<folder>" only: unpacks the archive (a zip: the
// stand-in deployment tool's installer and cabs are zips) into the folder, replacing the files already there.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Vulscan
{
    static class Vulscan
    {
        static int Main(string[] args)
        {
            string archive = Option(args, "/unzip=");
            string destination = Option(args, "/dest=");
            if (archive == null || destination == null)
            {
                Console.Error.WriteLine("usage: vulscan.exe /unzip=<archive> /dest=<folder>");
                return 1;
            }
            using (ZipArchive zip = ZipFile.OpenRead(archive))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    string target = Path.Combine(destination, entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }
            return 0;
        }

        static string Option(string[] args, string name)
        {
            string arg = args.FirstOrDefault(a => a.StartsWith(name, StringComparison.OrdinalIgnoreCase));
            return arg == null ? null : arg.Substring(name.Length).Trim('"');
        }
    }
}
