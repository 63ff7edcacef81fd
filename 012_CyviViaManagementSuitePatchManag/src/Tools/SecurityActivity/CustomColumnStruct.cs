/*
 * Describes one custom column: its header text, its bnf, and the index where ColumnResetter
 * inserts the bnf (zero or less means first).
 */
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
    public struct CustomColumnStruct
    {
        public string _text;
        public string _bnf;
        public int _defaultPosition;

        public CustomColumnStruct(string text, string bnf, int defaultPosition)
        {
            _text = text;
            _bnf = bnf;
            _defaultPosition = defaultPosition;
        }
    }
}
