// Stand-in for the core's content downloader (vaminer.exe): "/patches /group=<custom group id>" downloads the patch
// files of the group's definitions (and its subgroups'), each checked against its hash, into the core's patch folder;
// without /patches it updates the definitions from the download settings' site and sources. /noui: it has no window.
using System;
using System.Collections;
using System.Linq;
using CyviVia.ManagementSuite.PatchBiz;

namespace VaMiner
{
    static class VaMiner
    {
        static int Main(string[] args)
        {
            if (!args.Any(a => a.Equals("/patches", StringComparison.OrdinalIgnoreCase)))
            {
                PatchSourceIO.UpdateVulnerabilities(PatchSourceIO.WhatToUpdate.Both, Console.WriteLine, null);
                return 0;
            }
            string group = args.Where(a => a.StartsWith("/group=", StringComparison.OrdinalIgnoreCase)).Select(a => a.Substring(7)).FirstOrDefault();
            int groupIdn;
            if (!int.TryParse(group, out groupIdn))
            {
                Console.Error.WriteLine("vaminer /patches /group=<custom group id> [/noui]");
                return 2;
            }
            ArrayList definitions = new ArrayList(CustomVulnerabilityGroup.GetVulIdnsInGroup(groupIdn));
            int failed = 0;
            foreach (Patch patch in Patch.GetDownloadablePatches(Patch.GetIncludedPatches(false, definitions)))
            {
                string error;
                if (PatchSourceIO.DownloadPatch(patch, out error))
                    Console.WriteLine(patch.UniqueFilename);
                else
                {
                    Console.Error.WriteLine(patch.UniqueFilename + ": " + error);
                    failed++;
                }
            }
            new DownloadedStateUpdater().RefreshDownloadedStateInDB(definitions.Cast<int>());
            return failed == 0 ? 0 : 1;
        }
    }
}
