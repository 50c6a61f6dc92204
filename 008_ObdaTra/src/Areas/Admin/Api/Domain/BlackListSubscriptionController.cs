/*
 * Serves blacklist subscription reads and saves for the admin area as JSON endpoints. Each action
 * hands its bound request model to MediatR and serializes whatever the handler returns. Every
 * action is gated by PermissionAuthorize for system and domain admins under access id ADB07: the
 * reads need CanRead and Save needs CanWrite. Only Read takes values from the signed-in user's
 * context, while the other actions forward the client's model as bound.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using MediatR;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using FENNOLIN.SL.Admin.DomainSettings.BlackListSubscription;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Domain
{    
    [RouteArea("Admin")]
    [RoutePrefix("BlackListSubscription")]
    [Route("{action}")]
    public class BlackListSubscriptionController : Controller
    {
        private readonly IMediator _mediator;
        readonly IAuthUserContext _authUserContext;
        public BlackListSubscriptionController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        /// <summary>
        /// Read overwrites InitType, DomainName, DomainId and UserId on the bound query. Any values
        /// the client sends for them are discarded, and the query reaching the handler always
        /// carries the caller's own context values.
        /// </summary>
        [HttpGet, AllowGetValidateAntiforgeryToken, PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADB07", CanRead = true)]
        public async Task<JsonResult> Read(FENNOLIN.SL.Admin.DomainSettings.BlackListSubcriptionGrid.Query querymodel)
        {
            querymodel.InitType = "2";
            querymodel.DomainName = _authUserContext["DomainConfigName"];
            querymodel.DomainId = _authUserContext["DomainConfigID"];
            querymodel.UserId = _authUserContext["FxUserID"];
            var model = await _mediator.Send(querymodel);
            // JsonRequestBehavior.AllowGet is required because MVC's Json result otherwise rejects
            // GET requests, and these read actions are GET-only.
            return Json(model, JsonRequestBehavior.AllowGet);
        }



        [HttpGet, AllowGetValidateAntiforgeryToken, PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADB07", CanRead = true)]
        public async Task<JsonResult> ReadUser(FENNOLIN.SL.Admin.DomainSettings.BlackListSubcriptionUser.Query querymodel)
        {
            querymodel.BLpID = querymodel.BLpID;
            querymodel.SearchSub = querymodel.SearchSub;
            querymodel.SearchUnsub = querymodel.SearchUnsub;


            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }
        

        /// <summary>
        /// ReadDomain and Save add RequestPropertyActionFilter configured on the DomainID property,
        /// so that filter runs before the action body.
        /// </summary>
        [HttpGet, AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(Domains = "DomainID"), PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADB07", CanRead = true)]
        public async Task<JsonResult> ReadDomain(FENNOLIN.SL.Admin.DomainSettings.BlackListDomainSubcription.Query querymodel)
        {
            querymodel.BLpID = querymodel.BLpID;
            querymodel.DomainID = querymodel.DomainID;
            var model = await _mediator.Send(querymodel);
            return Json(model, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Save returns no body. As an async Task action, MVC replies with an empty result once the
        /// handler completes, and a handler exception propagates out of the action.
        /// </summary>
        [HttpPost,RequestPropertyActionFilter(Domains = "DomainID"), PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADB07", CanWrite = true)]
        public async Task Save(SaveRecords model)
        {
            await _mediator.Send(model);
        }
       
    }
}
