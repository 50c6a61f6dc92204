/*
 * Reads and saves a domain's fax numbers through MediatR under Admin/FaxNumbers. Permissions are
 * set per action rather than on the class: Read needs read access and Save needs write access,
 * both under the same access id. Only Save carries the DomainId request-property filter.
 */
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.Permissions.Filters;
using static FENNOLIN.SL.Admin.DomainSettings.FaxNumbers;
using MediatR;
using FENNOLIN.SL.Context;

namespace ObdaTra.Areas.Admin.Api.Domain
{
    [RouteArea("Admin")]
    [RoutePrefix("FaxNumbers")]
    [Route("{action}")]
    public class FaxNumbersController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;
        public FaxNumbersController(IMediator mediator,IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [AllowGetValidateAntiforgeryToken]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF15", CanRead = true)]
        public async Task<JsonResult> Read(Query querymodel)
        {
            var result = await _mediator.Send(querymodel);
            // AllowGet is needed because this action answers GET; the default DenyGet would refuse
            // to serialize the result.
            return Json(result, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [RequestPropertyActionFilter(Domains = "DomainId")]
        [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADF15", CanWrite = true)]
        public async Task Save(SaveQuery model)
        {
           await _mediator.Send(model);
        }
    }
}
