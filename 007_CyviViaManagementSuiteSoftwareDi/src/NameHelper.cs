/*
 * Builds names that fit a UTF-8 byte limit and that the data-layer name helper reports as unique.
 * Truncation counts bytes, not characters, and trims whitespace after each cut. The unique-name
 * methods try a base name first, then numbered variants from a format string counting up from 1
 * until one is unique. The numbering loops have no upper bound.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using Sd = CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class NameHelper
	{
		#region name management

		public static string TruncateToMaxLengthIfNeeded(string name, int maxLength)
		{
			// Truncate name if it exceeds max database allowed size
			int bytes_count = Encoding.UTF8.GetByteCount(name);
			// The limit is strict: a name must be below maxLength bytes, so at most maxLength - 1
			// bytes are kept.
			if (bytes_count < maxLength)
				return name;

            string truncated = string.Empty;
            int cut = 1;

            // Drops one more character per pass from a start of at most maxLength characters. For
            // a 12-character ASCII name and maxLength 10, the first pass keeps 9 characters, or 9
            // bytes, and stops. For five 3-byte characters and maxLength 10, the passes keep 4
            // characters (12 bytes) and then 3 characters (9 bytes).
            do
            {
                int length = name.Length < maxLength ? name.Length : maxLength;
                truncated = name.Substring(0, length - cut++).Trim();
                bytes_count = Encoding.UTF8.GetByteCount(truncated);
            } while (bytes_count >= maxLength) ;

			return truncated;
        }

		/// <summary>
		/// {0} in the format receives the index and {1} the name. Only the name part is shortened,
		/// so the number and fixed text survive. With "{0} ({1})", index 2 and name "Pkg", the
		/// result is "2 (Pkg)".
		/// </summary>
		protected static string TruncateClonedNameToMaxLengthIfNeeded(string format, int index, string name, int maxLength)
		{
			// Truncate name if it exceeds max database allowed size
			string renamed = string.Format(format, index, name);
			int bytes_count = Encoding.UTF8.GetByteCount(renamed);
			if (bytes_count < maxLength)
				return renamed;

			string truncated = string.Empty;
			int cut = 1; 

			do 
			{
				truncated = name.Substring(0, name.Length - cut++).Trim();
				renamed = string.Format(format, index, truncated);
				bytes_count = Encoding.UTF8.GetByteCount(renamed);
			} 
			while (bytes_count >= maxLength);

			return renamed;
		}

		internal static bool IsNameUnique(string connectionString, string name, Sd.NameHelper.NameTypes type, int id)
		{
			// connectionString is not passed on; the data-layer helper for the given name type
			// does the check.
			Sd.NameHelper helper = new Sd.NameHelper(type);
			return helper.IsNameUnique(name, id);
		}

		internal static bool IsNameUnique(string connectionString, string name, Sd.NameHelper.NameTypes type, int id, int consoleUserId)
		{
			Sd.NameHelper helper = new Sd.NameHelper(type);
			return helper.IsNameUnique(name, id, consoleUserId);
		}

		internal static string GetUniqueDeliveryMethodName(string connectionString, string apmType, string apmFrequency, int maxLength)
		{
			Sd.NameHelper helper = new Sd.NameHelper(Sd.NameHelper.NameTypes.DeliveryMethod);
			int count = 1;
			// The localized pattern takes the type, the frequency and a counter, in that order.
			string defaultName = string.Format(L10n.GetString("Name.GenericDeliveryMethods"), apmType, apmFrequency, count);
			string newName = TruncateToMaxLengthIfNeeded(defaultName, maxLength);
			if (helper.IsNameUnique(newName))
			{
				return newName;
			}

			// The loop starts again at 1, so count 1 is checked once more before moving on to 2, 3
			// and so on.
			count = 1;
			while(true)
			{
				// Make a decision of the new name, ie. Clone #xxx
				defaultName = string.Format(L10n.GetString("Name.GenericDeliveryMethods"), apmType, apmFrequency, count);
				newName = TruncateToMaxLengthIfNeeded(defaultName, maxLength);

				if (helper.IsNameUnique(newName))
				{
					return newName;
				}
				count++;
			}
		}

		internal static string GetUniqueName(string connectionString, string originalname, Sd.NameHelper.NameTypes type, int maxLength)
		{
			string format	= L10n.GetString("Package.Cloned.Name.Parameterized");

			// The original name is wrapped in the localized clone pattern and truncated before its
			// uniqueness is checked.
			string newName	= TruncateToMaxLengthIfNeeded(string.Format(L10n.GetString("Package.Cloned.Name"), originalname), maxLength);
			// An id of -1 makes the uniqueness check use the overload without an id.
			return DoGetUniqueName(newName, type, format, maxLength, -1);
		}

		internal static string GetPackageUniqueName(string originalname, int maxLength, int id)
		{
			return DoGetUniqueName(originalname, Sd.NameHelper.NameTypes.Package, "{0} ({1})", maxLength, id);
		}

		private static bool IsNameUnique(Sd.NameHelper helper, string name, int id)
		{
			// Only a positive id is passed to the helper; zero or -1 uses the overload without an
			// id.
			if (id > 0)
				return helper.IsNameUnique(name, id);
			return helper.IsNameUnique(name);
		}

		private static string DoGetUniqueName(string name, Sd.NameHelper.NameTypes type, string format, int maxLength, int id)
		{
			Sd.NameHelper helper = new Sd.NameHelper(type);
			if (IsNameUnique(helper, name, id))
			{
				return name;
			}

			int count = 1;
			while (true)
			{
				// Truncate client's passed in name
				string candidate = TruncateClonedNameToMaxLengthIfNeeded(format, count, name, maxLength);

				// Check for the case where the name could not be successfully formatted with the count
				if (format == candidate)
					candidate = candidate + " " + count;

				if (IsNameUnique(helper, candidate, id))
				{
					return candidate;
				}
				count++;
			}
		}
        #endregion
	}
}
