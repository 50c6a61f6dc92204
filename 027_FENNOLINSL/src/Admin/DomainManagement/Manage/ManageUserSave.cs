/*
 * Validates and saves an administrator's create-or-update request for a user, covering the
 * profile, its contact addresses and the per-user settings sections. ManageUserModelValidator and
 * the section validators check the incoming Model through FluentValidation, and
 * CommandHandler.Handle then turns the Model into a User, a ContactAddress list and a UserConfig
 * list. All three go to IAdminManager.SaveUser in one call. An empty UserID means create: only the
 * domain is assigned and the settings sections are skipped. A non-empty UserID also resets the
 * password when one is given, updates the identity record and converts each settings section into
 * UserConfig entries.
 */
using FluentValidation;
using FENNOLIN.BP;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Identity;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Managers;
using MediatR;
using Microsoft.Owin.Security;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Extension;
using WelsaRix.Web.Localization;
using WelsaRix.Web.Localization.Global;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BL.Dir;
using FENNOLIN.Secure;
using FENNOLIN.Log;
using FENNOLIN.BP.IF.Dir;

namespace FENNOLIN.SL.Admin.DomainManagement.Manage
{
    using User = FENNOLIN.Entity.Dir.User;
    /// <summary>
    /// Groups the request, response, validators and handler for the save-user command, so MediatR
    /// pairs Model with CommandHandler through the IRequest&lt;Response&gt; and
    /// IRequestHandler&lt;Model, Response&gt; types.
    /// </summary>
    public class ManageUserSave
    {
        public class Response : IRequest
        {
            /// <summary>
            /// Holds the id returned by SaveUser, as a string, so a create request gets back the id
            /// of the new user.
            /// </summary>
            public string UserID { set; get; }
        }

        /// <summary>
        /// Request payload whose UserID decides between create (null or empty) and update (any
        /// other value); the settings models are read only on the update path.
        /// </summary>
        public class Model : IRequest<Response>
        {
            /// <summary>
            /// Parsed to a long by the handler; in the validator it selects the stored identity
            /// record whose username is compared with the submitted one.
            /// </summary>
            public string UserID { get; set; }
            /// <summary>
            /// Converted to a long and assigned to the user only when UserID is empty, that is,
            /// when a user is created.
            /// </summary>
            public string DomainID { get; set; }
            /// <summary>
            /// Source of the user, the contact and the address list; the handler and both username
            /// rules read it.
            /// </summary>
            public ManageUserProfile.UserProfile UserProfile { get; set; }
            /// <summary>
            /// Not read anywhere in this handler or its validators.
            /// </summary>
            public FormModel[] FormData { get; set; }
            public GeneralSettingModel GeneralSettingModel { set; get; }
            public FaxSettingModel FaxSettingModel { set; get; }
            public PermissionModel PermissionModel { set; get; }
            public SMTPRelayModel SMTPRelayModel { set; get; }
            public ExchangeModel ExchangeModel { set; get; }
        }

        /// <summary>
        /// Validates the full save request, calling the identity collaborator asynchronously for
        /// the username and email lookups.
        /// </summary>
        public class ManageUserModelValidator : AbstractValidator<Model>
        {
            private readonly IIdentityCollaborator _collaborator;

            public ManageUserModelValidator(IIdentityCollaborator collaborator)
            {
                _collaborator = collaborator;

                RuleFor(m => m.UserProfile).NotNull();

                // Cascade with StopOnFirstFailure makes an empty username fail with EmptyUsername
                // and skips the character check and its identity lookup.
                RuleFor(m => m.UserProfile.Username)
                .Cascade(CascadeMode.StopOnFirstFailure)
                .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "EmptyUsername")
                .MustAsync(async (model, username, ct) =>
                {
                    // Stays null on create, or when the lookup fails, so only
                    // UsernameValidation.IsAllowed can pass the name.
                    string storedUsername = null;
                    if (!string.IsNullOrWhiteSpace(model.UserID))
                    {
                        var result = await _collaborator.GetUserByFxID(model.UserID);
                        // A failed or empty lookup is treated the same as no stored user, not as a
                        // validation error.
                        if (result != null && result.IsSuccess && result.Result != null)
                        {
                            // An unchanged username passes even if UsernameValidation would now
                            // reject it; the match is ordinal, so stored "Bob" and submitted "bob"
                            // still go through IsAllowed.
                            storedUsername = result.Result.UserName;
                        }
                    }

                    // if link username, then ignore check
                    // if not, validate username using UsernameValidation
                    return (!string.IsNullOrEmpty(storedUsername) && storedUsername.Equals(username, StringComparison.Ordinal))
                    || UsernameValidation.IsAllowed(username);
                }).WithLocalizedMessage(typeof(ErrorMessage), "InvalidUsernameChars")
                .OverridePropertyName("Username");

                // Username uniqueness check, run only when a profile exists and the name is not
                // blank, so blank names yield just the EmptyUsername error.
                RuleFor(m => m.UserProfile.Username)
                .MustAsync(async (entity, p, ct) =>
                {
                    // Passes when IsUserExistAsync returns false; the profile UID is sent along
                    // with the name.
                    return !await _collaborator.IsUserExistAsync(p, entity.UserProfile.UID);
                })
                .When(m => m.UserProfile != null && !string.IsNullOrWhiteSpace(m.UserProfile.Username))
                .WithLocalizedMessage(typeof(ErrorMessage), "UsernameTaken")
                .OverridePropertyName("Username");

                #region Primary Email
                // An empty or null primary address fails with InvalidPrimaryEmailAddress, reported
                // under the plain property name PrimaryAddress.
                RuleFor(m => m.UserProfile.PrimaryAddress)
                .NotEmpty()
                .WithLocalizedMessage(typeof(ErrorMessage), "InvalidPrimaryEmailAddress")
                .OverridePropertyName("PrimaryAddress");

                // Has no When guard, so the collaborator is called for every request, including
                // one with an empty address.
                RuleFor(m => m.UserProfile.PrimaryAddress)
                .MustAsync(async (entity, p, ct) =>
                {
                    return await _collaborator.IsEmailExistAsync(p, entity.UserProfile.UID);
                })
                .WithLocalizedMessage(typeof(ErrorMessage), "EmailTaken")
                .OverridePropertyName("PrimaryAddress");
                #endregion
            }
        }

        /// <summary>
        /// These are profile-only rules with the same outcomes as the Model rules.
        /// </summary>
        public class UserProfileModelValidator : AbstractValidator<ManageUserProfile.UserProfile>
        {
            /// <summary>
            /// Same collaborator as ManageUserModelValidator, used for the name and email lookups
            /// on a bare profile.
            /// </summary>
            private readonly IIdentityCollaborator _collaborator;

            public UserProfileModelValidator(IIdentityCollaborator collaborator)
            {
                _collaborator = collaborator;

                // Unlike the Model rules, there is no empty-username or character check here; only
                // uniqueness is checked, and only for non-blank names.
                RuleFor(m => m.Username)
                .MustAsync(async (entity, p, ct) =>
                {
                    return !await _collaborator.IsUserExistAsync(p, entity.UID);
                })
                .When(m => !string.IsNullOrWhiteSpace(m.Username))
                .WithLocalizedMessage(typeof(ErrorMessage), "UsernameTaken");


                #region Primary Email
                RuleFor(m => m.PrimaryAddress)
                .NotEmpty()
                .WithLocalizedMessage(typeof(ErrorMessage), "InvalidPrimaryEmailAddress");

                RuleFor(m => m.PrimaryAddress)
                .MustAsync(async (entity, p, ct) =>
                {
                    return await _collaborator.IsEmailExistAsync(p, entity.UID);
                })
                .WithLocalizedMessage(typeof(ErrorMessage), "EmailTaken");
                #endregion
            }
        }

        /// <summary>
        /// Reuses the general-setting fields so they can travel inside Model and be read by
        /// ModelToUserConfig.
        /// </summary>
        public class GeneralSettingModel : ManageUserGeneralSetting.Model, IRequest
        { }

        public class GeneralSettingModelValidator : AbstractValidator<GeneralSettingModel>
        {
            public GeneralSettingModelValidator()
            {
                // The rule reads CompanyName.Value, so it expects CompanyName itself to be set; an
                // empty value fails with RequiredField.
                RuleFor(m => m.CompanyName.Value)
                            .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");
            }


        }

        /// <summary>
        /// Fax-setting fields carried in Model; FaxRecvAllowPartial is normalised by the handler
        /// before conversion.
        /// </summary>
        public class FaxSettingModel : ManageUserFaxSetting.Model, IRequest
        { }

        /// <summary>
        /// Permission fields carried in Model; each flag is passed through StringToBoolInt by the
        /// handler before conversion.
        /// </summary>
        public class PermissionModel : ManageUserPermission.Model, IRequest
        { }



        /// <summary>
        /// SMTP relay fields carried in Model, converted to UserConfig entries on update.
        /// </summary>
        public class SMTPRelayModel : ManageUserSmtpRelay.Model, IRequest
        { }

        public class SMTPRelayModelValidator : AbstractValidator<SMTPRelayModel>
        {
            public SMTPRelayModelValidator()
            {
                // Requires a non-empty EmailSendServer value and reports RequiredField otherwise.
                RuleFor(m => m.EmailSendServer.Value)
                            .NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");
            }
        }


        /// <summary>
        /// Exchange fields carried in Model; the handler rewrites ExchangePassword before
        /// conversion.
        /// </summary>
        public class ExchangeModel : ManageUserExchangeSetting.Model, IRequest
        { }

        /// <summary>
        /// Builds the entities from the validated Model and saves them through IAdminManager in a
        /// single SaveUser call.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model, Response>
        {
            /// <summary>
            /// Performs the password reset and the final SaveUser call.
            /// </summary>
            private readonly IAdminManager _adminManager;
            /// <summary>
            /// Used to read and update the identity record and also passed into SaveUser.
            /// </summary>
            private readonly IIdentityCollaborator _identityCollaborator;
            /// <summary>
            /// Injected and stored, but not read by Handle or AddressList.
            /// </summary>
            private readonly GartevioAppUserManager _userManager;
            /// <summary>
            /// Supplies the role claim that decides whether the domain-owner config entry is added.
            /// </summary>
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// Per-handler state: set from model.UserID at the start of Handle, then replaced by
            /// the id SaveUser returns, which becomes Response.UserID.
            /// </summary>
            private long _userId;


            public CommandHandler(IAdminManager adminManager, IIdentityCollaborator identityCollaborator, GartevioAppUserManager userManager,
                IAuthUserContext authUserContext)
            {
                _adminManager = adminManager;
                _identityCollaborator = identityCollaborator;
                _userManager = userManager;
                _authUserContext = authUserContext;
            }


            /// <summary>
            /// Steps in order: 2FA check, user and contact build, AddressList, the create-or-update
            /// branch, the optional domain-owner entry, then SaveUser; any exception thrown before
            /// SaveUser means SaveUser is not called.
            /// </summary>
            public async Task<Response> Handle(Model model, CancellationToken cancellationToken)
            {
                // Parsed up front so the update branch can assign it to user.UserID and pass it to
                // the password reset and the config conversions.
                _userId = model.UserID.ConvertToLong();

                Response response = new Response();
                User user = new User();
                // A single list that each section conversion receives and returns, so entries
                // build up in section order: general, fax, permission, SMTP relay, exchange, then
                // the domain-owner entry.
                List<UserConfig> cfgList = new List<UserConfig>();

                ManageUserProfile.UserProfile userProfile = model.UserProfile;
                // With a null profile the User keeps its default property values and no 2FA check
                // runs.
                if (userProfile != null)
                {
                    //twofa
                    if (userProfile.Enable2FA)
                    {
                        // Only the two provider names are accepted, compared case-insensitively:
                        // "GoogleTwoFactorAuthenticator" passes, while "sms" or a blank provider
                        // throws.
                        if (string.IsNullOrWhiteSpace(userProfile.Enable2FAProvider) ||
                            (!userProfile.Enable2FAProvider.Equals("googletwofactorauthenticator", StringComparison.OrdinalIgnoreCase) &&
                             !userProfile.Enable2FAProvider.Equals("emailtwofactor", StringComparison.OrdinalIgnoreCase)))
                        {
                            // Thrown before any save, so a rejected 2FA setting changes nothing.
                            throw new System.Exception("Two-factor authentication provider must be selected when 2FA is enabled.");
                        }
                    }
                    // The contact is marked as the user's own contact and carries the name fields
                    // and preferred address type from the profile.
                    Contact userContact = new Contact();
                    userContact.Desc = userProfile.Description.ConvertToString();
                    userContact.DisplayName = userProfile.DisplayName.ConvertToString();
                    userContact.FirstName = userProfile.FirstName.ConvertToString();
                    userContact.MiddleName = userProfile.MiddleName.ConvertToString();
                    userContact.LastName = userProfile.LastName.ConvertToString();
                    userContact.PreferAddressTypeID = userProfile.AddressType;
                    userContact.IsSelfContact = true;


                    user.UserName = userProfile.Username.ConvertToString();
                    user.RoleID = userProfile.Role;
                    // IsActive goes through BoolToString and then ConvertToInt, so IsUserActive
                    // receives an int rather than a bool.
                    user.IsUserActive = userProfile.IsActive.BoolToString().ConvertToInt();
                    user.IsExternalAuth = userProfile.AuthType;
                    user.Description = userProfile.Description.ConvertToString();
                    user.UserContact = userContact;
                    user.UID = userProfile.UID;

                    // Copied after the provider check above, so an enabled flag is saved only with
                    // one of the two accepted providers.
                    user.Enable2FA = userProfile.Enable2FA;
                    user.Enable2FAProvider = userProfile.Enable2FAProvider;
                }


                // Built before the create-or-update branch, so a missing primary address throws
                // before the password reset or the identity update.
                List<ContactAddress> addresses = AddressList(model);

                // Create path: only DomainID is added to the user, and the settings sections are
                // not converted.
                if (string.IsNullOrEmpty(model.UserID))
                {
                    user.DomainID = model.DomainID.ConvertToLong();
                }
                else
                {
                    // Update path: ties the save to the existing user id.
                    user.UserID = _userId;

                    // A blank password leaves the current one alone; a non-blank one is reset
                    // here, before SaveUser and as a separate call.
                    if (!string.IsNullOrWhiteSpace(userProfile.Password))
                    {
                        _adminManager.ResetUserPwd(user.UserID, userProfile.Password);
                    }

                    // Looks the identity up by the id string; the email and username are
                    // overwritten in memory after the previous values are captured for the action
                    // trail.
                    var identityResult = await _identityCollaborator.GetUserByFxID(model.UserID);

                    if (identityResult.IsSuccess)
                    {
                        var prevEmail = identityResult.Result.Email;
                        var prevUserName = identityResult.Result.UserName;
                        identityResult.Result.Email = model.UserProfile.PrimaryAddress;
                        identityResult.Result.UserName = model.UserProfile.Username;

                        // Use roleID from detail in case user have been updated
                        if (_identityCollaborator.UpdateIdentityPublic(identityResult.Result, user.RoleID, user.UserID > 10000L))
                        {
                            // Trail entries are written only when UpdateIdentityPublic returns
                            // true and the value changed; the ordinal Equals logs a case-only
                            // change such as "bob" to "Bob".
                            if (!prevEmail.Equals(model.UserProfile.PrimaryAddress))
                            {
                                // Uses the app's connection and the same fixed action code and
                                // user id for both trail messages, quoting the old and new values.
                                LoggerManager.LogActionTrailCustom(AppExtensions.DbConnection,
                                    320, user.UserID, "", "", "",
                               string.Format("Updating primary address from \"{0}\" to \"{1}\"", prevEmail, model.UserProfile.PrimaryAddress));
                            }
                            if (!prevUserName.Equals(model.UserProfile.Username))
                            {
                                LoggerManager.LogActionTrailCustom(AppExtensions.DbConnection,
                                    320, user.UserID, "", "", "",
                               string.Format("Updating username from \"{0}\" to \"{1}\"", prevUserName, model.UserProfile.Username));
                            }
                        }
                    }

                    // General Setting
                    var configTypes = ManageUserGeneralSettingHelper.GenerateConfigMap();
                    // generalSetting points to the same object as model.GeneralSettingModel, so
                    // the edit below is what ModelToUserConfig reads.
                    var generalSetting = model.GeneralSettingModel;
                    if (model.GeneralSettingModel.AuthApprovalUserID != null && !string.IsNullOrEmpty(model.GeneralSettingModel.AuthApprovalUserID.Value))
                    {
                        // Turns a comma-separated approver list into a semicolon-separated one,
                        // for example "12,34" into "12;34".
                        model.GeneralSettingModel.AuthApprovalUserID.Value = model.GeneralSettingModel.AuthApprovalUserID.Value.Replace(",", ";");
                    }

                    // Appends the general-setting entries for this user to cfgList, using the map
                    // from GenerateConfigMap.
                    cfgList = ConversionUtils.ModelToUserConfig<GeneralSettingModel>(cfgList, configTypes, generalSetting, user.UserID);

                    // Fax Setting
                    var faxTypes = ManageUserFaxSettingHelper.GenerateConfigMap();
                    var faxSetting = model.FaxSettingModel;
                    // Null or empty values are left as they are; only a filled-in value is passed
                    // through StringToBoolInt.
                    if (model.FaxSettingModel.FaxRecvAllowPartial != null && !string.IsNullOrEmpty(model.FaxSettingModel.FaxRecvAllowPartial.Value))
                    {
                        model.FaxSettingModel.FaxRecvAllowPartial.Value = model.FaxSettingModel.FaxRecvAllowPartial.Value.StringToBoolInt();
                    }

                    // Fax entries are added after the general ones in the same list.
                    cfgList = ConversionUtils.ModelToUserConfig<FaxSettingModel>(cfgList, faxTypes, faxSetting, user.UserID);

                    // Permission Setting
                    var permissionTypes = ManageUserPermissionHelper.GenerateConfigMap();
                    // Alias of model.PermissionModel, so every flag rewritten below is what the
                    // conversion reads.
                    var permissionSetting = model.PermissionModel;
                    // Each permission flag follows the same pattern: skip null or empty values,
                    // otherwise replace the value with StringToBoolInt's result before conversion.
                    if (model.PermissionModel.UsrAutoLogon != null && !string.IsNullOrEmpty(model.PermissionModel.UsrAutoLogon.Value))
                    {
                        model.PermissionModel.UsrAutoLogon.Value = model.PermissionModel.UsrAutoLogon.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgAssign != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgAssign.Value))
                    {
                        model.PermissionModel.UsrMsgAssign.Value = model.PermissionModel.UsrMsgAssign.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgDeletePermanentAllow != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgDeletePermanentAllow.Value))
                    {
                        model.PermissionModel.UsrMsgDeletePermanentAllow.Value = model.PermissionModel.UsrMsgDeletePermanentAllow.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrBroadcastAllow != null && !string.IsNullOrEmpty(model.PermissionModel.UsrBroadcastAllow.Value))
                    {
                        model.PermissionModel.UsrBroadcastAllow.Value = model.PermissionModel.UsrBroadcastAllow.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrDelegationAllow != null && !string.IsNullOrEmpty(model.PermissionModel.UsrDelegationAllow.Value))
                    {
                        model.PermissionModel.UsrDelegationAllow.Value = model.PermissionModel.UsrDelegationAllow.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgAutoResumeOn != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgAutoResumeOn.Value))
                    {
                        model.PermissionModel.UsrMsgAutoResumeOn.Value = model.PermissionModel.UsrMsgAutoResumeOn.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgHistoryViewAllow != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgHistoryViewAllow.Value))
                    {
                        model.PermissionModel.UsrMsgHistoryViewAllow.Value = model.PermissionModel.UsrMsgHistoryViewAllow.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgDownload != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgDownload.Value))
                    {
                        model.PermissionModel.UsrMsgDownload.Value = model.PermissionModel.UsrMsgDownload.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgPrint != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgPrint.Value))
                    {
                        model.PermissionModel.UsrMsgPrint.Value = model.PermissionModel.UsrMsgPrint.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrAddrBookEdit != null && !string.IsNullOrEmpty(model.PermissionModel.UsrAddrBookEdit.Value))
                    {
                        model.PermissionModel.UsrAddrBookEdit.Value = model.PermissionModel.UsrAddrBookEdit.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgRecvSuccess != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgRecvSuccess.Value))
                    {
                        model.PermissionModel.UsrMsgRecvSuccess.Value = model.PermissionModel.UsrMsgRecvSuccess.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgRecvFail != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgRecvFail.Value))
                    {
                        model.PermissionModel.UsrMsgRecvFail.Value = model.PermissionModel.UsrMsgRecvFail.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgSendSuccess != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgSendSuccess.Value))
                    {
                        model.PermissionModel.UsrMsgSendSuccess.Value = model.PermissionModel.UsrMsgSendSuccess.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgSendFail != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgSendFail.Value))
                    {
                        model.PermissionModel.UsrMsgSendFail.Value = model.PermissionModel.UsrMsgSendFail.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.UsrMsgSendBatch != null && !string.IsNullOrEmpty(model.PermissionModel.UsrMsgSendBatch.Value))
                    {
                        model.PermissionModel.UsrMsgSendBatch.Value = model.PermissionModel.UsrMsgSendBatch.Value.StringToBoolInt();
                    }
                    // The receive-control forwarding flags are normalised the same way as the
                    // message flags above.
                    if (model.PermissionModel.RecvCtrlUsrFwdOn != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdOn.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdOn.Value = model.PermissionModel.RecvCtrlUsrFwdOn.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdFax != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdFax.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdFax.Value = model.PermissionModel.RecvCtrlUsrFwdFax.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdFaxRaw != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdFaxRaw.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdFaxRaw.Value = model.PermissionModel.RecvCtrlUsrFwdFaxRaw.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdEmail != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdEmail.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdEmail.Value = model.PermissionModel.RecvCtrlUsrFwdEmail.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdAttachEmail != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdAttachEmail.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdAttachEmail.Value = model.PermissionModel.RecvCtrlUsrFwdAttachEmail.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdHttp != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdHttp.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdHttp.Value = model.PermissionModel.RecvCtrlUsrFwdHttp.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdFtp != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdFtp.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdFtp.Value = model.PermissionModel.RecvCtrlUsrFwdFtp.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdFile != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdFile.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdFile.Value = model.PermissionModel.RecvCtrlUsrFwdFile.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.RecvCtrlUsrFwdPrinter != null && !string.IsNullOrEmpty(model.PermissionModel.RecvCtrlUsrFwdPrinter.Value))
                    {
                        model.PermissionModel.RecvCtrlUsrFwdPrinter.Value = model.PermissionModel.RecvCtrlUsrFwdPrinter.Value.StringToBoolInt();
                    }
                    // The send-control flags are normalised the same way.
                    if (model.PermissionModel.SendCtrlUsrOn != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrOn.Value))
                    {
                        model.PermissionModel.SendCtrlUsrOn.Value = model.PermissionModel.SendCtrlUsrOn.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrFax != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrFax.Value))
                    {
                        model.PermissionModel.SendCtrlUsrFax.Value = model.PermissionModel.SendCtrlUsrFax.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrFaxIntl != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrFaxIntl.Value))
                    {
                        model.PermissionModel.SendCtrlUsrFaxIntl.Value = model.PermissionModel.SendCtrlUsrFaxIntl.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrFaxColor != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrFaxColor.Value))
                    {
                        model.PermissionModel.SendCtrlUsrFaxColor.Value = model.PermissionModel.SendCtrlUsrFaxColor.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrFaxRaw != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrFaxRaw.Value))
                    {
                        model.PermissionModel.SendCtrlUsrFaxRaw.Value = model.PermissionModel.SendCtrlUsrFaxRaw.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrEmail != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrEmail.Value))
                    {
                        model.PermissionModel.SendCtrlUsrEmail.Value = model.PermissionModel.SendCtrlUsrEmail.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrAttachEmail != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrAttachEmail.Value))
                    {
                        model.PermissionModel.SendCtrlUsrAttachEmail.Value = model.PermissionModel.SendCtrlUsrAttachEmail.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrHttp != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrHttp.Value))
                    {
                        model.PermissionModel.SendCtrlUsrHttp.Value = model.PermissionModel.SendCtrlUsrHttp.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrFtp != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrFtp.Value))
                    {
                        model.PermissionModel.SendCtrlUsrFtp.Value = model.PermissionModel.SendCtrlUsrFtp.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrFile != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrFile.Value))
                    {
                        model.PermissionModel.SendCtrlUsrFile.Value = model.PermissionModel.SendCtrlUsrFile.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.SendCtrlUsrPrinter != null && !string.IsNullOrEmpty(model.PermissionModel.SendCtrlUsrPrinter.Value))
                    {
                        model.PermissionModel.SendCtrlUsrPrinter.Value = model.PermissionModel.SendCtrlUsrPrinter.Value.StringToBoolInt();
                    }
                    // Forward-control and document-upload flags are normalised last, before the
                    // permission map is applied.
                    if (model.PermissionModel.FwdCtrlUsrOn != null && !string.IsNullOrEmpty(model.PermissionModel.FwdCtrlUsrOn.Value))
                    {
                        model.PermissionModel.FwdCtrlUsrOn.Value = model.PermissionModel.FwdCtrlUsrOn.Value.StringToBoolInt();
                    }
                    if (model.PermissionModel.DocCtrlUsrUploadAllow != null && !string.IsNullOrEmpty(model.PermissionModel.DocCtrlUsrUploadAllow.Value))
                    {
                        model.PermissionModel.DocCtrlUsrUploadAllow.Value = model.PermissionModel.DocCtrlUsrUploadAllow.Value.StringToBoolInt();
                    }

                    // Permission entries are added after the fax entries.
                    cfgList = ConversionUtils.ModelToUserConfig<PermissionModel>(cfgList, permissionTypes, permissionSetting, user.UserID);

                    // Smtp Relay Setting
                    var smtpRelayTypes = ManageUserSmtpRelayHelper.GenerateConfigMap();
                    var smtpRelaySetting = model.SMTPRelayModel;
                    // EmailSendDefaultCredential is the only SMTP relay field normalised here; the
                    // other fields go to ModelToUserConfig unchanged.
                    if (model.SMTPRelayModel.EmailSendDefaultCredential != null && !string.IsNullOrEmpty(model.SMTPRelayModel.EmailSendDefaultCredential.Value))
                    {
                        model.SMTPRelayModel.EmailSendDefaultCredential.Value = model.SMTPRelayModel.EmailSendDefaultCredential.Value.StringToBoolInt();
                    }

                    // SMTP relay entries are added next, keyed by the user id set on the update
                    // path.
                    cfgList = ConversionUtils.ModelToUserConfig<SMTPRelayModel>(cfgList, smtpRelayTypes, smtpRelaySetting, user.UserID);

                    // Exchange Setting
                    var exchangeTypes = ManageUserExchangeSettingHelper.GenerateConfigMap();
                    var exchangeSetting = model.ExchangeModel;
                    // Same normalisation as the other flags, applied on the exchange model itself.
                    if (exchangeSetting.ExchangeIntegrationEnable != null && !string.IsNullOrEmpty(exchangeSetting.ExchangeIntegrationEnable.Value))
                    {
                        exchangeSetting.ExchangeIntegrationEnable.Value = exchangeSetting.ExchangeIntegrationEnable.Value.StringToBoolInt();
                    }
                    // A null password field is skipped; an empty value becomes "", a value flagged
                    // as encrypted is replaced by its GARTEVIODecrypt result, and any other value
                    // is kept as is.
                    if (exchangeSetting.ExchangePassword != null)
                    {
                        exchangeSetting.ExchangePassword.Value =
                            string.IsNullOrEmpty(exchangeSetting.ExchangePassword.Value) ?
                            "" :
                            exchangeSetting.ExchangePasswordIsEncrypted ?
                                InfoSecure.GARTEVIODecrypt(exchangeSetting.ExchangePassword.Value, "EXCHANGE_PASSWORD_KEY_PLACEHOLDER") :
                                exchangeSetting.ExchangePassword.Value;
                    }
                    // Exchange entries are the last section entries added before the optional
                    // domain-owner entry.
                    cfgList = ConversionUtils.ModelToUserConfig<ExchangeModel>(cfgList, exchangeTypes, exchangeSetting, user.UserID);
                }

                // The role claim is compared case-insensitively, so "System Admin" also qualifies;
                // this check runs on both the create and the update path.
                if (_authUserContext[ClaimTypes.Role].Equals("SYSTEM ADMIN", StringComparison.InvariantCultureIgnoreCase)) // SYSTEM ADMIN
                {
                    // Adds the domain-owner flag from the profile as an extra config entry with
                    // IsSet false, after all section entries.
                    cfgList.Add(new UserConfig
                    {
                        ConfigID = "DOMAIN.ADMIN.OWNER",
                        ConfigValue = model.UserProfile.IsDomainOwner.ToString(),
                        IsSet = false,
                        UserID = user.UserID
                    });
                }


                // SaveUser receives the user, the address list and every config entry in a single
                // call. Its return value overwrites _userId, which the response carries.
                // AddressList runs before the password reset and identity update, so its
                // primary-address exception is raised before anything is changed.
                _userId = _adminManager.SaveUser(_identityCollaborator, user, addresses, cfgList);
                // Reports the id SaveUser returned, which for a create is the only way the caller
                // gets the new user's id.
                response.UserID = _userId.ToString();
                // Wraps the already built response in a completed task, so the await returns at
                // once.
                return await Task.FromResult(response);
            }

            /// <summary>
            /// Turns the profile's addresses into ContactAddress entries in submitted order and
            /// requires at least one primary entry when any address is given.
            /// </summary>
            public List<ContactAddress> AddressList(Model model)
            {
                // Position counter that becomes each entry's Sequence, counting every submitted
                // address, removed ones included.
                int index = 0;
                List<ContactAddress> contactAddresses = new List<ContactAddress>();
                // With no addresses the method returns an empty list and skips the primary check,
                // so saving without addresses does not throw here.
                if (model.UserProfile.Addresses != null && model.UserProfile.Addresses.Any())
                {
                    AddrParser parser = null;
                    foreach (var addr in model.UserProfile.Addresses)
                    {
                        // Updates the incoming address object in place, so the parsers below
                        // receive the converted login and password.
                        addr.LoginUser = addr.LoginUser.ConvertToString();
                        // An empty password becomes "", a password flagged as encrypted is
                        // decrypted with AddrParser.Decrypt, and any other password is kept.
                        addr.LoginPass = string.IsNullOrEmpty(addr.LoginPass) ?
                            "" :
                            addr.LoginPassEncrypted ?
                                AddrParser.Decrypt(addr.LoginPass) :
                                addr.LoginPass;

                        // Reset on each pass so an address type with no parser keeps its raw
                        // values instead of picking up the previous address's parser.
                        parser = null;
                        // Chooses a parser by address type; types not listed here, printer among
                        // them, get no parser.
                        switch (addr.AddressTypeId)
                        {
                            case (int)EnumAddressType.EMAIL:
                                parser = new EmailParser(addr.AddressValue, addr.Format);
                                break;
                            case (int)EnumAddressType.SMS:
                            case (int)EnumAddressType.SMS_BROADCAST:
                            case (int)EnumAddressType.CALLER_ID:
                                // The SMS, broadcast and caller-id types are parsed from Number
                                // rather than AddressValue.
                                parser = new TelcoParser(addr.Number);
                                break;
                            case (int)EnumAddressType.HTTP:
                            case (int)EnumAddressType.HTTPS:
                                // Both URL types pass the login credentials and format to the
                                // parser.
                                parser = new UrlParser(addr.AddressValue, addr.LoginUser, addr.LoginPass, addr.Format);
                                break;
                            case (int)EnumAddressType.FILE:
                                // File addresses are built from server, path, credentials and
                                // format.
                                parser = new FileParser(addr.Server, addr.Path, addr.LoginUser, addr.LoginPass, addr.Format);
                                break;
                        }

                        // Raw values are used first: for a printer, Canonical is PrinterType and
                        // Display is Value; for any other type, Canonical is Value and Display is
                        // AddressValue.
                        ContactAddress paramAddr = new ContactAddress
                        {
                            AddressID = addr.Id.ConvertToLong(),
                            AddressTypeID = addr.AddressTypeId,
                            CanonicalAddress = (addr.AddressTypeId == (int)EnumAddressType.PRINTER ? addr.PrinterType : addr.Value),
                            DisplayAddress = (addr.AddressTypeId == (int)EnumAddressType.PRINTER ? addr.Value : addr.AddressValue),
                            IsPrimary = addr.IsPrimary,
                            IsRemoved = addr.IsRemoved,
                            NOR = Convert.ToBoolean(addr.ReceiveNotification),
                            NOS = Convert.ToBoolean(addr.SendNotification),
                            Sequence = index++
                        };

                        // A valid parser result replaces both raw values; an invalid result keeps
                        // them without raising an error.
                        if (parser != null && parser.IsValid)
                        {
                            paramAddr.CanonicalAddress = parser.CanonicalAddr;
                            paramAddr.DisplayAddress = parser.DisplayAddr;
                        }

                        contactAddresses.Add(paramAddr);
                    }
                    // A null IsPrimary counts as false, so at least one entry must be explicitly
                    // true, otherwise the whole save is rejected.
                    if (!contactAddresses.Any(x => x.IsPrimary.GetValueOrDefault()))
                    {
                        // Thrown before the update branch runs, so a request without a primary
                        // address leaves the password and identity untouched.
                        throw new System.Exception(ErrorMessage.InvalidPrimaryEmailAddress);
                    }
                }

                return contactAddresses;
            }
        }
    }
}
