// Stand-in for the suite's version numbers and its shared string table (which has no texts here: a string is its key).
using System;

namespace CyviVia.ManagementSuite
{
    /// <summary>
    /// A version as major.minor.submajor.subminor; -1 marks a part that is not known.
    /// </summary>
    public class VersionInfo
    {
        public int Major;
        public int Minor;
        public int SubMajor;
        public int SubMinor;

        public override string ToString()
        {
            return Major + "." + Minor + "." + SubMajor + "." + SubMinor;
        }
    }

    public static class L10n
    {
        public static string GetString(string key)
        {
            return key;
        }
    }
}

namespace CyviVia.ManagementSuite.Data
{
    public static class Conversion
    {
        /// <summary>
        /// The version the text (such as "11.0.5.123") holds; parts that are missing or not numbers are -1.
        /// </summary>
        public static VersionInfo SafeVersionInfoFromString(string text)
        {
            string[] parts = (text ?? "").Split('.');
            Func<int, int> part = i =>
            {
                int value;
                return i < parts.Length && int.TryParse(parts[i].Trim(), out value) ? value : -1;
            };
            return new VersionInfo { Major = part(0), Minor = part(1), SubMajor = part(2), SubMinor = part(3) };
        }
    }
}
