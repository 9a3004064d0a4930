using System;
using Ixdalin.VideoSDKs.DVR.DVRProxy.Core;

namespace Ixdalin.DVR.DVRProxyDCOM
{
    /// <summary>
    /// Version, time zone and clock of the recorder. The service runs on the recorder's machine,
    /// so time zone and clock are this machine's; the time zone comes from TimeZoneInfo.Local, as
    /// kernel32's GetTimeZoneInformation is not available here.
    /// </summary>
    internal class SystemInfo : ISystemInfo
    {
        // Results of Win32 GetTimeZoneInformation
        private const uint TIME_ZONE_ID_UNKNOWN  = 0;
        private const uint TIME_ZONE_ID_STANDARD = 1;
        private const uint TIME_ZONE_ID_DAYLIGHT = 2;

        private DVRProxy dvrProxy;

        internal SystemInfo(DVRProxy dvrProxy)
        {
            this.dvrProxy = dvrProxy;
        }

        #region ISystemInfo Members

        /// <summary>
        /// The version read at logon; all parts are zero until then. A two-part version (older
        /// servers) gives -1 for build and revision.
        /// </summary>
        public void GetVersionNumber(out int major, out int minor, out int build, out int revision)
        {
            major = minor = build = revision = 0;

            Version version = dvrProxy.ConnectionMgr.Version;
            if (version != null)
            {
                major    = version.Major;
                minor    = version.Minor;
                build    = version.Build;
                revision = version.Revision;
            }
        }

        public uint GetWin32TimeZoneInformation(out int bias,
                                                out string standardName,
                                                out Interop.DVRProxyInterfaces._SYSTEMTIME standardDate,
                                                out int standardBias,
                                                out string daylightName,
                                                out Interop.DVRProxyInterfaces._SYSTEMTIME daylightDate,
                                                out int daylightBias)
        {
            TimeZoneInformation tzi;
            uint res = GetTimeZoneInformation(out tzi);

            bias         = tzi.bias;
            standardName = tzi.standardName;
            standardDate = tzi.standardDate;
            standardBias = tzi.standardBias;
            daylightName = tzi.daylightName;
            daylightDate = tzi.daylightDate;
            daylightBias = tzi.daylightBias;

            return res;
        }

        public DateTime GetCurrentUniversalTime()
        {
            return DateTime.UtcNow;
        }

        #endregion

        /// <summary>
        /// Fills the Win32 structure from TimeZoneInfo.Local, with the daylight saving start and the
        /// standard time start that fall in this year; without them the dates stay zero and the
        /// result is TIME_ZONE_ID_UNKNOWN, as in Win32.
        /// </summary>
        private static uint GetTimeZoneInformation(out TimeZoneInformation tzi)
        {
            TimeZoneInfo timeZone = TimeZoneInfo.Local;
            DateTime now = DateTime.Now;
            DateTime firstDay = new DateTime(now.Year, 1, 1);
            DateTime lastDay = new DateTime(now.Year, 12, 31);
            bool found = false;

            tzi = new TimeZoneInformation();
            // Win32 counts minutes from local time to UTC: UTC+01:00 gives -60.
            tzi.bias         = -(int)timeZone.BaseUtcOffset.TotalMinutes;
            tzi.standardName = timeZone.StandardName;
            tzi.daylightName = timeZone.DaylightName;

            if (!timeZone.SupportsDaylightSavingTime)
                return TIME_ZONE_ID_UNKNOWN;

            foreach (TimeZoneInfo.AdjustmentRule rule in timeZone.GetAdjustmentRules())
            {
                // Mono gives one rule per period, the standard time ones with a zero delta; .NET one
                // rule for many years. South of the equator the year's two transitions belong to
                // two periods.
                if (rule.DaylightDelta != TimeSpan.Zero && rule.DateStart <= lastDay && firstDay <= rule.DateEnd)
                {
                    if (Occurs(rule, rule.DaylightTransitionStart, now.Year))
                    {
                        tzi.daylightDate = ToSystemTime(rule.DaylightTransitionStart, now.Year);
                        tzi.daylightBias = -(int)rule.DaylightDelta.TotalMinutes;
                        found = true;
                    }
                    // Standard time starts where daylight saving time ends.
                    if (Occurs(rule, rule.DaylightTransitionEnd, now.Year))
                    {
                        tzi.standardDate = ToSystemTime(rule.DaylightTransitionEnd, now.Year);
                        tzi.daylightBias = -(int)rule.DaylightDelta.TotalMinutes;
                        found = true;
                    }
                }
            }
            if (!found)
                return TIME_ZONE_ID_UNKNOWN;

            return timeZone.IsDaylightSavingTime(now) ? TIME_ZONE_ID_DAYLIGHT : TIME_ZONE_ID_STANDARD;
        }

        /// <summary>
        /// Whether the transition's day in the given year lies in the rule's period (a floating
        /// rule's by the first of its month).
        /// </summary>
        private static bool Occurs(TimeZoneInfo.AdjustmentRule rule, TimeZoneInfo.TransitionTime transition, int year)
        {
            DateTime day = new DateTime(year, transition.Month, transition.IsFixedDateRule ? transition.Day : 1);
            return rule.DateStart <= day && day <= rule.DateEnd;
        }

        /// <summary>
        /// A floating rule gives the Win32 day-in-month form (wYear 0, wDay the week with 5 for the
        /// last, wDayOfWeek the weekday); Win32 has no yearly fixed date, so a fixed rule gives the
        /// absolute date in the given year. The time is on the whole minute: Mono gives the end of
        /// daylight saving time as its last moment (01:59:59.999 for 02:00).
        /// </summary>
        private static Interop.DVRProxyInterfaces._SYSTEMTIME ToSystemTime(TimeZoneInfo.TransitionTime transition, int year)
        {
            TimeSpan timeOfDay = TimeSpan.FromMinutes(Math.Round(transition.TimeOfDay.TimeOfDay.TotalMinutes));
            DateTime at = new DateTime(year, transition.Month, transition.IsFixedDateRule ? transition.Day : 1).Add(timeOfDay);

            Interop.DVRProxyInterfaces._SYSTEMTIME systemTime = new Interop.DVRProxyInterfaces._SYSTEMTIME();
            systemTime.wMonth  = (ushort)at.Month;
            systemTime.wHour   = (ushort)at.Hour;
            systemTime.wMinute = (ushort)at.Minute;

            if (transition.IsFixedDateRule)
            {
                systemTime.wYear = (ushort)at.Year;
                systemTime.wDay  = (ushort)at.Day;
            }
            else
            {
                systemTime.wDayOfWeek = (ushort)transition.DayOfWeek;
                systemTime.wDay       = (ushort)transition.Week;
            }
            return systemTime;
        }
    }
}
