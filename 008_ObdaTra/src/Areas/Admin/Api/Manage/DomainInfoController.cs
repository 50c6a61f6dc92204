/*
 * Lets system and domain admins refresh and save domain information through IMediator.
 * RefreshDomainInfo fills its query from the signed-in user's context and returns the result as
 * JSON, while Save sends the bound model unchanged. Both the class-level Authorize role check and
 * each action's PermissionAuthorize with access id ADD08 apply.
 */
using System.Web.Mvc;
using System.Threading.Tasks;
using FENNOLIN.Permissions.Filters;
using MediatR;
using FENNOLIN.SL.API.Common;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.Admin.DomainManagement.DomainInfo;
using ObdaTra.Attributes;


namespace ObdaTra.Areas.Admin.Api.Manage
{
  [RouteArea("Admin"), RoutePrefix("DomainInfo"), Route("{action}"), Authorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
  public class DomainInfoController : Controller
  {
    #region Initializations

    private readonly IMediator _mediator;
    private readonly IAuthUserContext _authUserContext;
    public DomainInfoController(IMediator mediator, IAuthUserContext authUserContext)
    {
      _mediator = mediator;
      _authUserContext = authUserContext;
    }

    #endregion Initializations

    [HttpGet, AllowGetValidateAntiforgeryToken]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD08", CanRead = true)]
    public async Task<JsonResult> RefreshDomainInfo(FENNOLIN.SL.Admin.DomainManagement.DomainInfo.Query querymodel)
    {
      // initType is fixed to "1", and the domain and user fields come from context, so a client
      // cannot choose any of them through the query string.
      querymodel.initType = "1";
      querymodel.DomainName = _authUserContext["DomainConfigName"];
      querymodel.DomainId = _authUserContext["DomainConfigID"];
      querymodel.UserId = _authUserContext["FxUserID"];
      var result = await _mediator.Send(querymodel);
      
      return Json(result, JsonRequestBehavior.AllowGet);
    }

    [HttpPost]
    [RequestPropertyActionFilter(Domains = "DomainID")]
    [PermissionAuthorize(Roles = "SYSTEM ADMIN, DOMAIN ADMIN", AccessId = "ADD08", CanWrite = true)]
    public async Task Save(Model viewmodel)
    {
      // The model goes to its handler as bound, including DomainID, the property named to
      // RequestPropertyActionFilter. The response body is empty.
      await _mediator.Send(viewmodel);
    }
  }
}
