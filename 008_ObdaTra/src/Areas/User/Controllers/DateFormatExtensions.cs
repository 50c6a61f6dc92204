using System.Text.RegularExpressions;

namespace FENNOLIN.SL.Extension
{
    /// <summary>
    /// Date format conversions for the pages' scripts (the billing pages hand the user's format to moment.js).
    /// </summary>
    public static class DateFormatExtensions
    {
        /// <summary>
        /// Turns a .NET date format ("dd/MM/yyyy") into the moment.js form ("DD/MM/YYYY"), with the
        /// time format appended when one is given.
        /// </summary>
        public static string DateTimeFormatToJs(this string dateFormat, string timeFormat)
        {
            var format = string.IsNullOrEmpty(timeFormat) ? dateFormat ?? string.Empty : (dateFormat + " " + timeFormat).Trim();
            return Regex.Replace(format, "d+|y+|t+|f+", m =>
            {
                var run = m.Value;
                switch (run[0])
                {
                    case 'd': return run.Length > 2 ? run : run.ToUpper();   // ddd/dddd: day names, the same in both
                    case 'y': return run.ToUpper();
                    case 't': return "A";
                    default: return new string('S', run.Length);
                }
            });
        }
    }
}
