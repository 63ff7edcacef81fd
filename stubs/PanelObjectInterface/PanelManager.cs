// Stand-in for the suite's property-sheet manager contract: what the sheet calls on the object that owns
// its pages. The argument is the sheet's table of pages, keyed by class name.
using System.Collections;

namespace CyviVia.ManagementSuite.PanelObjectInterface
{
    public interface PanelManager
    {
        /// <summary>Called once all pages are created, before each page's own OnLoad.</summary>
        bool OnLoad(Hashtable hashTable);

        /// <summary>Called by the OK button; the manager validates, saves and closes the sheet.</summary>
        bool OnOk(Hashtable hashTable);

        bool OnApply(Hashtable hashTable);

        /// <summary>Called by the Cancel button; the manager closes the sheet.</summary>
        bool OnCancel(Hashtable hashTable);
    }
}
