/*
 * Wraps one TIMEOUT_PERIOD unit for display as its localized name and converts between the unit
 * and its length in seconds.
 */
using System.Text;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class TimeoutPeriod
	{
		private TIMEOUT_PERIOD _period;

		/// <summary>
		/// Returns new instances in the order seconds, minutes, hours.
		/// </summary>
		public static TimeoutPeriod[] GetPeriods()
		{
			TimeoutPeriod[] periods = { new TimeoutPeriod(TIMEOUT_PERIOD.SECONDS),
						    new TimeoutPeriod(TIMEOUT_PERIOD.MINUTES),
						    new TimeoutPeriod(TIMEOUT_PERIOD.HOURS) };
			return periods;
		}

		public TIMEOUT_PERIOD Timeout
		{
			get { return _period; }
			set { _period = value; }
		}

		public TimeoutPeriod(TIMEOUT_PERIOD period)
		{
			_period = period;
		}

		public int GetTimeoutInSeconds()
		{
			// An enum value outside the three cases leaves the scale at 0.
			int scale = 0;

			switch(_period)
			{
				case TIMEOUT_PERIOD.SECONDS:
					scale = 1;
					break;

				case TIMEOUT_PERIOD.MINUTES:
					scale = 60;
					break;

				case TIMEOUT_PERIOD.HOURS:
					scale = 3600;
					break;
			}

			return scale;
		}

		public TIMEOUT_PERIOD GetTimeoutFromSeconds(int seconds)
		{
			TIMEOUT_PERIOD timeout;

			// Only exactly 1 or 60 map to seconds or minutes; any other number, such as 120 or 0,
			// gives HOURS.
			switch(seconds)
			{
				case 1:
					timeout = TIMEOUT_PERIOD.SECONDS;
					break;
				case 60:
					timeout = TIMEOUT_PERIOD.MINUTES;
					break;
				case 3600:
				default:
					timeout = TIMEOUT_PERIOD.HOURS;
					break;
			}

			return timeout;
		}

		public override string ToString()
		{
			// Any period other than seconds or minutes is shown as hours.
			if(TIMEOUT_PERIOD.SECONDS == this._period)
			{
				return L10n.GetString("TimeoutPeriod.Seconds");
			}
			else if(TIMEOUT_PERIOD.MINUTES == _period)
			{
				return L10n.GetString("TimeoutPeriod.Minutes");
			}
			else
			{
				return L10n.GetString("TimeoutPeriod.Hours");
			}
		}
	}
}
