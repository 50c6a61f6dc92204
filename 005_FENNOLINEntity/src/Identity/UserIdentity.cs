using Microsoft.AspNet.Identity.EntityFramework;

namespace FENNOLIN.Entity.Identity
{
    /// <summary>
    /// The sign-in account (fxtb_iDUsers). Id is the Dir.User's UID; the extra columns hold the
    /// two-factor provider and authenticator key, the API client secret and the issued tokens.
    /// </summary>
    public class UserIdentity : IdentityUser<string, UserLogin, UserRole, UserClaim>
    {
        public UserIdentity() { }

        public UserIdentity(string id, string userName)
        {
            Id = id;
            UserName = userName;
        }

        public string TwoFactorProvider { get; set; }
        public string GoogleAuthSecretKey { get; set; }
        public string Secret { get; set; }
        public string Token { get; set; }
        public string RefreshToken { get; set; }
    }

    /// <summary>
    /// An external login of a UserIdentity (fxtb_iDUserLogins).
    /// </summary>
    public class UserLogin : IdentityUserLogin<string> { }

    /// <summary>
    /// Links a UserIdentity to a Role (fxtb_iDUserRoles).
    /// </summary>
    public class UserRole : IdentityUserRole<string> { }

    /// <summary>
    /// A claim stored for a UserIdentity (fxtb_iDUserClaims).
    /// </summary>
    public class UserClaim : IdentityUserClaim<string> { }
}
