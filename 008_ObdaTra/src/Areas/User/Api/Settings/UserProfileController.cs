/*
 * Serves JSON endpoints for the signed-in user's own profile settings. Personal info, the address
 * grid, new entries, addresses and the password query are passed as request objects to MediatR
 * handlers, and their results are returned unchanged. Primary email, password change and
 * two-factor setup are handled here through the user manager and sign-in manager, keyed by the
 * current identity's user id. Most two-factor actions first check a TwoFA permission flag, then
 * verify a one-time code before they change TwoFactorEnabled, TwoFactorProvider or the stored
 * authenticator secret. Outcomes are reported as the strings "true" or "false" in
 * AuthenticationModel.Result.
 */
namespace ObdaTra.Areas.User.Api.Settings
{
    using ObdaTra.Attributes;
    using FENNOLIN.Entity.Identity;
    using FENNOLIN.Entity.ViewModels;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;
    using FENNOLIN.SL.Managers;
    using static FENNOLIN.SL.User.Settings.UserProfile;
    using MediatR;
    using Microsoft.AspNet.Identity;
    using OtpSharp;
    using System;
    using System.Configuration;
    using System.Linq;
    using System.Web.Mvc;

    /// <summary>
    /// Authorize means each action runs only for an authenticated user, so
    /// User.Identity.GetUserId() has an id to resolve. The route attributes expose each action at
    /// User/UserProfile/{action}.
    /// </summary>
    [Authorize]
    [RouteArea("User"), RoutePrefix("UserProfile"), Route("{action}")]
    public class UserProfileController : Controller
    {
        /// <summary>
        /// Dispatches the query and command objects of the profile endpoints to their handlers.
        /// </summary>
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        /// <summary>
        /// Used to re-issue the sign-in cookie after account changes and to send emailed two-factor
        /// codes.
        /// </summary>
        private readonly GartevioAppSignInManager _signInManager;
        /// <summary>
        /// Loads and saves the identity user record that all account and two-factor actions change.
        /// </summary>
        private readonly GartevioAppUserManager _userManager;

        public UserProfileController(IMediator mediator, IAuthUserContext authUserContext, GartevioAppSignInManager signInManager, GartevioAppUserManager userManager)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
            _signInManager = signInManager;
            _userManager = userManager;
        }

        /// <summary>
        /// The query object is bound from the request and sent unchanged. AllowGet is passed
        /// because MVC's Json result refuses GET requests unless told otherwise.
        /// </summary>
        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async System.Threading.Tasks.Task<JsonResult> PersonalInfo(PersonalInfoQuery personalinfo)
        {
            PersonalInfoModel result = await _mediator.Send(personalinfo);
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async System.Threading.Tasks.Task<JsonResult> GetAddressList(GridQuery gridQuery)
        {
            GridModel result = await _mediator.Send(gridQuery);
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> SavePersonalInfo(SavePersonalInfoModel personalinfo)
        {
            // The client sends the address list as a JSON string. It is turned into a
            // ContactAddressList array before dispatch. A null or empty string leaves AddressList
            // as model binding set it.
            if (!string.IsNullOrEmpty(personalinfo.AddressListString))
            {
                personalinfo.AddressList = ConversionUtils.DeserializeJsonString<ContactAddressList[]>(personalinfo.AddressListString);
            }
            SavePersonalInfoModelReturn result = await _mediator.Send(personalinfo);
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> AddAsNew(AddAsNewQuery NewInfo)
        {
            AddAsNewModel result = await _mediator.Send(NewInfo);
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> SavePassword(SavePasswordQuery password)
        {
            SavePasswordModel result = await _mediator.Send(password);
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// The explicit route matches the action name, so the URL is the same as under the {action}
        /// template.
        /// </summary>
        [HttpPost, Route("AddAddress")]
        public async System.Threading.Tasks.Task<JsonResult> AddAddress(AddAddressQuery querymodel)
        {
            var result = await _mediator.Send(querymodel);
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// No JSON body is returned, so success is an empty response. Every failure, including a
        /// missing user or a rejected update, surfaces as an exception.
        /// </summary>
        [HttpPost, Route("UpdatePrimaryEmail")]
        public async System.Threading.Tasks.Task UpdatePrimaryEmail(string newPrimaryEmail)
        {
            try
            {
                var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());

                if (user == null)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.ErrorInvalidUser);
                }

                // Trim removes surrounding whitespace only. No format check is done here, so any
                // check is left to UpdateAsync's validation.
                user.Email = newPrimaryEmail.Trim();

                var result = await _userManager.UpdateAsync(user);

                if (!result.Succeeded)
                {
                    var errorMessage = "Error Update Primary Email";
                    if (result.Errors.Any())
                    {
                        // Errors are joined with " ," so errors "A" and "B" give the message "A
                        // ,B".
                        errorMessage = String.Join(" ,", result.Errors);
                    }
                    throw new Exception(errorMessage);
                }

                // Signing in again builds a fresh non-persistent cookie identity from the updated
                // user record.
                await _signInManager.SignInAsync(user, isPersistent: false, rememberBrowser: false);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #region TwoFactorAuthentication

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async System.Threading.Tasks.Task<JsonResult> SendEmailAuthCode()
        {
            // Each two-factor action is gated by the TwoFA flag of the user loaded by
            // AppCodeExtension. When it is false, the action throws a localized permission
            // message.
            var UserLogin = AppCodeExtension.Load().User;
            if (!UserLogin.TwoFA)
            {
                throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
            }

            var result = new AuthenticationModel();
            var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());
            if (user != null)
            {
                result.Result = "true";
            }
            // In ASP.NET Identity, email codes are derived from the security stamp, so a new stamp
            // makes any earlier emailed code invalid.
            await _userManager.UpdateSecurityStampAsync(user.Id);
            // SendTwoFactorCodeAsync sends a code through the provider registered as
            // "emailtwofactor". A false return sets Result to "false", even after "true" was set
            // for a found user.
            if (!await _signInManager.SendTwoFactorCodeAsync("emailtwofactor"))
            {
                result.Result = "false";
            }
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        public async System.Threading.Tasks.Task<JsonResult> EnableGoogleTwoFactorAuthenticatorSetup()
        {
            var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());
            var viewmodel = new GoogleAuthenticatorViewModel();

            if (user != null)
            {
                var UserLogin = AppCodeExtension.Load().User;
                if (!UserLogin.TwoFA)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
                }

                // 20 random bytes make a 160-bit secret. Base32 uses 5 bits per character, so it
                // encodes to 32 characters.
                var key = KeyGeneration.GenerateRandomKey(20);
                // Without the app setting, the fallback format has {0} replaced by the user name.
                // The result labels the entry in the authenticator app.
                var AppName = System.Configuration.ConfigurationManager.AppSettings.Get("2fa:appName") ?? "WelsaRix({0})";
                string barcodeUrl = KeyUrl.GetTotpUrl(key, string.Format(AppName, user.UserName));

                // The secret is only returned to the client here, not stored. It is saved only
                // when VerifyGoogleAuthCode accepts a code made from it. If no user is found, an
                // empty view model is returned.
                viewmodel = new GoogleAuthenticatorViewModel
                {
                    SecretKey = Base32.Base32Encoder.Encode(key),
                    BarcodeUrl = barcodeUrl
                };
            }
            return this.Json(viewmodel, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<ActionResult> VerifyGoogleAuthCode(GoogleAuthenticatorViewModel viewModel)
        {
            var result = new AuthenticationModel();
            if (ModelState.IsValid)
            {
                var UserLogin = AppCodeExtension.Load().User;
                if (!UserLogin.TwoFA)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
                }

                System.Int64 timeStepMatched = 0;
                // The secret comes from the posted model, that is, the one the setup call handed
                // out. A matching code shows the authenticator app was set up with that secret.
                var otp = new Totp(Base32.Base32Encoder.Decode(viewModel.SecretKey));
                // VerificationWindow(2, 2) also accepts two time steps before and two after the
                // current one. With the usual 30-second step, codes up to about a minute early or
                // late pass.
                if (otp.VerifyTotp(viewModel.Code, out timeStepMatched, new VerificationWindow(2, 2)))
                {
                    var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());
                    // The provider name and secret are stored before two-factor is switched on, so
                    // later checks for this user use the authenticator secret.
                    user.TwoFactorProvider = "googletwofactorauthenticator";
                    user.GoogleAuthSecretKey = viewModel.SecretKey;
                    await _userManager.UpdateAsync(user);
                    await _userManager.SetTwoFactorEnabledAsync(user.Id, true);

                    // The cookie is re-issued with the remember-me and remember-browser choices
                    // posted with the code.
                    await _signInManager.SignInAsync(user, isPersistent: viewModel.RememberMe, rememberBrowser: viewModel.RememberBrowser);
                    result.Result = "true";
                }
                else
                {
                    result.Result = "false";
                }
            }
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<ActionResult> VerifyEmailAuthCode(VerifyCodeViewModel viewModel)
        {
            var result = new AuthenticationModel();
            var userIdentity = await _userManager.FindByIdAsync(User.Identity.GetUserId());
            // The provider is forced to the email provider, whatever the client posted.
            viewModel.Provider = "emailtwofactor";
            if (userIdentity != null)
            {
                var UserLogin = AppCodeExtension.Load().User;
                if (!UserLogin.TwoFA)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
                }

                if (await _userManager.VerifyTwoFactorTokenAsync(userIdentity.Id, viewModel.Provider, viewModel.Code))
                {
                    // The failed-access count is reset only after a correct code. If the reset
                    // does not succeed, nothing is changed and Result is not set.
                    IdentityResult resultsSucceeded = await _userManager.ResetAccessFailedCountAsync(userIdentity.Id);
                    if (resultsSucceeded.Succeeded)
                    {
                        userIdentity.TwoFactorEnabled = true;
                        userIdentity.TwoFactorProvider = "emailtwofactor";
                        // Clearing the authenticator secret leaves the email provider as the
                        // user's only second factor.
                        userIdentity.GoogleAuthSecretKey = null;
                        await _userManager.UpdateAsync(userIdentity);
                        // Rotating the stamp after saving makes the code just used, and any other
                        // emailed code, invalid.
                        await _userManager.UpdateSecurityStampAsync(userIdentity.Id);
                        result.Result = "true";
                    }
                }
                else
                {
                    // A wrong code increases the user's failed-access count, which counts toward
                    // lockout as the user manager is set up.
                    await _userManager.AccessFailedAsync(userIdentity.Id);
                    result.Result = "false";
                }
            }
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<ActionResult> DisableEmailAuthCode(VerifyCodeViewModel viewModel)
        {
            var result = new AuthenticationModel();
            var userIdentity = await _userManager.FindByIdAsync(User.Identity.GetUserId());
            viewModel.Provider = "emailtwofactor";
            if (userIdentity != null)
            {
                var UserLogin = AppCodeExtension.Load().User;
                if (!UserLogin.TwoFA)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
                }

                if (await _userManager.VerifyTwoFactorTokenAsync(userIdentity.Id, viewModel.Provider, viewModel.Code))
                {
                    IdentityResult resultsSucceeded = await _userManager.ResetAccessFailedCountAsync(userIdentity.Id);
                    if (resultsSucceeded.Succeeded)
                    {
                        // Disabling follows the same verify-then-reset steps as enabling, but
                        // clears the flag, the provider and the secret together.
                        userIdentity.TwoFactorEnabled = false;
                        userIdentity.TwoFactorProvider = null;
                        userIdentity.GoogleAuthSecretKey = null;
                        await _userManager.UpdateAsync(userIdentity);
                        await _userManager.UpdateSecurityStampAsync(userIdentity.Id);
                        result.Result = "true";
                    }
                }
                else
                {
                    await _userManager.AccessFailedAsync(userIdentity.Id);
                    result.Result = "false";
                }
            }
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> DisabledGoogleTwoFactor(GoogleAuthenticatorViewModel viewModel)
        {
            var result = new AuthenticationModel();
            if (ModelState.IsValid)
            {
                var UserLogin = AppCodeExtension.Load().User;
                if (!UserLogin.TwoFA)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
                }

                var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());

                System.Int64 timeStepMatched = 0;
                // Here the code is checked against the secret stored on the user, not a posted
                // one, so only the enrolled authenticator can switch two-factor off.
                var otp = new Totp(Base32.Base32Encoder.Decode(user.GoogleAuthSecretKey));
                if (otp.VerifyTotp(viewModel.Code, out timeStepMatched, new VerificationWindow(2, 2)))
                {

                    user.GoogleAuthSecretKey = null;

                    user.TwoFactorEnabled = false;
                    await _userManager.UpdateAsync(user);
                    // SetTwoFactorEnabledAsync stores the disabled flag through the user manager
                    // after UpdateAsync has saved the cleared secret.
                    await _userManager.SetTwoFactorEnabledAsync(user.Id, false);

                    await _signInManager.SignInAsync(user, isPersistent: viewModel.RememberMe, rememberBrowser: viewModel.RememberBrowser);
                    result.Result = "true";
                }
                else
                {
                    result.Result = "false";
                }
            }

            return this.Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> DisabledTwoFactor(VerifyCodeViewModel viewModel)
        {
            var result = new AuthenticationModel();
            if (ModelState.IsValid)
            {
                var UserLogin = AppCodeExtension.Load().User;
                if (!UserLogin.TwoFA)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.Permission2FA);
                }

                try
                {
                    var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());

                    // The code is checked with whatever provider the user currently has stored, so
                    // this one action can disable either email or authenticator two-factor.
                    if (await _userManager.VerifyTwoFactorTokenAsync(user.Id, user.TwoFactorProvider, viewModel.Code))
                    {
                        user.GoogleAuthSecretKey = null;
                        user.TwoFactorProvider = null;

                        user.TwoFactorEnabled = false;
                        await _userManager.UpdateAsync(user);
                        await _userManager.SetTwoFactorEnabledAsync(user.Id, false);
                        result.Result = "true";
                    }
                    else
                    {
                        result.Result = "false";
                    }
                }
                catch (Exception)
                {
                    // Any exception in the lookup, verification or update is reported as "false"
                    // instead of being rethrown.
                    result.Result = "false";
                }
            }
            return this.Json(result, JsonRequestBehavior.AllowGet);
        }
        #endregion

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> ChangePassword(ChangePasswordViewModel model)
        {
            try
            {
                var currentUser = await _userManager.FindByIdAsync(User.Identity.GetUserId());

                if (currentUser == null)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.ErrorInvalidUser);
                }

                var UserLogin = AppCodeExtension.Load().User;
                // Changing a password needs the PasswordReset permission flag. The checks run in
                // order: user exists, permission, current password, then the confirmation match.
                if (!UserLogin.PasswordReset)
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.PermissionResetPassword);
                }

                // Checking the current password first gives a localized message.
                // ChangePasswordAsync would also reject a wrong old password.
                if (!await _userManager.CheckPasswordAsync(currentUser, model.OldPassword))
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.ErrorInvalidCurrentPassword);
                }

                // The comparison is an exact, case-sensitive string equality.
                if (!model.NewPassword.Equals(model.ConfirmPassword))
                {
                    throw new Exception(WelsaRix.Web.Localization.User.Settings.SettingsResources.ErrorPasswordNotMatch);
                }

                // ChangePasswordAsync also checks the new password against the manager's password
                // validators. Their errors are joined into the thrown message.
                var result = await _userManager.ChangePasswordAsync(User.Identity.GetUserId(), model.OldPassword, model.NewPassword);
                if (!result.Succeeded)
                {
                    var errorMessage = "Error Change Password";
                    if (result.Errors.Any())
                    {
                        errorMessage = String.Join(" ,", result.Errors);
                    }
                    throw new Exception(errorMessage);
                }

                // On success the posted model is returned as the response body.
                return this.Json(model, JsonRequestBehavior.AllowGet);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [HttpPost]
        public async System.Threading.Tasks.Task<JsonResult> GetiDUser()
        {
            var user = await _userManager.FindByIdAsync(User.Identity.GetUserId());
            var model = new AuthenticationModel();
            // The boolean is sent as a digit string: true becomes "1" and false becomes "0".
            model.TwoFactorEnabled = Convert.ToInt32(user.TwoFactorEnabled).ToString();
            model.TwoFactorProvider = user.TwoFactorProvider;
            return this.Json(model, JsonRequestBehavior.AllowGet);
        }
    }
}
