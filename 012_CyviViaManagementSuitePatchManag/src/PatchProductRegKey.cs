/*
 * Tree-list node that holds regkey, regname and a minimum and maximum version as public strings,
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
    public class PatchProductRegkey : TreeListNode
    {
        public string regkey;
        public string regname;
        public string minVersion;
        public string maxVersion;

        public PatchProductRegkey()
            : base()
        {

        }

        /// <summary>
        /// Stores the four arguments unchecked. The parameterless constructor leaves every field
        /// null for callers to set.
        /// </summary>
        public PatchProductRegkey(string regKey, string regName, string minVer, string maxVer)
            : base()
        {
            regkey = regKey;
            regname = regName;
            minVersion = minVer;
            maxVersion = maxVer;
        }
    }
}
