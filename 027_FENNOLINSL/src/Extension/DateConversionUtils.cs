/*
 * Renders a UTC DateTime, or a parsed date string, in the user context's time zone and date/time
 * patterns.
 */
using FENNOLIN.SL.Context;
using System;
using System.Globalization;

namespace FENNOLIN.SL.Extension
{
    public static class DateConversionUtils
    {
        public static string FormatDateTimeToString(this DateTime date, IAuthUserContext authUserContext)
        {
            // Date and time patterns joined by a space, e.g. dd/MM/yyyy and HH:mm give dd/MM/yyyy
            // HH:mm.
            var fmtDate = authUserContext["CULTURE.DATE.FORMAT"] + " " + authUserContext["CULTURE.TIME.FORMAT"];
            var tz = authUserContext["CULTURE.TIME.ZONE"];
            return TimeZoneInfo.ConvertTimeFromUtc(date, ConversionUtils.GetTimeZoneInfo(tz)).ToString(fmtDate, CultureInfo.InvariantCulture);
        }

        public static string FormatDateString(this string dateString, IAuthUserContext authUserContext)
        {
            // Parsed with the current culture, then treated as UTC.
            return Convert.ToDateTime(dateString).FormatDateTimeToString(authUserContext);
        }
    }
}
