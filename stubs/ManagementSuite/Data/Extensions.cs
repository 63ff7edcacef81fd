// Stand-in for the data layer's extension methods: typed row reads, text, JSON and Base64 helpers, list helpers and
// exception logging. Row reads are in the data namespace; the others in the suite's top one, which all of the suite's
// code sees.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.Data
{
    public static class DataRowExtensions
    {
        static object Value(DataRow row, string column)
        {
            return row.Table.Columns.Contains(column) && !(row[column] is DBNull) ? row[column] : null;
        }

        public static int GetInt(this DataRow row, string column, int defaultValue = 0)
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static int? GetIntNullable(this DataRow row, string column, int? defaultValue = null)
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(this DataRow row, string column, string defaultValue = null)
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A flag column: a bit, a number (not 0) or the text True/1.
        /// </summary>
        public static bool GetBool(this DataRow row, string column, bool defaultValue = false)
        {
            object value = Value(row, column);
            if (value == null)
                return defaultValue;
            if (value is string)
                return (string)value == "1" || string.Equals((string)value, "true", StringComparison.OrdinalIgnoreCase);
            return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static DateTime? GetDateTimeNullable(this DataRow row, string column, DateTime? defaultValue = null)
        {
            object value = Value(row, column);
            return value == null ? defaultValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }
    }

}

namespace CyviVia.ManagementSuite
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Null, or a database null.
        /// </summary>
        public static bool IsNull(this object value)
        {
            return value == null || value is DBNull;
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string URLEncode(this string value)
        {
            return HttpUtility.UrlEncode(value);
        }

        public static string URLDecode(this string value)
        {
            return HttpUtility.UrlDecode(value);
        }

        /// <summary>
        /// The file name at the end of a URL's path, without its query.
        /// </summary>
        public static string URLFileName(this string url)
        {
            Uri uri;
            string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.AbsolutePath : url.Split('?')[0];
            return HttpUtility.UrlDecode(path.Substring(path.LastIndexOf('/') + 1));
        }

        public static bool IsURL(this string value)
        {
            Uri uri;
            return Uri.TryCreate(value, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        /// <summary>
        /// Whether the text is a reference to an agent setting's variable (%name%), which the agent fills in.
        /// </summary>
        public static bool IsAgentSettingVariable(this string value)
        {
            return value != null && value.Length > 2 && value.StartsWith("%") && value.EndsWith("%") && value.IndexOf('%', 1) == value.Length - 1;
        }

        /// <summary>
        /// Whether every word of the search text is in the text, without regard to case.
        /// </summary>
        public static bool ContainsAll(this string value, string search)
        {
            return value != null && search != null && search.ToLowerInvariant().Split().All(value.ToLowerInvariant().Contains);
        }

        public static bool ContainsIgnoreCase(this string value, string search)
        {
            return value != null && search != null && value.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static T FromJSON<T>(this string json)
        {
            return new JavaScriptSerializer().Deserialize<T>(json);
        }

        public static string EncodeBase64(this string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        /// <summary>
        /// The object whose data-contract XML the Base64 text holds.
        /// </summary>
        public static T DecodeBase64Object<T>(this string value, IEnumerable<Type> knownTypes)
        {
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(value)))
                return (T)new DataContractSerializer(typeof(T), knownTypes).ReadObject(stream);
        }

        /// <summary>
        /// Keeps the text in the core's KeyValue table under the application and key.
        /// </summary>
        public static void ToKeyValue(this string value, string application, string key)
        {
            new KeyValue.KeyValue().SetStringValue2(Database.DBCache.idb, application, key, value);
        }
    }

    public static class EnumerableExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }

        /// <summary>
        /// Calls the function on each item until it returns false.
        /// </summary>
        public static void ForEachStoppable<T>(this IEnumerable<T> items, Func<T, bool> action)
        {
            foreach (T item in items)
                if (!action(item))
                    return;
        }

        /// <summary>
        /// The items in consecutive groups of the size (the last may be smaller).
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Chunk<T>(this IEnumerable<T> items, int size)
        {
            List<T> chunk = new List<T>(size);
            foreach (T item in items)
            {
                chunk.Add(item);
                if (chunk.Count == size)
                {
                    yield return chunk;
                    chunk = new List<T>(size);
                }
            }
            if (chunk.Count > 0)
                yield return chunk;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        public static bool ContainsData<T>(this IEnumerable<T> items)
        {
            return !items.IsNullOrEmpty();
        }

        public static string ListToCSV<T>(this IEnumerable<T> items)
        {
            return Data.GenericListTools.ListToCSV(items);
        }
    }

}

namespace CyviVia.ManagementSuite.Data
{
    public static class GenericListTools
    {
        /// <summary>
        /// The items separated by commas, as SQL's IN lists take them.
        /// </summary>
        public static string ListToCSV<T>(IEnumerable<T> items)
        {
            return string.Join(",", items.Select(i => Convert.ToString(i, CultureInfo.InvariantCulture)));
        }
    }

}

namespace CyviVia.ManagementSuite
{
    public static class ExceptionExtensions
    {
        public static void LogExceptionWithPrefix(this Exception exception, string prefix)
        {
            RollingLog.Log("{0} {1}", prefix, exception.Message);
        }

        public static void LogExceptionWithStack(this Exception exception)
        {
            RollingLog.Log("{0}", exception.ToString());
        }

        public static void LogExceptionWithStackAndPrefix(this Exception exception, string prefix)
        {
            RollingLog.Log("{0} {1}", prefix, exception.ToString());
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// The date and time as the current culture writes them.
        /// </summary>
        public static string ToCultureString(this DateTime value)
        {
            return value.ToString(CultureInfo.CurrentCulture);
        }
    }
}

namespace CyviVia.ManagementSuite.Information.Security
{
    public static class SecureStringExtensions
    {
        public static System.Security.SecureString ToSecureString(this string value)
        {
            System.Security.SecureString secure = new System.Security.SecureString();
            foreach (char c in value ?? "")
                secure.AppendChar(c);
            secure.MakeReadOnly();
            return secure;
        }

        public static string ToUnSecureString(this System.Security.SecureString value)
        {
            if (value == null)
                return null;
            IntPtr text = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(value);
            try
            {
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(text);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }
    }
}
