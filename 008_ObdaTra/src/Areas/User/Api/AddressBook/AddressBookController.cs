/*
 * Serves the user's address book endpoints as JSON, each action handing a request object to
 * MediatR. List picks a domain query (scoped by the signed-in user id and the requested domain) or
 * a personal query, then passes the results through GetAddressBookList to drop the entry matching
 * AddressBookId. The other actions forward their bound model unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.SL.Context;
using static FENNOLIN.SL.User.AddressBook.PersonalAddressBook;
using MediatR;
using ObdaTra.Areas.User.Models;
using System.Runtime.Caching;
using static FENNOLIN.SL.User.AddressBook.DomainAddressBook;
using static FENNOLIN.SL.User.AddressBook.ExchangeAddressBook;

namespace ObdaTra.Areas.User.Api.AddressBook
{
    [Authorize, RouteArea("User"), RoutePrefix("AddressBook"), Route("{action}")]
    public class AddressBookController : Controller
    {
        private readonly IMediator _mediator;
        /// <summary>
        /// List reads its "FxUserID" entry to fill the domain query's UserId.
        /// </summary>
        private readonly IAuthUserContext _authUserContext;
        public AddressBookController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }
        [HttpGet, Route("List"), AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(AddressBooks = "AddressBookId")]
        public async Task<JsonResult> List(AddressBookListQueryModel queryModel)
        {
            var jsonAdressBook = new List<AddressBookModel>();
            // Exact, case-sensitive match: any other value, including null or "Domain", falls
            // through to the personal address book query.
            if(queryModel.AddressBook == "domain")
            {
                var modelDomainInternal = new QueryDomainInternalList() { UserId = _authUserContext["FxUserID"], DomainId = queryModel.DomainId };
                var dataDomainInternal = await _mediator.Send(modelDomainInternal);
                jsonAdressBook = GetAddressBookList(dataDomainInternal, queryModel.AddressBookId);
            }
            else
            {
                var dataPersonalAddressBook = await _mediator.Send(new FENNOLIN.SL.User.AddressBook.PersonalAddressBook.Query());
                jsonAdressBook = GetAddressBookList(dataPersonalAddressBook, queryModel.AddressBookId);
            }
            
            // Both branches yield the same Id/Name list shape, whichever source was queried.
            return Json(jsonAdressBook, JsonRequestBehavior.AllowGet);
        }
        [HttpGet, Route("DomainDetail"), AllowGetValidateAntiforgeryToken, RequestPropertyActionFilter(AddressBooks = "Id")]
        public async Task<JsonResult> DomainDetail(QueryDetail model)
        {
            var data = await _mediator.Send(model);
            return Json(data, JsonRequestBehavior.AllowGet);
        }
        [HttpPost, Route("Create")]
        public async Task<ActionResult> Create(CreateRequest model)
        {
            var addressBookCreate = await _mediator.Send(model);
            return Json(addressBookCreate, JsonRequestBehavior.AllowGet);
        }
        [HttpPost, Route("Rename"), RequestPropertyActionFilter(AddressBooks = "AddressBookId")]
        public async Task Rename(RenameRequest model)
        {
            await _mediator.Send(model);
        }
        [HttpPost, Route("Delete"), RequestPropertyActionFilter(AddressBooks = "AddressBookId")]
        public async Task Delete(DeleteRequest model)
        {
            await _mediator.Send(model);
        }
        [HttpGet, Route("Exchange"), AllowGetValidateAntiforgeryToken]
        public async Task<JsonResult> Exchange()
        {
            // Unlike List, the Exchange result is returned as-is, with no filtering.
            var model = new FENNOLIN.SL.User.AddressBook.ExchangeAddressBook.Query();
            var data = await _mediator.Send(model);
            return Json(data, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Takes dynamic so both query results share one loop; each item must expose string Id and
        /// Name, resolved at run time. addressBookId must not be null, since ToLower is called on
        /// it for every item.
        /// </summary>
        private List<AddressBookModel> GetAddressBookList(dynamic obj, string addressBookId)
        {
            var addressBookList = new List<AddressBookModel>();
            foreach (var item in obj)
            {
                // Both sides are lower-cased and trimmed, so an AddressBookId of " Work " excludes
                // an item with Id "work"; all other items are kept in their original order.
                if (item.Id.ToLower().Trim() != addressBookId.ToLower().Trim())
                    addressBookList.Add(new AddressBookModel() { Id = item.Id, Name = item.Name });
            }
            return addressBookList;
        }
    }
}
