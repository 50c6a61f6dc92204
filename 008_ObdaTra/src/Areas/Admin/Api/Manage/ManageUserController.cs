/*
 * Exposes admin HTTP endpoints for listing users, deleting them, moving them, running actions on
 * them, resetting their passwords and saving their settings, each guarded by role and access-code
 * attributes. Most actions forward the bound request to MediatR, and Read and Save return the
 * handler's reply as JSON. Password reset calls the user manager directly instead. Before sending,
 * Save rebuilds its settings sub-models from the posted form data, so the handler receives typed
 * models rather than raw fields.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainManagement.Manage.ManageUserIndex;
using FENNOLIN.SL.Context;
using MediatR;
using FENNOLIN.SL.Admin.DomainManagement.Manage;
using FENNOLIN.SL.Managers;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Common;
using static FENNOLIN.SL.Admin.DomainManagement.Manage.ManageUserSave;

namespace ObdaTra.Areas.Admin.Api.Manage
{
    [RouteArea("Admin")]
    [RoutePrefix("UserSetting")]
    [Route("{action}")]
    public class ManageUserController : Controller
    {
        /// <summary>
        /// Dispatches each request object to its handler; Read, Delete, Move, ExecuteAction and
        /// Save hold no other logic of their own beyond the mapping in Save.
        /// </summary>
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        private readonly GartevioAppUserManager _userManager;

        public ManageUserController(IMediator mediator, IAuthUserContext authUserContext, GartevioAppUserManager userManager)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
            _userManager = userManager;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanRead = true)]
        public async Task<JsonResult> Read(Query request)
        {
            // The domain comes from the authenticated user's context and replaces any DomainId the
            // client bound, so the listing is scoped to the caller's configured domain.
            request.DomainId = _authUserContext["DomainConfigID"];
            var c = await _mediator.Send(request);
            return Json(c, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, RequestPropertyActionFilter(Users = "Ids")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanWrite = true)]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }

        [HttpPost, RequestPropertyActionFilter(Domains = "DomainId", Users = "Ids")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanWrite = true)]
        public async Task Move(MoveRecords model)
        {
            await _mediator.Send(model);
        }

        [HttpPost, RequestPropertyActionFilter(Users = "Ids")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanWrite = true)]
        public async Task ExecuteAction(ExecuteRecords model)
        {
            await _mediator.Send(model);
        }

        [HttpPost, RequestPropertyActionFilter(Users = "Ids")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanWrite = true)]
        public async Task ResetPassword(ResetPasswordRecords model)
        {
            // Unlike the other write actions, this calls the user manager directly with the posted
            // ids and a single shared password, so no mediator handler runs.
            await _userManager.ResetUsersPassword(model.Ids, model.Password);
        }

        [HttpPost, RequestPropertyActionFilter(Domains = "DomainID", Users = "UserID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanWrite = true)]
        public async Task<JsonResult> Save(FENNOLIN.SL.Admin.DomainManagement.Manage.ManageUserSave.Model model)
        {
            // Map general settings
            var generalSettingMap = ManageUserGeneralSettingHelper.GenerateConfigMap();
            // Each settings block is built the same way: the helper's map of form keys drives
            // MapFormData, and the model it returns is assigned over whatever was bound.
            model.GeneralSettingModel = ConversionUtils.MapFormData<GeneralSettingModel>(generalSettingMap, model.FormData);

            // Map fax settings
            var faxSettingMap = ManageUserFaxSettingHelper.GenerateConfigMap();
            model.FaxSettingModel = ConversionUtils.MapFormData<FaxSettingModel>(faxSettingMap, model.FormData);

            // Map permission settings
            var permissionSettingMap = ManageUserPermissionHelper.GenerateConfigMap();
            model.PermissionModel = ConversionUtils.MapFormData<PermissionModel>(permissionSettingMap, model.FormData);

            // Map SMTP relay settings
            var smtpRelaySettingMap = ManageUserSmtpRelayHelper.GenerateConfigMap();
            model.SMTPRelayModel = ConversionUtils.MapFormData<SMTPRelayModel>(smtpRelaySettingMap, model.FormData);

            // This step must come after the SMTP relay model is mapped, because it writes into
            // that model. An empty or missing hidden value leaves the mapped username as it is,
            // and a non-empty one replaces it.
            string emailSendAuthUsnHidden = ConversionUtils.GetValueFormData("EmailSendAuthUsnHidden", model.FormData);
            if (!string.IsNullOrEmpty(emailSendAuthUsnHidden))
            {
                model.SMTPRelayModel.EmailSendAuthUsn.Value = emailSendAuthUsnHidden;
            }

            // Map exchange settings
            var exchangeSettingMap = ManageUserExchangeSettingHelper.GenerateConfigMap();
            // The encryption flag is read before remapping because the next assignment swaps in a
            // new model. A null bound model counts as not encrypted.
            var exchangePasswordIsEncrypted = model.ExchangeModel != null ? model.ExchangeModel.ExchangePasswordIsEncrypted : false;
            model.ExchangeModel = ConversionUtils.MapFormData<ExchangeModel>(exchangeSettingMap, model.FormData);
            // Restores the saved flag on the rebuilt model. For example, a bound value of true
            // survives even though MapFormData produced a fresh object.
            model.ExchangeModel.ExchangePasswordIsEncrypted = exchangePasswordIsEncrypted;

            var response = await _mediator.Send(model);
            return Json(response, JsonRequestBehavior.AllowGet);
        }
    }
}
