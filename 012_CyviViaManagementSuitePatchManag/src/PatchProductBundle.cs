/*
 * Tree-list node that holds a product bundle's name, version range and file size in public fields,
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
    public class PatchProductBundle : TreeListNode
    {
        public int PatchProduct_Idn;
        public string _name;
        public string _minVersion;
        public string _maxVersion;
        public int _fileSize;

        public PatchProductBundle()
            : base()
        {

        }

        /// <summary>
        /// Copies the arguments unchecked. PatchProduct_Idn is not set here and stays zero until a
        /// caller assigns it.
        /// </summary>
        public PatchProductBundle(string name, string minVersion, string maxVersion, int fileSize)
            : base()
        {
            _name = name;
            _minVersion = minVersion;
            _maxVersion = maxVersion;
            _fileSize = fileSize;
        }
    }
}
