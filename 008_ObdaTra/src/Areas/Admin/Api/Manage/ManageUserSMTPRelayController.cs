/*
 * Serves a single read endpoint that sends the bound SMTP relay query to MediatR and returns the
 * handler's reply as JSON, allowing GET.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainManagement.Manage.ManageUserSmtpRelay;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Manage
{
    [RouteArea("Admin")]
    [RoutePrefix("Manage/SMTPRelay")]
    [Route("{action}")]
    public class ManageUserSMTPRelayController : Controller
    {
        private readonly IMediator _mediator;

        public ManageUserSMTPRelayController(IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(Users = "UserId")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADU09", CanRead = true)]
        public async Task<JsonResult> Read(Query query)
        {
            // The query is forwarded exactly as bound; unlike the user list read, no domain or
            // user value is injected from the auth context.
            var c = await _mediator.Send(query);
            return Json(c, JsonRequestBehavior.AllowGet);
        }
    }
}
