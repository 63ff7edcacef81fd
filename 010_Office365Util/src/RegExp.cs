/*
 * Picks a value out of fetched text using a pattern that may start with a selector in parentheses,
 * such as "(2)", "(1-3)", "(1,3)", "(last)" or "(all)". The constructor strips that selector into
 * Indices. GetResult then collects group 1 of every match, removes duplicates, and returns the
 * chosen entry or entries. With no selector it returns the highest entry by CompareVersions. A
 * pattern with no "(?<" group is returned as literal text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Office365Util
{
    public class RegExp
    {
        public string Source { get; set; }

        public string Pattern { get; set; }

        /// <summary>
        /// Zero-based picks, where -1 means last and -2 means all; an empty list means "highest
        /// version".
        /// </summary>
        private List<int> Indices = new List<int>();

        public RegExp(string source, string pattern)
        {
            Source = source;
            Pattern = pattern;
            ExtractPredicats();
        }

        /// <summary>
        /// A leading "(" that does not start "(?&lt;" is always consumed as a selector, even an
        /// ordinary group. Example: "(2-4)abc" gives Indices 1, 2, 3 and Pattern "abc", and "(1,3)"
        /// gives 0 and 2.
        /// </summary>
        private void ExtractPredicats()
        {
            if (string.IsNullOrEmpty(Pattern))
            {
                return;
            }

            Indices.Clear();
            //extract braces
            if (Pattern.StartsWith("(") && !Pattern.StartsWith("(?<"))
            {
                int index = Pattern.IndexOf(")");
                string capture = Pattern.Substring(1, index - 1).Trim();
                Pattern = Pattern.Substring(index + 1);

                // The "> 0" test means a dash or comma in the first position does not count as a
                // range or list.
                if (capture.IndexOf("-") > 0)
                {
                    //instance range
                    string[] parts = capture.Split(new char[] { '-' });
                    int start = Convert.ToInt32(parts[0]) - 1;
                    int end = Convert.ToInt32(parts[1]) - 1;

                    for (int i = start; i <= end; i++)
                    {
                        Indices.Add(i);
                    }
                }
                else if (capture.IndexOf(",") > 0)
                {
                    string[] parts = capture.Split(new char[] { ',' });
                    foreach (string sp in parts)
                    {
                        Indices.Add(Convert.ToInt32(sp) - 1);
                    }
                }
                else
                {
                    int instance = -1;
                    // Text that is not a number, "last" or "all" leaves Indices empty, so
                    // GetResult falls back to the highest version.
                    if (int.TryParse(capture, out instance))
                    {
                        Indices.Add(instance - 1);
                    }
                    else
                    {
                        if (capture.Equals("last"))
                        {
                            Indices.Add(-1);
                        }
                        else if (capture.Equals("all"))
                        {
                            Indices.Add(-2);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compiles the remaining Pattern and reports whether it matches Source at least once.
        /// </summary>
        public bool IsValid()
        {
            var reg = new Regex(Pattern);

            return reg.IsMatch(Source);
        }

        /// <summary>
        /// Any exception, such as a selected index outside the match list, makes the result an
        /// empty string, as do no matches and an empty pattern.
        /// </summary>
        public string GetResult()
        {
            try
            {
                if (string.IsNullOrEmpty(Pattern))
                {
                    return string.Empty;
                }
                else if (!Pattern.Contains("(?<"))
                {
                    return Pattern;
                }

                List<string> listInstance = new List<string>();
                var reg = new Regex(Pattern);
                foreach (Match match in reg.Matches(Source))
                {
                    // Group 1 by number: with a single named group and no unnamed ones, that is
                    // the named group.
                    listInstance.Add(match.Groups[1].Value);
                }
                listInstance = listInstance.Distinct().ToList();

                if (Indices.Count == 0)
                {
                    if (listInstance.Count > 0)
                    {
                        listInstance.Sort((string x, string y) =>
                        {
                            return CompareVersions(x, y);
                        });
                        return listInstance[listInstance.Count - 1];
                    }
                }
                else if (Indices.Count == 1)
                {
                    if (Indices[0] == -1)
                    {
                        // "last" and "all" use the order in which the matches occur, not version
                        // order; "all" joins with a bare comma.
                        return listInstance[listInstance.Count - 1];
                    }
                    else if (Indices[0] == -2)
                    {
                        return string.Join(",", listInstance.ToArray());
                    }
                    else
                    {
                        return listInstance[Indices[0]];
                    }
                }
                else
                {
                    // Several picks are sorted as plain strings and joined with ", ". Example:
                    // matches b, a, c with "(1,3)" give "b, c".
                    List<string> versions = new List<string>();
                    foreach (int idx in Indices)
                    {
                        versions.Add(listInstance[idx]);
                    }
                    versions.Sort();
                    StringBuilder sb = new StringBuilder();
                    foreach (string ver in versions)
                    {
                        sb.AppendFormat("{0}, ", ver);
                    }
                    if (sb.Length > 0)
                    {
                        sb.Remove(sb.Length - 2, 2);
                        return sb.ToString();
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Splits on '-', '.', '(', ')', space and '/'. The string with more parts is greater
        /// outright; otherwise parts are compared as numbers in turn, and the first pair that is
        /// not both numeric decides by string comparison. Example: "1.10" vs "1.9" gives 1, and
        /// "1.2.3" vs "9.9" gives 1 by part count.
        /// </summary>
        private int CompareVersions(string x, string y)
        {
            string[] xparts = x.Split(new char[] { '-', '.', '(', ')', ' ', '/' });
            string[] yparts = y.Split(new char[] { '-', '.', '(', ')', ' ', '/' });

            if (xparts.Length > yparts.Length)
            {
                return 1;
            }
            else if (xparts.Length < yparts.Length)
            {
                return -1;
            }

            for (int i = 0; i < xparts.Length; i++)
            {
                int xnum, ynum;
                if (int.TryParse(xparts[i], out xnum)
                    && int.TryParse(yparts[i], out ynum))
                {
                    if (xnum > ynum)
                    {
                        return 1;
                    }
                    else if (xnum < ynum)
                    {
                        return -1;
                    }
                }
                else
                {
                    return xparts[i].CompareTo(yparts[i]);
                }
            }
            return 0;
        }
    }
}
