using System;

namespace SAM.Client.UI.Comparers
{
    /// <summary>
    /// Compares text in logical order: a run of digits counts by its value, so "2.9" comes before
    /// "2.10"; other characters compare one by one in the current culture, ignoring case. Null
    /// comes first.
    /// </summary>
    public static class StringLogicalComparer
    {
        public static int Compare(string x, string y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            int i = 0, j = 0;
            while (i < x.Length && j < y.Length)
            {
                int result;
                if (char.IsDigit(x[i]) && char.IsDigit(y[j]))
                {
                    string xNumber = ReadNumber(x, ref i);
                    string yNumber = ReadNumber(y, ref j);
                    // Without leading zeros, the longer run of digits is the larger number.
                    result = xNumber.Length != yNumber.Length ? xNumber.Length.CompareTo(yNumber.Length) : string.CompareOrdinal(xNumber, yNumber);
                }
                else
                {
                    result = string.Compare(x[i].ToString(), y[j].ToString(), StringComparison.CurrentCultureIgnoreCase);
                    i++;
                    j++;
                }
                if (result != 0)
                    return result;
            }
            return (x.Length - i).CompareTo(y.Length - j);
        }

        private static string ReadNumber(string text, ref int index)
        {
            int start = index;
            while (index < text.Length && char.IsDigit(text[index]))
                index++;
            return text.Substring(start, index - start).TrimStart('0');
        }
    }
}
