/*
 * Lets admins search messages and act on selected records. Read fills the caller's domain and time
 * zone into the search query. GetActiveUser looks up users from a posted query, and ExecuteAction
 * sends an action over a set of ids. All three go through the mediator under one access id, with
 * Read needing read permission and the POST actions needing write permission.
 */
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

using static FENNOLIN.SL.Admin.Utilities.SearchMessages;
using FENNOLIN.SL.Context;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Utilities
{
    [RouteArea("Admin"), RoutePrefix("SearchMessages")]
    [Route("{action}")]
    public class SearchMessagesController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        public SearchMessagesController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUS19", CanRead = true)]
        public async Task<JsonResult> Read(Query querymodel)
        {
            // Domain and time zone always come from the user context, overwriting any client
            // value. This keeps every search in the caller's own domain and gives the handler the
            // caller's time zone.
            querymodel.DomainID = _authUserContext["DomainConfigID"];
            querymodel.TimeZoneId = _authUserContext["CULTURE.TIME.ZONE"];
            var data = await _mediator.Send(querymodel);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Shares the name Read with the search action, and its own route and POST verb keep the
        /// two apart.
        /// </summary>
        [HttpPost]
        [Route("GetActiveUser")]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUS19", CanWrite = true)]
        public async Task<JsonResult> Read(FormActiveUserQuery querymodel)
        {
            var data = await _mediator.Send(querymodel);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// RequestPropertyActionFilter is pointed at the Ids property before the action is sent,
        /// and the action returns no body.
        /// </summary>
        [HttpPost]
        [Route("ExecuteAction")]
        [RequestPropertyActionFilter(Users = "Ids")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "AUS19", CanWrite = true)]
        public async Task Execute(ActionRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
