/*
 * Pairs a display name and numeric id with the object it was built from; it displays as its name
 * and sorts by name, ignoring case, in the current culture.
 */
namespace SAM.Client.UI.ViewModel
{
    public class AutoCompleteDisplaySummary : System.IComparable
    {
        public string DisplayName { get; set; }

        public int Idn { get; set; }

        public object Original { get; set; }

        public override string ToString()
        {
            return this.DisplayName;
        }

        public int CompareTo(object obj)
        {
            var autoCompleteDisplaySummary = obj as AutoCompleteDisplaySummary;

            // if the two objects are different types obj will be null
            if (autoCompleteDisplaySummary != null)
            {
                return string.Compare(this.DisplayName, autoCompleteDisplaySummary.DisplayName, System.StringComparison.CurrentCultureIgnoreCase);
            }

            // Comparing with null or any other type throws instead of giving an order.
            throw new System.ArgumentOutOfRangeException();
        }
    }
}
