/*
 * Converts OWIN authentication tickets to and from HMAC-SHA256-signed JWTs. Protect picks the
 * audience and key per ticket: a ClientId claim becomes the audience, and if a ClientSecret claim
 * is also present, its base64url value becomes the key and that claim is left out of the token.
 * Otherwise the configured audience and default key apply. Unprotect checks the signature against
 * the default key only, along with issuer, lifetime and audience, then rebuilds a ticket from the
 * token's claims; unreadable or invalid input yields null.
 */
using System;
using System.Security.Claims;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataHandler.Encoder;
using System.Linq;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;

namespace FENNOLIN.SL.Providers
{
    public class GartevioJwtTokenFormat : ISecureDataFormat<AuthenticationTicket>
    {
        /// <summary>
        /// Base64url text decoded into key bytes for signing when no ClientSecret claim supplies a
        /// key, and for every validation in Unprotect.
        /// </summary>
        private readonly string _defaultSymmetricKey;
        private readonly string _audienceId;
        private readonly string _issuer;

        public GartevioJwtTokenFormat(string audienceId, string issuer, string symmetricKey)
        {
            _audienceId = audienceId;
            _issuer = issuer;
            _defaultSymmetricKey = symmetricKey;
        }

        public string Protect(AuthenticationTicket data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // When there are several ClientId claims, only the first counts; a ClientSecret
            // without a ClientId is not used as the key and stays among the token's claims.
            var clientIdClaims = data.Identity.Claims.FirstOrDefault(x => x.Type == "ClientId");

            string audienceId = _audienceId;
            byte[] symmetricKeyAsBase64;
            IEnumerable<Claim> claims = data.Identity.Claims;

            if (clientIdClaims != null)
            {
                audienceId = clientIdClaims.Value;
                var clientSecrets = data.Identity.Claims.FirstOrDefault(x => x.Type == "ClientSecret");

                if (clientSecrets != null)
                {
                    symmetricKeyAsBase64 = TextEncodings.Base64Url.Decode(clientSecrets.Value);
                    // Filtering keeps the secret used as the signing key out of the token payload;
                    // the query is lazy and runs when the token is built.
                    claims = data.Identity.Claims.Where(c => c.Type != "ClientSecret");
                }
                else
                {
                    symmetricKeyAsBase64 = TextEncodings.Base64Url.Decode(_defaultSymmetricKey);
                }
            }
            else
            {
                symmetricKeyAsBase64 = TextEncodings.Base64Url.Decode(_defaultSymmetricKey);
            }

            var signingKey = new SigningCredentials(new SymmetricSecurityKey(symmetricKeyAsBase64),
                SecurityAlgorithms.HmacSha256Signature, SecurityAlgorithms.Sha256Digest);

            // Both IssuedUtc and ExpiresUtc must be set on the ticket, since reading Value on a
            // missing one throws InvalidOperationException.
            var issued = data.Properties.IssuedUtc;
            var expires = data.Properties.ExpiresUtc;

            var token = new JwtSecurityToken(_issuer, audienceId, claims,
                issued.Value.UtcDateTime, expires.Value.UtcDateTime, signingKey);

            var handler = new JwtSecurityTokenHandler();

            return handler.WriteToken(token);
        }

        public AuthenticationTicket Unprotect(string protectedText)
        {

            var tokenHandler = new JwtSecurityTokenHandler();
            if (tokenHandler.CanReadToken(protectedText) == true &&
                tokenHandler.CanValidateToken)
            {
                var validationParameters = new TokenValidationParameters
                {
                    ValidateIssuerSigningKey = true,
                    IssuerSigningKey = new SymmetricSecurityKey(TextEncodings.Base64Url.Decode(_defaultSymmetricKey)),
                    ValidateIssuer = true,
                    ValidIssuer = _issuer,
                    ValidateAudience = true,
                    AudienceValidator = IsValidAudience,
                    ValidateLifetime = true
                };

                JwtSecurityToken token;
                // Signature, issuer, audience and lifetime failures surface as
                // SecurityTokenException subtypes, and malformed text as ArgumentException; both
                // become null, while other exception types propagate.
                try
                {
                    SecurityToken validatedToken;
                    tokenHandler.ValidateToken(protectedText, validationParameters, out validatedToken);
                    token = validatedToken as JwtSecurityToken;
                }
                catch (SecurityTokenException)
                {
                    return null;
                }
                catch (ArgumentException)
                {
                    return null;
                }

                if (token == null)
                {
                    return null;
                }

                // The AuthType claim sets the identity's authentication type, and the explicit
                // claim types make name-identifier and role claims drive Name and IsInRole.
                var authTypeClaim = token.Claims.Get("AuthType");

                var ticket = new AuthenticationTicket(new ClaimsIdentity(token.Claims, authTypeClaim.Value,
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier",
                    "http://schemas.microsoft.com/ws/2008/06/identity/claims/role"),
                     new AuthenticationProperties() { IsPersistent = true });

                // Copying the token's not-before and expiry times back keeps the ticket's lifetime
                // equal to the token's.
                ticket.Properties.IssuedUtc = token.ValidFrom;
                ticket.Properties.ExpiresUtc = token.ValidTo;

                return ticket;
            }

            return null;

        }

        /// <summary>
        /// Example: with configured audience "web", a token with audience "abc" passes only if its
        /// first ClientId claim is "abc"; audience "xyz" fails, and so does a null audience list.
        /// </summary>
        private bool IsValidAudience(IEnumerable<string> audiences, SecurityToken securityToken, TokenValidationParameters validationParameters)
        {
            if (audiences == null)
            {
                return false;
            }
            var jwt = securityToken as JwtSecurityToken;
            var clientId = jwt?.Claims.FirstOrDefault(c => c.Type == "ClientId")?.Value;
            return audiences.Any(a => a == _audienceId || (!string.IsNullOrEmpty(clientId) && a == clientId));
        }
    }
}
