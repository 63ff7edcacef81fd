/*
 * Holds an IPv4 range as dotted start and end strings and compares ranges through a padded
 * database form. DBStart and DBEnd validate the dotted text and convert it with
 * IpAddressString.Pad. Their setters unpad values read from storage. Overlaps, Contains, Merge and
 * Validate all order addresses by string comparison of those padded forms.
 */
using System;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class IPAddressRange
	{
		protected string _start;
		protected string _end;

		public string Start
		{
			get { return _start; }
			set { _start = value; }
		}
		public string End
		{
			get { return _end; }
			set { _end = value; }
		}

		internal string DBStart
		{
			get
			{
				return DatabaseIPAddress(_start);
			}
			set
			{
				_start = IpAddressString.Unpad(value);
			}
		}
		internal string DBEnd
		{
			get
			{
				return DatabaseIPAddress(_end);
			}
			set
			{
				_end = IpAddressString.Unpad(value);
			}
		}

		/// <summary>
		/// Rejects null or empty text and anything that is not exactly four dot-separated parts in
		/// 0..255. For example, "10.0.0" throws IPAddressInvalid. Convert.ToInt32 throws
		/// FormatException on a non-numeric part such as "10.a.0.1". The empty defaults set by the
		/// parameterless constructor fail here.
		/// </summary>
		protected string DatabaseIPAddress(string ipAddress)
		{
			// IP validation logic is placed here because it covers all the code paths
			if (ipAddress == null || ipAddress.Length == 0)
			{
				throw new IPAddressInvalid();
			}
			string[] ipNumbers = ipAddress.Split('.');
			if (ipNumbers == null || 4 != ipNumbers.Length)
			{
				throw new IPAddressInvalid();
			}
			foreach (string number in ipNumbers)
			{
				int num = Convert.ToInt32(number);
				if (num < 0 || num > 255)
				{
					throw new IPAddressInvalid();
				}
			}
			return IpAddressString.Pad(ipAddress);
		}

		public IPAddressRange()
		{
			_start = "";
			_end = "";
		}

		public IPAddressRange(string start, string end)
		{
			Start = start;
			End = end;
		}

		public bool Overlaps(IPAddressRange range)
		{
			// Ranges that only share a boundary address still overlap, because an equal comparison
			// is neither below nor above zero.
			if (DBEnd.CompareTo(range.DBStart) < 0 ||
				DBStart.CompareTo(range.DBEnd) > 0)
			{
				return false;
			}
			return true;
		}

		public bool Contains(string address)
		{
			// The address is not padded here; it is compared exactly as passed against the padded
			// bounds.
			if (DBEnd.CompareTo(address) < 0 ||
				DBStart.CompareTo(address) > 0)
			{
				return false;
			}
			return true;
		}

		public IPAddressRange Merge(IPAddressRange range)
		{
			// Builds a new range from the lower start and the higher end. Neither this range nor
			// the argument is changed.
			IPAddressRange newRange = new IPAddressRange(Start, End);
			if (range.DBStart.CompareTo(DBStart) < 0)
			{
				newRange.Start = range.Start;
			}
			if (range.DBEnd.CompareTo(DBEnd) > 0)
			{
				newRange.End = range.End;
			}
			return newRange;
		}

		public void Validate()
		{
			if (DBStart.CompareTo(DBEnd) > 0)
			{
				throw new IPAddressRangeInvalid();
			}
		}
	}
}
