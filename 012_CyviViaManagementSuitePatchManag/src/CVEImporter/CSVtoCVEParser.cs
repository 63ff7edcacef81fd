using CyviVia.ManagementSuite.PatchManagement.UI;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.CVEImporter
{
    /// <summary>
    /// Splits comma-separated lines into a string table and extracts CVE identifiers from the
    /// cells.
    /// </summary>
    public static class CSVtoCVEParser
    {
        /// <summary>
        /// parses the cve numbers from the given string into a hashset
        /// </summary>
        /// <param name="value"> the string value to parse for cve numbers</param>
        /// <returns> hashset of CVEs </returns>
        public static HashSet<string> ParseValue(string value)
        {
            HashSet<string> CVESet = new HashSet<string>();
            // 4-digit ids are taken as they are, longer ids must not start with 0.
            string cveRegex = @"CVE-\d{4}-(\d{4,})";
            Regex finder = new Regex(cveRegex);
            MatchCollection cves = finder.Matches(value);

            foreach (Match item in cves)
            {
                // Length 13 is exactly "CVE-YYYY-NNNN". For longer matches, position 9 is the
                // first digit of the sequence, so CVE-2020-01234 is dropped while CVE-2020-12345
                // is kept.
                if (item.Value.Length == 13)
                {
                    CVESet.Add(item.Value);
                }
                else if (item.Value.Length > 13 && item.Value[9] != '0')
                {
                    CVESet.Add(item.Value);
                }
            }
            return CVESet;

        }
        /// <summary>
        /// compiles the cve numbers from each cell in the selection into a Hashset
        /// </summary>
        /// <param name="dataGridCSV"> the datagridview with selection state </param>
        /// <returns> Hashset of cve numbers </returns>
        public static HashSet<string> getCVE_Ids(DataGridView dataGridCSV)
        {
            // Reads only the selected cells. Because the grid selects whole columns, this means
            // every cell of the chosen column, and the set union removes duplicates across rows.
            HashSet<string> CVESet = new HashSet<string>();
            DataGridViewSelectedCellCollection Selection = dataGridCSV.SelectedCells;
            foreach (DataGridViewCell cell in Selection)
            {
                string cellValue = Convert.ToString(cell.Value);
                //chucking out empty/null rows
                if (!string.IsNullOrEmpty(cellValue))
                {
                    CVESet.UnionWith(CSVtoCVEParser.ParseValue(cellValue));
                }
            }
            return CVESet;
        }

        public static DataTable ParseCSV(string[] lines)
        {
            // The widest line sets the starting column count. A quoted comma is counted here too, so the
            // table can have spare columns.
            int maxColums = 0;
            foreach (string line in lines)
            {
                int currentMax = line.Split(Convert.ToChar(",")).Length;
                if (maxColums < currentMax)
                    maxColums = currentMax;
            }
            DataTable dt = new DataTable();
            for (int i = 0; i != maxColums; i++)
            {
                dt.Columns.Add(new DataColumn(PatchResources2.CVEImporter_ImportedColumHeader + i.ToString()));
            }
            for (int i = 0; i != lines.GetLength(0); i++)
            {
                DataRow dr = dt.NewRow();
                List<string> Cells = new List<string>();
                for (int j = 0; j < lines[i].Length; j++)
                {
                    string str = "";
                    // A quoted cell can span several physical lines. The loop can advance i, so
                    // one DataRow then takes in the following lines as well.
                    if (lines[i][j] == '\"')
                    {
                        j++;
                        //noOfQuotes is used to keep track of quotes in a cell. such cells when saved as csv these have start and end double quotes and all(0 or more) the double quotes in the cell are escaped as double double-quotes("""), which means the total no of quotes in the text will be even('%2==0'). So noOfQuotes has values that are even in a proper cell.
                        int noOfQuotes = 1;
                        while (j < lines[i].Length && !(((noOfQuotes + 1) % 2 == 0 && lines[i][j] == '\"') && (j + 1) == lines[i].Length) && ((j + 1) < lines[i].Length && !(((noOfQuotes + 1) % 2 == 0) && lines[i][j] == '\"' && lines[i][j + 1] == ',')))
                        {
                            if (lines[i][j] == '\"')
                            {
                                noOfQuotes++;
                            }
                            str += lines[i][j].ToString();
                            j++;
                            if (i + 1 != lines.GetLength(0) && j == (lines[i].Length - 1) && lines[i][j] != '\"' && (noOfQuotes % 2) == 1)
                            {
                                str += lines[i][j].ToString();
                                i++;
                                j = 0;
                            }
                            else if (i + 1 != lines.GetLength(0) && j == (lines[i].Length - 1) && lines[i][j] == '\"' && ((noOfQuotes + 1) % 2) == 1)
                            {
                                str += lines[i][j].ToString();
                                i++;
                                j = 0;
                                noOfQuotes++;
                            }
                            // Skips lines that are empty or hold only one or two spaces while
                            // continuing a quoted cell.
                            while (i != lines.GetLength(0) && (lines[i].Length == 0 || ((lines[i].Length == 1) && (lines[i][0] == ' ') || ((lines[i].Length == 2 && lines[i][0] == ' ' && lines[i][1] == ' ')))))
                            {
                                i++;
                            }
                        }

                        if (j < lines[i].Length)
                        {
                            str += lines[i][j].ToString();
                        }

                        Cells.Add(str);
                    }
                    else if (lines[i][j] != ',')
                    {
                        for (; j < lines[i].Length && lines[i][j] != ','; j++)
                        {
                            str += lines[i][j].ToString();
                        }
                        // Steps back onto the comma so that the outer loop's j++ moves past it.
                        j--;
                        Cells.Add(str);
                    }
                    else if (j == 0)
                    {
                        Cells.Add(str);
                        if (j + 1 == lines[i].Length || lines[i][j + 1] == ',')
                        {
                            Cells.Add(str);
                        }
                    }
                    // These two conditions specify what should happen when->
                    // 1)empty value
                    // 2)CVE-xxxxx(no comma after)
                    // CVE-xxxx,
                    // 3)so value of type CVE-xxxx,,value
                    else if (j + 1 < lines[i].Length && lines[i][j] == ',' && lines[i][j + 1] == ',')
                    {
                        Cells.Add(str);
                    }
                    else if (j == (lines[i].Length - 1) && lines[i][j] == ',')
                    {
                        Cells.Add(str);
                    }
                }
                while (dt.Columns.Count < Cells.Count)
                {
                    dt.Columns.Add(new DataColumn(PatchResources2.CVEImporter_ImportedColumHeader + dt.Columns.Count.ToString()));
                }
                for (int j = 0; j != Cells.Count; j++)
                {
                    dr[j] = Cells[j];
                }

                dt.Rows.Add(dr);
            }
            return dt;
        }

    }
}
