/*
 * Holds one fax agent's dialing settings under DbField column names, with a prefix and a suffix
 * for each of four kinds of number; AgentID is an int, as in AgentCustomRule.
 */
using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Fax
{
    /// <summary>
    /// Prefixes and suffixes a fax agent puts around international, domestic, custom and raw numbers.
    /// </summary>
    public class DialingRule
    {
        [DbField("xAgentID")]
        public int AgentID { get; set; }

        /// <summary>
        /// Strings rather than numbers, so leading zeros in a country or area code are kept.
        /// </summary>
        [DbField("xCountryCode")]
        public string CountryCode { get; set; } = string.Empty;

        [DbField("xAreaCode")]
        public string AreaCode { get; set; } = string.Empty;

        [DbField("xIntlDialPrefix")]
        public string IntlDialPrefix { get; set; } = string.Empty;

        [DbField("xIntlDialSuffix")]
        public string IntlDialSuffix { get; set; } = string.Empty;

        /// <summary>
        /// The property names spell out Domestic while the columns use Doms; the DbField name, not
        /// the property name, gives the column.
        /// </summary>
        [DbField("xDomsDialPrefix")]
        public string DomesticDialPrefix { get; set; } = string.Empty;

        [DbField("xDomsDialSuffix")]
        public string DomesticDialSuffix { get; set; } = string.Empty;

        [DbField("xCustomDialPrefix")]
        public string CustomDialPrefix { get; set; } = string.Empty;

        [DbField("xCustomDialSuffix")]
        public string CustomDialSuffix { get; set; } = string.Empty;

        [DbField("xRawDialPrefix")]
        public string RawDialPrefix { get; set; } = string.Empty;

        [DbField("xRawDialSuffix")]
        public string RawDialSuffix { get; set; } = string.Empty;
    }
}
