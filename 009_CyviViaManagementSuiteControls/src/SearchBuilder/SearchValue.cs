/*
 * Holds a display label and its Id string as plain settable properties.
 */
namespace CyviVia.ManagementSuite.Controls.SearchBuilder
{
    public class SearchValue
    {
        public SearchValue()
        {
        }

        public string DisplayName { get; set; }

        public string Id { get; set; }
    }
}
