/*
 * Extends User with per-user display settings (language, date and time formats, time zone, page
 * size, refresh interval) and account flags, each kept in a private field with a starting value
 * and a DbField name. UserCulture combines Language, DateFormat and TimeFormat into a new
 * CultureInfo on every read, so those values must be set before it is read to take effect. The
 * class is NotMapped, so Entity Framework leaves it out of its model.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    [NotMapped]
    public class LoggedUser : User
    {
        /// <summary>
        /// Empty keeps the culture's own short date patterns. A non-empty value becomes the only
        /// short date pattern in UserCulture and also chooses its date separator.
        /// </summary>
        private string _DateFormat = string.Empty;
        [DbField("xDateFormat")]
        public string DateFormat
        {
            get { return _DateFormat; }
            set { _DateFormat = value; }
        }

        /// <summary>
        /// A culture name passed straight to the CultureInfo constructor. Empty or whitespace makes
        /// UserCulture return null, and an unknown name makes it throw CultureNotFoundException.
        /// </summary>
        private string _Language = string.Empty;
        [DbField("xLanguage")]
        public string Language
        {
            get { return _Language; }
            set { _Language = value; }
        }

        private string _TimeFormat = string.Empty;
        [DbField("xTimeFormat")]
        public string TimeFormat
        {
            get { return _TimeFormat; }
            set { _TimeFormat = value; }
        }

        private string _TimeZone = string.Empty;
        [DbField("xTimeZone")]
        public string TimeZone
        {
            get { return _TimeZone; }
            set { _TimeZone = value; }
        }

        private bool _IsDomainActive = true;
        [DbField("xIsDomainActive")]
        public bool IsDomainActive
        {
            get { return _IsDomainActive; }
            set { _IsDomainActive = value; }
        }

        /// <summary>
        /// Starts as the UTC time at which the object was constructed and keeps it until something
        /// assigns another value.
        /// </summary>
        private DateTime _LastLoginDate = DateTime.UtcNow;
        [DbField("xLastLoginDate")]
        public DateTime LastLoginDate
        {
            get { return _LastLoginDate; }
            set { _LastLoginDate = value; }
        }

        private bool _IsAutoLogin = false;
        [DbField("xIsAutoLogin")]
        public bool IsAutoLogin
        {
            get { return _IsAutoLogin; }
            set { _IsAutoLogin = value; }
        }

        private string _EmailAddress = string.Empty;
        [DbField("xEmailAddr")]
        public string EmailAddress
        {
            get { return _EmailAddress; }
            set { _EmailAddress = value; }
        }

        private string _DomainName = string.Empty;
        [DbField("xDomainName")]
        public string DomainName
        {
            get { return _DomainName; }
            set { _DomainName = value; }
        }

        private string _DisplayName = string.Empty;
        [DbField("xDisplayName")]
        public string DisplayName
        {
            get { return _DisplayName; }
            set { _DisplayName = value; }
        }

        private bool _AllowDelg = false;
        [DbField("xAllowDelg")]
        public bool AllowDelg
        {
            get { return _AllowDelg; }
            set { _AllowDelg = value; }
        }

        private int _DefaultPageSize = 25;
        [DbField("xDefaultPgSize")]
        public int DefaultPageSize
        {
            get { return _DefaultPageSize; }
            set { _DefaultPageSize = value; }
        }

        private int _DefaultRefreshInterval = 300;
        [DbField("xDefaultRefreshInt")]
        public int DefaultRefreshInterval
        {
            get { return _DefaultRefreshInterval; }
            set { _DefaultRefreshInterval = value; }
        }

        /// <summary>
        /// Gets the user-based culture info, or <see langword="null"/> if the user culture info is not provided.
        /// </summary>
        public CultureInfo UserCulture
        {
            get
            {
                if (string.IsNullOrWhiteSpace(_Language))
                {
                    return null;
                }

                // Each read builds a fresh CultureInfo, so changes a caller makes to the returned
                // object don't carry over to the next read. A culture created by the constructor
                // is writable, which the pattern and separator setters below rely on.
                CultureInfo culture = new CultureInfo(_Language);
                DateTimeFormatInfo datetimeFormat = culture.DateTimeFormat;
                // 'd' gives the short date patterns and 'T' the long time patterns.
                // SetAllDateTimePatterns makes the first entry of each array the ShortDatePattern
                // or LongTimePattern.
                string[] dateFormats = culture.DateTimeFormat.GetAllDateTimePatterns('d');
                string[] timeFormats = culture.DateTimeFormat.GetAllDateTimePatterns('T');

                if (!string.IsNullOrWhiteSpace(_DateFormat))
                {
                    dateFormats = new string[] { _DateFormat };
                }
                datetimeFormat.SetAllDateTimePatterns(dateFormats, 'd');

                if (!string.IsNullOrWhiteSpace(_TimeFormat))
                {
                    timeFormats = new string[] { _TimeFormat };
                }
                datetimeFormat.SetAllDateTimePatterns(timeFormats, 'T');

                if (datetimeFormat != null)
                {
                    culture.DateTimeFormat = datetimeFormat;
                }

                // The separator follows DateFormat only. With DateFormat "yyyy-MM-dd" it is "-",
                // and with an empty DateFormat it is "/" whatever the culture uses, so any "/" in
                // a pattern then prints as "/".
                culture.DateTimeFormat.DateSeparator = _DateFormat.Contains("-") ? "-" : "/";
                culture.DateTimeFormat.TimeSeparator = ":";
                return culture;
            }
        }
    }
}
