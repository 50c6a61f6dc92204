/*
 * Provides the MediatR requests, validators and handlers behind the admin page that views and
 * edits one user's profile and that user's contact addresses. QueryHandler builds a Model for the
 * form from several sources: domain settings, dropdown data sources, the stored user record, the
 * identity service, the user manager and the permission manager. CommandHandler takes the edited
 * Model, checks the 2FA provider choice, and turns the model into a User entity plus a
 * ContactAddress list for SaveUser. Addresses make a round trip. AddressQueryHandler parses each
 * stored canonical address back into editable fields and returns stored passwords still encrypted,
 * with LoginPassEncrypted set. ParseAddressQueryHandler and AddressList decrypt those passwords
 * again before parsing, so the flag has to travel with the password in both directions.
 */
using WelsaRix.Web.Localization.Global;

using FluentValidation;

using FENNOLIN.BL.Dir;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Xml;
using FENNOLIN.Permissions;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Managers;

using MediatR;

using Microsoft.AspNet.Identity;

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

using DependencyResolver = System.Web.Mvc.DependencyResolver;
using Types = FENNOLIN.Entity.Types;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    using User = FENNOLIN.Entity.Dir.User;
    /// <summary>
    /// Provides query, command, validation, and data model services for managing user profile in the web UI.
    /// </summary>
    public class ManageUserProfile
    {

        /// <summary>
        /// Represents a profile item inclusive user id, clien id, client secret, domain id, role, role source, display name, first name (etc.), prefer email / address type source, prefer email / address type, addresses..
        /// </summary>
        /// <remarks>
        /// Public member(s): <br />
        /// UserProfile - constructor; <br />
        /// UserId - property; <br />
        /// ClientId - property; <br />
        /// ClientSecret - property; <br />
        /// DomainId - property; <br />
        /// Username - property; <br />
        /// Password - property; <br />
        /// RoleSource - property; <br />
        /// Role - property; <br />
        /// IsActive - property; <br />
        /// DisplayName - property; <br />
        /// FirstName - property; <br />
        /// LastName - property; <br />
        /// MiddleName - property; <br />
        /// PreferAddressTypeSource - property; <br />
        /// PrinterSource - property; <br />
        /// AddressType - property; <br />
        /// Printer - property; <br />
        /// PrimaryAddress - property; <br />
        /// PrimaryAddressSource - property; <br />
        /// Description - property; <br />
        /// Addresses - property; <br />
        /// AccessRights - property. <br />
        /// </remarks>
        public class UserProfile : IRequest
        {
            /// <summary>
            /// Gets or sets the User UID.
            /// </summary>
            public string UID { get; set; } = "";

            /// <summary>
            /// Gets or sets the User Id of a user.
            /// </summary>
            public string UserId { get; set; } = "";

            /// <summary>
            /// Gets or sets the Client Id of a user.
            /// </summary>
            public string ClientId { get; set; } = "";

            /// <summary>
            /// Gets or sets the Client Secret of a user.
            /// </summary>
            public string ClientSecret { get; set; } = "";

            /// <summary>
            /// Gets or sets the Domain Id of a user.
            /// </summary>
            public string DomainId { get; set; } = "";

            /// <summary>
            /// Gets or sets the Username of a user.
            /// </summary>
            public string Username { get; set; } = "";

            /// <summary>
            /// Gets or sets the Password of a user.
            /// </summary>
            public string Password { get; set; } = "";

            /// <summary>
            /// Gets or sets the Role Source of a user.
            /// </summary>
            public string RoleSource { get; set; } = "";

            /// <summary>
            /// Gets or sets the Role Name of a user.
            /// </summary>
            public string RoleText { get; set; }

            /// <summary>
            /// Gets or sets the Authentication Type of a user.
            /// </summary>
            public int AuthType { get; set; } = 0;

            /// <summary>
            /// Gets or sets the Role of a user.
            /// </summary>
            public int Role { get; set; } = 4;

            /// <summary>
            /// Gets or sets [Is Active] flag of a user.
            /// </summary>
            public bool IsActive { get; set; } = true;

            /// <summary>
            /// Gets or sets the Display Name of a user.
            /// </summary>
            public string DisplayName { get; set; } = "";

            /// <summary>
            /// Gets or sets the First Name of a user.
            /// </summary>
            public string FirstName { get; set; } = "";

            /// <summary>
            /// Gets or sets the Last Name of a user.
            /// </summary>
            public string LastName { get; set; } = "";

            /// <summary>
            /// Gets or sets the Middle Name of a user.
            /// </summary>
            public string MiddleName { get; set; } = "";

            /// <summary>
            /// Gets or sets the Prefer Address Type Source of a user.
            /// </summary>
            public string PreferAddressTypeSource { get; set; }

            /// <summary>
            /// Gets or sets the Prefer Address Type of a user.
            /// </summary>
            public int AddressType { get; set; }

            /// <summary>
            /// Gets or sets the Printer Source of a user.
            /// </summary>
            public string PrinterSource { get; set; } = "";

            /// <summary>
            /// Gets or sets the Prefer Printer Type of a user.
            /// </summary>
            public int Printer { get; set; }

            /// <summary>
            /// Gets or sets the Primary Email Address of a user.
            /// </summary>
            public string PrimaryAddress { get; set; } = "";

            /// <summary>
            /// Gets or sets the Primary Email Address's Source of a user.
            /// </summary>
            public string PrimaryAddressSource { get; set; } = "";

            /// <summary>
            /// Gets or sets the Description of a user.
            /// </summary>
            public string Description { get; set; } = "";

            /// <summary>
            /// Gets or sets the list of addresses of a user.
            /// </summary>
            public IList<Address> Addresses { get; set; }

            /// <summary>
            /// Gets or sets the Exchange Integration flag of a user.
            /// </summary>
            public bool ExchangeIntegrationTab { get; set; }

            /// <summary>
            /// Gets or sets the Delegation flag of a user.
            /// </summary>
            public bool DelegationTab { get; set; }



            /// <summary>
            /// Gets or sets the Fax Number of a user.
            /// </summary>
            public string FaxNumber { get; set; }

            /// <summary>
            /// Gets or sets Disabled flag of a user.
            /// </summary>
            public bool DisabledRole { get; set; } = false;

            /// <summary>
            /// Gets or sets Lock On of a user.
            /// </summary>
            public bool IsLocked { get; set; } = false;

            /// <summary>
            /// Gets or sets LastLoginString of a user.
            /// </summary>
            public string LastLoginString { get; set; } = null;

            /// <summary>
            /// Gets or sets Domain Owner flag of a user.
            /// </summary>
            public bool IsDomainOwner { get; set; } = false;

            /// <summary>
            /// Gets or sets 2FA flag of a user.
            /// </summary>
            public bool Enable2FA { get; set; } = false;

            /// <summary>
            /// Gets or sets 2FA Provider of a user.
            /// </summary>
            public string Enable2FAProvider { get; set; } = null;

            /// <summary>
            /// Gets the MFP Sync ID of a user.
            /// </summary>
            public string MFPSyncID { get; set; } = null;

            /// <summary>
            /// Gets or sets the access rights of a user.
            /// </summary>
            public string AccessRights { get; set; } = "";
        }

        /// <summary>
        /// Represents a model value object of a user per GARTEVIO VORB, USERS_MOD.
        /// </summary>
        /// <remarks>
        /// Public member(s): <br />
        /// Model - constructor; <br />
        /// DomainPreferFileFormat - property; <br />
        /// </remarks>
        public class Model : UserProfile
        {
            /// <summary>
            /// Gets or sets the owner domain's prefer file format.
            /// </summary>
            public ConversionUtils.FormatFile DomainPreferFileFormat { get; set; }  = ConversionUtils.FormatFile.PDF;

        }

        /// <summary>
        /// Represents a validator for <see cref="Model" />.
        /// </summary>
        /// <remarks>
        /// Public member(s): <br />
        /// ModelValidator - constructor. <br />
        /// </remarks>
        public class ModelValidator : AbstractValidator<Model>
        {
            /// <summary>
            /// Identity service the async rules consult; the rule lambdas read this field when
            /// validation runs, not when the rules are declared, so it must be assigned before
            /// validation starts.
            /// </summary>
            private readonly IIdentityCollaborator _collaborator;

            /// <summary>
            /// Initializes a new instance of the <see cref="ModelValidator" />. 
            /// </summary>
            /// <param name="collaborator">Provides an implementation of <see cref="IIdentityCollaborator" /></param>
            public ModelValidator(IIdentityCollaborator collaborator)
            {
                _collaborator = collaborator;

                // The rules in this chain run in order with StopOnFirstFailure. An empty username
                // therefore reports only EmptyUsername, and UsernameValidation.IsAllowed is never
                // called with an empty value.
                RuleFor(m => m.Username)
                   .Cascade(CascadeMode.StopOnFirstFailure)
                   .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.EmptyUsername))
                   .Must(UsernameValidation.IsAllowed).WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidUsernameChars));

                // This is a separate rule chain, so the cascade above does not stop it. The When
                // guard skips the store lookup for null, empty or all-whitespace usernames.
                // Otherwise the rule passes only when IsUserExistAsync returns false, and it
                // reports UsernameTaken when the name is found.
                RuleFor(m => m.Username).MustAsync(async (p, ct) => !await _collaborator.IsUserExistAsync(p))
                    .When(m => !string.IsNullOrWhiteSpace(m.Username)).WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.UsernameTaken));

                // There is no When guard here, so every password value is sent to the
                // collaborator, including an empty one. The rule passes only when
                // IsPasswordValidAsync returns true.
                RuleFor(m => m.Password).MustAsync(async (p, ct) => await _collaborator.IsPasswordValidAsync(p))
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidPassword));

                // An empty primary address fails with the InvalidPrimaryEmailAddress message under
                // the plain PrimaryAddress property name.
                RuleFor(m => m.PrimaryAddress).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidPrimaryEmailAddress));

                // This rule passes when IsEmailExistAsync returns true and otherwise reports
                // EmailTaken. It has no cascade or When guard, so it also runs for an empty
                // address. Its failure is filed under the key "UserProfile.PrimaryAddress" rather
                // than "PrimaryAddress", so the two primary-address messages end up under
                // different keys in the result.
                RuleFor(m => m.PrimaryAddress).MustAsync(async (entity, p, ct) => await _collaborator.IsEmailExistAsync(p))
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.EmailTaken))
                    .OverridePropertyName("UserProfile.PrimaryAddress");
            }
        }

        /// <summary>
        /// Represents a query for a User Profile based on user id and domain id.
        /// </summary>
        /// <remarks>
        /// This value object class is corresponding to <see cref="ManageUserProfile.Model"/>.
        /// </remarks>
        public class Query : IRequest<Model>
        {
            /// <summary>
            /// Gets or sets the unique ID of User.
            /// </summary>
            public string UserId { get; set; }

            /// <summary>
            /// Gets or sets the unique ID of Domain.
            /// </summary>
            public string DomainId { get; set; }
        }

        /// <summary>
        /// Provides a query handler that handles <see cref="ManageUserProfile.Query"/>.
        /// </summary>
        /// <remarks>
        /// Public member(s): <br />
        /// QueryHandler - constructor. <br />
        /// </remarks>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            /// <summary>
            /// Source of user records, domain configuration lists, per-user permission flags and
            /// the user's telco number.
            /// </summary>
            private readonly IObjRetrieval _objRetrieval;
            /// <summary>
            /// Claims of the signed-in caller, read by string key: FxUserID, CULTURE.TIME.ZONE, the
            /// role claim and DomainConfigID.
            /// </summary>
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// Identity service queried by the stored user's UID; it supplies the primary email and
            /// the client id and secret.
            /// </summary>
            private readonly IIdentityCollaborator _identityCollaborator;
            /// <summary>
            /// User manager used for the identity record, the lock-out state and, through its
            /// DbContext, one raw SQL read of a user configuration value.
            /// </summary>
            private readonly GartevioAppUserManager _userManager;
            /// <summary>
            /// Produces the list of rights whose names are joined into AccessRights.
            /// </summary>
            private readonly IPermissionManager _permissionManager;

            /// <summary>
            /// Initializes a new instance of the <see cref="QueryHandler"/> class.
            /// </summary>
            /// <param name="objRetrieval">Provides an implementation of <see cref="IObjRetrieval"/></param>
            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext, IIdentityCollaborator collaborator, GartevioAppUserManager userManager, IPermissionManager permissionManager)
            {
                // The dependencies are stored as given; nothing is checked for null here.
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
                _identityCollaborator = collaborator;
                _userManager = userManager;
                _permissionManager = permissionManager;
            }

            /// <summary>
            /// Handles the specified query.
            /// </summary>
            /// <param name="request">The query.</param>
            /// <returns>
            /// The result of this query.
            /// </returns>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // The caller's own user id. It owns the dropdown data sources requested below, and
                // it is the fallback id when no UserId is given.
                string fxUserID = _authUserContext["FxUserID"];

                // Stays true only when a specific user was requested. When false, the result
                // carries only the dropdown sources and the domain's 2FA defaults.
                bool requestProfile = true;
                long userID;
                
                // With no UserId, the caller's id is parsed but requestProfile is cleared, so no
                // user record is loaded and the parsed userID is not used afterwards.
                if (string.IsNullOrEmpty(request.UserId))
                {
                    // TryParse leaves userID at 0 for a non-numeric claim; the discard drops the
                    // success flag.
                    _ = long.TryParse(fxUserID, out userID);

                    requestProfile = false;
                }
                else
                {
                    // A non-numeric UserId leaves userID at 0. The userID != 0 check below then
                    // returns the model with no profile fields filled.
                    _ = long.TryParse(request.UserId, out userID);
                }

                // One list of domain-level settings for the requested domain. The Find calls below
                // each pick a single entry out of it by ConfigID, compared after upper-casing.
                List<DomainConfig> domainConfigs = _objRetrieval.GetDomainConfigList(DomainConfigType.DomainSetting, ConversionUtils.ConvertToLong(request.DomainId));

                // This entry holds the domain's enforced-2FA value; Find returns null when no
                // entry matches.
                DomainConfig domainConfig = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.ENFORCE2FA"));

                // This entry holds the domain's enforced 2FA provider, which is copied as-is into
                // Enable2FAProvider.
                DomainConfig domainConfigProvider = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.ENFORCE2FA.PROVIDER"));

                // The result is indexed by position in the requested list: [0] is roles, [1] is
                // address types and [2] is printers. Reordering this list changes which source
                // feeds which dropdown.
                var result = DataRetrieval.GetUserDataSources(ConversionUtils.ConvertToInt64(fxUserID), new List<RetrieveTypes> { RetrieveTypes.UserRole, RetrieveTypes.AddrType, RetrieveTypes.Printer });

                // The model starts with the dropdown sources and the domain's 2FA defaults. Any
                // ConfigValue other than exactly "0" turns 2FA on; for example "1" gives true and
                // "0" gives false. For a loaded user, both 2FA fields are replaced with the user's
                // own settings further down.
                var model = new Model
                {
                    RoleSource = Localize.UserRoleList(result[0]).ConvertDataSourcesToXml().ConvertXmlToDropdownOption(),
                    PreferAddressTypeSource = Localize.AddrTypeList(result[1]).ConvertDataSourcesToXml().ConvertXmlToDropdownOption(),
                    PrinterSource = result[2].ConvertDataSourcesToXml().ConvertXmlToDropdownOption(),
                    Enable2FA = !domainConfig.ConfigValue.Equals("0"),
                    Enable2FAProvider = domainConfigProvider.ConfigValue
                };

                if (requestProfile)
                {
                    // GetUser is called even when userID is 0; the check after the lookups decides
                    // whether its result is used.
                    User user = _objRetrieval.GetUser(userID);
                    // Both identity lookups use the stored UID, so they run only when a user
                    // record was found.
                    IdentityResult<UserIdentity> identityResult = user != null ? _identityCollaborator.GetUserById(user.UID) : null;
                    UserIdentity userIdentityInfo = user != null ? await _userManager.FindByIdAsync(user.UID) : null;

                    // Requires both a non-zero id and a stored record; otherwise only the defaults
                    // built above are returned.
                    if (userID != 0 && user != null)
                    {
                        // Ids are copied back from the record as strings, so the form round-trips
                        // them to the command as text.
                        model.DomainId = user.DomainID.ToString();
                        model.UserId = user.UserID.ToString();
                        model.Username = user.UserName;
                        model.UID = user.UID;
                        // IsExternalAuth is copied as the integer AuthType. IsUserActive counts as
                        // active for any non-zero value.
                        model.AuthType = user.IsExternalAuth;
                        model.IsActive = user.IsUserActive != 0;
                        // The contact fields are read straight from UserContact, so the stored
                        // user must carry a contact record.
                        model.DisplayName = user.UserContact.DisplayName;
                        model.FirstName = user.UserContact.FirstName;
                        model.MiddleName = user.UserContact.MiddleName;
                        model.LastName = user.UserContact.LastName;

                        model.Description = user.Description;
                        // Role keeps the numeric id for the dropdown. RoleText casts the same id
                        // to the Role enum and shows its description.
                        model.Role = user.RoleID;
                        model.RoleText = ((Types.Role)user.RoleID).GetDescription();
                        // PreferAddressTypeID must be set, because Value on an empty nullable
                        // throws InvalidOperationException.
                        model.AddressType = user.UserContact.PreferAddressTypeID.Value;
                        // The primary email comes from the identity service rather than the stored
                        // address list; a failed lookup gives "".
                        model.PrimaryAddress = identityResult.IsSuccess ? identityResult.Result.Email : "";
                        // The primary email addresses from the contact's address list, rendered as
                        // dropdown options.
                        model.PrimaryAddressSource = MapPrimaryAddress(user.UserContact.AddressList);
                        // Lock-out state is looked up by UID on every profile load.
                        model.IsLocked = await _userManager.IsLockedOutAsync(user.UID);
                        // The user's own 2FA flag and provider replace the domain defaults set
                        // when the model was created.
                        model.Enable2FA = userIdentityInfo.TwoFactorEnabled;
                        model.Enable2FAProvider = userIdentityInfo.TwoFactorProvider;
                        model.MFPSyncID = user.MFPSyncID;


                        // The last-login text is filled only when a date is stored, so
                        // LastLoginString stays null for users who never logged in.
                        if (user.LastLoginDate != null)
                        {
                            // The date is formatted in the caller's time zone claim, not the
                            // edited user's.
                            string lastLogin = ConversionUtils.DateTimeToString(user.LastLoginDate, _authUserContext["CULTURE.TIME.ZONE"]);

                            // The prefix is a fixed English string, added in front of the
                            // formatted date.
                            model.LastLoginString = "Last successful login: " + lastLogin;
                        }

                        // Read from the same domain settings list used for the 2FA values.
                        DomainConfig finder = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.EXCHANGE.INTEGRATION.ENABLE"));
                        model.ExchangeIntegrationTab = finder.ConfigValue.ToBoolean();
                        // Display 'Exchange integration' tab if domain config item 'DOMAIN.EXCHANGE.INTEGRATION.ENABLE' is true.

                        model.DelegationTab = _objRetrieval.GetUserPermission(userID, "USER.DELEGATION.ALLOW");

                        // The user's telco number is loaded as the fax number shown on the form.
                        model.FaxNumber = _objRetrieval.GetUserTelco(userID);

                        // A second GetUserById call for the same UID as identityResult. Client id
                        // and secret are copied only when it succeeds, and otherwise keep their ""
                        // defaults.
                        var clientInformation = _identityCollaborator.GetUserById(user.UID);

                        if (clientInformation.IsSuccess)
                        {
                            model.ClientId = clientInformation.Result.Id;
                            model.ClientSecret = clientInformation.Result.Secret;
                        }

                        // Ids strictly between the bounds, 2001 through 2009, get DisabledRole
                        // set; ids 2000 and 2010 themselves do not.
                        if (userID > 2000 && userID < 2010)
                        {
                            model.DisabledRole = true;
                        }

                        // Records whether the caller is a system admin, for the access-rights
                        // check below.
                        bool sysAdminRole = false;
                        // The role claim is compared ignoring case, so "System Admin" also
                        // matches.
                        if (_authUserContext[ClaimTypes.Role].Equals("SYSTEM ADMIN", StringComparison.InvariantCultureIgnoreCase))
                        {
                            sysAdminRole = true;

                            // Parameterised raw query for this user's DOMAIN.ADMIN.OWNER value in
                            // fxtb_Users_Cfg; @p0 binds userID and @p1 binds the config id.
                            DbRawSqlQuery<string> queryResult = _userManager.DbContext.Database.SqlQuery<string>("SELECT [uc].[xValue] FROM [dbo].[fxtb_Users_Cfg] [uc] WHERE [uc].[xUserID] = @p0 AND [uc].[xConfigID] = @p1", userID, "DOMAIN.ADMIN.OWNER");
                            // AnyAsync and FirstOrDefaultAsync each execute the query, so the
                            // table is read twice. No row leaves IsDomainOwner false.
                            if (await queryResult.AnyAsync())
                            {
                                string value = await queryResult.FirstOrDefaultAsync();

                                if (!string.IsNullOrEmpty(value))
                                {
                                    // bool.Parse accepts "True" or "false" in any letter case and
                                    // throws FormatException for other text, such as "1".
                                    model.IsDomainOwner = bool.Parse(value);
                                }
                            }
                        }

                        // Rights are listed only for a caller who is a domain owner or a system
                        // admin. The non-short-circuit | evaluates IsDomainOwner() in both cases.
                        if (_authUserContext.IsDomainOwner() | sysAdminRole)
                        {
                            // Rights are resolved against the caller's DomainConfigID claim;
                            // long.Parse throws when that claim is missing or not numeric.
                            var rightsOfUser = await _permissionManager.ProfileUser(userID.ToString(), long.Parse(_authUserContext["DomainConfigID"]));

                            // Right names are joined with ", ", for example "Read, Write".
                            // TrimEnd(',') only removes commas at the very end of the joined text.
                            model.AccessRights = String.Join(", ", rightsOfUser.Select(a => a.Name)).TrimEnd(',');
                        }
                    }
                }

                // For a missing or unparsable user, the model still carries the dropdown sources
                // and the domain 2FA settings.
                return model;
            }

            /// <summary>
            /// Builds dropdown options from the user's primary email addresses, one option per
            /// distinct display address.
            /// </summary>
            private string MapPrimaryAddress(List<ContactAddress> contactAddresses)
            {
                // Starts with an empty item collection, so a user with no primary email yields an
                // empty option list.
                XmlItems primaryAddressTypeSource = new XmlItems();
                // Only email-type entries marked primary are kept; a null IsPrimary counts as
                // false.
                foreach (ContactAddress item in contactAddresses.Where(x => x.AddressTypeID == (int)Types.AddressType.Email && x.IsPrimary.GetValueOrDefault()))
                {
                    // An address is skipped when an item whose Value equals its DisplayAddress is
                    // already present.
                    if (primaryAddressTypeSource.Items.Find(c => c.Value.ToString().Equals(item.DisplayAddress)) == null)
                    {
                        // Each option is built from the display address and the address id as
                        // text.
                        primaryAddressTypeSource.Items.Add(new Item(item.DisplayAddress, item.AddressID.ToString()));
                    }
                }

                // The collected items are turned into dropdown option markup the same way as the
                // other sources on the form.
                return primaryAddressTypeSource.ConvertXmlToDropdownOption();
            }
        }

        /// <summary>
        /// Represents a command handler that handles <see cref="ManageUserProfile.Model" />.
        /// </summary>
        /// <remarks>
        /// Public member(s): <br />
        /// AddressList - method; <br />
        /// CommandHandler - constructor method; <br />
        /// Handle - method. <br />
        /// </remarks>
        public sealed class CommandHandler : IRequestHandler<Model>
        {
            /// <summary>
            /// Persists the user together with its addresses and configuration list.
            /// </summary>
            private readonly IAdminManager _adminManager;
            /// <summary>
            /// Passed through to SaveUser along with the entity.
            /// </summary>
            private readonly IIdentityCollaborator _identityCollaborator;
            /// <summary>
            /// Stored by the constructor; Handle itself never calls it.
            /// </summary>
            private readonly GartevioAppUserManager _userManager;

            /// <summary>
            /// Initializes a new instance of the <see cref="CommandHandler" /> class.
            /// </summary>
            /// <param name="adminManager">IAdminManager.</param>
            /// <param name="collaborator">IIdentityCollaborator.</param>
            public CommandHandler(IAdminManager adminManager, IIdentityCollaborator collaborator, GartevioAppUserManager userManager)
            {
                // Dependencies are stored as given, without null checks.
                _identityCollaborator = collaborator;
                _adminManager = adminManager;
                _userManager = userManager;
            }

            /// <summary>
            /// Gets the list of addresses, that needs to update.
            /// </summary>
            /// <param name="model">The user profile model. </param>
            /// <returns> A list of Contact Addresses. </returns>
            public List<ContactAddress> AddressList(Model model)
            {
                // Sequence numbers follow posting order: 0, 1, 2 and so on. Removed addresses also
                // take a number.
                int sequence = 0;
                var addresses = new List<ContactAddress>();

                // A null or empty list returns an empty list without the primary-address check, so
                // a save with no addresses is accepted.
                if (model.Addresses != null && model.Addresses.Any())
                {
                    // Declared once outside the loop and reset on every pass.
                    AddrParser parser = null;
                    foreach (var address in model.Addresses)
                    {
                        // LoginUser is passed through ConvertToString before any parser sees it.
                        address.LoginUser = address.LoginUser.ConvertToString();
                        // Password handling: an empty value becomes "". A value flagged
                        // LoginPassEncrypted, as MapAddress returns stored passwords, is
                        // decrypted. Anything else is used as typed. The incoming Address object
                        // itself is changed.
                        address.LoginPass = (string.IsNullOrEmpty(address.LoginPass)) ? "" : (address.LoginPassEncrypted) ? AddrParser.Decrypt(address.LoginPass) : address.LoginPass;
                        // The reset keeps an address with no matching case, such as Printer, from
                        // reusing the previous address's parser.
                        parser = null;

                        // Types without a case get no parser, so they keep the raw values set
                        // below.
                        switch (address.AddressTypeId)
                        {
                            // Email is parsed from AddressValue together with the chosen file
                            // format.
                            case (int)Types.AddressType.Email: // Email
                                parser = new EmailParser(address.AddressValue, address.Format);
                                break;

                            // Fax, mobile and phone are all parsed from the Number field only.
                            case (int)Types.AddressType.Fax:
                            case (int)Types.AddressType.Mobile: // Mobile
                            case (int)Types.AddressType.Phone:
                                parser = new TelcoParser(address.Number);

                                break;
                            // Web and FTP addresses carry the credentials and format into the
                            // parser.
                            case (int)Types.AddressType.HTTP:
                            case (int)Types.AddressType.FTP:

                                parser = new UrlParser(address.AddressValue, address.LoginUser, address.LoginPass, address.Format);
                                break;

                            // File addresses combine server, path, credentials and format.
                            case (int)Types.AddressType.File:
                                parser = new FileParser(address.Server, address.Path, address.LoginUser, address.LoginPass, address.Format);
                                break;
                        }

                        // Default entity values come before any parsing. For Printer, the
                        // canonical form is PrinterType and the display form is Value. For other
                        // types, the canonical form is Value and the display form is AddressValue.
                        // A valid parser overwrites both below.
                        ContactAddress contactAddress = new ContactAddress
                        {
                            AddressID = address.Id.ConvertToLong(),
                            AddressTypeID = address.AddressTypeId,
                            CanonicalAddress = address.AddressTypeId == (int)Types.AddressType.Printer ? address.PrinterType : address.Value,
                            DisplayAddress = address.AddressTypeId == (int)Types.AddressType.Printer ? address.Value : address.AddressValue,
                            IsPrimary = address.IsPrimary,
                            IsRemoved = address.IsRemoved,
                            NOR = Convert.ToBoolean(address.ReceiveNotification),
                            NOS = Convert.ToBoolean(address.SendNotification),
                            Sequence = sequence++
                        };

                        // An invalid or absent parser is not an error here; the address is saved
                        // with the raw values above.
                        if (parser != null && parser.IsValid)
                        {
                            contactAddress.CanonicalAddress = parser.CanonicalAddr;
                            contactAddress.DisplayAddress = parser.DisplayAddr;
                        }

                        // Every posted address is added, including those flagged IsRemoved, so
                        // SaveUser receives removals as well.
                        addresses.Add(contactAddress);
                    }

                    // With one or more addresses, at least one must be primary. A removed address
                    // that is still marked primary also satisfies this check.
                    if (!addresses.Any(x => x.IsPrimary.GetValueOrDefault()))
                    {
                        // The localized message is raised as a plain Exception, which stops the
                        // whole save.
                        throw new System.Exception(ErrorMessage.InvalidPrimaryEmailAddress);
                    }
                }

                // The list is returned in posted order, matching the sequence numbers.
                return addresses;
            }
            /// <summary>
            /// Handles the specified command.
            /// </summary>
            /// <param name="model">The <see cref="ManageUserProfile.Model" />.</param>
            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // When 2FA is on, the provider must be one of two names compared ignoring case.
                // "EmailTwoFactor" passes, while a blank value or "sms" throws before anything is
                // saved.
                if (model.Enable2FA)
                {
                    if (string.IsNullOrWhiteSpace(model.Enable2FAProvider) || !(model.Enable2FAProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase) || model.Enable2FAProvider.Equals("emailtwofactor", StringComparison.OrdinalIgnoreCase)))
                    {
                        throw new System.Exception("Two-factor authentication provider must be selected when 2FA is enabled.");
                    }
                }

                // A new User entity is built from the model. Fields not edited on this form get
                // fixed values, and null text fields become "". long.Parse throws when DomainId is
                // empty or non-numeric.
                User modelUser = new User
                {
                    AddrBookID = 0,
                    CrDate = DateTime.UtcNow,
                    Description = model.Description ?? "",
                    DomainID = long.Parse(model.DomainId),
                    ExistInAD = false,
                    IsExternalAuth = model.AuthType,
                    IsMultipleLogin = false,
                    IsUserActive = model.IsActive ? 1 : 0,
                    Name = model.DisplayName ?? "",
                    PasswordX = model.Password ?? "",
                    RoleID = model.Role,
                    SyncObjectID = "",
                    SyncUserName = "",
                    UserName = model.Username,
                    UserTypeID = 0,
                    Enable2FA = model.Enable2FA,
                    Enable2FAProvider = model.Enable2FAProvider,
                    UserContact = new Contact
                    {
                        Desc = model.Description ?? "",
                        DisplayName = model.DisplayName ?? "",
                        FirstName = model.FirstName ?? "",
                        MiddleName = model.MiddleName ?? "",
                        LastName = model.LastName ?? "",
                        PreferAddressTypeID = model.AddressType,
                        IsSelfContact = true
                    }
                };

                // The provider name is normalised to one of two exact spellings:
                // "GoogleTwoFactorAuthenticator" becomes "googletwofactorauthenticator", and any
                // other non-empty value becomes "emailtwofactor". This also runs when 2FA is off.
                if (!string.IsNullOrEmpty(modelUser.Enable2FAProvider))
                {
                    modelUser.Enable2FAProvider = modelUser.Enable2FAProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase) ? "googletwofactorauthenticator" : "emailtwofactor";
                }
                else
                {
                    // An empty provider is stored as null rather than "".
                    modelUser.Enable2FAProvider = null;
                }

                // AddressList runs as an argument here, so its primary-address exception aborts
                // before SaveUser. An empty user configuration list is always passed.
                _adminManager.SaveUser(_identityCollaborator, modelUser, AddressList(model), new List<UserConfig>());
            }
        }

        /// <summary>
        /// One page of a user's addresses; Skip, Take and Total come from the pagination base.
        /// </summary>
        public class AddressModel : Common.Pagination
        {
            /// <summary>
            /// Starts empty, so a user without stored addresses yields an empty sequence rather
            /// than null.
            /// </summary>
            public IEnumerable<Address> Addresses { get; set; } = Enumerable.Empty<Address>();

        }

        /// <summary>
        /// Represents a user address value object.
        /// </summary>
        /// <remarks>
        /// </remarks>
        public class Address
        {
            /// <summary>
            /// Gets or sets the ID.
            /// </summary>
            public string Id { get; set; } = "";

            /// <summary>
            /// Gets or sets the receive notification.
            /// </summary>
            public bool ReceiveNotification { get; set; }

            /// <summary>
            /// Gets or sets the address type.
            /// </summary>
            public string Type { get; set; } = "";

            /// <summary>
            /// Gets or sets the address value.
            /// </summary>
            public string Value { get; set; } = "";

            /// <summary>
            /// Gets or sets the format.
            /// </summary>
            public string Format { get; set; } = "";

            /// <summary>
            /// Gets or sets the send notification.
            /// </summary>
            public bool SendNotification { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this address is primary.
            /// </summary>
            public bool IsPrimary { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether this instance is removed.
            /// </summary>
            /// <value>
            /// <c>true</c> if this instance is removed; otherwise, <c>false</c>.
            /// </value>
            public bool IsRemoved { get; set; } = false;

            /// <summary>
            /// Gets or sets the sequence.
            /// </summary>
            public int Sequence { get; set; }

            /// <summary>
            /// Gets or sets the address type identifier.
            /// </summary>
            public int AddressTypeId { get; set; }

            /// <summary>
            /// Editable address text for email, web, FTP and operator-alert entries; Value holds
            /// the masked display text instead.
            /// </summary>
            public string AddressValue { get; set; } = "";

            /// <summary>
            /// Number for fax, mobile and phone entries, which the parsers read instead of
            /// AddressValue.
            /// </summary>
            public string Number { get; set; } = "";

            /// <summary>
            /// Login name for web, FTP and file entries.
            /// </summary>
            public string LoginUser { get; set; } = "";

            /// <summary>
            /// Login password for web, FTP and file entries: plain text when typed, encrypted when
            /// LoginPassEncrypted is set.
            /// </summary>
            public string LoginPass { get; set; } = "";

            /// <summary>
            /// Gets or sets a value indicating whether [login pass encrypted].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [login pass encrypted]; otherwise, <c>false</c>.
            /// </value>
            public bool LoginPassEncrypted { get; set; }

            /// <summary>
            /// Gets or sets the server.
            /// </summary>
            public string Server { get; set; } = "";

            /// <summary>
            /// Gets or sets the path.
            /// </summary>
            public string Path { get; set; } = "";

            /// <summary>
            /// Gets or sets the type of the printer.
            /// </summary>
            public string PrinterType { get; set; } = "";

        }

        /// <summary>
        /// Requests one page of a single user's addresses; UserId is parsed as a number by the
        /// handler.
        /// </summary>
        public class AddressQuery : Common.Pagination, IRequest<AddressModel>
        {
            /// <summary>
            /// Gets or sets the user id.
            /// </summary>
            public string UserId { get; set; }
        }

        /// <summary>
        /// A single form address sent to be checked and rendered; it reuses every Address field as
        /// its request data.
        /// </summary>
        public class ParseAddressQuery: Address, IRequest<ParseAddressModel>
        {
        }

        /// <summary>
        /// Checks one form address before it is parsed. The field that must be filled depends on
        /// the address type.
        /// </summary>
        public class ParseAddressValidator : AbstractValidator<ParseAddressQuery>
        {
            public ParseAddressValidator(IIdentityCollaborator collaborator)
            {
                // NotEmpty on an int fails for 0, so an unset type is reported. The custom check
                // then tests the type-specific fields.
                RuleFor(m => m.AddressTypeId).NotEmpty()
                    .Custom((list, context) =>
                    {
                        // Custom receives only the property value, so the whole request is read
                        // from the parent context to reach the other fields.
                        ParseAddressQuery entity = ((ValidationContext<ParseAddressQuery>)context.ParentContext).InstanceToValidate;

                        // Each type checks its required field first and runs the parser only on a
                        // non-empty value. Failures are keyed by form field names such as
                        // "address_addressEmail".
                        switch (entity.AddressTypeId)
                        {
                            case (int)Types.AddressType.Email:

                                if (string.IsNullOrEmpty(entity.AddressValue))
                                {
                                    context.AddFailure("address_addressEmail", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    // The emptiness check uses the untrimmed value, so "   "
                                    // passes as present and its trimmed form is left to the
                                    // parser.
                                    EmailParser emailParser = new EmailParser(entity.AddressValue.Trim());

                                    if (!emailParser.IsValid)
                                    {
                                        // The parser's own ErrorInfo text becomes the failure
                                        // message.
                                        context.AddFailure("address_addressEmail", emailParser.ErrorInfo);
                                    }
                                }
                                break;

                            // Fax, mobile and phone follow the same pattern and differ only in the
                            // form key their failure is filed under.
                            case (int)Types.AddressType.Fax:

                                if (string.IsNullOrEmpty(entity.Number))
                                {
                                    context.AddFailure("address_faxNumber", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    // The number is trimmed before parsing.
                                    TelcoParser faxParser = new TelcoParser(entity.Number.Trim());

                                    if (!faxParser.IsValid)
                                    {
                                        context.AddFailure("address_faxNumber", faxParser.ErrorInfo);
                                    }
                                }
                                break;

                            case (int)Types.AddressType.Mobile:

                                if (string.IsNullOrEmpty(entity.Number))
                                {
                                    context.AddFailure("address_mobilenumber", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    TelcoParser mobileParser = new TelcoParser(entity.Number.Trim());

                                    if (!mobileParser.IsValid)
                                    {
                                        context.AddFailure("address_mobilenumber", mobileParser.ErrorInfo);
                                    }
                                }
                                break;

                            case (int)Types.AddressType.Phone:

                                if (string.IsNullOrEmpty(entity.Number))
                                {
                                    context.AddFailure("address_phonenumber", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    TelcoParser voiceParser = new TelcoParser(entity.Number.Trim());

                                    if (!voiceParser.IsValid)
                                    {
                                        context.AddFailure("address_phonenumber", voiceParser.ErrorInfo);
                                    }
                                }
                                break;

                            case (int)Types.AddressType.HTTP:

                                if (string.IsNullOrEmpty(entity.AddressValue))
                                {
                                    context.AddFailure("address_address", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    // Optional fields go through ConvertToString before Trim; the
                                    // login and format values are parsed along with the address.
                                    UrlParser webParser = new UrlParser(entity.AddressValue.Trim(), entity.LoginUser.ConvertToString().Trim(), entity.LoginPass.ConvertToString().Trim(), entity.Format.ConvertToString().Trim());

                                    if (!webParser.IsValid)
                                    {
                                        context.AddFailure("address_address", webParser.ErrorInfo);
                                    }
                                }
                                break;

                            case (int)Types.AddressType.FTP:

                                if (string.IsNullOrEmpty(entity.AddressValue))
                                {
                                    context.AddFailure("address_address", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    // FTP uses the same UrlParser check as HTTP under the same
                                    // form key.
                                    UrlParser activeParser = new UrlParser(entity.AddressValue.ConvertToString().Trim(), entity.LoginUser.ConvertToString().Trim(), entity.LoginPass.ConvertToString().Trim(), entity.Format.ConvertToString().Trim());

                                    if (!activeParser.IsValid)
                                    {
                                        context.AddFailure("address_address", activeParser.ErrorInfo);
                                    }
                                }
                                break;

                            case (int)Types.AddressType.File:

                                // File entries require only Path here; an empty Server is left for
                                // the parser to judge.
                                if (string.IsNullOrEmpty(entity.Path))
                                {
                                    context.AddFailure("address_path", ErrorMessage.RequiredField);
                                }
                                else
                                {
                                    FileParser fileParser = new FileParser(entity.Server.ConvertToString().Trim(), entity.Path.ConvertToString().Trim(), entity.LoginUser.ConvertToString().Trim(), entity.LoginPass.ConvertToString().Trim(), entity.Format.ConvertToString().Trim());

                                    if (!fileParser.IsValid)
                                    {
                                        context.AddFailure("address_path", fileParser.ErrorInfo);
                                    }
                                }
                                break;

                            // Printer entries need a printer type; the failure goes under
                            // "PreferPrinterType".
                            case (int)Types.AddressType.Printer:

                                if (string.IsNullOrEmpty(entity.PrinterType))
                                {
                                    context.AddFailure("PreferPrinterType", ErrorMessage.RequiredField);
                                }
                                break;

                            // Any other type needs only a non-empty AddressValue.
                            default:
                                if (string.IsNullOrEmpty(entity.AddressValue))
                                {
                                    context.AddFailure("address_address", ErrorMessage.RequiredField);
                                }
                                break;
                        }
                    });
            }
        }

        /// <summary>
        /// Rendered result for one address: display text with any password hidden, plus the
        /// encrypted password for web, FTP and file types.
        /// </summary>
        public class ParseAddressModel
        {
            /// <summary>
            /// Display text after HidePassword has been applied.
            /// </summary>
            public string Address { get; set; }

            /// <summary>
            /// Encrypted password, left null for types without credentials.
            /// </summary>
            public string Hashed { get; set; }
        }

        /// <summary>
        /// Provides an query service class to retrieve a collection of user addresses from database store based on the given query command.
        /// </summary>
        /// <remarks>
        /// Public member(s): <br />
        /// AddressQueryHandler - constructor. <br />
        /// </remarks>
        public sealed class AddressQueryHandler : IRequestHandler<AddressQuery, AddressModel>
        {
            /// <summary>
            /// Source of the user record whose contact holds the addresses.
            /// </summary>
            private readonly IObjRetrieval _objRetrieval;

            public AddressQueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Loads the user, maps all addresses, counts them, then pages them. Total is always
            /// the full count, not the page size.
            /// </summary>
            public async Task<AddressModel> Handle(AddressQuery request, CancellationToken cancellationToken)
            {
                // Paging values are echoed back, and Total starts at 0 for users who cannot be
                // found.
                var addressModelQuery = new AddressModel
                {
                    Skip = request.Skip,
                    Take = request.Take,
                    Total = 0
                };

                // A non-numeric UserId becomes 0 and is looked up as such.
                _ = long.TryParse(request.UserId, out long userID);
                User user = _objRetrieval.GetUser(userID);

                // A missing user or a null address list leaves Total at 0 and Addresses empty.
                if (user != null && user.UserContact.AddressList != null)
                {
                    // Address type labels for this user, used to fill the Type text of each entry.
                    var addressType = DataRetrieval.GetUserDataSources(userID, new List<RetrieveTypes> { RetrieveTypes.AddrType });

                    var addressTypeSource = addressType[0].ConvertDataSourcesToXml();

                    // MapAddress is a lazy iterator, so Count() and the later Skip/Take each rerun
                    // the mapping and its parsers.
                    addressModelQuery.Addresses = MapAddress(user.UserContact.AddressList, addressTypeSource);

                    addressModelQuery.Total = addressModelQuery.Addresses.Count();

                    // Paging applies only when both values are given. Skip 10 with Take 5 returns
                    // items 11 to 15 of Total. With either missing, everything is returned.
                    if (request.Skip != null && request.Take != null)
                    {
                        addressModelQuery.Addresses = addressModelQuery.Addresses.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                return addressModelQuery;
            }

            /// <summary>
            /// Reverses AddressList: each stored ContactAddress is parsed back into the separate
            /// fields the edit form shows.
            /// </summary>
            private IEnumerable<Address> MapAddress(List<ContactAddress> contactAddresses, XmlItems addressTypeSource)
            {
                // Shared across loop passes; every case that reads it assigns it first.
                AddrParser parser = null;

                foreach (var address in contactAddresses)
                {
                    // The type label is matched by type id as text; an unknown type gets "".
                    var addressType = addressTypeSource.Items.FirstOrDefault(x => x.Value == address.AddressTypeID.ToString());

                    // NOR, NOS and IsPrimary are read with Value, which throws on null. Value is
                    // the display address with the "pwd" password hidden.
                    var modelAddress = new Address
                    {
                        AddressTypeId = address.AddressTypeID,
                        Id = address.AddressID.ToString(),
                        ReceiveNotification = address.NOR.Value,
                        Value = DataManipulate.HidePassword(address.DisplayAddress, "pwd"),
                        SendNotification = address.NOS.Value,
                        IsPrimary = address.IsPrimary.Value,
                        Type = addressType != null ? addressType.Text : "",
                        Sequence = address.Sequence
                    };

                    switch (modelAddress.AddressTypeId)
                    {
                        case (int)Types.AddressType.Email: // Email
                            // The email and its file format are taken from the canonical form, not
                            // the display form.
                            parser = new EmailParser(address.CanonicalAddress);
                            modelAddress.AddressValue = ((EmailParser)parser).Email;
                            modelAddress.Format = ((EmailParser)parser).FileFormat;
                            break;

                        case (int)Types.AddressType.Fax: // Fax
                        case (int)Types.AddressType.Phone: //Phone 
                        case (int)Types.AddressType.Mobile: //Mobile
                            // Telco numbers are parsed from the masked display Value rather than
                            // the canonical address.
                            parser = new TelcoParser(modelAddress.Value);
                            modelAddress.Number = parser.DisplayAddr;
                            break;

                        case (int)Types.AddressType.HTTP:
                        case (int)Types.AddressType.FTP: //Active Web
                            // The password stays encrypted, and LoginPassEncrypted is set when one
                            // exists so that a later save or parse decrypts it. No password gives
                            // "" and false.
                            parser = new UrlParser(address.CanonicalAddress);
                            modelAddress.AddressValue = ((UrlParser)parser).Address;
                            modelAddress.LoginUser = ((UrlParser)parser).AuthUsr;
                            modelAddress.LoginPass = ((UrlParser)parser).AuthPwdEncrypted;
                            modelAddress.LoginPassEncrypted = modelAddress.LoginPass.Length > 0;
                            modelAddress.Format = ((UrlParser)parser).FileFormat;

                            break;

                        case (int)Types.AddressType.File: // File
                            // File entries are split into server, path, login name, encrypted
                            // password and format; the password is flagged the same way as for web
                            // entries.
                            parser = new FileParser(address.CanonicalAddress);
                            
                            modelAddress.Server = ((FileParser)parser).Server;
                            modelAddress.Path = ((FileParser)parser).Path;
                            modelAddress.LoginUser = ((FileParser)parser).LoginName;
                            modelAddress.LoginPass = ((FileParser)parser).PwdEncrypted;
                            modelAddress.LoginPassEncrypted = modelAddress.LoginPass.Length > 0;
                            modelAddress.Format = ((FileParser)parser).FileFormat;
                            
                            break;

                        case (int)Types.AddressType.Printer: // Printer
                            // The printer type is the canonical address, matching how AddressList
                            // stores printers.
                            modelAddress.PrinterType = address.CanonicalAddress;
                            break;

                        // Operator-alert addresses edit the masked display value directly.
                        case (int)Types.AddressType.OperatorAlerts: // Notification address
                            modelAddress.AddressValue = modelAddress.Value;
                            break;
                    }

                    // Yielded one at a time, in stored order.
                    yield return modelAddress;
                }
            }
        }

        /// <summary>
        /// Turns one form address into display text and an encrypted password, so the form can show
        /// a new address before the profile is saved.
        /// </summary>
        public sealed class ParseAddressQueryHandler : IRequestHandler<ParseAddressQuery, ParseAddressModel>
        {
			public async Task<ParseAddressModel> Handle(ParseAddressQuery request, CancellationToken cancellationToken)
			{
				ParseAddressModel parseAddressModel = new ParseAddressModel();

				// Inputs are prepared the same way as in AddressList, so a preview and a save
				// parse identical values.
				request.LoginUser = request.LoginUser.ConvertToString();
				// A password flagged LoginPassEncrypted is decrypted; an empty one becomes "".
				request.LoginPass = (string.IsNullOrEmpty(request.LoginPass)) ? "" : (request.LoginPassEncrypted) ? AddrParser.Decrypt(request.LoginPass) : request.LoginPass;
				request.Server = request.Server.ConvertToString();

				// Each case that reads the parser assigns it first; Printer and default never use
				// it.
				AddrParser parser;
                
				switch (request.AddressTypeId)
				{
					// Email returns the parser's display form.
					case (int)Types.AddressType.Email: // Email
						parser = new EmailParser(request.AddressValue, request.Format);
						parseAddressModel.Address = parser.DisplayAddr;
						break;

					case (int)Types.AddressType.Fax: // Fax
					case (int)Types.AddressType.Phone: //Phone 
					case (int)Types.AddressType.Mobile: //Mobile
						// Telco types return the canonical form as the address text, unlike the
						// other parsed types.
						parser = new TelcoParser(request.Number);
						parseAddressModel.Address = parser.CanonicalAddr;
						break;

					case (int)Types.AddressType.HTTP:
					case (int)Types.AddressType.FTP: //Active Web
						// Web and FTP return the display form plus the encrypted password, which
						// the form sends back with LoginPassEncrypted set.
						parser = new UrlParser(request.AddressValue, request.LoginUser, request.LoginPass, request.Format);
						parseAddressModel.Address = parser.DisplayAddr;
						parseAddressModel.Hashed = ((UrlParser)parser).AuthPwdEncrypted;
						break;

					case (int)Types.AddressType.File: // File
						// File entries return the display form plus the encrypted password, in the
						// same way as web entries.
						parser = new FileParser(request.Server, request.Path, request.LoginUser, request.LoginPass, request.Format);
						parseAddressModel.Address = parser.DisplayAddr;
						parseAddressModel.Hashed = ((FileParser)parser).PwdEncrypted;
						break;

					// Printer entries return Value unchanged.
					case (int)Types.AddressType.Printer: // Printer
						parseAddressModel.Address = request.Value;
						break;

					// Unlisted types return AddressValue unparsed.
					default:
						parseAddressModel.Address = request.AddressValue;
						break;
				}

				// Masking applies to every type, so any "pwd" password in the address text is
				// hidden before it is returned.
				parseAddressModel.Address = DataManipulate.HidePassword(parseAddressModel.Address, "pwd");
				return parseAddressModel;
			}
		}
	}
}
