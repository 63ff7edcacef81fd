using CyviVia.ManagementSuite.Controls.Resources;

namespace CyviVia.ManagementSuite.Controls
{
    /// <summary>
    /// Provides access to string resources.
    /// This class is already added to the global resources.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// A single static instance is shared by all LocalizedStrings objects, so every binding
        /// reads the same resources.
        /// </summary>
        private static ObdeNorStrings resources = new ObdeNorStrings();

        public ObdeNorStrings Strings
        {
            get { return resources; }
        }
    }
}
