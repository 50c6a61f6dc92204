using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace FENNOLIN.BP
{
    /// <summary>
    /// What a merge needs to resolve tokens: the delimiter around token names (e.g. "$$"), the
    /// IDs the token values are looked up by (TokenSet keys), and the culture and time zone
    /// values are formatted in. Tokens listed in ExcludedTokens are left as written; those in
    /// DateTimeTokens are dates shown in the time zone.
    /// </summary>
    public class Token
    {
        public Token(string delimiter, IDictionary tokenSetValues, CultureInfo culture, TimeZoneInfo timezoneInfo)
        {
            Delimiter = delimiter;
            TokenSetValues = tokenSetValues;
            Culture = culture;
            TimezoneInfo = timezoneInfo;
        }

        public string Delimiter { get; private set; }
        public IDictionary TokenSetValues { get; private set; }
        public CultureInfo Culture { get; private set; }
        public TimeZoneInfo TimezoneInfo { get; private set; }
        public List<string> ExcludedTokens { get; set; } = new List<string>();
        public List<string> DateTimeTokens { get; set; } = new List<string>();
    }
}
