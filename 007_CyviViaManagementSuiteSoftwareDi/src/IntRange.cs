/*
 * An inclusive integer range used to clamp setting values. The constructor takes the maximum
 * before the minimum.
 */
using System;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class IntRange
	{
		protected int _maximum = 1;
		protected int _minimum = 1;
		protected int _increment = 1;

		public int Maximum
		{
			get { return _maximum; }
		}

		public int Minimum
		{
			get { return _minimum; }
		}

		public int Increment
		{
			get { return _increment; }
		}

		public IntRange(int maximum, int minimum, int increment)
		{
			if (maximum < minimum)
			{
				throw new System.ArgumentException();
			}
			_maximum = maximum;
			_minimum = minimum;
			_increment = increment;
		}

		/// <summary>
		/// Clamps rather than rejects. With range (240, 1, 1), 0 becomes 1, 300 becomes 240 and 17
		/// stays 17. Increment is not used.
		/// </summary>
		public static int Validate(int integer, IntRange range)
		{
			if (integer < range.Minimum)
			{
				return range.Minimum;
			}
			else if (integer > range.Maximum)
			{
				return range.Maximum;
			}
			else
			{
				return integer;
			}
		}
	}
}
