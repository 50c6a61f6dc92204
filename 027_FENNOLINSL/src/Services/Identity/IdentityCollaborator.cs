/*
 * Links the application's directory users (rows of FxUsers, reached through the manager's
 * DbContext) to ASP.NET Identity accounts held by GartevioAppUserManager. It creates, updates,
 * finds and deletes identities, maps the Role enum to identity role names, and sends confirmation,
 * welcome, download and password-reset emails. A directory user's UID becomes the identity Id,
 * while its numeric UserID is the FxUsers key, so several methods accept either form and resolve
 * one to the other. The mail methods resolve UrlHelper, IResourceHandler and IMediator from the
 * MVC DependencyResolver on each call and map template paths through the current request's
 * HttpContext.
 */
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Dir;
using FENNOLIN.SL.Common;
using MediatR;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.Entity.Types;
using FENNOLIN.SL.Managers;
using Microsoft.AspNet.Identity;
using Microsoft.AspNet.Identity.EntityFramework;
using FENNOLIN.SL.Extension;
using Newtonsoft.Json;
using log4net;
using System.Configuration;
using FENNOLIN.Migration;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.SL.Services.Identity
{
    using User = FENNOLIN.Entity.Dir.User; // FENNOLIN.SL.User (the User folder) would hide the entity here
    /// <summary>
    /// Implements the business-layer identity contract on top of one injected user manager; all
    /// identity reads and writes, and most FxUsers reads, go through that manager.
    /// </summary>
    public sealed class IdentityCollaborator : BP.Identity.IIdentityCollaborator
    {
        /// <summary>
        /// The single manager used for identity operations, and also the source of the DbContext
        /// for FxUsers and DomainConfigs lookups in several methods.
        /// </summary>
        private readonly GartevioAppUserManager _manager;
        /// <summary>
        /// CreateIdentity stores every result here, success or failure, while
        /// CreateIdentityLoginInfo stores only successful results, so this property reflects
        /// whichever of those calls last wrote it.
        /// </summary>
        public IdentityResult<string> Create { get; private set; }
        /// <summary>
        /// The logger is named after the interface type rather than this class, so log4net settings
        /// for that name control this output.
        /// </summary>
        private ILog _logger = LogManager.GetLogger(typeof(BP.Identity.IIdentityCollaborator));

        public IdentityCollaborator(GartevioAppUserManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Persists changes to an identity and, optionally, moves it to the role given by roleID.
        /// The role changes only when updateRole is true, the user already has a role, that role is
        /// not a service role, and the names differ. For example, a user in "FAXAGENT" keeps that
        /// role whatever roleID is. Returns the Update outcome, not the role change outcome.
        /// </summary>
        public bool UpdateIdentityPublic(UserIdentity user, int roleID, bool updateRole = true)
        {
            string ip = AppExtensions.GetRequestIp();
            _logger.DebugFormat("Start UpdateIdentityPublic, User: {0}, RoleId: {1}, Update Role: {2}, Requestor IP: {3}", user.UserName, roleID, updateRole, ip);

            // Role names come from the Description attribute of the Role enum member, so an
            // undefined roleID or a member without that attribute gives null here.
            string newRoleName = GetDescription((FENNOLIN.Entity.Types.Role)roleID);
            // Only the first role returned is considered; a user with no roles gives null, which
            // skips the role change below.
            string oldRoleName = (_manager.GetRoles(user.Id).FirstOrDefault());

            // Service roles are matched case-insensitively and are never replaced by this method.
            if (!MustNotExistInServiceRoles(oldRoleName))
            {
                if (updateRole && !String.IsNullOrEmpty(oldRoleName))
                {
                    if (oldRoleName != newRoleName)
                    {
                        // The old role is removed before the new one is added, so the user ends up
                        // in one role rather than both.
                        _manager.RemoveFromRole(user.Id, oldRoleName);
                        _manager.AddToRole(user.Id, newRoleName);
                        _logger.DebugFormat("UpdateIdentityPublic, old role: {0}, new role: {1}, Requestor IP: {2}", oldRoleName, newRoleName, ip);
                    };
                }
            }
            // Update runs whether or not the role changed, so other edited properties on the
            // identity are saved in every case.
            IdentityResult result = _manager.Update(user);
            if (!result.Succeeded)
            {
                _logger.ErrorFormat("End UpdateIdentityPublic, result: {0}", JsonConvert.SerializeObject(result.Errors));
            }
            _logger.DebugFormat("End UpdateIdentityPublic, result: {0}, Requestor IP: {1}", result.Succeeded, ip);
            return result.Succeeded;
        }

        /// <summary>
        /// Finds the identity for a numeric directory id. Convert.ToInt64 turns a null string into
        /// 0 and throws on non-numeric text. The result wraps null when either the directory row or
        /// the identity with its UID is missing.
        /// </summary>
        public async Task<FENNOLIN.BP.Identity.IdentityResult<FENNOLIN.Entity.Identity.UserIdentity>> GetUserByFxID(string fxcid)
        {
            FENNOLIN.BP.Identity.IdentityResult<FENNOLIN.Entity.Identity.UserIdentity> result = new FENNOLIN.BP.Identity.IdentityResult<FENNOLIN.Entity.Identity.UserIdentity>((FENNOLIN.Entity.Identity.UserIdentity)null);

            FENNOLIN.Entity.Dir.User dirUser = _manager.DbContext.FxUsers.Find(Convert.ToInt64(fxcid));
            if (dirUser != null)
            {
                var identityUser = await _manager.FindByIdAsync(dirUser.UID);
                if (identityUser != null)
                {
                    result = new FENNOLIN.BP.Identity.IdentityResult<FENNOLIN.Entity.Identity.UserIdentity>(identityUser);
                }
            }

            return result;
        }

        /// <summary>
        /// True when the role name equals one of the three service roles, ignoring case; a null
        /// name matches none and gives false.
        /// </summary>
        private bool MustNotExistInServiceRoles(string oldRoleName)
        {
            var exceptionRoles = new List<string>() { "FAXAGENT", "DISPATCH", "RENDERER" };
            return exceptionRoles.Any(x => x.Equals(oldRoleName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Deletes the identity and returns whether the manager succeeded; errors are logged as
        /// JSON before returning.
        /// </summary>
        public bool DeleteIdentity(UserIdentity user)
        {
            _logger.DebugFormat("Start DeleteIdentity, User: {0}", user.UserName);

            IdentityResult result = _manager.Delete(user);
            if (!result.Succeeded)
            {
                _logger.ErrorFormat("End DeleteIdentity, result: {0}", JsonConvert.SerializeObject(result.Errors));
            }
            _logger.DebugFormat("End DeleteIdentity, result: {0}", result.Succeeded);
            return result.Succeeded;
        }

        /// <summary>
        /// Looks up an identity by the user's primary email, first as a username and then as an
        /// email, since an identity's username may itself be an email. The result wraps null when
        /// no email can be found or neither lookup matches.
        /// </summary>
        public BP.Identity.IdentityResult<UserIdentity> IsUserExist(User user)
        {
            BP.Identity.IdentityResult<UserIdentity> result = new BP.Identity.IdentityResult<UserIdentity>((UserIdentity)null);

            string userEmail = GetPrimaryUserEmail(user);
            if (string.IsNullOrEmpty(userEmail)) return result;
            //---- check by username
            UserIdentity userIdentity = _manager.FindByName(userEmail);
            // The email lookup runs only when no username matched, so a username match wins over a
            // different identity holding the same email.
            if (userIdentity == null)
            {
                //check by emaill
                userIdentity = _manager.FindByEmail(userEmail);
            }

            if (userIdentity != null)
                result = new BP.Identity.IdentityResult<UserIdentity>(userIdentity);

            return result;
        }

        /// <summary>
        /// Exact username lookup with no email fallback; the result wraps null when nothing
        /// matches.
        /// </summary>
        public BP.Identity.IdentityResult<UserIdentity> GetUserIdentity(string username)
        {
            BP.Identity.IdentityResult<UserIdentity> result = new BP.Identity.IdentityResult<UserIdentity>((UserIdentity)null);

            //---- check by username
            UserIdentity userIdentity = _manager.FindByName(username);
            if (userIdentity != null)
                result = new BP.Identity.IdentityResult<UserIdentity>(userIdentity);

            return result;
        }

        /// <summary>
        /// With no contact record, the username stands in for the email. With a contact record,
        /// only a primary Email-type address counts; when none exists the result is an empty
        /// string, not the username.
        /// </summary>
        private string GetPrimaryUserEmail(User user)
        {
            string userEmail = "";
            //---- check contact addresses
            if (user.UserContact == null)
            {
                userEmail = user.UserName;
            }
            else
            {
                ContactAddress emailAddress = user.UserContact.AddressList.FirstOrDefault(ca => ca.IsPrimary.Value && ca.AddressTypeID == (int)FENNOLIN.Entity.Types.AddressType.Email);
                if (emailAddress != null)
                    userEmail = emailAddress.DisplayAddress;
            }

            return userEmail;
        }

        #region IIdentityCollaborator
        /// <summary>
        /// Creates an identity for a directory user, reusing its UID or a new dashless GUID as the
        /// Id. Two-factor settings start from the domain configuration and are replaced by the
        /// user's own setting when present. On success the user is added to the role named by
        /// RoleID, and a confirmation email is sent when both the user flag and account activation
        /// are on.
        /// </summary>
        public IdentityResult<string> CreateIdentity(User user, string email = "")
        {
            var activation = ConfigurationManager.AppSettings.Get("accactivation:enable");
            IdentityResult<string> result = null;
            var uid = user.UID ?? Guid.NewGuid().ToString("N");
            // A missing setting counts as false; a value that is not "true" or "false" makes
            // bool.Parse throw.
            var isActivationEnabled = activation != null ? bool.Parse(activation) : false;
            // Both the user's SentEmailConfirmation flag and the activation setting must be true
            // before a confirmation email is sent.
            var sendEmailConfirmation = user.SentEmailConfirmation ? isActivationEnabled : false;

            // Enforce 2FA for this user
            Tuple<bool, string> lEnforceTwoFactor = GetTwoFactorEnforcedFromDomain(user.DomainID);

            // With activation enabled the identity starts unconfirmed even if no confirmation
            // email is sent; with it disabled the email is marked confirmed at once.
            UserIdentity userIdentity = new UserIdentity(uid, user.UserName)
            {
                Email = (string.IsNullOrEmpty(email) ? GetPrimaryUserEmail(user) : email),
                EmailConfirmed = !isActivationEnabled,
                TwoFactorEnabled = lEnforceTwoFactor.Item1,          // Enforcing by domain level
                TwoFactorProvider = lEnforceTwoFactor.Item2
            };

            // The user-level setting overrides both the enabled flag and the provider from the
            // domain, including turning 2FA off when the domain enforces it.
            if (user.Enable2FA.HasValue)    // Applying by User Level
            {
                userIdentity.TwoFactorEnabled = user.Enable2FA.Value;
                userIdentity.TwoFactorProvider = user.Enable2FAProvider;
            }

            // With no password the identity is created without one.
            var res = !string.IsNullOrEmpty(user.PasswordX) ? _manager.Create(userIdentity, user.PasswordX) : _manager.Create(userIdentity);
            if (res.Succeeded)
            {
                string roleName = GetDescription((FENNOLIN.Entity.Types.Role)user.RoleID);
                _manager.AddToRole(userIdentity.Id, roleName);

                result = new IdentityResult<string>(uid);
                Create = result;
                // The email is awaited synchronously, so this method returns only after the
                // message has been handed to the manager.
                if (sendEmailConfirmation)
                    SendConfirmationEmail(uid, user.UserName).GetAwaiter().GetResult();
            }
            else
            {
                result = new IdentityResult<string>(res.Errors);
                Create = result;
            }

            return result;
        }

        /// <summary>
        /// Reads the domain's two 2FA config rows. For example, rows ENFORCE2FA = "1" and
        /// ENFORCE2FA.PROVIDER = "P" give (true, "P"); only the provider row gives (false, "P"); no
        /// rows give (false, "").
        /// </summary>
        private Tuple<bool, string> GetTwoFactorEnforcedFromDomain(Int64 domainID)
        {
            Tuple<bool, string> result = new Tuple<bool, string>(false, "");
            bool enforce2FA = false;
            string provider2FA = "";
            IQueryable<DomainConfig> domainconfigQry = _manager.DbContext.DomainConfigs.Where(x => x.DomainID == domainID && (x.ConfigID == "DOMAIN.ENFORCE2FA" || x.ConfigID == "DOMAIN.ENFORCE2FA.PROVIDER"));
            if (domainconfigQry != null && domainconfigQry.Any())
            {
                DomainConfig defaultconfig = domainconfigQry.FirstOrDefault(x => x.ConfigID == "DOMAIN.ENFORCE2FA");
                // Only the exact string "1" enables enforcement; "true" or "yes" leave it off.
                if (defaultconfig != null) enforce2FA = (defaultconfig.ConfigValue == "1" ? true : false);

                DomainConfig providerconfig = domainconfigQry.FirstOrDefault(x => x.ConfigID == "DOMAIN.ENFORCE2FA.PROVIDER");
                if (providerconfig != null) provider2FA = (string.IsNullOrEmpty(providerconfig.ConfigValue) ? "" : providerconfig.ConfigValue);

                result = new Tuple<bool, string>(enforce2FA, provider2FA);
            }

            return result;
        }

        /// <summary>
        /// Finds the enum member by its name through reflection and returns its Description text.
        /// An undefined value such as (Role)999 turns into "999", matches no member and gives null;
        /// a member without the attribute also gives null.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var member = value.GetType().GetMember(value.ToString()).FirstOrDefault();

            return member == null ? null
                : member.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }

        public async Task<bool> IsPasswordValidAsync(string password)
        {
            return await _manager.IsPasswordValidAsync(password);
        }

        public async Task<bool> IsUserExistAsync(string username)
        {
            var user = await _manager.FindByNameAsync(username);
            return user != null;
        }

        /// <summary>
        /// True only when the username belongs to an identity other than uid, so a user keeping
        /// their own name passes; Ids are compared case-insensitively.
        /// </summary>
        public async Task<bool> IsUserExistAsync(string username, string uid)
        {
            var user = await _manager.FindByNameAsync(username);
            return user != null && user.Id.ToLower() != uid.ToLower();
        }

        /// <summary>
        /// Returns true when no identity has this email, that is, when the email is free to use.
        /// </summary>
        public async Task<bool> IsEmailExistAsync(string email)
        {
            var user = await _manager.FindByEmailAsync(email);
            return user == null;
        }

        /// <summary>
        /// True when the email is free or already belongs to the identity uid, compared
        /// case-insensitively, so an unchanged email passes on edit.
        /// </summary>
        public async Task<bool> IsEmailExistAsync(string email, string uid)
        {
            var user = await _manager.FindByEmailAsync(email);
            return user == null || user.Id.ToLower() == uid.ToLower();
        }

        /// <summary>
        /// userId is the numeric directory UserID; non-numeric text gives false and an unknown
        /// number throws. The email passes when free or held by the identity whose Id equals that
        /// directory user's UID. For example, userId "42" with UID "abc" passes if the email's
        /// owner has Id "ABC".
        /// </summary>
        public async Task<bool> IsEmailExistAuthenticatedUidAsync(string email, string userId)
        {
            var isParseSuccess = long.TryParse(userId, out long longUserId);
            if (isParseSuccess)
            {
                User gartevioUser = _manager.DbContext.FxUsers.FirstOrDefault(x => x.UserID == longUserId);
                if (gartevioUser == null)
                {
                    throw new System.Exception("Invalid userid");
                }
                var user = await _manager.FindByEmailAsync(email);
                return user == null || user.Id.ToLower() == gartevioUser.UID.ToLower();
            }
            return false;
        }

        /// <summary>
        /// Returns the identity wrapped in a result, or a result carrying the single error "User
        /// not found".
        /// </summary>
        public FENNOLIN.BP.Identity.IdentityResult<UserIdentity> GetUserById(string userId)
        {
            FENNOLIN.BP.Identity.IdentityResult<UserIdentity> result;
            var resultFindById = _manager.FindById(userId);
            if (resultFindById != null)
            {
                result = new FENNOLIN.BP.Identity.IdentityResult<UserIdentity>(_manager.FindById(userId));
            }
            else
            {
                result = new FENNOLIN.BP.Identity.IdentityResult<UserIdentity>(new string[] { "User not found" });
            }

            return result;
        }

        /// <summary>
        /// Requires the identity to carry at least one role, throwing otherwise, then logs the
        /// caller's IP with the serialized user and saves it.
        /// </summary>
        public bool Update(UserIdentity user)
        {
            if (user.Roles.Count() == 0)
            {
                throw new System.Exception("User Role is not present");
            }
            _logger.DebugFormat("UpdateAsync : Requestor's IP: {0}, Data: {1}", AppExtensions.GetRequestIp(), JsonConvert.SerializeObject(user));
            var res = _manager.Update(user);
            return res.Succeeded;
        }

        /// <summary>
        /// Deletes the identity linked to a directory user. Returns true once the directory row is
        /// found, whether or not a linked identity existed, and the manager's delete result is not
        /// checked; false only when the directory row is missing.
        /// </summary>
        public bool DeleteIdentity(long userId)
        {
            _logger.DebugFormat("Start DeleteIdentity, User: {0}", userId);

            //Get the User details
            User lstDirUsers = _manager.DbContext.FxUsers.Find(userId);
            if (lstDirUsers != null)
            {

                var user = _manager.FindById(lstDirUsers.UID);
                if (user != null)
                {
                    _manager.Delete(user);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Creates a password-less identity tied to an external login. Unlike CreateIdentity it
        /// applies no domain 2FA rules, and only a null email falls back to the primary email, so
        /// an empty string is kept. If AddLogin fails its errors are returned, while the identity
        /// and role just created remain.
        /// </summary>
        public IdentityResult<string> CreateIdentityLoginInfo(User user, string email)
        {
            IdentityResult<string> result = null;
            var uid = user.UID ?? Guid.NewGuid().ToString("N");
            // The activation setting must be present and valid here; a missing value makes
            // bool.Parse throw.
            var isActivationEnabled = bool.Parse(ConfigurationManager.AppSettings.Get("accactivation:enable"));
            var sendEmailConfirmation = user.SentEmailConfirmation ? isActivationEnabled : false;

            UserIdentity userIdentity = new UserIdentity(uid, user.UserName)
            {
                Email = (email == null ? GetPrimaryUserEmail(user) : email),
                EmailConfirmed = !sendEmailConfirmation,
            };

            if (user.Enable2FA.HasValue)
            {
                userIdentity.TwoFactorEnabled = user.Enable2FA.Value;
                userIdentity.TwoFactorProvider = user.Enable2FAProvider;
            }

            var response = _manager.Create(userIdentity);
            if (response.Succeeded)
            {
                string roleName = GetDescription((FENNOLIN.Entity.Types.Role)user.RoleID);
                _manager.AddToRole(userIdentity.Id, roleName);
                var addLoginResult = _manager.AddLogin(uid, user.UserLoginInfo);
                if (addLoginResult.Succeeded)
                {
                    result = new IdentityResult<string>(uid);
                    Create = result;
                    if (sendEmailConfirmation)
                        SendConfirmationEmail(uid, user.UserName).GetAwaiter().GetResult();
                }
                else
                {
                    result = new IdentityResult<string>(addLoginResult.Errors);
                }
            }
            else
            {
                result = new IdentityResult<string>(response.Errors);
            }

            return result;
        }

        /// <summary>
        /// Builds and sends the account confirmation email. The link joins the configured server
        /// URL, the user id and the URL-encoded token: base "S", id "abc" and token "t" give
        /// "S/confirmation?u=abc&amp;c=t". ConfigureAwait(false) on each await lets callers that
        /// block on this task with GetAwaiter().GetResult(), as the create methods do, avoid
        /// waiting on the request's synchronization context.
        /// </summary>
        public async Task SendConfirmationEmail(string userId, string username)
        {
            var urlHelper = DependencyResolver.Current.GetService<UrlHelper>();

            var resourceHandler = DependencyResolver.Current.GetService<IResourceHandler>();

            var _mediator = DependencyResolver.Current.GetService<IMediator>();

            var code = await _manager.GenerateEmailConfirmationTokenAsync(userId).ConfigureAwait(false);

            var configUrl = await _mediator.Send(new ConfigServerUrl.Query() { ConfigId = "CONFIG.SERVER.URL" }).ConfigureAwait(false);
            var callbackUrl = configUrl.Url + "/confirmation?u=" + userId + "&c=" + urlHelper.Encode(code);

            // The template's {username} and $$CONFIG.SERVER.URL$$ placeholders are replaced, the
            // latter with the full callback link rather than the bare server URL.
            string message = await resourceHandler.Read(urlHelper.RequestContext.HttpContext.Server.MapPath("~/Common/Templates/EmailConfirmation.txt")).ConfigureAwait(false);
            message = message.Replace("{username}", username);
            message = message.Replace("$$CONFIG.SERVER.URL$$", callbackUrl);
            await _manager.SendEmailAsync(userId, "Please verify your account", message).ConfigureAwait(false);
        }

        /// <summary>
        /// Send custom email
        /// </summary>
        public async Task SendCustomEmail(string userId, string username, TemplateEmail templateEmail)
        {
            // The userId may be a UID or a numeric UserID; it is resolved to the directory user's
            // UID when a row matches either way, and is used unchanged otherwise.
            var urlHelper = DependencyResolver.Current.GetService<UrlHelper>();
            var resourceHandler = DependencyResolver.Current.GetService<IResourceHandler>();
            var _mediator = DependencyResolver.Current.GetService<IMediator>();

            var dbContext = DependencyResolver.Current.GetService<WelsaRixDbContext>();
            FENNOLIN.Entity.Dir.User user = dbContext.FxUsers.FirstOrDefault(x => x.UID == userId);
            if (user == null)
            {
                Int64 checkUserID = 0;
                Int64.TryParse(userId, out checkUserID);
                user = dbContext.FxUsers.FirstOrDefault(x => x.UserID == checkUserID);
            }
            if (user != null)
            {
                userId = user.UID;
            }
            var code = await _manager.GenerateEmailConfirmationTokenAsync(userId);

            var configUrl = await _mediator.Send(new ConfigServerUrl.Query() { ConfigId = "CONFIG.SERVER.URL" });
            // Unlike the confirmation email, the welcome email gets the bare server URL with no
            // path or token.
            var callbackUrl = configUrl.Url;

            string message = string.Empty;
            string subject = string.Empty;

            // Only WelcomeEmail has a template; any other value leaves the message empty, and the
            // check below then sends nothing.
            if (templateEmail == TemplateEmail.WelcomeEmail)
            {
                subject = string.Format("Hello {0}, your account is ready.", username);
                message = await resourceHandler.Read(urlHelper.RequestContext.HttpContext.Server.MapPath("~/Common/Templates/EmailWelcome.txt"));
            }

            message = message.Replace("{username}", username);
            message = message.Replace("$$CONFIG.SERVER.URL$$", callbackUrl);
            if (!string.IsNullOrEmpty(message))
                await _manager.SendEmailAsync(userId, subject, message);
        }

        /// <summary>
        /// Maps an identity Id to the directory UserID as text; an unknown Id gives a successful
        /// result holding "".
        /// </summary>
        public IdentityResult<string> GetUserIdByIdentityId(string userId)
        {
            FENNOLIN.Entity.Dir.User user = _manager.DbContext.FxUsers.FirstOrDefault(x => x.UID == userId);
            if (user == null)
            {
                return new IdentityResult<string>("");
            }
            else
            {
                return new IdentityResult<string>(user.UserID.ToString());
            }
        }

        /// <summary>
        /// Emails a link for one file; the path is turned into a download code handled by the
        /// "Downloads" action.
        /// </summary>
        public async Task EmailFileDownloadUrlToUser(string userId, string username, string filepath)
        {
            var code = _manager.GenerateDownloadCode(filepath);
            await InternalEmailFileDownload(userId, username, code, "Downloads");
        }

        /// <summary>
        /// Several paths are joined with "|" before encoding, so ["a", "b"] becomes "a|b", and the
        /// link targets the "DownloadFiles" action instead.
        /// </summary>
        public async Task EmailFileDownloadUrlToUser(string userId, string username, IEnumerable<string> filepaths)
        {
            var code = _manager.GenerateDownloadCode(string.Join("|", filepaths));
            await InternalEmailFileDownload(userId, username, code, "DownloadFiles");
        }

        /// <summary>
        /// Sends the download email only when a code was produced; an empty or null code means no
        /// email. For example, action "Downloads" with code "c" gives the link
        /// "base/Downloads/?code=c".
        /// </summary>
        private async Task InternalEmailFileDownload(string userId, string username, string code, string action)
        {
            if (!string.IsNullOrEmpty(code))
            {
                var resourceHandler = DependencyResolver.Current.GetService<IResourceHandler>();
                var urlHelper = DependencyResolver.Current.GetService<UrlHelper>();
                var _mediator = DependencyResolver.Current.GetService<IMediator>();


                var configUrl = await _mediator.Send(new ConfigServerUrl.Query() { ConfigId = "CONFIG.SERVER.URL" });
                var callbackUrl = configUrl.Url + "/" + action + "/?code=" + urlHelper.Encode(code);

                string message = await resourceHandler.Read(urlHelper.RequestContext.HttpContext.Server.MapPath("~/Common/Templates/EmailDownloads.txt"));
                message = message.Replace("{username}", username);
                message = message.Replace("$$CONFIG.SERVER.URL$$", callbackUrl);
                await _manager.SendEmailAsync(userId, "Your file is ready for download", message);
            }
        }

        /// <summary>
        /// A domain counts as active when at least one directory user belongs to it.
        /// </summary>
        public bool IsDomainActive(long domainId)
        {
            var dbContext = DependencyResolver.Current.GetService<WelsaRixDbContext>();
            var users = dbContext.FxUsers.Where(x => x.DomainID == domainId);

            return users.Any();
        }

        /// <summary>
        /// A directory user's status comes from its IsUserActive field. An identity with no
        /// directory row counts as active only when it holds one of the listed system roles,
        /// matched case-sensitively; anything else, including an unknown id, is inactive.
        /// </summary>
        public bool IsUserActive(string id)
        {
            var dbContext = DependencyResolver.Current.GetService<WelsaRixDbContext>();
            FENNOLIN.Entity.Dir.User user = dbContext.FxUsers.FirstOrDefault(x => x.UID == id);
            if (user == null)
            {
                var userIdentity = dbContext.Users.FirstOrDefault(x => x.Id == id);
                if (userIdentity == null)
                {
                    return false;
                }
                IList<string> roles = _manager.GetRoles(userIdentity.Id);
                string[] systemroles = new string[] { "SYSTEM ADMIN", "PUBAPI", "FAXAGENT", "DISPATCH", "RENDERER" };
                if (roles.Any(x => systemroles.Contains(x)))
                {
                    return true;
                }

            }

            // Reached with a null user only when an identity-only account has no system role,
            // which gives false.
            return user == null ? false : FENNOLIN.SL.Extension.ConversionUtils.ToBoolean(user.IsUserActive);
        }

        /// <summary>
        /// Changes a password given a UID or numeric UserID. Returns false when either the
        /// directory user or its identity is missing, and throws when the current password is wrong
        /// or the change fails.
        /// </summary>
        public async Task<bool> UpdatePasswordAsync(string userId, string oldPassword, string newPassword)
        {
            bool result = false;

            var dbContext = DependencyResolver.Current.GetService<WelsaRixDbContext>();
            User user = dbContext.FxUsers.FirstOrDefault(x => x.UID == userId);
            if (user == null)
            {
                Int64 checkUserID = 0;
                Int64.TryParse(userId, out checkUserID);
                user = dbContext.FxUsers.FirstOrDefault(x => x.UserID == checkUserID);
                if (user != null)
                {
                    userId = user.UID;
                }
            }

            if (user != null)
            {
                var identityUser = dbContext.Users.FirstOrDefault(x => x.Id == userId);
                if (identityUser != null)
                {
                    // Checking first gives a specific message for a wrong current password instead
                    // of the manager's generic errors.
                    if (!await _manager.CheckPasswordAsync(identityUser, oldPassword))
                    {
                        throw new System.Exception("'Current password' is invalid");
                    }
                    var validations = await _manager.ChangePasswordAsync(identityUser.Id, oldPassword, newPassword);
                    if (!validations.Succeeded)
                    {
                        string error = "Error Change Password";
                        if (validations.Errors.Any())
                        {
                            // Errors are joined with " ," so ["A", "B"] becomes "A ,B" in the
                            // thrown message.
                            error = string.Join(" ,", validations.Errors);
                        }
                        throw new System.Exception(error);
                    }
                    result = validations.Succeeded;
                }
            }
            return result;
        }

        /// <summary>
        /// Resets several users to one password through the manager and throws with the joined
        /// errors on failure, so callers never see false.
        /// </summary>
        public async Task<bool> ResetUsersPasswordAsync(string[] userIDList, string newPwd)
        {
            var result = await _manager.ResetUsersPassword(userIDList, newPwd);
            if (!result.Succeeded)
            {
                string error = "Error Reset Password";
                if (result.Errors.Any())
                    error = string.Join(" ,", result.Errors);

                throw new System.Exception(error);
            }
            return result.Succeeded;
        }

        /// <summary>
        /// Sends a password-reset link to a user found by username or, failing that, by email.
        /// Throws when no user matches or the email is unconfirmed. The server URL is looked up
        /// with the user's domain id, so each domain can get its own link base.
        /// </summary>
        public async Task<bool> ForgotPasswordAsync(string usernameOrEmail)
        {
            var _mediator = DependencyResolver.Current.GetService<IMediator>();

            var resourceHandler = DependencyResolver.Current.GetService<IResourceHandler>();

            var urlHelper = DependencyResolver.Current.GetService<UrlHelper>();

            var user = await _manager.FindByNameAsync(usernameOrEmail);
            if (user == null)
            {
                user = await _manager.FindByEmailAsync(usernameOrEmail);
            }
            if (user == null) throw new System.Exception("Failed to send email confirmation");

            if (!await _manager.IsEmailConfirmedAsync(user.Id))
            {
                throw new System.Exception("Email not confirmed");
            }

            var code = await _manager.GeneratePasswordResetTokenAsync(user.Id);

            Int64 domainId = _manager.GetDomainID(user.Id);

            var configUrl = await _mediator.Send(new ConfigServerUrl.Query() { ConfigId = "CONFIG.SERVER.URL", DomainId = domainId.ToString() });

            var callbackUrl = configUrl.Url + "/reset?code=" + urlHelper.Encode(code);

            string message = await resourceHandler.Read(urlHelper.RequestContext.HttpContext.Server.MapPath("~/Common/Templates/EmailForgotPassword.txt"));
            message = message.Replace("{username}", user.UserName);
            message = message.Replace("$$CONFIG.SERVER.URL$$", callbackUrl);

            await _manager.SendEmailAsync(user.Id, "Reset Password", message);
            return true;
        }

        /// <summary>
        /// Applies a reset token found by username or email, throwing when no user matches or the
        /// manager rejects the token or password; on success it returns true.
        /// </summary>
        public async Task<bool> ResetPasswordAsync(string usernameOrEmail, string code, string password)
        {
            var user = await _manager.FindByNameAsync(usernameOrEmail);

            if (user == null)
            {
                user = await _manager.FindByEmailAsync(usernameOrEmail);
            }

            if (user == null) throw new System.Exception("Failed to reset password");

            var validations = await _manager.ResetPasswordAsync(user.Id, code, password);

            if (!validations.Succeeded)
            {
                string error = "Error Reset Password";
                if (validations.Errors.Any())
                    error = string.Join(" ,", validations.Errors);

                throw new System.Exception(error);
            }

            return validations.Succeeded;
        }

        #endregion IIdentityCollaborator
    }
}
