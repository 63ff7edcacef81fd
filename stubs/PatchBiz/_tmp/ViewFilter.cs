// TEMPORARY (not committed): until the data-layer stand-in has it.
using System.Collections.Generic;
namespace CyviVia.ManagementSuite.Data
{
    public class ViewFilter
    {
        public int ID;
        public string Name;
        public List<int> Tags = new List<int>();
        public string GetSQL() { return ""; }
        public bool ContainsSeverity(int s) { return true; }
        public bool ContainsPlatform(string s) { return true; }
        public static ViewFilter Load(int id) { return null; }
    }
}
