/*
 * Acts as a SAML2 service provider through four actions. SAMLLogin redirects the browser to the
 * identity provider with an authentication request. The provider posts its answer back to Acs,
 * which validates it, picks out the user id, email and domain claims, signs in an "ExternalCookie"
 * identity and redirects to the external login callback route. SAMLLogout posts a logout request
 * built from the SAML claims that Acs copied onto that identity. Slo receives the provider's
 * logout reply and clears local sign-in. Every action except Slo rebuilds the SAML configuration
 * per request from SAMLConfiguration.GetUserInfo.
 */
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;
using Boilerplate.Web.Mvc.Filters;
using ITfoxtec.Identity.Saml2;
using ITfoxtec.Identity.Saml2.Http;
using ITfoxtec.Identity.Saml2.Mvc;
using ITfoxtec.Identity.Saml2.Schemas;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;
using ObdaTra.Attributes;
using ObdaTra.Services;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Managers;
using FENNOLIN.SL.Services;
using System.Data.Entity;

namespace ObdaTra.Controllers
{
    /// <summary>
    /// Anonymous access is required because login, the assertion callback and the logout reply all
    /// arrive before or after the user has a valid local sign-in.
    /// </summary>
    [AllowAnonymous]
    public class Saml2Controller : Controller
    {
        /// <summary>
        /// Used to sign in the identity built in Acs, to sign out in Slo and to read the current
        /// user's claims during logout.
        /// </summary>
        private readonly IAuthenticationManager _authenticationManager;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Only passed to SAMLConfiguration.GetUserInfo, together with the request, to find the
        /// SAML settings that apply to this request.
        /// </summary>
        private readonly GartevioAppUserManager _userManager;

        public Saml2Controller(IAuthenticationManager authenticationManager, ILoggingService loggingService, GartevioAppUserManager userManager)
        {
            _authenticationManager = authenticationManager;
            _loggingService = loggingService;
            _userManager = userManager;
        }

        /// <summary>
        /// Mvc SSO Login
        /// </summary>       
        /// <param name="returnUrl">Return url to the application after the Home Realm has been discovered.</param>       
        /// <returns>Redirection to Sign-in page.</returns>
        [ExcludeAntiForgeryToken]
        public async Task<ActionResult> SAMLLogin(string returnUrl)
        {
            try
            {
                // cfg holds the looked-up settings, and SetUpConfig turns them into the library
                // configuration that the request and binding objects need.
                var cfg = await SAMLConfiguration.GetUserInfo(Request, _userManager);
                var config = SAMLConfiguration.SetUpConfig(cfg);

                // A null or empty returnUrl writes nothing to the session.
                if (!string.IsNullOrEmpty(returnUrl))
                {
                    Session.Add("SamlReturnUrl", returnUrl);
                }

                var binding = new Saml2RedirectBinding();
                // The relay state carries the application root path, so it travels to the identity
                // provider and back with the request.
                binding.SetRelayStateQuery(new Dictionary<string, string> { { "", Url.Content("~/") } });

                // Bind serializes the authentication request into the redirect binding's query
                // string, and ToActionResult turns that into a browser redirect to the provider.
                return binding.Bind(new Saml2AuthnRequest(config)).ToActionResult();
            }
            catch (Exception ex)

            {
                // Any failure, including the configuration lookup, is shown on the login view as a
                // model error instead of propagating.
                ModelState.AddModelError(string.Empty, ex.Message);
                return View("~/Views/Home/Login.cshtml");
            }
        }

        /// <summary>
        /// Mvc SSO Logout (Initiated by User)
        /// </summary>      
        /// <returns>Sign-out page.</returns>
        [ExcludeAntiForgeryToken]
        public async Task<ActionResult> SAMLLogout()
        {
            try
            {
                // Reads the SAML NameID claim that Acs copies onto the signed-in identity.
                var nameIdentifier = new AuthUserContext(_authenticationManager)["http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid"];
                if (string.IsNullOrEmpty(nameIdentifier))
                {
                    // Without a NameID there is no provider session to end, so the local logout
                    // route handles the request.
                    return RedirectToRoute("HomeGetLogout");
                }
                var cfg = await SAMLConfiguration.GetUserInfo(Request, _userManager);
                var config = SAMLConfiguration.SetUpConfig(cfg);

                var binding = new Saml2PostBinding();
                var claimsPrincipal = (ClaimsPrincipal)HttpContext.User;

                var FxUserIDclaim = ((ClaimsIdentity)_authenticationManager.User.Identity).FindFirstValue("FxUserID");

                long FxUserID;
                // Writes a session trail entry for the user id taken from the "FxUserID" claim,
                // using 0 when it is absent or not numeric; for example "123" logs 123 and "abc"
                // logs 0.
                LoggerManager.LogActionSessionTrail(AppExtensions.DbConnection, 40, long.TryParse(FxUserIDclaim, out FxUserID) ? FxUserID : 0, "", "", Request.UserHostAddress);

                Saml2LogoutRequest logoutRequest;
                // The preferred request takes NameID and session index from the current principal
                // and deletes the local session. If that throws InvalidOperationException, a bare
                // request built from the configuration alone is sent instead, so logout still
                // reaches the provider.
                try
                {
                    logoutRequest = new Saml2LogoutRequest(config, claimsPrincipal).DeleteSession();
                }
                catch (InvalidOperationException)
                {
                    logoutRequest = new Saml2LogoutRequest(config);
                }
                // The post binding sends the logout request to the provider through a browser form
                // post.
                return binding.Bind(logoutRequest).ToActionResult();
            }

            catch (Exception ex)
            {
                ModelState.AddModelError(string.Empty, ex.Message);
                return View("~/Views/Error/GeneralError.cshtml");
            }
        }

        /// <summary>
        /// Assertion consumer service callback
        /// </summary>     
        /// <returns>Redirection to Landing page.</returns>
        [HttpPost, ExcludeAntiForgeryToken]
        public async Task<ActionResult> Acs()
        {
            _loggingService.Log(LogType.Trace, "Acs initiate");           
            try
            {                
                var cfg = await SAMLConfiguration.GetUserInfo(Request, _userManager);                
                var config = SAMLConfiguration.SetUpConfig(cfg);

                var saml2AuthnResponse = new Saml2AuthnResponse(config);
                // The request is converted with validation enabled. The response is read first so
                // that Unbind can then process it into saml2AuthnResponse and fill its status and
                // claims.
                var httpRequest = Request.ToGenericHttpRequest(validate: true);
                httpRequest.Binding.ReadSamlResponse(httpRequest, saml2AuthnResponse);

                httpRequest.Binding.Unbind(httpRequest, saml2AuthnResponse);
                // A non-success status becomes an exception that the catch turns into the general
                // error view.
                if (saml2AuthnResponse.Status != Saml2StatusCodes.Success)
                {
                    throw new Exception($"SAML Response status: {saml2AuthnResponse.Status}");
                }

                var claimsIdentity = saml2AuthnResponse.ClaimsIdentity;
                _loggingService.Log(LogType.Trace, "SAML ACS callback received from " + Request.Url?.Host);
                // Claim values are logged only when the setting equals "true" in any letter case.
                // A missing or different value logs claim types only.
                var verboseClaimLogging = string.Equals(
                    ConfigurationManager.AppSettings["Saml2:VerboseClaimLogging"],
                    "true",
                    StringComparison.OrdinalIgnoreCase);

                foreach (var claim in claimsIdentity.Claims)
                {
                    if (verboseClaimLogging)
                    {
                        _loggingService.Log(LogType.Trace, "Claim- " + claim.Type + " : " + claim.Value);
                    }
                    else
                    {
                        _loggingService.Log(LogType.Trace, "Claim- " + claim.Type);
                    }
                }

                // Each claim is looked up through ResolveClaim with an appSettings key and a list
                // of candidate claim types. Null means no match was found.
                var azureIdClaim = SAMLConfiguration.ResolveClaim(claimsIdentity, "Saml2:ClaimAttr:Id", SAMLConfiguration.IdClaimCandidates);
                var azureEmailClaim = SAMLConfiguration.ResolveClaim(claimsIdentity, "Saml2:ClaimAttr:Email", SAMLConfiguration.EmailClaimCandidates);
                var azureDomainClaim = SAMLConfiguration.ResolveClaim(claimsIdentity, "Saml2:ClaimAttr:Domain", SAMLConfiguration.DomainClaimCandidates);

                // Id and email are required and stop the login when missing. The domain claim is
                // optional.
                if (azureIdClaim == null)
                {
                    throw new Exception("No user ID claim found. Tried: " + string.Join(", ", SAMLConfiguration.IdClaimCandidates) + ". Configure 'Saml2:ClaimAttr:Id' in appSettings to specify a custom claim type.");
                }
                if (azureEmailClaim == null)
                {
                    throw new Exception("No email claim found. Tried: " + string.Join(", ", SAMLConfiguration.EmailClaimCandidates) + ". Configure 'Saml2:ClaimAttr:Email' in appSettings to specify a custom claim type.");
                }
                if (azureDomainClaim != null)
                {
                    _loggingService.Log(LogType.Trace, "IdP domain claim resolved via '" + azureDomainClaim.Type + "'.");
                }
                else
                {
                    _loggingService.Log(LogType.Trace, "No IdP domain claim found from known schemas. DB domain will be used as fallback.");
                }

                // A mismatch is only logged and does not stop the login. For example,
                // "a.example.org" against "A.EXAMPLE.ORG" matches without a warning because case
                // is ignored.
                if (azureDomainClaim != null && !string.IsNullOrEmpty(azureDomainClaim.Value) &&
                    !string.IsNullOrEmpty(cfg.DomainName) &&
                    !azureDomainClaim.Value.Equals(cfg.DomainName, StringComparison.OrdinalIgnoreCase))
                {
                    _loggingService.Log(LogType.Warning, "IdP domain claim '" + azureDomainClaim.Type + "' value '" + azureDomainClaim.Value + "' differs from SAML config domain '" + cfg.DomainName + "'.");
                }

                // The name and role claim types are set explicitly, so the identity's Name
                // resolves to the name claim, which is set to the email below.
                var identity = new ClaimsIdentity(
                    "ExternalCookie",
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name",
                    "http://schemas.microsoft.com/ws/2008/06/identity/claims/role"

                    );

                // The new claims use the standard name identifier, email and name types with
                // issuer "Saml2", so later steps do not depend on the provider's own claim types.
                identity.AddClaim(new Claim(
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier",
                     azureIdClaim.Value,
                    "http://www.w3.org/2001/XMLSchema#string", "Saml2"));

                identity.AddClaim(new Claim(
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress",
                    azureEmailClaim.Value,
                    "http://www.w3.org/2001/XMLSchema#string", "Saml2"));

                identity.AddClaim(new Claim(
                    "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name",
                    azureEmailClaim.Value,
                    "http://www.w3.org/2001/XMLSchema#string", "Saml2"));

                // The SSODomain claim comes from the configured DomainName first, then from the
                // provider's domain claim. If both are empty, no SSODomain claim is added.
                if (!string.IsNullOrEmpty(cfg.DomainName))
                {
                    identity.AddClaim(new Claim(
                        "SSODomain",
                        cfg.DomainName,
                        "http://www.w3.org/2001/XMLSchema#string", "Saml2"));
                    _loggingService.Log(LogType.Trace, $"SAML domain resolved: {cfg.DomainName} (from SAML config xDomainID: {cfg.xDomainID})");
                }
                else if (azureDomainClaim != null && !string.IsNullOrEmpty(azureDomainClaim.Value))
                {
                    identity.AddClaim(new Claim(
                        "SSODomain",
                        azureDomainClaim.Value,
                        "http://www.w3.org/2001/XMLSchema#string", "Saml2"));
                    _loggingService.Log(LogType.Warning, "SAML config DomainName is empty — falling back to IdP domain claim.");
                }

                // SSO.INIT is "true" when the configuration has a single logout destination and
                // "false" otherwise. ToLower turns "True" into "true".
                var isSignOutProcess = !string.IsNullOrEmpty(config.SingleLogoutDestination?.ToString());
                identity.AddClaim(new Claim(
                        "SSO.INIT",
                         isSignOutProcess.ToString().ToLower(),
                        "http://www.w3.org/2001/XMLSchema#string", "Saml2"));

                // SingleOrDefault throws if the response carries more than one claim of this type,
                // and that failure ends in the error view.
                var nameIdClaim = claimsIdentity.Claims
                    .Where(x => x.Type.Equals("http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid",
                                StringComparison.InvariantCultureIgnoreCase))
                    .SingleOrDefault();

                var nameIdFormatClaim = claimsIdentity.Claims
                    .Where(x => x.Type.Equals("http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameidformat",
                                StringComparison.InvariantCultureIgnoreCase))
                    .SingleOrDefault();

                var sessionIndexClaim = claimsIdentity.Claims
                    .Where(x => x.Type.Equals("http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2sessionindex",
                                StringComparison.InvariantCultureIgnoreCase))
                    .SingleOrDefault();


                // The NameID, its format and the session index are copied with their original
                // issuers, because SAMLLogout reads them back from the signed-in principal to
                // build its logout request.
                if (nameIdClaim != null)
                {
                    identity.AddClaim(new Claim("http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameid",
                        nameIdClaim.Value,
                        "http://www.w3.org/2001/XMLSchema#string",
                        nameIdClaim.Issuer));
                };

                if (nameIdFormatClaim != null)
                {
                    identity.AddClaim(new Claim("http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2nameidformat",
                        nameIdFormatClaim.Value,
                        "http://www.w3.org/2001/XMLSchema#string",
                        nameIdFormatClaim.Issuer));
                };

                if (sessionIndexClaim != null)
                {
                    identity.AddClaim(new Claim("http://schemas.itfoxtec.com/ws/2014/02/identity/claims/saml2sessionindex",
                        sessionIndexClaim.Value,
                        "http://www.w3.org/2001/XMLSchema#string",
                        sessionIndexClaim.Issuer));

                };

                _loggingService.Log(LogType.Trace, "SAML authentication successful — NameIdentifier and Email claims resolved.");
                // Sign-in happens only after every check above has passed. Any exception returns
                // the error view before the redirect below is reached.
                _authenticationManager.SignIn(identity);
            }
            catch (Exception ex)
            {
                _loggingService.Log(ex);
                ModelState.AddModelError(string.Empty, ex.Message);
                return View("~/Views/Error/GeneralError.cshtml");
            }           
            _loggingService.Log(LogType.Trace, "Acs end");
            // This is reached only after a successful sign-in.
            return RedirectToRoute("AccountGetExternalLoginCallback");
        }

        /// <summary>
        /// Single Logout API to receive Response from IdP after Sign-out process has been completed.
        /// </summary>      
        /// <returns>Redirection to Sign-in page.</returns>
        [ExcludeAntiForgeryToken]
        public async Task<ActionResult> Slo()
        {
            // The provider's logout response is not parsed. Local sign-out happens whenever this
            // endpoint is hit.
            _loggingService.Log(LogType.Trace, "Single Logout response");
            try
            {               
                _loggingService.Log(LogType.Trace, "SAML SLO callback received from " + Request.Url?.Host);

                // Signs out of every listed authentication type, including the ExternalCookie type
                // that Acs signed in with, so no earlier login cookie survives.
                _authenticationManager.SignOut(
                    "OpenIdConnect", DefaultAuthenticationTypes.ApplicationCookie,
                    CookieAuthenticationDefaults.AuthenticationType, DefaultAuthenticationTypes.TwoFactorCookie,
                    DefaultAuthenticationTypes.ExternalCookie, DefaultAuthenticationTypes.ExternalBearer, "Federation", "Saml2");
            }
            catch (Exception ex)
            {
                // Sign-out errors are only logged. The user is still sent to the login route.
                _loggingService.Log(ex);
            }             
            return RedirectToRoute("HomeGetLogin");
        }

        private void Log(int logType, string message)
        {
            _loggingService.Log((LogType)logType, message);
        }
    }

}
