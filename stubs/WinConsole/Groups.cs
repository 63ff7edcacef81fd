// Stand-in for the console's column sets: the columns (BNF path and header text) a computer list shows.
using System.Collections;

namespace CyviVia.ManagementSuite.WinConsole.Groups
{
    public class ColumnsInfo
    {
        public int id;
        public ArrayList Collection = new ArrayList();
    }

    public class CustomColumn
    {
        public string _bnf;
        public string Text;

        public CustomColumn(string bnf, string text)
        {
            _bnf = bnf;
            Text = text;
        }

        public string Bnf
        {
            get { return _bnf; }
        }
    }
}
