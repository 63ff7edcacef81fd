/*
 * Tree-list node that holds a file name and minimum and maximum version strings in public fields,
 * and adds no behavior of its own.
 */
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.DataObjects;
using CyviVia.ManagementSuite.KeyValue;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class PatchProductFile : TreeListNode
    {
        public string filename;
        public string minVersion;
        public string maxVersion;

        /// <summary>
        /// Leaves all three strings null, so callers fill the fields afterwards.
        /// </summary>
        public PatchProductFile()
            : base()
        {

        }

        public PatchProductFile(string filenm, string minVer, string maxVer)
            : base()
        {
            filename = filenm;
            minVersion = minVer;
            maxVersion = maxVer;
        }
    }
}
