/*
 * Extends the ASP.NET Identity user manager with settings read from the application config at
 * construction: username and email rules, password policy, lockout, optional two-factor providers
 * and invite-token lifespan. Its CreateIdentityAsync overrides add database-backed claims to the
 * base claims: user detail, access domain, user configuration and permissions for cookie-style
 * sign-ins, or just culture settings for "Bearer". Some queries run on the store's shared context
 * through DbContext, while others open a short-lived context and return null or an empty result on
 * any exception. Other helpers cover download codes, API secrets, bulk password resets and domain
 * lookups.
 */
using GARTEVIO.ServiceAgent;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.Object;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Identity;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.Migration;
using FENNOLIN.Migration.Store;
using FENNOLIN.Permissions;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Managers.Configurations;
using FENNOLIN.SL.Providers;
using FENNOLIN.SL.Services.Email;
using log4net;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using Microsoft.AspNet.Identity.Owin;
using Microsoft.Owin.Security.DataHandler.Encoder;
using Microsoft.Owin.Security.DataProtection;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Managers
{
    using User = FENNOLIN.Entity.Dir.User; // FENNOLIN.SL.User (the User folder) would hide the entity here
    public sealed class GartevioAppUserManager :
       UserManager<UserIdentity>, Context.IGartevioAppUserManager<UserIdentity>
    {
        /// <summary>
        /// Logger used by UpdateAsync and DeleteAsync to record the requestor's IP and the user's
        /// id, name and email.
        /// </summary>
        private ILog _logger = LogManager.GetLogger(typeof(GartevioAppUserManager));

        /// <summary>
        /// Supplies the permission claim added in CreateIdentityAsync for non-Bearer sign-ins.
        /// </summary>
        private readonly IPermissionManager _permissionManager;

        public GartevioAppUserManager(IUserStore<UserIdentity> store, IDataProtectionProvider dataProtectionProvider,
            EmailTokenProvider<UserIdentity> emailTokenProvider,
            GoogleAuthenticatorTokenProvider googleAuthenticatorTokenProvider, IPermissionManager permissionManager) : base(store)
        {
            // Configure validation logic for usernames //♂
            UserValidator = new UserValidator<UserIdentity>(this)
            {
                AllowOnlyAlphanumericUserNames = false,
                RequireUniqueEmail = true
            };

            // Configure validation logic for passwords 
            SetPasswordPolicy();

            // Configure user lockout defaults  //♂
            UserLockoutEnabledByDefault = true;
            // int.Parse throws if the setting is missing or not a number, so the manager cannot be
            // constructed without it; the same holds for the max-tries and token-expiration
            // settings.
            DefaultAccountLockoutTimeSpan = TimeSpan.FromMinutes(int.Parse(ConfigurationManager.AppSettings.Get("accountlockmax:minutes")));
            MaxFailedAccessAttemptsBeforeLockout = int.Parse(ConfigurationManager.AppSettings.Get("accountlockmaxtries"));

            //Setup up 2 factors authentications //♂
            if (bool.TryParse(ConfigurationManager.AppSettings.Get("2fa:IsEnable"), out var is2FaEnable) && is2FaEnable)
            {
                // Providers are registered under these names, and only when "2fa:IsEnable" parses
                // as true; any other value, or a missing setting, leaves two-factor off.
                this.RegisterTwoFactorProvider("emailtwofactor", emailTokenProvider);
                this.RegisterTwoFactorProvider("googletwofactorauthenticator", googleAuthenticatorTokenProvider);
            }

            // A new EmailService is created for each manager instance.
            EmailService = new EmailService();

            //Token life span ~ when invite create an account //♂
            if (dataProtectionProvider != null)
            {
                // Invite and reset tokens are protected with the "gartevio" purpose, so a token
                // only validates through a protector created with the same purpose; with no
                // provider, UserTokenProvider stays unset.
                UserTokenProvider = new DataProtectorTokenProvider<UserIdentity>
                     (dataProtectionProvider.Create("gartevio"))
                {
                    TokenLifespan = TimeSpan.FromHours(int.Parse(ConfigurationManager.AppSettings["as:TokenExpiration"]))
                };
            }
            _permissionManager = permissionManager;
        }

        /// <summary>
        /// Requires the store to be a GartevioUserStore whose context is a WelsaRixDbContext,
        /// otherwise the casts throw; changes saved here go through the same context the store
        /// uses.
        /// </summary>
        public WelsaRixDbContext DbContext => (WelsaRixDbContext)((GartevioUserStore<UserIdentity>)Store).Context;

        private void SetPasswordPolicy()
        {
            // Without a configured section the validator falls back to the library defaults; with
            // one, each rule reads its .Value.
            PasswordPolicySection passwordPolicy = PasswordPolicySection.Current;
            if (passwordPolicy != null)
            {
                PasswordValidator = new PasswordValidator
                {
                    // -- MinLength //♂
                    RequiredLength = passwordPolicy.Length.Value,
                    // -- SpecialChar //♂
                    RequireNonLetterOrDigit = passwordPolicy.RequireNonLetterOrDigit.Value,
                    // -- Digit //♂
                    RequireDigit = passwordPolicy.RequireDigit.Value,
                    // -- lowercase //♂
                    RequireLowercase = passwordPolicy.RequireLowerCase.Value,
                    // -- Uppercase //♂
                    RequireUppercase = passwordPolicy.RequireUpperCase.Value
                };
            }
            else
            {
                // General Default Settings //♂
                PasswordValidator = new PasswordValidator();
            }
        }

        public string GenerateDownloadCode(string filePath)
        {
            // Encoding only, no secret involved: "a|b" becomes bytes 61 7C 62 and then "YXxi",
            // which TryVerifyDownloadCode splits back into "a" and "b".
            return TextEncodings.Base64Url.Encode(Encoding.UTF8.GetBytes(filePath));
        }

        public async Task<User> GetIdentityUser(string userId)
        {
            // Opens its own context instead of using DbContext; a missing UID or any exception
            // gives null.
            User result = null;
            WelsaRixDbContext dbContext = null;
            try
            {
                using (dbContext = new WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString))  //♂
                {
                    // Looks the row up by the Identity UID string, not by the numeric UserID.
                    result = await dbContext.FxUsers.FirstOrDefaultAsync(x => x.UID == userId);
                    return result;
                }
            }
            catch
            {
                if (dbContext != null)
                    dbContext.Dispose();
            }

            return result;
        }

        public bool TryVerifyDownloadCode(string code, out IEnumerable<string> result, char splitter = '|')
        {
            bool success = false;
            try
            {
                // The out value is set before decoding so it is assigned on every path; a code
                // that is not valid base64url ends in the catch and returns false.
                result = Enumerable.Empty<string>();
                if (!string.IsNullOrEmpty(code))
                {
                    string is_not_encoded = Encoding.UTF8.GetString(TextEncodings.Base64Url.Decode(code));
                    if (!string.IsNullOrEmpty(is_not_encoded))
                    {
                        // Empty segments are kept: "a||b" yields three items, the middle one
                        // empty.
                        result = is_not_encoded.Split(splitter);
                        success = true;
                    }
                }
            }
            catch
            {
                result = Enumerable.Empty<string>();
            }

            return success;
        }

        public bool TryVerifyDownloadCode(string code, out string result)
        {
            bool success = false;
            try
            {
                // Same decoding as the list overload but returns the whole text unsplit.
                result = "";
                if (!string.IsNullOrEmpty(code))
                {
                    string is_not_encoded = Encoding.UTF8.GetString(TextEncodings.Base64Url.Decode(code));
                    if (!string.IsNullOrEmpty(is_not_encoded))
                    {
                        result = is_not_encoded;
                        success = true;
                    }
                }
            }
            catch
            {
                result = "";
            }

            return success;
        }

        public async Task<ClaimsIdentity> CreateIdentityAsync(UserIdentity user, string authenticationType, bool rememberMe)
        {
            ClaimsIdentity claimsIdentity = await CreateIdentityAsync(user, authenticationType);

            // bool.ToString stores the flag as "True" or "False".
            claimsIdentity.AddClaim(new Claim("REMEMBER.ME", rememberMe.ToString()));

            return claimsIdentity;
        }

        public override async Task<ClaimsIdentity> CreateIdentityAsync(UserIdentity user, string authenticationType)
        {
            //default user identity claims (username, id, claim..etc)
            ClaimsIdentity claimsIdentity = await base.CreateIdentityAsync(user, authenticationType);

            // Without a self-contact row userDetail is null and only the base claims are returned.
            UserDetail userDetail = await GetUserDetailAsync(user.Id);

            if (userDetail != null)
            {
                claimsIdentity.AddClaims(ClaimsServiceExtensions.CreateClaims(userDetail));

                // The comparison is case-sensitive, so only the exact "Bearer" takes the API
                // branch with culture claims alone.
                if (!authenticationType.Equals("Bearer"))
                {
                    claimsIdentity.AddClaims(ClaimsServiceExtensions.CreateClaims(user));

                    // Only the first access-tree entry of the user's domain becomes a claim.
                    List<TreeViewData> domains = ProviderBP.CreateXmlRetrieval(userDetail.DomainID).GetTreeViewDataList(XmlTypes.Access);
                    claimsIdentity.AddClaims(ClaimsServiceExtensions.CreateClaims(domains.FirstOrDefault()));

                    List<UserConfig> gartevioUserConfig = ProviderBP.CreateObjRetrieval(userDetail.UserID).GetUserConfigList(userDetail.UserID);
                    claimsIdentity.AddClaims(ClaimsServiceExtensions.ConvertToClaims(gartevioUserConfig));

                    // The role value is read after the claims above were added, so it comes from
                    // whichever role claim appears first.
                    var userRole = claimsIdentity.Claims.FirstOrDefault(x => x.Type == ClaimTypes.Role).Value.ToLower();
                    var isSystemAccount = userRole.Contains("system");

                    // The permission claim is only added when the permission manager returns one.
                    var userClaim = await _permissionManager.ProfileUserClaims(userDetail.UserID.ToString(), userDetail.DomainID);
                    if (userClaim != null)
                    {
                        claimsIdentity.AddClaim(userClaim);
                    }
                }
                else
                {
                    // API identities get the three culture settings read by GetAPIUserConfig
                    // rather than the full user config list.
                    var apiUserConfigsClaimsList = await GetAPIUserConfig(userDetail.UserID);
                    claimsIdentity.AddClaims(ClaimsServiceExtensions.ConvertToApiClaims(apiUserConfigsClaimsList));
                }
            }

            return claimsIdentity;
        }

        public override async Task<IdentityResult> UpdateAsync(UserIdentity user)
        {
            // Users with no roles are rejected before logging and saving, which also makes
            // CreateUserSecretAsync and ResetUsersPassword fail for them since both call this
            // override.
            if (user.Roles.Count() == 0)
            {
                return await Task.FromResult(new IdentityResult("User Role is not present"));
            }
            else
            {
                // Logs only id, user name and email, not the whole user object.
                _logger.DebugFormat("UpdateAsync : Requestor's IP: {0}, Data: {1}", AppExtensions.GetRequestIp(),
                                                            JsonConvert.SerializeObject(new { user.Id, user.UserName, user.Email }));

                return await base.UpdateAsync(user);
            }
        }

        public override async Task<IdentityResult> DeleteAsync(UserIdentity user)
        {
            // The log entry is written before the base delete runs, so it appears even if the
            // delete fails.
            _logger.DebugFormat("DeleteAsync : Requestor's IP: {0}, Data: {1}", AppExtensions.GetRequestIp(),
                                                        JsonConvert.SerializeObject(new { user.Id, user.UserName, user.Email }));

            return await base.DeleteAsync(user);
        }

        public async Task<string> CreateUserSecretAsync(UserIdentity user)
        {
            // 32 random bytes encode to 43 base64url characters (256 bits, no padding).
            var rng = RandomNumberGenerator.Create();
            byte[] secret = new byte[32];
            rng.GetBytes(secret);

            user.Secret = TextEncodings.Base64Url.Encode(secret);
            // The secret is set on the user object first; if the update fails the method returns
            // "", while the object still holds the new value.
            var updateResult = await UpdateAsync(user);
            if (updateResult.Succeeded)
            {
                // The numeric UserID needed by the action trail comes from the directory row,
                // looked up by the Identity id.
                var userData = await GetIdentityUser(user.Id);

                // 320 for Login/Users/Create API Key
                LoggerManager.LogActionTrailCustom(AppExtensions.DbConnection, 320, userData.UserID, "", "", "", "User created api key");
                return user.Secret;
            }
            return "";
        }

        public async Task<bool> IsPasswordValidAsync(string password)
        {
            // Checks only the configured policy; no user or stored hash is involved.
            return (await this.PasswordValidator.ValidateAsync(password)).Succeeded;
        }

        public async Task<IdentityResult> ResetUsersPassword(string[] gartevioUserIds, string newPassword)
        {
            var result = new IdentityResult();
            // Matches on the string form of the numeric UserID, since the ids arrive as strings;
            // the query runs once, up front, through the shared context.
            foreach (User gartevioUser in DbContext.FxUsers.Where(fxu => gartevioUserIds.Contains(fxu.UserID.ToString())).ToArray())
            {
                try
                {
                    // The same password is validated for every user, so a policy failure on the
                    // first user stops the loop with that failure.
                    result = await this.PasswordValidator.ValidateAsync(newPassword);

                    if (result.Succeeded)
                    {
                        // Users without an Identity record are skipped and leave the result from
                        // the previous user in place.
                        var user = await this.FindByIdAsync(gartevioUser.UID);

                        if (user != null)
                        {
                            // The hash is set directly rather than through a password-change call,
                            // so the current password is not required.
                            user.PasswordHash = this.PasswordHasher.HashPassword(newPassword);
                            // Each update overwrites result, so the return value reflects the last
                            // processed user; earlier failures are only kept when an exception
                            // follows.
                            result = await this.UpdateAsync(user);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                catch (System.Exception ex)
                {
                    // Adds the exception message to the errors already on the current result.
                    result = IdentityResult.Failed(result.Errors.Append(ex.Message).ToArray());
                }
            }

            return result;
        }

        public long GetDomainID(string uid)
        {
            long DomainID = 0;
            // Uses string Contains, so any row whose UID occurs inside uid matches; the last match
            // wins and 0 means none matched.
            foreach (var x in DbContext.FxUsers.Where(fx => uid.Contains(fx.UID)))
            {
                DomainID = x.DomainID;
            }
            return DomainID;
        }

        public IList<string> GetAllowedDomains(long domainID)
        {
            List<string> retr = new List<string>();
            DbRawSqlQuery<Domain> domains = null;
            WelsaRixDbContext dbContext = null;
            try
            {
                // A fresh context is used, so rows come from the database rather than the shared
                // context's tracked state.
                using (dbContext = new WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString))
                {
                    // Lists the child domains joined to the given parent, ordered by parent id and
                    // then by name.
                    domains = dbContext.Database.SqlQuery<Domain>(
                        @"SELECT 
                                        d.[xDomainID] AS [DomainID], 
                                        d.[xParentDomainID] AS [ParentDomainID], 
                                        d.[xDomainName] AS [DomainName], 
                                        d.[xDomainDesc] AS [Description], 
                                        d.[xDomainCrDate] AS [CrDate], 
                                        d.[xDomainChgDate] AS [UpdDate], 
                                        d.[xIsActive] AS [IsActive], 
                                        d.[xSyncObjectID] AS [SyncObjectID], 
                                        d.[xDID] AS [DID]
	                               FROM fxtb_Domains_Joints AS dj WITH (NOLOCK) LEFT OUTER JOIN 
		                                fxtb_Domains AS d WITH (NOLOCK) ON dj.xJntChildDomainID = d.xDomainID 
	                               WHERE (dj.xJntParentDomainID = @DomainID)" +
                                                                                                "ORDER BY d.xParentDomainID ASC, d.xDomainName ASC",
                        new SqlParameter("@DomainID", domainID));

                    if (domains != null)
                    {
                        foreach (Domain domain in domains)
                        {
                            // Each domain adds two entries, its DomainID followed by its DID, so
                            // two child domains give [id1, did1, id2, did2].
                            retr.Add(domain.DomainID.ToString());
                            retr.Add(domain.DID.ToString());
                        }
                    }
                }
            }
            catch
            {
                if (dbContext != null)
                {
                    dbContext.Dispose();
                }
            }
            // After an exception the list holds whatever was added before it.
            return retr;
        }

        public async Task LastLoginHandler(string userId)
        {
            try
            {
                // Uses the shared store context, so the change is saved together with anything
                // else that context has pending.
                User user = DbContext.FxUsers.FirstOrDefault(x => x.UID == userId);
                if (user != null)
                {
                    // Stored in UTC.
                    user.LastLoginDate = DateTime.UtcNow;
                    await DbContext.SaveChangesAsync();
                }
            }
            catch (System.Exception ex)
            {
                // Awaiting a task created from the exception rethrows it to the caller.
                await Task.FromException(ex);
            }
        }

        /// <summary>
        /// Returns the user's self-contact display name with UserID, DomainID and UID, or null when
        /// there is no such row or the query throws.
        /// </summary>
        private async Task<UserDetail> GetUserDetailAsync(string userId)
        {
            UserDetail response = null;
            WelsaRixDbContext dbContext = null;
            try
            {
                using (dbContext = new WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString))
                {
                    string sql = @"SELECT a.xDisplayName AS Name, b.xUserID AS UserID, b.xDomainID AS DomainID, b.xUID AS UID
                                      FROM [dbo].[fxtb_Contacts] a
                                      INNER JOIN [dbo].[fxtb_Users] b ON a.xUserID = b.xUserID
                                      WHERE b.xUID = @UID AND a.xIsSelfContact = 1";
                    // A null userId is sent as DBNull because a SqlParameter whose Value is null
                    // counts as not supplied and the command would fail.
                    var userProfile = dbContext.Database.SqlQuery<UserDetail>(sql, new SqlParameter("@UID", (object)userId ?? DBNull.Value));

                    // AnyAsync and FirstOrDefaultAsync each run the query, so a match costs two
                    // round trips.
                    if (userProfile != null)
                        if (await userProfile.AnyAsync())
                            response = await userProfile.FirstOrDefaultAsync();

                    return response;
                }
            }
            catch
            {
                if (dbContext != null)
                    dbContext.Dispose();
            }

            return response;
        }

        public async Task<DomainSamlConfig> GetUserSAML(string domainFQDN)
        {
            // Takes the first configuration for the FQDN; having none is an error rather than a
            // null result.
            DomainSamlConfig config = ProviderBL.CreateSamlCfdRetrProvider(AppExtensions.DbConnection).GetDomainSamlConfig(domainFQDN).FirstOrDefault();
            if (config == null)
            {
                throw new System.Exception($"No SAML configuration associated with the domain {domainFQDN} can be found in the database.");
            }

            return config;
        }

        /// <summary>
        /// Builds the culture settings for Bearer identities; an unknown user or any exception
        /// gives an empty list, a found user exactly three entries.
        /// </summary>
        private async Task<List<UserConfig>> GetAPIUserConfig(long userId)
        {
            List<UserConfig> response = new List<UserConfig>();
            WelsaRixDbContext dbContext = null;
            try
            {
                using (dbContext = new WelsaRixDbContext(AppExtensions.DbConnection.ConnectionString))
                {
                    // Each column calls the database function that reads one user config value, so
                    // all three arrive in a single row.
                    string sql = @"
                            SELECT dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.TIME.ZONE') AS N'CultureTimezone'
	                            ,dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.DATE.FORMAT') AS N'CultureDateFormat'
	                            ,dbo.fxfn_User_Cfg_get(a.xUserID,N'CULTURE.TIME.FORMAT') AS N'CultureTimeFormat'
                            FROM fxtb_Users a WITH (NOLOCK)
                            WHERE xUserID = @UserID";

                    // SqlQuery maps columns to properties by name, so the aliases in the SQL must
                    // match APICultureConfigs.
                    var configs = dbContext.Database.SqlQuery<APICultureConfigs>(sql, new SqlParameter("@UserID", userId));
                    if (configs != null)
                    {
                        if (await configs.AnyAsync())
                        {
                            APICultureConfigs config = await configs.FirstOrDefaultAsync();
                            // The entries are always added in this order: time zone, date format,
                            // time format.
                            response.Add(new UserConfig()
                            {
                                ConfigID = "CULTURE.TIME.ZONE",
                                ConfigValue = config.CultureTimezone
                            });
                            response.Add(new UserConfig()
                            {
                                ConfigID = "CULTURE.DATE.FORMAT",
                                ConfigValue = config.CultureDateFormat
                            });
                            response.Add(new UserConfig()
                            {
                                ConfigID = "CULTURE.TIME.FORMAT",
                                ConfigValue = config.CultureTimeFormat
                            });
                        }
                    }

                    return response;
                }
            }
            catch
            {
                if (dbContext != null)
                    dbContext.Dispose();
            }

            return response;
        }

        /// <summary>
        /// Row shape for the culture query; its property names must match the column aliases.
        /// </summary>
        private class APICultureConfigs
        {
            public string CultureTimezone { get; set; }
            public string CultureDateFormat { get; set; }
            public string CultureTimeFormat { get; set; }
        }
    }
}
