/*
 * Two-field projection pairing a domain name with its xDomainFQDN value, both defaulting to empty.
 */
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class SamlSummaryItem
    {
        [DbField("xDomainName")]
        public string DomainName { get; set; } = string.Empty;


        [DbField("xDomainFQDN")]
        public string FQDN { get; set; } = string.Empty;

    }
}
