/*
 * Converts between day offsets and dates counted from a fixed base date.
 */
using System;

namespace Ixdalin.PelvaBex.Server
{
	public class DateConverter
	{

		private static readonly DateTime easterEggSeason = new DateTime(2005, 8, 2);  // August 2nd, 2005

		public DateConverter()
		{
		}

		public DateTime Convert(long date)
		{
			double days = System.Convert.ToDouble(date);
			DateTime retVal = easterEggSeason.AddDays(days);
			return retVal;
		}

		public long Convert(DateTime date)
		{
			// TimeSpan.Days truncates, so 36 hours after the base gives 1.
			return (date - easterEggSeason).Days;
		}

	}
}
