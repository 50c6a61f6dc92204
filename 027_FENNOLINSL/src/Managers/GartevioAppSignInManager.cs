/*
 * Signs users in with ASP.NET Identity, checking either the stored password or an external login
 * check keyed by client IP, counting failures toward lockout, and sending users with two-factor
 * enabled to a separate verification step. Two properties carry state between calls: Remember is
 * set just before a sign-in so that the identity-creation override can read it, and CustomClaims,
 * when set, routes the standard SignInAsync to an overload that merges those claims into the new
 * identity. Both password paths share the helpers that decide between a two-factor cookie and a
 * full sign-in.
 */
namespace FENNOLIN.SL.Managers
{
    using FENNOLIN.BP.Dir;
    using FENNOLIN.DL.DC;
    using FENNOLIN.Entity.Identity;
    using FENNOLIN.SL.Extension;
    using Microsoft.AspNet.Identity;
    using Microsoft.AspNet.Identity.Owin;
    using Microsoft.Owin.Security;
    using System;
    using System.Threading.Tasks;
    using System.Security.Authentication;
    using System.Security.Claims;
    using System.Security.Principal;
    using System.Linq;

    public class GartevioAppSignInManager : SignInManager<UserIdentity, string>
    {
        public GartevioAppSignInManager(GartevioAppUserManager userManager, IAuthenticationManager authenticationManager)

            : base(userManager, authenticationManager)

        {
        }

        public bool Remember { get; set; }
        
        public Claim[] CustomClaims { get; set; }

        public override async Task<bool> SendTwoFactorCodeAsync(string provider)
        {

            // The user id comes from the "UID" value of the current principal, read through the
            // Get extension, not from a method argument.
            var userId = AuthenticationManager.User.Get("UID");
            var token = await UserManager.GenerateTwoFactorTokenAsync(userId, provider);
            var result = await UserManager.NotifyTwoFactorTokenAsync(userId, provider, token);
            return result.Succeeded;
        }

        /// <summary>
        /// For each incoming claim type the first existing claim of that type is removed before all
        /// incoming claims are added, so incoming values win; several incoming claims of one type
        /// are all kept.
        /// </summary>
        public async Task SignInAsync(UserIdentity user, System.Collections.Generic.IEnumerable<Claim> claims, bool isPersistent, bool rememberBrowser)
        {
            var userIdentity = await ((GartevioAppUserManager)UserManager).CreateIdentityAsync(user, AuthenticationType, rememberBrowser);
            if (claims.Any())
            {
                foreach (var claim in claims) // remove old claims
                {
                    var oldClaim = userIdentity.FindFirst(claim.Type);
                    if (oldClaim != null)
                        userIdentity.RemoveClaim(oldClaim);
                }
                userIdentity.AddClaims(claims);
            }
            if (rememberBrowser)
            {
                // Adding the remember-browser identity makes TwoFactorBrowserRememberedAsync
                // return true for this user on later sign-ins, which skips the verification step.
                var rememberBrowserIdentity = AuthenticationManager.CreateTwoFactorRememberBrowserIdentity(ConvertIdToString(user.Id));
                AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, userIdentity, rememberBrowserIdentity);
            }
            else
            {
                AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, userIdentity);
            }
        }

        /// <summary>
        /// Custom sign in that adds the two factor logic around our standard password sign in method (PasswordSignInAsync)
        /// </summary>

        public async Task<SignInStatus> PasswordSignInAsync(UserIdentity user, string password, bool isPersistent, bool rememberBrowser, bool shouldLockout)
        {
            if (UserManager == null)
            {
                return SignInStatus.Failure;
            }
            if (user == null)
            {
                return SignInStatus.Failure;
            }
            // Lockout is checked before the password, so a locked account gets LockedOut even with
            // the correct password.
            if (await UserManager.IsLockedOutAsync(user.Id))
            {
                return SignInStatus.LockedOut;
            }
            if (await UserManager.CheckPasswordAsync(user, password))
            {
                // The failed-attempt count is reset here only when two-factor is off.
                if (!await InternalIsTwoFactorEnabled(user))
                {
                    await UserManager.ResetAccessFailedCountAsync(user.Id);
                }
                return await InternalSignInOrTwoFactor(user, isPersistent, rememberBrowser);
            }
            // With shouldLockout false a wrong password is not counted and the result is Failure.
            if (shouldLockout)
            {
                await UserManager.AccessFailedAsync(user.Id);
                if (await UserManager.IsLockedOutAsync(user.Id))
                {
                    return SignInStatus.LockedOut;

                }
            }
            return SignInStatus.Failure;
        }

        /// <summary>
        /// Custom sign in that adds the two factor logic around our standard password sign in method (PasswordSignInAsync) option for External Authentication
        /// </summary>
        public async Task<SignInStatus> ExternalAuthSignInAsync(UserIdentity user, string password, bool isPersistent, bool rememberBrowser, string requestClientIP)
        {
            if (UserManager == null)
            {
                return SignInStatus.Failure;
            }
            if (user == null)
            {
                return SignInStatus.Failure;
            }

            if (await UserManager.IsLockedOutAsync(user.Id))
            {
                return SignInStatus.LockedOut;
            }

            bool isPasswordChecked = false;

            DbConnectionString connString = null;
            // The password is checked by LoginManager against the given client IP rather than by
            // the user manager's stored hash.
            if (new LoginManager(requestClientIP, connString).Login(user.UserName, password) == true)
            {
                isPasswordChecked = true;
            }

            if (isPasswordChecked)
            {                              
                if (!await InternalIsTwoFactorEnabled(user))
                {
                    await UserManager.ResetAccessFailedCountAsync(user.Id);
                }
                return await InternalSignInOrTwoFactor(user, isPersistent, rememberBrowser);
            }
            
            await UserManager.AccessFailedAsync(user.Id);
            if (await UserManager.IsLockedOutAsync(user.Id))
            {
                return SignInStatus.LockedOut;
            }
            return SignInStatus.Failure;
        }
        /// <summary>
        /// Two-factor counts as enabled only when the account flag is set and at least one valid
        /// provider exists.
        /// </summary>
        private async Task<bool> InternalIsTwoFactorEnabled(UserIdentity user)
        {
            var twoFactorEnabledOnAccount = await UserManager.GetTwoFactorEnabledAsync(user.Id);

            if (twoFactorEnabledOnAccount)
            {
                twoFactorEnabledOnAccount = (await UserManager.GetValidTwoFactorProvidersAsync(user.Id)).Count > 0;
            }

            return twoFactorEnabledOnAccount;
        }

        private async Task<SignInStatus> InternalSignInOrTwoFactor(UserIdentity user, bool isPersistent, bool rememberBrowser)
        {
            string id = Convert.ToString(user.Id);
            // When the browser is not remembered, only a two-factor cookie carrying the user id as
            // NameIdentifier is issued, and the caller must complete verification before a full
            // sign-in happens.
            if (await InternalIsTwoFactorEnabled(user) && (!await AuthenticationManager.TwoFactorBrowserRememberedAsync(id)))
            {
                var identity = new ClaimsIdentity(DefaultAuthenticationTypes.TwoFactorCookie);
                identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, id));
                AuthenticationManager.SignIn(identity);

                return SignInStatus.RequiresVerification;
            }
            // Must be set before SignInAsync, because the base sign-in path builds the identity
            // through CreateUserIdentityAsync, which reads Remember.
            Remember = rememberBrowser;
            await SignInAsync(user, isPersistent, rememberBrowser);

            return SignInStatus.Success;
        }

        #region Workaround for oAuth knownissue where the FindAsync(provider, x) doesn't add claims
        // https://aspnetidentity.codeplex.com/workitem/2524
        public override Task<ClaimsIdentity> CreateUserIdentityAsync(UserIdentity user)
        {
            // Uses the Remember value last stored on this instance, not a parameter.
            return ((GartevioAppUserManager)UserManager).CreateIdentityAsync(user, AuthenticationType, Remember);
        }

        public override Task SignInAsync(UserIdentity user, bool isPersistent, bool rememberBrowser)
        {
            // An empty array is treated like null and falls through to the base sign-in.
            if (CustomClaims != null && CustomClaims.Any())
                return SignInAsync(user, CustomClaims, isPersistent, rememberBrowser);
            else
            return base.SignInAsync(user, isPersistent, rememberBrowser);
        }
        #endregion
    }
}
