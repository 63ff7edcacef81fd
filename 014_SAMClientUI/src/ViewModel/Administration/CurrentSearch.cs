/*
 * Holds the text, first item index and page size of a paged manufacturer search.
 */
namespace SAM.Client.UI.ViewModel.Administration
{
    public class CurrentSearch
    {
        public string SearchText { get; set; }
        public int StartIndex { get; set; }
        public int ItemCount { get; set; }
    }
}
