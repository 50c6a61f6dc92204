/*
 * Serves the admin user-settings screens as JSON endpoints that only system and domain
 * administrators can reach. Most actions fill the bound query with values from the signed-in
 * user's context (user ID, domain ID) or with the physical path of the Common/Xml folder. They
 * then send it through the mediator and return the handler's result as JSON. SaveSetting goes
 * further: after the mediator saves the settings, it creates or updates the matching login account
 * through the user manager, and a failed create sends a delete query for that ID. Password resets
 * skip the mediator and call the user manager directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using MediatR;
using ObdaTra.Attributes;
using System.Resources;
using static FENNOLIN.SL.Admin.DomainManagement.ManageUser;
using Microsoft.AspNet.Identity;
using FENNOLIN.SL.Admin;
using FENNOLIN.SL.Managers;
using FENNOLIN.Entity.Identity;
using FENNOLIN.SL.Context;
using System.Threading.Tasks;

namespace ObdaTra.Areas.Admin.Api.Manage
{
    /// <summary>
    /// Attribute routing makes each action reachable as Admin/UserSettingV1/{action}, for example
    /// Admin/UserSettingV1/GetAllUser. Callers outside both listed roles are rejected before any
    /// action runs.
    /// </summary>
    [RouteArea("Admin"), RoutePrefix("UserSettingV1"), Route("{action}"), Authorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
    public class UserSettingController : Controller
    {
        #region private variable declarations
        /// <summary>
        /// Carries most query objects to their handlers; the controller holds no data logic of its
        /// own for those calls.
        /// </summary>
        readonly IMediator _mediator;

        /// <summary>
        /// Per-request values of the signed-in user, read by string key. Values written from here
        /// overwrite whatever the client bound into the same query fields.
        /// </summary>
        readonly IAuthUserContext _authUserContext;
        readonly GartevioAppSignInManager _signInManager;
        /// <summary>
        /// Identity store for login accounts. It is kept separate from the settings data the
        /// mediator saves, and the two are linked only by the user ID.
        /// </summary>
        readonly GartevioAppUserManager _userManager;
        #endregion

        #region public Constructor

        public UserSettingController(IMediator mediator, IAuthUserContext authUserContext, GartevioAppSignInManager signInManager, GartevioAppUserManager userManager)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
            _signInManager = signInManager;
            _userManager = userManager;
        }

        #endregion

        #region model luader
        [HttpGet]
        public async Task<JsonResult> GetAllUser(ActiveUserQuery ActiveUserSetting)
        {
            // Both IDs are set after model binding, so any UserID or DomainID sent in the query
            // string is replaced by the session values.
            ActiveUserSetting.UserID = _authUserContext["FxUserID"];
            ActiveUserSetting.DomainID = _authUserContext["DomainConfigID"];
            var result = await _mediator.Send(ActiveUserSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> GetContactAddressTypes(GetContactAddressTypeQuery GetContactAddressType)
        {
            GetContactAddressType.UserID = _authUserContext["FxUserID"];
            var result = await _mediator.Send(GetContactAddressType);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> GetNetworkPrinters(GetNetworkPrintersQuery GetNetworkPrinters)
        {
            GetNetworkPrinters.UserID = _authUserContext["FxUserID"];
            var result = await _mediator.Send(GetNetworkPrinters);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> GetParser(GetParserQuery GetParserQuery)
        {
            GetParserQuery.UserID = _authUserContext["FxUserID"];
            var result = await _mediator.Send(GetParserQuery);
            // AllowGet only matters for GET requests; on this POST the JSON is returned either
            // way.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> generalSetting(GeneralSettingQuery generalSetting)
        {
            generalSetting.DomainID = _authUserContext["DomainConfigID"];
            // Handlers get a physical folder path rather than a virtual one, because
            // Server.MapPath needs the current request and the handlers only receive the query.
            generalSetting.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var result = await _mediator.Send(generalSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> faxSetting(FaxSettingQuery faxSetting)
        {
            faxSetting.DomainID = _authUserContext["DomainConfigID"];
            faxSetting.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var result = await _mediator.Send(faxSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Gets called when Permissions tab triggered.
        /// </summary>

        [HttpGet]
        public async Task<JsonResult> permissionSetting(PermissionQuery permissionSetting)
        {
            // Unlike the general and fax queries, no domain or user ID is stamped here; the
            // handler gets only what the client bound plus the XML path.
            permissionSetting.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var result = await _mediator.Send(permissionSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets called when SMTP tab triggered.
        /// </summary>

        [HttpGet]
        public async Task<JsonResult> SMTPRelaySetting(SMTPQuery smtpSetting)
        {
            smtpSetting.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var result = await _mediator.Send(smtpSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> UserProfileSetting(UserProfileQuery userProfileSetting)
        {
            var result = await _mediator.Send(userProfileSetting);
            string Email = string.Empty;
            // Picks the signed-in user's own entry as the preselected primary record. Among the
            // text/value pairs, the one whose Text equals the context's USER.NAME supplies its
            // Value. For example, with USER.NAME "user1" and records (user1, 7) and (user2, 9),
            // PrimarySelectedValue becomes "7".
            if (result.PrimaryRecords.Count() > 0)
            {
                Email = _authUserContext["USER.NAME"];
                var value = result.PrimaryRecords.Where(records => records.Text == Email).
                                 Select(records => records.Value);
                result.PrimarySelectedValue = Convert.ToString(value.FirstOrDefault());
            }

            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Gets called when ExchangeIntegration tab triggered.
        /// </summary>

        [HttpGet]
        public async Task<JsonResult> ExchangeIntegrationSetting(ExchangeIntegrationQuery ExchangeIntegrationSetting)
        {

            ExchangeIntegrationSetting.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            var result = await _mediator.Send(ExchangeIntegrationSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> DelegationSetting(DelegationQuery DelegationSetting)
        {
            var result = await _mediator.Send(DelegationSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public async Task<JsonResult> DelegatesSetting(DelegatesQuery DelegatesQuery)
        {
            var result = await _mediator.Send(DelegatesQuery);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> GetAddressType(GetAddressTypeQuery AddressType)
        {
            AddressType.UserID = _authUserContext["FxUserID"];
            var result = await _mediator.Send(AddressType);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> SaveSetting(SaveQuery SaveQuerySetting)
        {
            SaveQuerySetting.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            SaveQuerySetting.DomainID = _authUserContext["DomainConfigID"];
            SaveQuerySetting.UserID = _authUserContext["FxUserID"];
            // The mediator saves the settings first, and model.ID from its result is the ID the
            // login account is keyed to. model.Valid gates both identity steps below, so an
            // invalid save touches no account.
            var model = await _mediator.Send(SaveQuerySetting);
            int ctr = 0;
            if (model.Valid)
            {
                /** Save new user identity starts **/
                if (string.IsNullOrEmpty(SaveQuerySetting.ID) || Convert.ToInt64(SaveQuerySetting.ID) < 1)
                {
                    foreach (userProfileAddresses addresses in SaveQuerySetting.userProfile.AddressesList)
                    {
                        if (Convert.ToBoolean(addresses.IsPrimary))
                            ctr++;

                        // ctr never goes back to zero, so the break is what limits creation to a
                        // single call.
                        if (ctr > 0)
                        {
                            model = await SaveNewUserIdentity(SaveQuerySetting, addresses, model);
                            break;
                        }
                    }
                }
                /** Save new user identity ends **/

                /** Update user identity starts **/
                if (!string.IsNullOrEmpty(SaveQuerySetting.userProfile.PrimaryAddressID))
                {
                    var value = model.AddressesList.Where(records => records.AddressID == SaveQuerySetting.userProfile.PrimaryAddressID).
                          Select(records => records.DisplayAddress);
                    SaveQuerySetting.userProfile.PrimaryAddress = value.FirstOrDefault();

                    if (!string.IsNullOrEmpty(SaveQuerySetting.userProfile.PrimaryAddress))
                        model = await UpdateUserIdentity(SaveQuerySetting, SaveQuerySetting.userProfile, model);
                    else
                        model.Result = "Please select the correct primary address";
                }
                /** Update user identity ends **/
            }
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        #endregion
        #region Identity

        /// <summary>
        /// Creates the login account with the same ID the settings save produced, the posted user
        /// name and password, and the primary address as an already confirmed email. On success
        /// Result is "true". On failure Result holds the last error text, and a DeleteUserQuery
        /// carrying that ID is sent through DeleteUser.
        /// </summary>
        [NonAction]
        public async Task<SaveQueryModel> SaveNewUserIdentity(SaveQuery SaveQuerySetting, userProfileAddresses addresses, SaveQueryModel model)
        {
            /** create new user identity starts **/
            List<long> UserId = new List<long>();
            var identitys = new UserIdentity() { Id = model.ID.ToString(), UserName = SaveQuerySetting.userProfile.UserName, Email = addresses.Address, EmailConfirmed = true };
            var result = await _userManager.CreateAsync(identitys, SaveQuerySetting.userProfile.Password);
            if (result.Succeeded)
                model.Result = "true";
            else
            {
                foreach (var error in result.Errors)
                {
                    model.Result = error;
                    UserId.Add(Convert.ToInt64(identitys.Id));
                }
                DeleteUserQuery Selections = new DeleteUserQuery();
                Selections.UserId = UserId;
                await DeleteUser(Selections);
            }
            /** create new user identity ends **/
            return model;
        }

        /// <summary>
        /// Looks the account up by the saved user ID and sets its email to the resolved primary
        /// address. Result becomes "true" on success or the last error text otherwise; unlike the
        /// create path, nothing is deleted on failure.
        /// </summary>
        [NonAction]
        public async Task<SaveQueryModel> UpdateUserIdentity(SaveQuery SaveQuerySetting, userProfileDetail addresses, SaveQueryModel model)
        {
            /** update user identity starts **/
            List<long> UserId = new List<long>();
            var user = await _userManager.FindByIdAsync(model.ID.ToString());
            user.Email = addresses.PrimaryAddress;
            var editResult = await _userManager.UpdateAsync(user);
            if (editResult.Succeeded)
                model.Result = "true";
            else
            {
                foreach (var error in editResult.Errors)
                {
                    model.Result = error;
                    UserId.Add(Convert.ToInt64(user.Id));
                }
            }
            /** update user identity ends **/
            return model;
        }

        /// <summary>
        /// Reachable as a POST action and also awaited from the create path. The handler's Result
        /// flag is returned as the raw response body, not as JSON.
        /// </summary>
        [HttpPost]
        public async Task<bool> DeleteUser(DeleteUserQuery selectedUsrList)
        {
            var result = await _mediator.Send(selectedUsrList);
            return result.Result;
        }

        #endregion
        #region action

        /// <summary>
        /// Stamps the current user into UserId (note the casing differs from the UserID used
        /// elsewhere) before the defaults are fetched.
        /// </summary>
        [HttpGet]
        public async Task<JsonResult> DefaultSetting(DefaultQuery DefaultSetting)
        {
            DefaultSetting.UserId = _authUserContext["FxUserID"];
            var result = await _mediator.Send(DefaultSetting);
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Move and Delete forward the posted selections unchanged; neither user nor domain is
        /// added from the context.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> Move(MoveQuery Selections)
        {
            var model = await _mediator.Send(Selections);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> Delete(DeleteQuery Selections)
        {
            var model = await _mediator.Send(Selections);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> Action(ActionQuery Selections)
        {
            ActionModel model = new ActionModel();

            // Action code "3" is handled in this controller as a password reset. Every other code
            // goes to the mediator, and the model it returns replaces the empty one created above.
            if (Selections.Action == "3") // reset password
            {
                var value = await ChangePassword(Selections);
                // The bool prints as "True" or "False"; lowering it gives "true" or "false",
                // matching the text form used in other Result values.
                model.Result = value.ToString().ToLower();
            }
            else
            {
                model = await _mediator.Send(Selections);  // all other functions
            }
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Not routable; only Action calls it. ResetUsersPassword gets the posted user ID and the
        /// confirmation field of the password pair. Only the success flag is kept, so any error
        /// texts are dropped.
        /// </summary>
        [NonAction]
        public async Task<bool> ChangePassword(ActionQuery model)

        {
            var result = await _userManager.ResetUsersPassword(model.UserId, model.Password.ConfirmPassword);
            return result.Succeeded;
        }

        /// <summary>
        /// Performs the same reset as ChangePassword, but as its own route with two filters ordered
        /// ahead of it: the fluent validation filter runs first, then the Ajax validation filter.
        /// </summary>
        [HttpPost]
        [CustomFluentValidation(Order = 1)]
        [AjaxValidation(Order = 2)]
        public async Task<bool> UserProfileChangePassword(ActionQuery model)
        {
            var result = await _userManager.ResetUsersPassword(model.UserId, model.Password.ConfirmPassword);
            return result.Succeeded;
        }

        [Obsolete("This method is not going to work because the id provided from the view is from fxtb_Users, where it needs to be from fxtb_iDUsers. please use GartevioAppUserManager.ResetUsersPassword(..,..) instead.")]
        private async Task<IdentityResult> UpdatePasswordAsync(string[] userid, string NewPassword, string OldPassword = "")
        {
            try
            {
                IdentityResult result = new IdentityResult();
                for (int i = 0; i < userid.Count(); i++)
                {
                    var user = new UserIdentity();
                    string _userid = userid[i];
                    user = await _userManager.FindByIdAsync(_userid);
                    if (user == null)
                    {
                        throw new Exception("Invalid User");
                    }
                    if (String.IsNullOrEmpty(OldPassword))
                    {
                        // With no old password supplied, the new password is hashed with the
                        // manager's hasher and written straight into the stored hash.
                        user.PasswordHash = _userManager.PasswordHasher.HashPassword(NewPassword);
                        result = await _userManager.UpdateAsync(user);
                    }
                    else
                    {
                        if (!await _userManager.CheckPasswordAsync(user, OldPassword))
                        {
                            throw new Exception("Invalid Old Password");
                        }
                        result = await _userManager.UpdateAsync(user);
                    }
                    if (!result.Succeeded)
                    {
                        var errorResult = "Error Change Password";
                        if (result.Errors.Any())
                        {
                            errorResult = string.Join(" ,", result.Errors);
                        }
                        throw new Exception(errorResult);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The four delegate actions below pass the posted query straight to the mediator without
        /// adding anything from the context. Each handler therefore works only from what the client
        /// sent.
        /// </summary>
        [HttpPost]
        public async Task<JsonResult> SaveDelegatesSetting(SaveDelegateQuery Selections)
        {
            var model = await _mediator.Send(Selections);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> DeleteDelegatesSetting(DeleteDelegateQuery Deletion)
        {
            var model = await _mediator.Send(Deletion);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> AssignDelegatesSetting(AssignDelegateQuery assign)
        {
            var value = await _mediator.Send(assign);
            return Json(value, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public async Task<JsonResult> UnAssignDelegatesSetting(UnAssignDelegatesQuery UnAssignDelegation)
        {
            var value = await _mediator.Send(UnAssignDelegation);
            return Json(value, JsonRequestBehavior.AllowGet);
        }

        #endregion
    }
}
