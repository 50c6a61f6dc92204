/*
 * Accepts external logins that carry a SAML2 NameID claim, and copies up to four SAML-related
 * claims from the external identity into a new array. IsApplicable and GetClaims work
 * independently: GetClaims does not rely on IsApplicable having returned true and simply skips any
 * claim that is missing. Each copied claim keeps its original value and is typed as an XML Schema
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using Microsoft.AspNet.Identity.Owin;
using FENNOLIN.BP.IF;

namespace FENNOLIN.BP.SSO
{
    public class SamlAuthProvider : ISSOAuthProvider
    {
        /// <summary>
        /// Method to validate correct processing
        /// </summary>
        /// <returns>Boolean value, true if implemented SSO use the claim SAML NameID</returns>
        public bool IsApplicable(ExternalLoginInfo loginInfo)
        {
            // The check looks only at the claim type, so a NameID claim with an empty value still
            // counts; a null loginInfo gives false.
            return loginInfo != null && loginInfo.ExternalIdentity.HasClaim(x => x.Type == "http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid");
        }

        /// <summary>
        /// Retrieving Claims
        /// </summary>
        public Claim[] GetClaims(ExternalLoginInfo loginInfo)
        {
            if (loginInfo != null)
            {
                List<Claim> claims = new List<Claim>();

                // FirstOrDefault keeps only the first claim of each type, so any further
                // duplicates are dropped.
                Claim claimNameId = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type == "http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid");

                if (claimNameId != null)
                {
                    claims.Add(new Claim(
                         "http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid",
                         claimNameId.Value,
                         "http://www.w3.org/2001/XMLSchema#string",
                         claimNameId.Issuer));
                }
                Claim claimSessionIndex = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type == "http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2sessionindex");

                if (claimSessionIndex != null)
                {
                    claims.Add(new Claim(
                          "http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2sessionindex",
                          claimSessionIndex.Value,
                          "http://www.w3.org/2001/XMLSchema#string",
                          claimSessionIndex.Issuer));
                }

                // Unlike the NameID and session index claims, this claim and SSODomain are rebuilt
                // without the source issuer, so they get the default issuer.
                Claim claimSsoInit = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type == "SSO.INIT");
                if (claimSsoInit != null)
                {
                    claims.Add(new Claim(
                          "SSO.INIT",
                          claimSsoInit.Value,
                          "http://www.w3.org/2001/XMLSchema#string"));
                }

                Claim claimSsodomain = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type == "SSODomain");
                if (claimSsodomain != null)
                {
                    claims.Add(new Claim(
                          "SSODomain",
                          claimSsodomain.Value,
                          "http://www.w3.org/2001/XMLSchema#string"));
                }
                // The order is NameID, session index, SSO.INIT, SSODomain, leaving out any that
                // are missing; if none are present the array is empty.
                return claims.ToArray();
            }
            // A null loginInfo gives null, not an empty array.
            return null;
        }
    }
}
