/*
 * Tree-list node that holds a file name, version and release ranges and an architecture as public
 * strings, and adds no behavior of its own.
 */
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.DataObjects;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class PatchProductRPM : TreeListNode
    {
        public string filename;
        public string minVersion;
        public string maxVersion;
        public string minRelease;
        public string maxRelease;
        public string architecture;

        public PatchProductRPM()
            : base()
        {

        }

        /// <summary>
        /// Copies the six arguments in order without checking them. The parameterless constructor
        /// instead leaves every field null.
        /// </summary>
        public PatchProductRPM(string filenm, string minVer, string maxVer, string minrel, string maxrel, string arch)
            : base()
        {
            filename = filenm;
            minVersion = minVer;
            maxVersion = maxVer;
            minRelease = minrel;
            maxRelease = maxrel;
            architecture = arch;
        }
    }
}
