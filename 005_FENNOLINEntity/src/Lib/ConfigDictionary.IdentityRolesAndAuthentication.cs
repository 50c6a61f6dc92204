/*
 * Holds ConfigDictionary constants for timestamp formats, identity and profile keys, role names,
 * client-credential keys and two-factor provider names. The other partial declaration adds the
 * settings keys and the NotMapped attribute, which covers the merged type. Each const is copied
 * into calling code at compile time, so an edit here reaches other assemblies only after they are
 * rebuilt.
 */
namespace FENNOLIN.Entity.Lib
{
    public partial class ConfigDictionary
    {
    	#region SDK Date Time Format
        /// <summary>
        /// .NET custom pattern: year, month and day, a literal dot, then 24-hour hours, minutes and
        /// seconds. Every result is 15 fixed-width characters and sorts as text in time order. The
        /// next two patterns drop the seconds, and then the whole time part.
        /// </summary>
        public const string SdkDateTimeFormat1 = "yyyyMMdd.HHmmss";
        public const string SdkDateTimeFormat2 = "yyyyMMdd.HHmm";
        public const string SdkDateTimeFormat3 = "yyyyMMdd";
        /// <summary>
        /// T is written literally, while ':' becomes the culture's time separator, so exact ISO
        /// text needs an invariant culture; no fraction or offset is written.
        /// </summary>
        public const string SdkDateTimeISO8601 = "yyyy-MM-ddTHH:mm:ss";
        #endregion

        #region User and Domain Identity
        #region Cookie User Identity
        public const string FxUserId = "FxUserID";
        public const string DomainId = "DomainID";
        public const string IdentityId = "UID";
        public const string CurrentDomainConfigId = "DomainConfigID";
        public const string CurrentDomainConfigName = "DomainConfigName";
        public const string DefaultDomainId = "DefaultDomainId";
        #endregion

        #region Cookie User Profile
        public const string Username = "USER.NAME";
        public const string UserEmail = "USER.EMAIL";
        public const string UserDisplayName = "USER.DISPLAY.NAME";
        public const string UserProfilePic = "USER.PROFILE.PIC";
        public const string RememberMe = "REMEMBER.ME";
        public const string AccessPermissions = "PROFILE.ACCESS.ITEMS";
        public const string DomainOwner = "DOMAIN.ADMIN.OWNER";
        #endregion
        #endregion

        #region Application Role Name
        /// <summary>
        /// Role names are upper case and two contain a space, so an ordinal comparison must match
        /// the text exactly.
        /// </summary>
        public const string StandardUserRoleName = "STANDARD USER";
        public const string SuperUserRoleName = "SUPER USER";
        public const string AdminRoleName = "SYSTEM ADMIN";
        public const string DomainAdminRoleName = "DOMAIN ADMIN";
        public const string PubApiRoleName = "PUBAPI";
        public const string RendererRoleName = "RENDERER";
        public const string FaxAgentRoleName = "FAXAGENT";
        public const string DispatchRoleName = "DISPATCH";
        #endregion

        #region Authentication Type
        public const string GrantType = "CustomGrantType";
        public const string ClientId = "ClientId";
        public const string ClientSecret = "ClientSecret";
        public const string CtxClientId = "as:client_id";
        public const string CtxClientSecret = "as:client_secret";
        public const string CtxAuthType = "AuthType";
        #endregion

        public const string EmailProvider = "emailtwofactor";
        public const string GoogleProvider = "googletwofactorauthenticator";
        
        public const string UserDomainPermission = "USER.DOMAIN.PERMISSION";
        public const string SamlSso = "SSO.INIT";
    }
}
