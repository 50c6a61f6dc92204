/*
 * An MVC controller in the Common area, limited to the STANDARD USER and SUPER USER roles, that
 * passes domain address-book requests to MediatR handlers. Test and Read send the same
 * TestReadQuery and return its result as JSON. Save stamps the current user's ID on the record
 * before sending it, and Delete sends the record IDs without returning a body.
 */
using ObdaTra.Attributes;
using static FENNOLIN.SL.Admin.DomainManagement.AddressBooksUser;
using FENNOLIN.SL.Context;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Controllers
{
    [Authorize(Roles = "STANDARD USER, SUPER USER")]
    [RouteArea("Common"), RoutePrefix("DomainAddrBook"), Route("{action}")]
    public class CommonAddrBookController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public CommonAddrBookController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        #region Addr Book
        /// <summary>
        /// Test and Read differ only in route. Both accept POST only, so the AllowGet argument has
        /// no effect on them.
        /// </summary>
        [HttpPost, Route("TestConnection"), RequestPropertyActionFilter(Domains = "DomainID")]
        public async Task<JsonResult> Test(TestReadQuery query)
        {
            TestReadModel viewModel = await _mediator.Send(query);

            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, Route("ReadData"), RequestPropertyActionFilter(Domains = "DomainID")]
        public async Task<JsonResult> Read(TestReadQuery query)
        {
            TestReadModel viewModel = await _mediator.Send(query);

            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        [HttpPost, Route("SaveAddrBooks"), RequestPropertyActionFilter(AddressBooks = "Id", Domains = "DomainID", Users = "UserId")]
        public async Task Save(RecordQuery model)
        {
            // Any UserId posted by the client is replaced with FxUserID from the auth context, so
            // the saved user comes from the server side.
            model.UserId = _authUserContext["FxUserID"];
            await _mediator.Send<Record>(model);
        }

        [HttpPost, Route("DeleteAddrBooks"), RequestPropertyActionFilter(AddressBooks = "Ids")]
        public async Task Delete(DeleteRecords model)
        { 
            await _mediator.Send(model);
        }
        #endregion
    }
}
