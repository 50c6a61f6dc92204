using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;
using System.Threading.Tasks;
using System.Web;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Managers;
using ITfoxtec.Identity.Saml2;

namespace ObdaTra.Services
{
    /// <summary>
    /// SAML 2.0 sign-in per domain: the domain's SAML row (found by the host name the request came to)
    /// as the library's configuration, and the claim look-up of the assertion consumer.
    /// </summary>
    public static class SAMLConfiguration
    {
        public static readonly string[] IdClaimCandidates =
        {
            ClaimTypes.NameIdentifier,
            "http://schemas.microsoft.com/identity/claims/objectidentifier",
            "http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid"
        };

        public static readonly string[] EmailClaimCandidates =
        {
            ClaimTypes.Email,
            ClaimTypes.Upn,
            "email",
            "mail",
            ClaimTypes.Name
        };

        public static readonly string[] DomainClaimCandidates =
        {
            "SSODomain",
            "domain",
            "http://schemas.microsoft.com/identity/claims/tenantid"
        };

        /// <summary>The SAML settings of the domain the request's host name belongs to (throws when it has none).</summary>
        public static Task<DomainSamlConfig> GetUserInfo(HttpRequestBase request, GartevioAppUserManager userManager)
        {
            return userManager.GetUserSAML(request.Url.Host);
        }

        /// <summary>Certificates are kept base64-encoded: the identity provider's (';'-separated) and this site's signing one (PFX).</summary>
        public static Saml2Configuration SetUpConfig(DomainSamlConfig cfg)
        {
            var config = new Saml2Configuration
            {
                Issuer = cfg.SAMLIssuer,
                AllowedIssuer = cfg.SAMLAllowedIssuer,
                SingleSignOnDestination = new Uri(cfg.SAMLSingleSignOnDestination),
                SingleLogoutDestination = string.IsNullOrEmpty(cfg.SAMLSingleLogoutDestination) ? null : new Uri(cfg.SAMLSingleLogoutDestination)
            };
            if (!string.IsNullOrEmpty(cfg.SAMLCertificateValidationMode))
                config.CertificateValidationMode = (X509CertificateValidationMode)Enum.Parse(typeof(X509CertificateValidationMode), cfg.SAMLCertificateValidationMode, true);
            if (!string.IsNullOrEmpty(cfg.SAMLRevocationMode))
                config.RevocationMode = (X509RevocationMode)Enum.Parse(typeof(X509RevocationMode), cfg.SAMLRevocationMode, true);
            config.AllowedAudienceUris.Add(config.Issuer);
            foreach (var certificate in cfg.SAMLSignatureValidationCertificates.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                config.SignatureValidationCertificates.Add(new X509Certificate2(Convert.FromBase64String(certificate.Trim())));
            }
            if (!string.IsNullOrEmpty(cfg.SAMLSigningCertificate))
            {
                config.SigningCertificate = new X509Certificate2(Convert.FromBase64String(cfg.SAMLSigningCertificate), cfg.SAMLSigningCertificatePassword, X509KeyStorageFlags.MachineKeySet);
            }
            return config;
        }

        /// <summary>The claim of the type the appSetting names, else of the first candidate type present.</summary>
        public static Claim ResolveClaim(ClaimsIdentity identity, string appSettingKey, IEnumerable<string> candidates)
        {
            var configured = ConfigurationManager.AppSettings[appSettingKey];
            var types = string.IsNullOrEmpty(configured) ? candidates : new[] { configured }.Concat(candidates);
            return types.Select(type => identity.Claims.FirstOrDefault(c => c.Type.Equals(type, StringComparison.OrdinalIgnoreCase)))
                .FirstOrDefault(claim => claim != null);
        }
    }
}
