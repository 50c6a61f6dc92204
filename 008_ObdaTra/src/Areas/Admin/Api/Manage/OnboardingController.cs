/*
 * Provides admin endpoints for onboarding records. Two reads forward their queries to MediatR and
 * return JSON, and Delete forwards its command. Save first asks for the configured server URL and
 * assigns a fresh id. It then packs the id, domain name and TTL into a Base64 query value and
 * stores the resulting link on the record it sends.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainManagement.Onboarding;
using FENNOLIN.SL.Context;
using MediatR;

namespace ObdaTra.Areas.Admin.Api.Manage
{
    [RouteArea("Admin")]
    [RoutePrefix("Onboarding")]
    [Route("{action}")]
    public class OnboardingController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public OnboardingController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet, AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADO14", CanRead = true)]
        public async Task<JsonResult> Read(Query request)
        {
            // The domain scope comes from the caller's context and overrides any DomainId the
            // client supplied.
            request.DomainId = _authUserContext["DomainConfigID"];
            var c = await _mediator.Send(request);
            return Json(c, JsonRequestBehavior.AllowGet);
        }

        [HttpGet, AllowGetValidateAntiforgeryToken]
        [PermissionAuthorizeAttribute(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADO14", CanRead = true)]
        public async Task<JsonResult> GetOnboarding(DetailQuery querymodel)
        {
            var c = await _mediator.Send(querymodel);
            return Json(c, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, RequestPropertyActionFilter(Domains = "DomainID")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADO14", CanWrite = true)]
        public async Task Save(Record model)
        {
            // This request is sent without being awaited. Its result is read when the link is
            // built, so that line waits for the URL lookup to finish.
            var responseConfigServerUrl = _mediator.Send(new FENNOLIN.SL.Common.ConfigServerUrl.Query() { ConfigId = "CONFIG.SERVER.URL" });

            // Any Id the client supplied is discarded. The "N" format gives 32 hex digits with no
            // hyphens.
            model.Id = Guid.NewGuid().ToString("N");
            // For example, an id, domain "example.org" and TTL 30 give "<id>|example.org|30". That
            // string is UTF-8 encoded, Base64 encoded and placed in the d parameter after the
            // server URL's /register/ path.
            string recordData = $"{model.Id}|{model.DomainName}|{model.TTL}";
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(recordData);
            string recordLink = $"{responseConfigServerUrl.Result.Url}/register/?d={Convert.ToBase64String(plainTextBytes)}";
            model.Link = recordLink;

            await _mediator.Send(model);
        }

        [HttpPost, PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADO14", CanWrite = true)]
        public async Task Delete(DeleteRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
