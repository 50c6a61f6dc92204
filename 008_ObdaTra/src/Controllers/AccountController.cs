/*
 * Serves the account pages and endpoints of an ASP.NET MVC site: one-time file downloads,
 * invite-based registration, email confirmation, two-factor verification by sent code or TOTP
 * authenticator, password recovery, claim refresh, and external (OAuth/SSO) login with first-time
 * registration. Most actions read or change users through the injected user manager, sign people
 * in through the sign-in manager, and hand domain work to MediatR requests. The external flow runs
 * ExternalLogin, then ExternalLoginCallback, then either ExternalLoginConfirmation or, when a
 * second factor is required, SendCode and VerifyCode or the authenticator enrolment pages. Between
 * these steps the pending user is carried by the external and two-factor cookies, not by form
 * fields. Session entries link requests together: PartialLinkID keeps the requested page,
 * SamlReturnUrl overrides the post-login target, LoginProvider records the provider used, and
 * RecoveryIsError passes a recovery failure on to the confirmation page.
 */
namespace ObdaTra.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web.Mvc;
    using Boilerplate.Web.Mvc.Filters;
    using FENNOLIN.BP.Identity;
    using FENNOLIN.Entity.Api;
    using FENNOLIN.Entity.Identity;
    using FENNOLIN.Entity.Sdk;
    using FENNOLIN.Entity.Types;
    using FENNOLIN.Entity.ViewModels;
    using FENNOLIN.Migration;
    using FENNOLIN.SL.API.Configs;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.SL.Managers;
    using FENNOLIN.SL.Providers;
    using FENNOLIN.SL.Providers.Results;
    using FENNOLIN.SL.Services;
    using MediatR;
    using Microsoft.AspNet.Identity;
    using Microsoft.AspNet.Identity.Owin;
    using Microsoft.Owin.Security;
    using Newtonsoft.Json;
    using OtpSharp;
    using System.Security.Claims;
    using System.IO;
    using System.IO.Compression;
    using T = WelsaRix.Web.Localization.Global;
    using OnboardingResource = WelsaRix.Web.Localization.Admin.DomainManagement.OnboardingResource;
    using AddressType = FENNOLIN.Entity.Api.AddressType;
    using Role = FENNOLIN.Entity.Types.Role;
        /// <summary>
        /// The account controller.
        /// </summary>
        [Authorize]
        [NoLowercaseQueryString]
        public class AccountController : Controller
        {
            /// <summary>
            /// The _user manager.
            /// </summary>
            private readonly GartevioAppUserManager _userManager;

            /// <summary>
            /// The _sign in manager.
            /// </summary>
            private readonly GartevioAppSignInManager _signInManager;

            /// <summary>
            /// The _mediator.
            /// </summary>
            private readonly IMediator _mediator;

            /// <summary>
            /// The _resource handler.
            /// </summary>
            private readonly IResourceHandler _resourceHandler;
            /// <summary>
            /// OWIN authentication manager used directly to read the external login cookie, the
            /// two-factor cookie and the application cookie, and to sign out cookies in
            /// UpdateClaims; Authorize instead uses the sign-in manager's own AuthenticationManager
            /// property.
            /// </summary>
            private readonly IAuthenticationManager _authManager;
            /// <summary>
            /// Receives exceptions from password recovery and the informational JSON dumps of
            /// identity and sign-in results in ExternalLoginConfirmation.
            /// </summary>
            private readonly ILoggingService _loggingService;
            /// <summary>
            /// Maps external login info to a provider object that can contribute extra claims;
            /// every caller checks the returned provider, and the claims it yields, for null before
            /// using them.
            /// </summary>
            private readonly SSOAuthProviderFactory _SSOAuthProviderFactory;

            /// <summary>
            /// Initializes a new instance of the <see cref="AccountController"/> class.
            /// </summary>
            /// <param name="signInManager">
            /// The sign in manager.
            /// </param>
            /// <param name="userManager">
            /// The user manager.
            /// </param>
            public AccountController(
                GartevioAppSignInManager signInManager,
                GartevioAppUserManager userManager,
                IMediator mediator,
                IResourceHandler resourceHandler,
                ILoggingService loggingService,
                IAuthenticationManager authManager,
                SSOAuthProviderFactory SSOAuthProviderFactory)
            {
                // All dependencies are only stored here, with no null checks, so a missing
                // container registration surfaces at the first action that uses it rather than at
                // construction.
                _authManager = authManager;
                _resourceHandler = resourceHandler;
                _signInManager = signInManager;
                _userManager = userManager;

                _mediator = mediator;
                _loggingService = loggingService;
                _SSOAuthProviderFactory = SSOAuthProviderFactory;
            }

            #region General

            /// <summary>
            /// authorize specified on the route attribute
            /// </summary>
            /// <returns>
            /// The <see cref="ActionResult"/>.
            /// </returns>
            [HttpGet]
            [Route("Authorize", Name = "AccountGetAuthorized")]
            public ActionResult Authorize()
            {
                // Copies every claim of the already authenticated request user into a fresh
                // identity typed "Bearer" and reissues it as a persistent sign-in; the empty
                // result means the only effect of this action is the authentication response it
                // adds.
                var identity = new ClaimsIdentity(new ClaimsPrincipal(User).Claims.ToArray(), "Bearer");
                _signInManager.AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = true }, identity);

                return new EmptyResult();
            }

            /// <summary>
            /// DownloadFiles specified on the route attribute
            /// </summary>
            /// <param name="code">
            /// path code and file names
            /// </param>
            /// <returns>
            /// zip archive
            /// </returns>
            [HttpGet]
            [Route("DownloadFiles")]
            public async Task<ActionResult> DownloadFiles(string code)
            {

                // With the '|' separator the code verifies to a list of file paths; a code that
                // does not verify falls through to the not-found redirect at the end of the
                // action.
                if (_userManager.TryVerifyDownloadCode(code, out IEnumerable<string> filePaths, '|'))
                {
                    // Two separate GUIDs are used: one for a staging folder and one for the
                    // archive, which sits beside the folder rather than inside it, so
                    // CreateFromDirectory never meets its own output among its inputs.
                    var tmpDirectory = $"~/temp/{Guid.NewGuid()}/";
                    var tmpZipPath = Server.MapPath($"~/temp/{Guid.NewGuid()}.zip");
                    var qualifiedDiretory = Server.MapPath(tmpDirectory);
                    Directory.CreateDirectory(qualifiedDiretory);

                    // The archive name is fresh, but this delete still matters because
                    // ZipFile.CreateFromDirectory throws when the destination file already exists.
                    if (System.IO.File.Exists(tmpZipPath))
                    {
                        System.IO.File.Delete(tmpZipPath);
                    }

                    // Copy files to temporary directory and delete original files
                    foreach (var filePath in filePaths)
                    {
                        // Existence is checked file by file inside the loop, so by the time a
                        // missing path is found, the earlier entries of the list have already been
                        // copied into the staging folder and deleted from their source.
                        if (!System.IO.File.Exists(filePath))
                        {
                            return RedirectToRoute("ErrorGetNotFound");
                        }
                        // Files are flattened to their bare names with overwrite enabled, so two
                        // paths with the same name become one entry and the later one wins; for
                        // "a/report.pdf|b/report.pdf" the archive holds a single report.pdf taken
                        // from b.
                        System.IO.File.Copy(filePath, Path.Combine(qualifiedDiretory, Path.GetFileName(filePath)), true);
                        // Deleting each source after copying it means the files behind a code can
                        // be fetched only once.
                        System.IO.File.Delete(filePath);
                    }

                    // Package files to zip archive
                    ZipFile.CreateFromDirectory(qualifiedDiretory, tmpZipPath);

                    while (!tmpZipPath.IsFileReady()) ;
                    // The whole archive is loaded into memory because the staging folder and the
                    // zip are removed before the response is written.
                    byte[] dataBytes = System.IO.File.ReadAllBytes(tmpZipPath);


                    // The folder is emptied first because Directory.Delete without the recursive
                    // flag throws on a non-empty directory.
                    foreach (string file in Directory.EnumerateFiles(qualifiedDiretory))
                    {
                        System.IO.File.Delete(file);
                    }
                    Directory.Delete(qualifiedDiretory);
                    System.IO.File.Delete(tmpZipPath);

                    // The download name is fixed to Download.zip whatever the packed files are
                    // called.
                    return File(dataBytes, "application/zip", "Download.zip");

                }
                return RedirectToRoute("ErrorGetNotFound");
            }


            /// <summary>
            /// Single-file variant: the code must verify to one path that still exists; the file is
            /// read, typed by extension, deleted, and returned, so the link works once.
            /// </summary>
            [HttpGet]
            [Route("Downloads")]
            public async Task<ActionResult> Downloads(string code)
            {
                if (_userManager.TryVerifyDownloadCode(code, out string filePath) && System.IO.File.Exists(filePath))
                {
                    // Read fully before the delete below, since the response is built from these
                    // bytes and not from the file.
                    byte[] dataBytes = System.IO.File.ReadAllBytes(filePath);
                    FileInfo file = new FileInfo(filePath);
                    string contentType = "";
                    // The extension is lower-cased before matching, so "Report.XLSX" gives ".xlsx"
                    // and the spreadsheet type, while any unlisted extension such as ".docx" falls
                    // back to application/octet-stream.
                    switch (file.Extension.ToLower())
                    {
                        case ".pdf": contentType = "application/pdf"; break;
                        case ".xlsx": contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet"; break;
                        case ".csv": contentType = "text/csv"; break;
                        default: contentType = @"application/octet-stream"; break;

                    }
                    // The file is removed before the response is sent; the bytes are already in
                    // memory, so the download itself is unaffected.
                    System.IO.File.Delete(filePath);
                    return File(dataBytes, contentType, file.Name);
                }
                return RedirectToRoute("ErrorGetNotFound");
            }

            /// <summary>
            /// Only callers in the listed roles can reach this; it looks the client up by user id
            /// and asks the user manager to create a secret for it, returning the value as JSON.
            /// AllowGet is needed because MVC refuses JSON on GET requests by default.
            /// </summary>
            [HttpGet]
            [Route("ClientCredential")]
            [Authorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN, FAXAGENT, DISPATCH, RENDERER")]
            public async Task<JsonResult> ClientCredential(string clientId)
            {
                // Starts empty so an unknown client id yields an empty JSON string instead of an
                // error response.
                var secret = "";
                var user = await _userManager.FindByIdAsync(clientId);
                if (user != null)
                {
                    secret = await _userManager.CreateUserSecretAsync(user);
                }
                return Json(secret, JsonRequestBehavior.AllowGet);
            }

            /// <summary>
            /// Register.
            /// </summary>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [HttpGet]
            [AllowAnonymous]
            [Route("Register", Name = "AccountGetRegister")]
            public async Task<ActionResult> Register(string d, string returnUrl)
            {
                // The invite hash from the query string is checked by the InviteRegister request;
                // its result supplies the domain for the form or the message and reason for the
                // invalid page.
                var result = await _mediator.Send(new FENNOLIN.SL.Account.InviteRegister.Model
                {
                    Hash  = d
                });

                if (result.Success  )
                {
                    // The hash goes into the view model so the POST handler can check the invite
                    // again before creating anything.
                    return View(new RegisterViewModel(result.Domain, d));
                }

                ViewBag.Message = result.Message;
                ViewBag.Reason = result.Reason;
                return View("Invalid");
            }

            /// <summary>
            /// Register.
            /// </summary>
            /// <param name="model">
            /// The model.
            /// </param>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("Register", Name = "AccountPostRegister")]
            public async Task<ActionResult> Register(RegisterViewModel model)
            {
                // Without the hash the invite cannot be re-checked, so the request is treated the
                // same as an invalid invite.
                if (string.IsNullOrEmpty(model.HashData))
                {
                    ViewBag.Message = OnboardingResource.ViewErrorMessage;
                    ViewBag.Reason = OnboardingResource.ViewErrorReason;
                    return View("Invalid");
                }
                // HashData is Base64-decoded and read as UTF-8 before the RegisterCheck request;
                // malformed Base64 throws here and lands in the same catch as a failed check, so
                // every problem shows one invalid page.
                try
                {

                    // verify if email address is not take and registration is still open
                    var check = await _mediator.Send(new FENNOLIN.SL.Admin.DomainManagement.RegisterCheck.Request(Encoding.UTF8.GetString(Convert.FromBase64String(model.HashData))));
                    // A false check is turned into an exception only to reuse the catch block's
                    // invalid-page response.
                    if (!check)
                    {
                        throw new Exception("");
                    }
                }
                catch (Exception)
                {
                    ViewBag.Message = OnboardingResource.ViewErrorMessage;
                    ViewBag.Reason = OnboardingResource.ViewErrorReason;
                    return View("Invalid");
                }

                // Field validation runs only after the invite is confirmed, so a stale invite is
                // reported before any form errors.
                if (!ModelState.IsValid)
                {
                    // If we got this far, something failed, redisplay form
                    return View(model);
                }

                // Email is checked before username, so when both are taken only the email error
                // appears on the form.
                var user = _userManager.FindByEmail(model.Email);
                if (user != null)
                {
                    ModelState.AddModelError("Email", T.Message.ValRegErrorEmail);
                    return View(model);
                }

                user = _userManager.FindByName(model.Username);
                if (user != null)
                {
                    ModelState.AddModelError("Username", T.Message.ValRegErrorUsername);
                    return View(model);
                }


                // MediatR way
                try
                {
                    // Creates a local, password-based standard user in the invited domain with
                    // confirmation email sending turned on; the username falls back to the email
                    // when left empty, although the uniqueness check above used the raw Username
                    // value.
                    var result = await _mediator.Send(new CreateUserRequestModel
                    {
                        CallerID = "",
                        CompanyName = "",
                        CSID = "",
                        Desc = "",
                        DisplayName = model.Username,
                        DomainName = model.Domain,
                        Email = model.Email,
                        Fax = "",
                        FirstName = "",
                        IsActive = true,
                        IsExternalAuth = false,
                        LastName = "",
                        NOR = true,
                        NOS = true,
                        Password = model.Password,
                        PreferAddressType = AddressType.Email.ToString(),
                        RawFax = "",
                        Role = "Standard User",
                        UserName = (String.IsNullOrEmpty(model.Username) ? model.Email : model.Username),
                        SentEmailConfirmation = true
                    });
                    // The error text is lower-cased and routed to a field by the first keyword it
                    // contains, in this order: email, password, name or user, domain. For example
                    // "user name already exists" contains "user name" and goes to Username with
                    // the raw lower-cased text, and "invalid domain" reaches Domain only because
                    // it mentions none of the earlier words.
                    if (result.Status.Equals("error"))
                    {
                        var message = result.Message.ToLower();
                        if (message.Contains("email"))
                        {
                            ModelState.AddModelError("Email", T.Message.ValEmailMsg);
                        }
                        else if (message.Contains("password"))
                        {
                            ModelState.AddModelError("Password", T.Message.ValPassword);
                        }
                        else if (message.Contains("name") || message.Contains("user"))
                        {
                            ModelState.AddModelError("Username", message);
                        }
                        else if (message.Contains("domain"))
                        {
                            ModelState.AddModelError("Domain", T.Message.ValRegErrorDomain);
                        }
                        else
                        {
                            ModelState.AddModelError("", message);
                        }

                        return View(model);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the create request are shown as a form-level error with the
                    // exception message.
                    ModelState.AddModelError("", ex.Message);
                    return View(model);
                }

                // Registration ends on a success page without signing the new user in.
                return View("~/Views/Account/_Success.cshtml");
            }

            [HttpGet]
            [AllowAnonymous]
            [Route("Confirmation", Name = "AccountGetConfirmEmail")]
            public async Task<ActionResult> ConfirmEmail(string u, string c)
            {

                // Both the user id and the token are required; either one missing is a bad request
                // rather than an expired link.
                if (String.IsNullOrEmpty(c) || String.IsNullOrEmpty(u))
                {
                    return RedirectToRoute("ErrorGetBadRequest");
                }


                // Any failure of ConfirmEmailAsync, whether an expired, reused or mismatched
                // token, is shown as the same expired-email page.
                var result = await _userManager.ConfirmEmailAsync(u, c);
                if (result.Succeeded)
                {
                    return View("ConfirmEmail");
                }
                // If we got this far, something failed.
                return View("ExpiredEmail");
            }

            /// <summary>
            /// Handling NotifyTwoFactorTokenAsync and VerifyTwoFactorTokenAsync
            /// </summary>
            /// <param name="provider">
            /// provider.
            /// </param>
            /// <param name="returnUrl">
            /// The return url.
            /// </param>
            /// <param name="rememberMe">
            /// The remember me.
            /// </param>
            /// <param name="resendCode">
            /// The resend code.
            /// </param>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [HttpGet]
            [AllowAnonymous]
            [Route("SendCode", Name = "AccountGetSendEmailCode")]
            public async Task<ActionResult> SendCode(string provider, string returnUrl, bool rememberMe, bool resendCode = false)
            {
                // The pending user comes from the two-factor cookie through the private helper
                // below, not from the request.
                var userId = await GetVerifiedUserIdAsync();
                // The security stamp is changed before a code is generated; with the stock
                // stamp-based token providers this also means any code sent earlier no longer
                // verifies.
                await _userManager.UpdateSecurityStampAsync(userId);
                var token = await _userManager.GenerateTwoFactorTokenAsync(userId, provider);
                var result = await _userManager.NotifyTwoFactorTokenAsync(userId, provider, token);
                // A failed notification (for example no sender configured for the provider) ends
                // at the internal-error route instead of the code entry page.
                if (result.Succeeded == false)
                {
                    return RedirectToRoute("ErrorGetInternalServerError");
                }

                // The provider, target and flags are passed through the route so the code entry
                // page can post them back to the verifying action.
                return RedirectToRoute("AccountGetVerify", new { provider, returnUrl, rememberMe, resendCode });

            }

            [HttpGet]
            [AllowAnonymous]
            [Route("Verify", Name = "AccountGetVerify")]
            public async Task<ActionResult> VerifyCode(string provider, string returnUrl, bool rememberMe, bool resendCode)
            {

                // The entry form is only shown while a two-factor sign-in is pending; without one
                // the request is treated as bad.
                var userID = await _signInManager.GetVerifiedUserIdAsync();
                if (userID == null)
                {
                    return RedirectToRoute("ErrorGetBadRequest");
                }

                ViewBag.ReturnUrl = returnUrl;
                return View(new VerifyCodeViewModel
                {
                    Provider = provider,
                    ReturnUrl = returnUrl,
                    RememberMe = rememberMe,
                    ResendCode = resendCode
                });
            }

            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("Verify", Name = "AccountPostVerify")]
            public async Task<ActionResult> VerifyCode(VerifyCodeViewModel viewModel)
            {
                if (!ModelState.IsValid)
                {
                    return View(viewModel);
                }
                // The pending user id is read again on post, so the user cannot be switched
                // through form fields.
                var userId = await _signInManager.GetVerifiedUserIdAsync();
                UserIdentity user = await _userManager.FindByIdAsync(userId);
                if (user != null)
                {
                    // The code is checked against the provider named in the form for the pending
                    // user.
                    if (await _userManager.VerifyTwoFactorTokenAsync(user.Id, viewModel.Provider, viewModel.Code))
                    {
                        // The failed-attempt counter is reset before signing in; the sign-in steps
                        // below run only when that reset succeeds.
                        if ((await _userManager.ResetAccessFailedCountAsync(user.Id)).Succeeded)
                        {
                            // When the second factor follows an external login, the provider
                            // factory may add claims from the external cookie; they are placed on
                            // CustomClaims before SignInAsync so the new identity includes them.
                            var externalInfo = await _authManager.GetExternalLoginInfoAsync();
                            var authProvider = _SSOAuthProviderFactory.GetAuthProvider(externalInfo);
                            if (authProvider != null)
                            {
                                var claims = authProvider.GetClaims(externalInfo);
                                if (claims != null)
                                    _signInManager.CustomClaims = claims;
                            }

                            // When token is verified correctly, clear the access failed count used for lockout
                            await _signInManager.SignInAsync(user, viewModel.RememberMe, viewModel.RememberBrowser);
                            await _userManager.UpdateSecurityStampAsync(userId); // Update security stamp will kill user previous login session and will force user to login again
                        }
                    }
                    else
                    {
                        // A wrong code counts as a failed access; once that pushes the account
                        // into lockout the user is sent to the logout route.
                        await _userManager.AccessFailedAsync(user.Id);
                        if (await _userManager.IsLockedOutAsync(user.Id))
                        {
                            return RedirectToRoute("HomeGetLogout");
                        }

                        // The remaining attempts come from the accountlockmaxtries setting minus
                        // the current failure count; with a setting of 5 and 2 failures the
                        // message says 3 attempt(s) left. int.Parse throws when the setting is
                        // missing.
                        var maxTries = int.Parse(ConfigurationManager.AppSettings.Get("accountlockmaxtries"));
                        var tries = await _userManager.GetAccessFailedCountAsync(user.Id);

                        ModelState.AddModelError("Code", $"Invalid code. Warning: {maxTries - tries} attempt(s) left.");
                        return View(viewModel);
                    }
                }
                // Records the login for the pending user id once verification has passed.
                await _userManager.LastLoginHandler(userId);

                // The requested URL is kept in Session["PartialLinkID"] and matched by substring
                // before any locality check: "/app/user/inbox" goes to the user view route, a URL
                // containing "/admin/" goes to the admin view route even if it is absolute, other
                // local URLs are redirected to directly, and anything else lands on the user
                // index.
                if (!string.IsNullOrEmpty(viewModel.ReturnUrl))
                {
                    Session["PartialLinkID"] = viewModel.ReturnUrl;
                    if (viewModel.ReturnUrl.Contains("/user/"))
                        return RedirectToRoute("UserHomeGetUserView");
                    else if (viewModel.ReturnUrl.Contains("/admin/"))
                        return RedirectToRoute("AdminHomeGetAdminView");
                    else if (Url.IsLocalUrl(viewModel.ReturnUrl))
                        return Redirect(viewModel.ReturnUrl);
                    else
                        return RedirectToRoute("UserHomeGetUserIndex");
                }
                else
                {
                    return RedirectToRoute("UserHomeGetUserIndex");
                }
            }

            [HttpGet]
            [AllowAnonymous]
            [Route("GoogleTwoFactorAuthentication", Name = "AccountGetTwoFactorAuth")]
            public async Task<ActionResult> EnableGoogleTwoFactorAuthenticator(string provider, string returnUrl, bool rememberMe)
            {
                // Enrolment page for a TOTP authenticator; without a pending two-factor user it
                // renders an empty model.
                var userId = await _signInManager.GetVerifiedUserIdAsync();
                UserIdentity user = await _userManager.FindByIdAsync(userId);
                GoogleAuthenticatorViewModel viewModel = new GoogleAuthenticatorViewModel();

                if (user != null)
                {
                    // 20 random bytes form the shared secret; Base32 turns these 160 bits into 32
                    // characters for manual entry.
                    var key = KeyGeneration.GenerateRandomKey(20);
                    // The 2fa:appName setting is a format string whose {0} receives the user name,
                    // so with the default and user "jdoe" the account label ends in "(jdoe)".
                    var appName = ConfigurationManager.AppSettings.Get("2fa:appName") ?? "WelsaRix({0})";
                    var barcodeUrl = KeyUrl.GetTotpUrl(key, String.Format(appName, user.UserName));
                    // Both the Base32 secret and the otpauth URL go to the view; the secret is
                    // posted back with the first code, since nothing is stored until that code
                    // verifies.
                    viewModel = new GoogleAuthenticatorViewModel
                    {
                        ReturnUrl = returnUrl,
                        RememberMe = rememberMe,
                        SecretKey = Base32.Base32Encoder.Encode(key),
                        BarcodeUrl = barcodeUrl
                    };
                }

                return View(viewModel);
            }

            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("GoogleTwoFactorAuthentication", Name = "AccountPostTwoFactorAuth")]
            public async Task<ActionResult> EnableGoogleTwoFactorAuthenticator(GoogleAuthenticatorViewModel viewModel)
            {
                long timeStepMatched;

                if (!ModelState.IsValid)
                {
                    return View(viewModel);
                }

                var userId = await _signInManager.GetVerifiedUserIdAsync();
                UserIdentity user = await _userManager.FindByIdAsync(userId);


                // A user who already has a secret cannot enrol again through this page; replacing
                // a stored secret is rejected as a bad request.
                if (user != null && !string.IsNullOrEmpty(user.GoogleAuthSecretKey))
                {
                    return RedirectToRoute("ErrorGetBadRequest");
                }

                if (user != null)
                {
                    // The secret comes back from the form and is decoded from Base32; the window
                    // of 2 steps before and 2 after accepts, with OtpSharp's default 30-second
                    // step, codes up to a minute early or late.
                    var authenticator = new Totp(Base32.Base32Encoder.Decode(viewModel.SecretKey));
                    if (authenticator.VerifyTotp(viewModel.Code, out timeStepMatched, new VerificationWindow(2, 2)))
                    {
                        // As in VerifyCode, the failure counter is reset first and the secret is
                        // stored and the user signed in only when the reset succeeds.
                        if ((await _userManager.ResetAccessFailedCountAsync(user.Id)).Succeeded)
                        {
                            // When token is verified correctly, clear the access failed count used for lockout
                            var externalInfo = await _authManager.GetExternalLoginInfoAsync();
                            var authProvider = _SSOAuthProviderFactory.GetAuthProvider(externalInfo);
                            if (authProvider != null)
                            {
                                var claims = authProvider.GetClaims(externalInfo);
                                if (claims != null)
                                    _signInManager.CustomClaims = claims;
                            }
                            // The secret is saved only after a matching code, so a user who
                            // abandons enrolment keeps an empty key and is sent back here by the
                            // external login flows.
                            user.GoogleAuthSecretKey = viewModel.SecretKey;
                            await _userManager.UpdateAsync(user);
                            await _signInManager.SignInAsync(user, viewModel.RememberMe, viewModel.RememberBrowser);
                            await _userManager.UpdateSecurityStampAsync(userId); // Update security stamp will kill user previous login session and will force user to login again
                        }
                    }
                    else
                    {
                        // Failure handling mirrors VerifyCode: count the failure, log out on
                        // lockout, otherwise report the attempts left.
                        await _userManager.AccessFailedAsync(user.Id);
                        if (await _userManager.IsLockedOutAsync(user.Id))
                        {
                            return RedirectToRoute("HomeGetLogout");
                        }

                        // Same remaining-attempts arithmetic as in VerifyCode, taken from the
                        // accountlockmaxtries setting.
                        var maxTries = int.Parse(ConfigurationManager.AppSettings.Get("accountlockmaxtries"));
                        var tries = await _userManager.GetAccessFailedCountAsync(user.Id);

                        ModelState.AddModelError("Code", $"Invalid code. Warning: {maxTries - tries} attempt(s) left.");
                        return View(viewModel);
                    }
                }

                // Records the login and then routes by the return URL exactly as VerifyCode does.
                await _userManager.LastLoginHandler(userId);

                // Same routing rules as VerifyCode: the URL is stored in Session["PartialLinkID"],
                // "/user/" and "/admin/" substrings win, then local URLs, then the user index.
                if (!string.IsNullOrEmpty(viewModel.ReturnUrl))
                {
                    Session["PartialLinkID"] = viewModel.ReturnUrl;
                    if (viewModel.ReturnUrl.Contains("/user/"))
                        return RedirectToRoute("UserHomeGetUserView");
                    else if (viewModel.ReturnUrl.Contains("/admin/"))
                        return RedirectToRoute("AdminHomeGetAdminView");
                    else if (Url.IsLocalUrl(viewModel.ReturnUrl))
                        return Redirect(viewModel.ReturnUrl);
                    else
                        return RedirectToRoute("UserHomeGetUserIndex");
                }
                else
                {
                    return RedirectToRoute("UserHomeGetUserIndex");
                }
            }

            /// <summary>
            /// The forgot password.
            /// </summary>
            /// <returns>
            /// The <see cref="ActionResult"/>.
            /// </returns>
            [HttpGet]
            [AllowAnonymous]
            [Route("Recovery", Name = "AccountGetForgotPassword")]
            public ActionResult ForgotPassword()
            {
                return View();
            }

            /// <summary>
            /// The forgot password.
            /// </summary>
            /// <param name="model">
            /// The model.
            /// </param>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("Recovery", Name = "AccountPostForgotPassword")]
            public async Task<ActionResult> ForgotPassword(ForgotPasswordViewModel model)
            {

                // Any model error is reported against Email, whatever field actually failed.
                if (!ModelState.IsValid)
                {
                    ModelState.AddModelError("Email", "Must be a valid email address format");
                    return View();
                }

                // The account is looked up by username; an unknown or unconfirmed account gets the
                // same confirmation page as a real request, so the response does not tell the two
                // apart.
                UserIdentity user = await _userManager.FindByNameAsync(model.Username);
                if (user == null || !(await _userManager.IsEmailConfirmedAsync(user.Id)))
                {
                    // Don't reveal that the user does not exist or is not confirmed

                    // Possible hacker(s) is trying to break in the system. Simply make it look like no account exists with the given username.

                    // Possible user request is not confirmed; therefore prevent sending email again
                    return RedirectToRoute("AccountGetForgotPassConfirm");
                }
                try
                {
                    string code = await _userManager.GeneratePasswordResetTokenAsync(user.Id);
                    var domainId = _userManager.GetDomainID(user.Id);

                    var configServerUrl = await _mediator.Send(new FENNOLIN.SL.Common.ConfigServerUrl.Query()
                    {
                        ConfigId = "CONFIG.SERVER.URL",
                        DomainId = domainId.ToString()
                    });

                    var callbackUrl = configServerUrl.Url + "/reset?code=" + Url.Encode(code);

                    // The template's {username} placeholder gets the user name and
                    // $$CONFIG.SERVER.URL$$ gets the whole callback link, not just the base
                    // address.
                    var body = await _resourceHandler.Read(Server.MapPath("~/Common/Templates/EmailForgotPassword.txt"));
                    body = body.Replace("{username}", user.UserName);
                    body = body.Replace("$$CONFIG.SERVER.URL$$", callbackUrl);

                    // Email sent
                    await _userManager.SendEmailAsync(user.Id, "Reset Password", body);
                }
                catch (Exception ex)
                {
                    // A failure is logged and flagged in session; the user still lands on the same
                    // confirmation route, which reads the flag.
                    _loggingService.Log(ex);
                    Session.Add("RecoveryIsError", true);
                }

                return RedirectToRoute("AccountGetForgotPassConfirm");

            }

            [AllowAnonymous]
            [Route("RecoveryConfirmation", Name = "AccountGetForgotPassConfirm")]
            public async Task<ActionResult> ForgotPasswordConfirmation()
            {
                // The flag is shown once and then removed, so refreshing the confirmation page
                // shows the normal message.
                var isError = Session["RecoveryIsError"];
                bool isErrorBool;
                if (isError != null && bool.TryParse(isError.ToString(), out isErrorBool))
                {
                    ViewBag.IsError = isErrorBool;
                    Session.Remove("RecoveryIsError");
                }
                return View();
            }

            /// <summary>
            /// The reset password.
            /// </summary>
            /// <param name="code">
            /// The code.
            /// </param>
            /// <returns>
            /// The <see cref="ActionResult"/>.
            /// </returns>
            [HttpGet]
            [AllowAnonymous]
            [Route("Reset", Name = "AccountGetResetPassword")]
            public async Task<ActionResult> ResetPassword(string code)
            {
                // Only the presence of the code is checked here; the code is validated when the
                // form is posted, by ResetPasswordAsync.
                return string.IsNullOrEmpty(code) ? (ActionResult)View("Error") : View();
            }

            /// <summary>
            /// The reset password.
            /// </summary>
            /// <param name="model">
            /// The model.
            /// </param>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("Reset", Name = "AccountPostResetPassword")]
            public async Task<ActionResult> ResetPassword(ResetPasswordViewModel model)
            {
                if (!ModelState.IsValid)
                {
                    return View(model);
                }

                // username finder
                UserIdentity user = await _userManager.FindByNameAsync(model.Username);
                // An unknown username is reported on the Username field and the form is
                // redisplayed.
                if (user == null)
                {
                    ModelState.AddModelError("Username", "Does not exist in system");
                    return View();
                }

                // The user manager checks the posted code against this user and sets the new
                // password only when it is valid.
                IdentityResult result = await _userManager.ResetPasswordAsync(user.Id, model.Code, model.Password);
                if (result.Succeeded)
                {
                    return RedirectToRoute("AccountGetResetPassConfirm");
                }

                // Error(s)
                foreach (string error in result.Errors)
                {
                    if (error.Contains("Username"))
                    {
                        ModelState.AddModelError("Username", error);
                    }

                    if (error.Contains("Password"))
                    {
                        ModelState.AddModelError("Password", error);
                    }
                    else
                    {
                        ModelState.AddModelError("", error);
                    }

                }

                return View(model);
            }


            [AllowAnonymous]
            [Route("ResetConfirmation", Name = "AccountGetResetPassConfirm")]
            public async Task<ActionResult> ResetPasswordConfirmation()
            {
                return View();
            }


            /// <summary>
            /// Resends the email confirmation.
            /// </summary>
            /// <param name="u">
            /// The username or email address.
            /// </param>
            /// <returns>
            /// The <see cref="JsonResult"/>.
            /// </returns>
            [AllowAnonymous]
            [Route("ResendEmailConfirmation")]
            public async Task<JsonResult> ResendEmailConfirmation(string u)
            {
                // The value is tried as a username first and then as an email address.
                var user = await _userManager.FindByNameAsync(u);
                if (user == null)
                {
                    user = await _userManager.FindByEmailAsync(u);
                }

                if (user != null)
                {
                    // The collaborator is resolved from the MVC dependency resolver at call time
                    // rather than injected.
                    await DependencyResolver.Current.GetService<IIdentityCollaborator>().SendConfirmationEmail(user.Id, user.UserName);
                }
                // The reply is an empty JSON object whether or not an account was found, so the
                // caller cannot learn which names exist.
                return Json(new { }, JsonRequestBehavior.AllowGet);
            }

            /// <summary>
            /// when calling Update in controller, auth cookie rent role is not updated (claims issue)
            /// </summary>
            /// <returns></returns>
            [HttpGet]
            [Route("UpdateClaims")]
            public async Task UpdateClaims()
            {
                // Rebuilds the signed-in identity so the cookie reflects changed role or domain
                // data. DomainID and DomainConfigID are read from the current user context and
                // parsed as longs, so a missing or non-numeric value throws before anything
                // changes.
                IAuthUserContext authUserContext = DependencyResolver.Current.GetService<IAuthUserContext>();
                var query = new FENNOLIN.SL.Account.Claims.Query()
                {
                    DomainId = long.Parse(authUserContext["DomainID"]),
                    CurrentDomainId = long.Parse(authUserContext["DomainConfigID"]),
                };
                // The user id comes from the standard name-identifier claim of the current
                // context.
                string userId = authUserContext[@"http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier"];
                // The application cookie is authenticated before any sign-out or sign-in so its
                // persistence flag can be carried over; without a readable cookie the new sign-in
                // is non-persistent.
                AuthenticateResult authenticateResult = await _authManager.AuthenticateAsync("ApplicationCookie");
                IEnumerable<Claim> claims;
                bool isPersistent = authenticateResult?.Properties?.IsPersistent ?? false;
                await _userManager.UpdateSecurityStampAsync(authUserContext.UserId); // Update security stamp will kill user previous login session and will force user to login again
                // The external and two-factor cookies are cleared so only the rebuilt application
                // sign-in remains.
                _authManager.SignOut("ExternalCookie", "TwoFactorCookie");
                UserIdentity user = await _userManager.FindByIdAsync(userId);
                // Only the first role returned is sent with the claims query.
                query.Role = _userManager.GetRoles(user.Id).FirstOrDefault();
                claims = await _mediator.Send(query);
                // Signs in with the claims returned by the mediator, keeping the previous
                // persistence.
                await _signInManager.SignInAsync(user, claims, isPersistent, false);

            }


            #endregion

            /// <summary>
            /// The external login.
            /// </summary>
            /// <param name="provider">
            /// The provider.
            /// </param>
            /// <param name="domain">
            /// The domain.
            /// </param>
            /// <param name="returnUrl">
            /// The return url.
            /// </param>
            /// <returns>
            /// The <see cref="ActionResult"/>.
            /// </returns>
            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("ExternalLogin")]
            public ActionResult ExternalLogin(string provider, string domain, string returnUrl)
            {
                // Starts the external provider challenge; the provider returns to the callback
                // route, whose URL carries the domain and return URL as query values.
                return new ChallengeResult(provider, Url.RouteUrl("AccountGetExternalLoginCallback", new { domain = domain, returnUrl = returnUrl }));
            }

            /// <summary>
            /// The external login callback.
            /// </summary>
            /// <param name="returnUrl">
            /// The return url.
            /// </param>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [AllowAnonymous]
            [Route("ExternalOAuthCallback", Name = "AccountGetExternalLoginCallback")]
            public async Task<ActionResult> ExternalLoginCallback(string d, string returnUrl)
            {
                ViewBag.ReturnUrl = returnUrl;
                // Reads the external login cookie written by the provider challenge; without it
                // there is nothing to sign in with.
                ExternalLoginInfo loginInfo = await _authManager.GetExternalLoginInfoAsync();


                FENNOLIN.Entity.Dir.User fxUser = null;
                // Reset for every request so the login view only offers to resend confirmation
                // when the activation check below sets it.
                ViewBag.ShowResendEmailCon = false;

                if (loginInfo == null)
                {
                    return RedirectToRoute("HomeGetLogin");
                }

                UserIdentity user = null;

                // First check by login key
                user = await _userManager.FindAsync(loginInfo.Login);

                // Is this a new user
                if (user == null)
                {
                    // search by email if God - which means Google, Facebook, etc
                    user = await _userManager.FindByEmailAsync(loginInfo.Email);

                    // A person unknown by external login key and by email is offered registration
                    // only when registration:enable is true; bool.Parse throws if that setting is
                    // missing. When registration is off, the code carries on with no user and
                    // reaches the default sign-in branch.
                    if (user == null && bool.Parse(ConfigurationManager.AppSettings.Get("registration:enable")))
                    {

                        // The domain list has three sources in priority order: an SSODomain claim,
                        // then all configured domains when no d value was passed, then d alone.
                        string infodomain = GetDefaultDomain(loginInfo);

                        var model = new ExternalLoginConfirmationViewModel
                        {
                            Email = GetDefaultEmail(loginInfo),
                            Username = GetDefaultUsername(loginInfo),
                            Provider = loginInfo.Login.LoginProvider,
                            Domain = infodomain
                        };

                        // if domain is provided by SSO
                        if (!string.IsNullOrEmpty(infodomain))
                        {
                            model.Domain = infodomain;
                            model.DomainList = new List<SelectListItem>
                            {
                                new SelectListItem { Text = infodomain, Value = infodomain }
                            };

                            // A domain named by the SSO claim must exist in the Domains table,
                            // matched case-insensitively, or the login page shows an error.
                            if (DependencyResolver.Current.GetService<WelsaRixDbContext>().Domains.FirstOrDefault(x => x.DomainName.Equals(infodomain, StringComparison.InvariantCultureIgnoreCase)) == null)
                            {
                                ModelState.AddModelError("", $"Unable to locate domain name {infodomain}");
                                return View("~/Views/Home/Login.cshtml");
                            }

                        }
                        else if (string.IsNullOrEmpty(d)) // if there is no query string passed
                        {
                            model.DomainList = CollectDomainConfig();
                        }
                        else
                        {
                            model.DomainList = new List<SelectListItem>
                            {
                                new SelectListItem { Text = d, Value = d }
                            };
                        }

                        return View("ExternalLoginConfirmation", model);
                    }

                }
                if (user != null)
                {
                    // Users without a FxUsers row skip both checks below; those with one must be
                    // active (IsUserActive equal to 1) and belong to an active domain.
                    fxUser = DependencyResolver.Current.GetService<WelsaRixDbContext>().FxUsers.FirstOrDefault(x => x.UID == user.Id);
                    if (fxUser != null)
                    {
                        if (fxUser.IsUserActive != 1)
                        {
                            ModelState.AddModelError("", T.Message.ValLoginFailed);
                            return View("~/Views/Home/Login.cshtml");
                        }
                        if (DependencyResolver.Current.GetService<WelsaRixDbContext>().Domains.FirstOrDefault(x => x.DomainID == fxUser.DomainID && x.IsActive == true) == null)
                        {
                            ModelState.AddModelError("", $"Unable to authenticate. Please contact System Administrator");
                            return View("~/Views/Home/Login.cshtml");
                        }
                    }

                    // When accactivation:enable is true, an unconfirmed email blocks sign-in and
                    // the login view is told to offer a resend for this username.
                    if (bool.Parse(ConfigurationManager.AppSettings.Get("accactivation:enable")) && !_userManager.IsEmailConfirmed(user.Id))
                    {
                        ModelState.AddModelError("", "Email address not verified. Please check your email.");
                        ViewBag.ShowResendEmailCon = true;
                        ViewBag.Username = user.UserName;
                        return View("~/Views/Home/Login.cshtml");
                    }
                }


                // Provider-specific claims are placed on the sign-in manager just before the
                // external sign-in and cleared right after it, so a later sign-in through the same
                // manager does not pick them up.
                var ssoProvider = _SSOAuthProviderFactory.GetAuthProvider(loginInfo);

                if (ssoProvider != null)
                {
                    var claims = ssoProvider.GetClaims(loginInfo);
                    if (claims != null)
                        _signInManager.CustomClaims = claims;
                }

                // External sign-ins here are never persistent.
                SignInStatus result = await _signInManager.ExternalSignInAsync(loginInfo, isPersistent: false);
                _signInManager.CustomClaims = null;
                switch (result)
                {
                    case SignInStatus.Success:
                        if (fxUser != null)
                        {
                            // Writes a session trail entry with the user id and client address.
                            FENNOLIN.Log.LoggerManager.LogActionSessionTrail(FENNOLIN.SL.Extension.AppExtensions.DbConnection, FENNOLIN.Log.ActionSessionTrailType.LogoffSuccess, fxUser.UserID, "", "", Request.UserHostAddress);
                        }
                        Session["LoginProvider"] = loginInfo.Login.LoginProvider; // needed for multi logout function
                        // A non-local return URL is dropped, but a non-empty SamlReturnUrl in
                        // session then takes precedence over whatever return URL remains.
                        if (!string.IsNullOrEmpty(returnUrl) && !Url.IsLocalUrl(returnUrl))
                        {
                            returnUrl = null;
                        }
                                                                                  // See if there is SAML still needed to be sent
                        var samlReturnUrl = Session["SamlReturnUrl"];
                        if (samlReturnUrl != null && !string.IsNullOrEmpty(samlReturnUrl.ToString()))
                        {
                            returnUrl = samlReturnUrl.ToString();
                        }

                        // Without a target the user goes home; otherwise the target is kept in
                        // PartialLinkID and "/user/" or "/admin/" substrings select the shell
                        // routes, with any other URL redirected to directly.
                        if (string.IsNullOrEmpty(returnUrl))
                        {
                            return RedirectToRoute("HomeGetIndex");
                        }
                        else
                        {
                            Session["PartialLinkID"] = returnUrl;
                            if (returnUrl.Contains("/user/"))
                                return RedirectToRoute("UserHomeGetUserView");
                            else if (returnUrl.Contains("/admin/"))
                                return RedirectToRoute("AdminHomeGetAdminView");
                            else
                                return Redirect(returnUrl);
                        }

                    // Locked-out accounts get the lockout message on the login page.
                    case SignInStatus.LockedOut:
                        ModelState.AddModelError("", T.Message.ValLoginLocked);
                        if (fxUser != null)
                        {
                            FENNOLIN.Log.LoggerManager.LogActionSessionTrail(FENNOLIN.SL.Extension.AppExtensions.DbConnection, FENNOLIN.Log.ActionSessionTrailType.LogoffFailedLockedOut, fxUser.UserID, "", "", Request.UserHostAddress);
                        }
                        return View("~/Views/Home/Login.cshtml");

                    case SignInStatus.RequiresVerification:
                        if (fxUser != null)
                        {
                            FENNOLIN.Log.LoggerManager.LogActionSessionTrail(FENNOLIN.SL.Extension.AppExtensions.DbConnection, FENNOLIN.Log.ActionSessionTrailType.LoginFailedRequiresVerification, fxUser.UserID, "", "", Request.UserHostAddress);
                        }
                        // The user is read again by provider and key, since this is the account
                        // the pending two-factor sign-in belongs to.
                        user = await _userManager.FindAsync(new UserLoginInfo(loginInfo.Login.LoginProvider, loginInfo.Login.ProviderKey));
                        // Users set to the authenticator provider but without a stored secret are
                        // sent to enrolment first; every other provider goes through SendCode.
                        if (user.TwoFactorProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(user.GoogleAuthSecretKey))
                        {
                            return RedirectToRoute("AccountGetTwoFactorAuth", new { provider = user.TwoFactorProvider, returnUrl = returnUrl, rememberMe = false });
                        }
                        return RedirectToRoute("AccountGetSendEmailCode", new { provider = user.TwoFactorProvider, returnUrl = returnUrl, rememberMe = false });

                    default:

                        if (fxUser != null)
                        {

                            FENNOLIN.Log.LoggerManager.LogActionSessionTrail(FENNOLIN.SL.Extension.AppExtensions.DbConnection, FENNOLIN.Log.ActionSessionTrailType.LogoffFailedUnknownUser, fxUser.UserID, "", "", Request.UserHostAddress);
                        }
                        // Reached on failure: the person may register when registration is
                        // enabled, or when a FxUsers row exists, in which case the form is limited
                        // to that user's own domain.
                        ViewBag.ReturnUrl = returnUrl;
                        // If the user does not have an account, then prompt the user to create an account
                        if (bool.Parse(ConfigurationManager.AppSettings.Get("registration:enable")) || fxUser != null)
                        {

                            var model = new ExternalLoginConfirmationViewModel
                            {
                                Email = GetDefaultEmail(loginInfo),
                                Username = GetDefaultUsername(loginInfo),
                                Provider = loginInfo.Login.LoginProvider
                            };

                            // Domain priority here is the SSODomain claim, then the existing
                            // user's domain, then all configured domains when no d was passed,
                            // then d alone.
                            string infodomain = GetDefaultDomain(loginInfo);

                            // if domain is provided by SSO
                            if (!string.IsNullOrEmpty(infodomain))
                            {
                                model.Domain = infodomain;
                                model.DomainList = new List<SelectListItem>
                                {
                                    new SelectListItem { Text = infodomain, Value = infodomain }
                                };

                                // As in the new-user branch, a claimed domain must exist in the
                                // Domains table or the login page shows an error.
                                if (DependencyResolver.Current.GetService<WelsaRixDbContext>().Domains.FirstOrDefault(x => x.DomainName.Equals(infodomain, StringComparison.InvariantCultureIgnoreCase)) == null)
                                {
                                    ModelState.AddModelError("", $"Unable to locate domain name {infodomain}");
                                    return View("~/Views/Home/Login.cshtml");
                                }

                            }
                            else if (fxUser != null) // if user exist in welsarix database
                            {
                                model.DomainList = GetUserDomain(fxUser.DomainID);

                            }
                            else if (string.IsNullOrEmpty(d)) // if there is no query string passed
                            {
                                model.DomainList = CollectDomainConfig();
                            }
                            else
                            {
                                model.DomainList = new List<SelectListItem>
                                {
                                    new SelectListItem { Text = d, Value = d }
                                };
                            }


                            return View("ExternalLoginConfirmation", model);
                        }

                        // let session know what last login provider was selected
                        Session["LoginProvider"] = loginInfo.Login.LoginProvider;

                        // With registration not offered and no return URL, the login page shows a
                        // not-authorized message naming the web:title setting.
                        if (string.IsNullOrEmpty(returnUrl))
                        {
                            var title = ConfigurationManager.AppSettings.Get("web:title");

                            ModelState.AddModelError("", $"You are not authorized to use this site. Please contact {title} help desk.");
                            return View("~/Views/Home/Login.cshtml");
                        }
                        else
                        {
                            // what about users - going from one site to another
                            if (!Url.IsLocalUrl(returnUrl))
                            {
                                // A non-local return URL is replaced by an empty string before the
                                // redirect.
                                returnUrl = "";
                            }

                            return Redirect(returnUrl);
                        }
                }
            }

            /// <summary>
            /// Builds a list holding just the domain with the given id, named for both text and
            /// value; an unknown id gives an empty list.
            /// </summary>
            private IList<SelectListItem> GetUserDomain(long id)
            {
                List<SelectListItem> items = new List<SelectListItem>();
                var domain = DependencyResolver.Current.GetService<WelsaRixDbContext>().Domains.FirstOrDefault(x => x.DomainID == id);
                if (domain != null)
                {
                    items.Add(new SelectListItem { Text = domain.DomainName, Value = domain.DomainName });
                }
                return items;
            }

            /// <summary>
            /// The external login confirmation.
            /// </summary>
            /// <param name="model">
            /// The model.
            /// </param>
            /// <param name="returnUrl">
            /// The return url.
            /// </param>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            [HttpPost]
            [AllowAnonymous]
            [ValidateAntiForgeryToken]
            [Route("ExternalOAuthRegistration", Name = "AccountPostExternalLoginConfirmation")]
            public async Task<ActionResult> ExternalLoginConfirmation(ExternalLoginConfirmationViewModel model, string returnUrl)
            {

                // The drop-down is refilled from configuration on every post, replacing the
                // narrower list the callback built, so a redisplayed form always has options.
                model.DomainList = CollectDomainConfig();
                // The external cookie must still be present; the provider name is then taken from
                // it rather than from the posted form.
                ExternalLoginInfo loginInfo = await _authManager.GetExternalLoginInfoAsync();
                if (loginInfo == null)
                {
                    ModelState.AddModelError("", "Unable to retrieve data from the provider.");
                    return View(model);
                }

                model.Provider = loginInfo.Login.LoginProvider;


                if (!ModelState.IsValid)
                {
                    return View(model);
                }

                // An existing account with this email gets the external login linked to it further
                // down; otherwise a new external account is created.
                var user = await _userManager.FindByEmailAsync(model.Email);
                if (user == null) // if no existing user - create new user
                {
                    // verify email address
                    if (_userManager.FindByEmail(model.Email) != null)
                    {
                        ModelState.AddModelError("Email", T.Message.ValRegErrorEmail);
                        return View(model);
                    }

                    // The chosen username must also be free before creation.
                    user = _userManager.FindByName(model.Username);
                    if (user != null)
                    {
                        ModelState.AddModelError("Username", T.Message.ValRegErrorUsername);
                        return View(model);
                    }
                    // MediatR way
                    try
                    {
                        // Creates an external-auth standard user with an empty password and
                        // attaches the external login at creation, which lets ExternalSignInAsync
                        // succeed immediately afterwards.
                        var result = await _mediator.Send(new CreateUserRequestModel
                        {
                            CallerID = "",
                            CompanyName = "",
                            CSID = "",
                            Desc = "",
                            DisplayName = model.Username,
                            DomainName = model.Domain,
                            Email = model.Email,
                            Fax = "",
                            FirstName = "",
                            IsActive = true,
                            IsExternalAuth = true,
                            LastName = "",
                            NOR = false,
                            NOS = false,
                            Password = "",
                            PreferAddressType = AddressType.Email.ToString(),
                            RawFax = "",
                            Role = Role.StandardUser.ToString(),
                            UserName = model.Username,
                            UserLoginInfo = loginInfo.Login
                        });
                        // Error text is routed by the same keyword order as in Register: email,
                        // password, name or user, domain, then form-level.
                        if (result.Status.Equals("error"))
                        {
                            var message = result.Message.ToLower();
                            if (message.Contains("email"))
                            {
                                ModelState.AddModelError("Email", T.Message.ValEmailMsg);
                            }
                            else if (message.Contains("password"))
                            {
                                ModelState.AddModelError("Password", T.Message.ValPassword);
                            }
                            else if (message.Contains("name") || message.Contains("user"))
                            {
                                ModelState.AddModelError("Username", message);
                            }
                            else if (message.Contains("domain"))
                            {
                                ModelState.AddModelError("Domain", T.Message.ValRegErrorDomain);
                            }
                            else
                            {
                                ModelState.AddModelError("", message);
                            }

                            return View(model);
                        }

                        // sign in user
                        var signInResult = await _signInManager.ExternalSignInAsync(loginInfo, isPersistent: false);
                        // Success follows the usual target rules, with a non-local URL dropped and
                        // SamlReturnUrl taking precedence; every other status, including a
                        // required second factor, redisplays the form.
                        switch (signInResult)
                        {
                            case SignInStatus.Success:
                                if (!string.IsNullOrEmpty(returnUrl) && !Url.IsLocalUrl(returnUrl))
                                {
                                    returnUrl = null;
                                }
                                // See if there is SAML still needed to be sent
                                var samlReturnUrl = Session["SamlReturnUrl"];
                                if (samlReturnUrl != null && !string.IsNullOrEmpty(samlReturnUrl.ToString()))
                                {
                                    returnUrl = samlReturnUrl.ToString();
                                }
                                if (string.IsNullOrEmpty(returnUrl))
                                {
                                    return RedirectToRoute("HomeGetIndex");
                                }
                                else
                                {
                                    return Redirect(returnUrl);
                                }

                            case SignInStatus.Failure:
                            default:
                                return View(model);
                        }

                    }
                    catch (Exception ex)
                    {
                        ModelState.AddModelError("", ex.Message);
                        return View(model);
                    }
                }

                // link user credentials to login info
                var resultInfo = await _userManager.AddLoginAsync(user.Id, loginInfo.Login);
                _loggingService.Log(LogType.Info, "IdentityResult: " + JsonConvert.SerializeObject(resultInfo));
                if (!resultInfo.Succeeded)
                {
                    return View(model);
                }

                // sign in
                var signInResult2 = await _signInManager.ExternalSignInAsync(loginInfo, isPersistent: false);
                _loggingService.Log(LogType.Info, "signInResult: " + JsonConvert.SerializeObject(signInResult2));

                // Unlike the new-user path, this path handles a required second factor and sends
                // the user to authenticator enrolment or SendCode by their provider.
                switch (signInResult2)
                {
                    case SignInStatus.Success:
                        if (!string.IsNullOrEmpty(returnUrl) && !Url.IsLocalUrl(returnUrl))
                        {
                            returnUrl = null;
                        }
                        var samlReturnUrl = Session["SamlReturnUrl"];
                        if (samlReturnUrl != null && !string.IsNullOrEmpty(samlReturnUrl.ToString()))
                        {
                            returnUrl = samlReturnUrl.ToString();
                        }
                        if (string.IsNullOrEmpty(returnUrl))
                        {
                            return RedirectToRoute("HomeGetIndex");
                        }
                        else
                        {
                            return Redirect(returnUrl);
                        }
                    case SignInStatus.RequiresVerification:
                        user = await _userManager.FindAsync(new UserLoginInfo(loginInfo.Login.LoginProvider, loginInfo.Login.ProviderKey));
                        if (user.TwoFactorProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(user.GoogleAuthSecretKey))
                        {
                            return RedirectToRoute("AccountGetTwoFactorAuth", new { provider = user.TwoFactorProvider, returnUrl = returnUrl, rememberMe = false });
                        }
                        else
                        {
                            return RedirectToRoute("AccountGetSendEmailCode", new { provider = user.TwoFactorProvider, returnUrl = returnUrl, rememberMe = false });
                        }
                    case SignInStatus.Failure:
                    default:
                        break;
                }

                // Failure and any status not handled above end on the form again.
                return View(model);

            }

            #region Helpers

            /// <summary>
            /// Uses the provider's default user name when it has one; otherwise it takes the first
            /// "name" or standard name claim, matched case-insensitively, and returns the empty
            /// default if neither claim exists.
            /// </summary>
            private string GetDefaultUsername(ExternalLoginInfo loginInfo)
            {
                if (string.IsNullOrEmpty(loginInfo.DefaultUserName))
                {
                    var claim = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type.Equals("name", StringComparison.InvariantCultureIgnoreCase) || x.Type.Equals("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", StringComparison.InvariantCultureIgnoreCase));
                    if (claim != null)
                    {
                        return claim.Value;
                    }
                }

                return loginInfo.DefaultUserName;
            }

            /// <summary>
            /// Prefers the provider's email; otherwise takes the first claim typed email, UPN or
            /// standard email address, in claim order, so a UPN listed before the email claim wins.
            /// </summary>
            private string GetDefaultEmail(ExternalLoginInfo loginInfo)
            {
                if (string.IsNullOrEmpty(loginInfo.Email))
                {
                    var claim = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type.Equals("email", StringComparison.InvariantCultureIgnoreCase) ||
                                                                x.Type.Equals("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/upn", StringComparison.InvariantCultureIgnoreCase) ||
                                                                x.Type.Equals("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress", StringComparison.InvariantCultureIgnoreCase));
                    if (claim != null)
                    {
                        return claim.Value;
                    }
                }

                return loginInfo.Email;
            }

            /// <summary>
            /// Returns the SSODomain claim value or an empty string, never null, which is why
            /// callers test it with IsNullOrEmpty.
            /// </summary>
            private string GetDefaultDomain(ExternalLoginInfo loginInfo)
            {
                var claim = loginInfo.ExternalIdentity.Claims.FirstOrDefault(x => x.Type.Equals("SSODomain", StringComparison.InvariantCultureIgnoreCase));
                if (claim != null)
                {
                    return claim.Value;
                }
                return "";
            }

            /// <summary>
            /// The get verified user id async.
            /// </summary>
            /// <returns>
            /// The <see cref="Task"/>.
            /// </returns>
            private async Task<string> GetVerifiedUserIdAsync()
            {
                // Reads the two-factor cookie directly and returns its user id, or null when the
                // cookie, its identity or the id is missing.
                AuthenticateResult result = await _authManager.AuthenticateAsync(DefaultAuthenticationTypes.TwoFactorCookie);
                if (result != null && result.Identity != null && !string.IsNullOrEmpty(result.Identity.GetUserId()))
                {
                    return result.Identity.GetUserId();
                }

                return null;
            }

            /// <summary>
            /// returns a list of domain
            /// </summary>
            /// <returns></returns>
            private IList<SelectListItem> CollectDomainConfig()
            {
                // Lists every instance of the domainSection configuration section in file order,
                // using each name as both text and value.
                DomainSectionConfigs section = (DomainSectionConfigs)ConfigurationManager.GetSection("domainSection");
                List<SelectListItem> items = new List<SelectListItem>();
                foreach (DomainSectionElement config in section.Instances)
                {
                    items.Add(new SelectListItem { Text = config.Name, Value = config.Name });
                }
                return items;
            }
            #endregion
        }
}
