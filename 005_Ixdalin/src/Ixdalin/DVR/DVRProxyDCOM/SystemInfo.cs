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
        /// Fills the Win32 structure from TimeZoneInfo.Local, with the daylight saving rule of this
        /// year; without one the dates stay zero and the result is TIME_ZONE_ID_UNKNOWN, as in
        /// Win32.
        /// </summary>
        private static uint GetTimeZoneInformation(out TimeZoneInformation tzi)
        {
            TimeZoneInfo timeZone = TimeZoneInfo.Local;
            DateTime now = DateTime.Now;
            DateTime firstDay = new DateTime(now.Year, 1, 1);
            DateTime lastDay = new DateTime(now.Year, 12, 31);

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
                // rule for many years.
                if (rule.DaylightDelta != TimeSpan.Zero && rule.DateStart <= lastDay && firstDay <= rule.DateEnd)
                {
                    // Standard time starts where daylight saving time ends.
                    tzi.standardDate = ToSystemTime(rule.DaylightTransitionEnd, now.Year);
                    tzi.daylightDate = ToSystemTime(rule.DaylightTransitionStart, now.Year);
                    tzi.daylightBias = -(int)rule.DaylightDelta.TotalMinutes;

                    return timeZone.IsDaylightSavingTime(now) ? TIME_ZONE_ID_DAYLIGHT : TIME_ZONE_ID_STANDARD;
                }
            }
            return TIME_ZONE_ID_UNKNOWN;
        }

        /// <summary>
        /// A floating rule gives the Win32 day-in-month form (wYear 0, wDay the week with 5 for the
        /// last, wDayOfWeek the weekday); Win32 has no yearly fixed date, so a fixed rule gives the
        /// absolute date in the given year.
        /// </summary>
        private static Interop.DVRProxyInterfaces._SYSTEMTIME ToSystemTime(TimeZoneInfo.TransitionTime transition, int year)
        {
            Interop.DVRProxyInterfaces._SYSTEMTIME systemTime = new Interop.DVRProxyInterfaces._SYSTEMTIME();
            systemTime.wMonth        = (ushort)transition.Month;
            systemTime.wHour         = (ushort)transition.TimeOfDay.Hour;
            systemTime.wMinute       = (ushort)transition.TimeOfDay.Minute;
            systemTime.wSecond       = (ushort)transition.TimeOfDay.Second;
            systemTime.wMilliseconds = (ushort)transition.TimeOfDay.Millisecond;

            if (transition.IsFixedDateRule)
            {
                systemTime.wYear = (ushort)year;
                systemTime.wDay  = (ushort)transition.Day;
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
