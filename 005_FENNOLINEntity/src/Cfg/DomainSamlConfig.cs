/*
 * Per-domain SAML settings record covering the issuer, the allowed issuer, the single sign-on and
 * logout destinations, the certificate and revocation validation modes, and the validation and
 * signing certificates. It is keyed by xSAMLID and tied to a domain by xDomainID. Every string
 * defaults to empty rather than null.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class DomainSamlConfig
    {
        /// <summary>
        /// The only key property; Column(Order = 0) sets its key column order.
        /// </summary>
        [DbField("xSAMLID")]
        [Key, Column(Order = 0)]
        public long xSAMLID { get; set; }

        [DbField("xDomainID")]
        public long xDomainID { get; set; }


        [DbField("xDomainFQDN")]
        [StringLength(5000)]
        public string xDomainFQDN { get; set; } = string.Empty;


        [DbField("SAMLIssuer")]
        [StringLength(5000)]
        public string SAMLIssuer { get; set; } = string.Empty;

        [DbField("SAMLCertificateValidationMode")]
        [StringLength(100)]
        public string SAMLCertificateValidationMode { get; set; } = string.Empty;


        [DbField("SAMLRevocationMode")]
        [StringLength(100)]
        public string SAMLRevocationMode { get; set; } = string.Empty;


        [DbField("SAMLAllowedIssuer")]
        [StringLength(5000)]
        public string SAMLAllowedIssuer { get; set; } = string.Empty;


        [DbField("SAMLSingleSignOnDestination")]
        [StringLength(5000)]
        public string SAMLSingleSignOnDestination { get; set; } = string.Empty;


        [DbField("SAMLSingleLogoutDestination")]
        [StringLength(5000)]
        public string SAMLSingleLogoutDestination { get; set; } = string.Empty;


        [DbField("SAMLSignatureValidationCertificates")]
        [StringLength(10000)]
        public string SAMLSignatureValidationCertificates { get; set; } = string.Empty;


        /// <summary>
        /// Unlike the other strings it has no StringLength, so validation puts no length limit on
        /// it.
        /// </summary>
        [DbField("SAMLSigningCertificate")]
        public string SAMLSigningCertificate { get; set; } = string.Empty;


        [DbField("SAMLSigningCertificatePassword")]
        [StringLength(5000)]
        public string SAMLSigningCertificatePassword { get; set; } = string.Empty;

        /// <summary>
        /// Carries the domain's name beside its id; unlike the other text fields it is limited to
        /// 100 characters.
        /// </summary>
        [DbField("xDomainName")]
        [StringLength(100)]
        public string DomainName { get; set; } = string.Empty;

    }
}
