using Ixdalin.VideoSDKs.DVR.DVRService.DataContracts;

namespace Ixdalin.DVR.DVRService
{
    /// <summary>
    /// Recorder system information for the service's clients.
    /// </summary>
    public static class SystemInfoService
    {
        /// <summary>
        /// Names of the recorder's time zone, read through the proxy's system info.
        /// </summary>
        public static TimeZoneInfo GetTimeZone()
        {
            int bias, standardBias, daylightBias;
            string standardName, daylightName;
            Interop.DVRProxyInterfaces._SYSTEMTIME standardDate, daylightDate;
            DVR.Instance.DVRProxy.SystemInfo.GetWin32TimeZoneInformation(out bias, out standardName, out standardDate,
                out standardBias, out daylightName, out daylightDate, out daylightBias);

            TimeZoneInfo timeZoneInfo = new TimeZoneInfo();
            timeZoneInfo.StandardName = standardName;
            timeZoneInfo.DaylightName = daylightName;
            return timeZoneInfo;
        }
    }
}
