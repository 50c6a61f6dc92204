// Stands in for Microsoft.AspNet.Identity.Owin: SignInManager (sign-in through the OWIN
// authentication manager, with the two-factor step kept in the TwoFactorCookie identity),
// SignInStatus, ExternalLoginInfo, the IAuthenticationManager helpers for external logins and
// remembered browsers, and DataProtectorTokenProvider (user tokens protected by an IDataProtector,
// bound to user, purpose, security stamp and lifespan).
using System;
using System.Globalization;
using System.IO;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.AspNet.Identity.Owin
{
    public enum SignInStatus { Success, LockedOut, RequiresVerification, Failure }

    public class ExternalLoginInfo
    {
        public UserLoginInfo Login { get; set; }
        public string DefaultUserName { get; set; }
        public string Email { get; set; }
        public ClaimsIdentity ExternalIdentity { get; set; }
    }

    /// <summary>
    /// The library's SignInManager also has PasswordSignInAsync and TwoFactorSignInAsync; this stub
    /// has neither, so a password sign-in or a two-factor code check cannot be done through it,
    /// only external sign-in, direct SignInAsync and sending a two-factor code.
    /// </summary>
    public class SignInManager<TUser, TKey> : IDisposable where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public SignInManager(UserManager<TUser, TKey> userManager, IAuthenticationManager authenticationManager)
        {
            UserManager = userManager ?? throw new ArgumentNullException("userManager");
            AuthenticationManager = authenticationManager ?? throw new ArgumentNullException("authenticationManager");
            AuthenticationType = DefaultAuthenticationTypes.ApplicationCookie;
        }

        public string AuthenticationType { get; set; }
        public UserManager<TUser, TKey> UserManager { get; set; }
        public IAuthenticationManager AuthenticationManager { get; set; }

        public virtual string ConvertIdToString(TKey id) { return Convert.ToString(id, CultureInfo.InvariantCulture); }

        public virtual TKey ConvertIdFromString(string id)
        {
            return id == null ? default(TKey) : (TKey)Convert.ChangeType(id, typeof(TKey), CultureInfo.InvariantCulture);
        }

        public virtual Task<ClaimsIdentity> CreateUserIdentityAsync(TUser user)
        {
            return UserManager.CreateIdentityAsync(user, AuthenticationType);
        }

        public virtual async Task SignInAsync(TUser user, bool isPersistent, bool rememberBrowser)
        {
            var userIdentity = await CreateUserIdentityAsync(user);
            AuthenticationManager.SignOut(DefaultAuthenticationTypes.ExternalCookie, DefaultAuthenticationTypes.TwoFactorCookie);
            if (rememberBrowser)
            {
                var rememberBrowserIdentity = AuthenticationManager.CreateTwoFactorRememberBrowserIdentity(ConvertIdToString(user.Id));
                AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, userIdentity, rememberBrowserIdentity);
            }
            else
            {
                AuthenticationManager.SignIn(new AuthenticationProperties { IsPersistent = isPersistent }, userIdentity);
            }
        }

        /// <summary>Sends a two-factor code to the user who passed the password step; false when there is none.</summary>
        public virtual async Task<bool> SendTwoFactorCodeAsync(string provider)
        {
            var userId = await GetVerifiedUserIdAsync();
            if (userId == null) return false;
            var token = await UserManager.GenerateTwoFactorTokenAsync(userId, provider);
            await UserManager.NotifyTwoFactorTokenAsync(userId, provider, token);
            return true;
        }

        /// <summary>The user id kept in the TwoFactorCookie identity, or default when there is none.</summary>
        public async Task<TKey> GetVerifiedUserIdAsync()
        {
            var result = await AuthenticationManager.AuthenticateAsync(DefaultAuthenticationTypes.TwoFactorCookie);
            if (result != null && result.Identity != null && !string.IsNullOrEmpty(result.Identity.GetUserId()))
                return ConvertIdFromString(result.Identity.GetUserId());
            return default(TKey);
        }

        public async Task<SignInStatus> ExternalSignInAsync(ExternalLoginInfo loginInfo, bool isPersistent)
        {
            var user = await UserManager.FindAsync(loginInfo.Login);
            if (user == null) return SignInStatus.Failure;
            if (await UserManager.IsLockedOutAsync(user.Id)) return SignInStatus.LockedOut;
            var id = ConvertIdToString(user.Id);
            if (await UserManager.GetTwoFactorEnabledAsync(user.Id)
                && (await UserManager.GetValidTwoFactorProvidersAsync(user.Id)).Count > 0
                && !await AuthenticationManager.TwoFactorBrowserRememberedAsync(id))
            {
                var identity = new ClaimsIdentity(DefaultAuthenticationTypes.TwoFactorCookie);
                identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, id));
                AuthenticationManager.SignIn(identity);
                return SignInStatus.RequiresVerification;
            }
            await SignInAsync(user, isPersistent, false);
            return SignInStatus.Success;
        }

        public void Dispose() { }
    }

    public class DataProtectorTokenProvider<TUser, TKey> : IUserTokenProvider<TUser, TKey> where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public DataProtectorTokenProvider(IDataProtector protector)
        {
            Protector = protector ?? throw new ArgumentNullException("protector");
            TokenLifespan = TimeSpan.FromDays(1);
        }

        public IDataProtector Protector { get; private set; }
        public TimeSpan TokenLifespan { get; set; }

        public async Task<string> GenerateAsync(string purpose, UserManager<TUser, TKey> manager, TUser user)
        {
            var stamp = await StampAsync(manager, user);
            var data = new MemoryStream();
            using (var writer = new BinaryWriter(data))
            {
                writer.Write(DateTimeOffset.UtcNow.UtcTicks);
                writer.Write(Convert.ToString(user.Id, CultureInfo.InvariantCulture));
                writer.Write(purpose ?? "");
                writer.Write(stamp ?? "");
            }
            return Convert.ToBase64String(Protector.Protect(data.ToArray()));
        }

        public async Task<bool> ValidateAsync(string purpose, string token, UserManager<TUser, TKey> manager, TUser user)
        {
            try
            {
                var data = Protector.Unprotect(Convert.FromBase64String(token));
                using (var reader = new BinaryReader(new MemoryStream(data)))
                {
                    var created = new DateTimeOffset(reader.ReadInt64(), TimeSpan.Zero);
                    if (created + TokenLifespan < DateTimeOffset.UtcNow) return false;
                    if (reader.ReadString() != Convert.ToString(user.Id, CultureInfo.InvariantCulture)) return false;
                    if (reader.ReadString() != (purpose ?? "")) return false;
                    return reader.ReadString() == (await StampAsync(manager, user) ?? "");
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public Task NotifyAsync(string token, UserManager<TUser, TKey> manager, TUser user) { return Task.FromResult(0); }
        public Task<bool> IsValidProviderForUserAsync(UserManager<TUser, TKey> manager, TUser user) { return Task.FromResult(true); }

        /// <summary>The user's security stamp; none when the store keeps no stamps.</summary>
        private static async Task<string> StampAsync(UserManager<TUser, TKey> manager, TUser user)
        {
            try { return await manager.GetSecurityStampAsync(user.Id); }
            catch (NotSupportedException) { return null; }
        }
    }

    public class DataProtectorTokenProvider<TUser> : DataProtectorTokenProvider<TUser, string> where TUser : class, IUser<string>
    {
        public DataProtectorTokenProvider(IDataProtector protector) : base(protector) { }
    }
}

namespace Microsoft.Owin.Security
{
    /// <summary>
    /// The library's extensions also have a GetExternalLoginInfoAsync overload that takes an xsrf
    /// key and an expected value; this stub offers only these three methods.
    /// </summary>
    public static class AuthenticationManagerExtensions
    {
        /// <summary>The login kept in the ExternalCookie identity: provider = issuer of its name identifier claim.</summary>
        public static async Task<ExternalLoginInfo> GetExternalLoginInfoAsync(this IAuthenticationManager manager)
        {
            if (manager == null) throw new ArgumentNullException("manager");
            var result = await manager.AuthenticateAsync(DefaultAuthenticationTypes.ExternalCookie);
            if (result == null || result.Identity == null) return null;
            var idClaim = result.Identity.FindFirst(ClaimTypes.NameIdentifier);
            if (idClaim == null) return null;
            var name = result.Identity.Name;
            if (name != null) name = name.Replace(" ", "");
            return new ExternalLoginInfo
            {
                ExternalIdentity = result.Identity,
                Login = new UserLoginInfo(idClaim.Issuer, idClaim.Value),
                DefaultUserName = name,
                Email = result.Identity.FindFirstValue(ClaimTypes.Email)
            };
        }

        public static ClaimsIdentity CreateTwoFactorRememberBrowserIdentity(this IAuthenticationManager manager, string userId)
        {
            if (manager == null) throw new ArgumentNullException("manager");
            var identity = new ClaimsIdentity(DefaultAuthenticationTypes.TwoFactorRememberBrowserCookie);
            identity.AddClaim(new Claim(ClaimTypes.Name, userId));
            return identity;
        }

        public static async Task<bool> TwoFactorBrowserRememberedAsync(this IAuthenticationManager manager, string userId)
        {
            if (manager == null) throw new ArgumentNullException("manager");
            var result = await manager.AuthenticateAsync(DefaultAuthenticationTypes.TwoFactorRememberBrowserCookie);
            return result != null && result.Identity != null && result.Identity.GetUserName() == userId;
        }
    }
}
