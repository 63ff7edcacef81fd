// Stand-in for the console's column sets: the columns (BNF path and header text) a computer list shows.
using System.Collections;
using CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets;

namespace CyviVia.ManagementSuite.WinConsole.Groups
{
    public class ColumnsInfo
    {
        public int id;
        public ArrayList Collection = new ArrayList();

        public ColumnsInfo()
        {
        }

        /// <summary>The columns of a saved column set.</summary>
        public ColumnsInfo(ColumnSet set)
        {
            id = set.ID;
            Collection.AddRange(set.Columns);
        }
    }

    public class CustomColumn
    {
        public string _bnf;
        public string Text;

        public CustomColumn(string text, string bnf)
        {
            Text = text;
            _bnf = bnf;
        }

        public string Bnf
        {
            get { return _bnf; }
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
