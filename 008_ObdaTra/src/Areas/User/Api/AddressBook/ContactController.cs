/*
 * Serves the user address book API: it reads, lists, saves, moves and deletes contacts and groups
 * by handing request models to MediatR and returning JSON. RequestPropertyActionFilter attributes
 * name the request properties that hold contact or address book ids for that filter. List switches
 * between a shared-contact query and a per-book query. ExchangeContactList first maps its id
 * through a session dictionary. Move and Delete turn any exception into success false, while the
 * other actions let exceptions propagate.
 */
using Autofac.Integration.Mvc;
using ObdaTra.Attributes;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.User.AddressBook;
using static FENNOLIN.SL.User.AddressBook.Contact;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace ObdaTra.Areas.User.Api.AddressBook
{
    [Authorize]
    [RouteArea("User")]
    [RoutePrefix("Contact")]
    [Route("{action}")]
    public class ContactController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public ContactController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        [HttpGet]
        [Route("Get")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Contacts = "ContactId")]
        public async Task<ActionResult> Get(Get queryModel)
        {
            var contact = await _mediator.Send(queryModel);

            return Json(contact, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("List")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(AddressBooks = "AddressBookId")]
        public async Task<ActionResult> List(AddressBookListQuery query)
        {
            // An AddressBookId of 0 selects the shared contacts instead of one book. For example,
            // "0" goes to SharedContact.Query with folder SharedContacts, and "42" goes to
            // Contact.Query with Id "42". int.Parse throws on a null or non-numeric id before
            // either branch runs.
            if (int.Parse(query.AddressBookId) == 0)
            {
                // The shared query gets no address book id or type, only the paging, sort and
                // search values copied from the request.
                var sharedContactQuery = new FENNOLIN.SL.User.AddressBook.SharedContact.Query()
                {
                    Page = query.Page,
                    Skip = query.Skip,
                    SortBy = query.SortBy,
                    Take = query.Take,
                    Direction = query.Direction,
                    SearchText = query.SearchText.ConvertToString(),
                    XmlDefaultFilePath = Server.MapPath("~/Common/Xml"),
                    FolderName = "SharedContacts"
                };
                var sharedContactList = await _mediator.Send(sharedContactQuery);
                return Json(sharedContactList, JsonRequestBehavior.AllowGet);
            }
            else
            {
                // Id keeps the original string form, and AddressBookType is forwarded only on this
                // branch.
                var contactQuery = new FENNOLIN.SL.User.AddressBook.Contact.Query()
                {
                    Id = query.AddressBookId,
                    Page = query.Page,
                    Skip = query.Skip,
                    SortBy = query.SortBy,
                    Take = query.Take,
                    Direction = query.Direction,
                    SearchText = query.SearchText.ConvertToString(),
                    XmlDefaultFilePath = Server.MapPath("~/Common/Xml"),
                    FolderName = "Contacts",
                    AddressBookType = query.AddressBookType
                };

                var contactList = await _mediator.Send(contactQuery);

                return Json(contactList, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpGet]
        [Route("ExchangeContactList")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(AddressBooks = "AddressBookId")]
        public async Task<ActionResult> ExchangeContactList(AddressBookListQuery query)
        {
            // The as cast gives null when the session has no dictionary under exchangeAbIdmap, and
            // the lookup is then skipped. When the id is a key, the mapped value replaces it; for
            // example, a map {"1":"X"} turns AddressBookId "1" into Id "X". Ids that are not keys
            // are sent unchanged.
            var exchangeAbIdmap = System.Web.HttpContext.Current.Session["exchangeAbIdmap"] as Dictionary<string,string>;
            if (exchangeAbIdmap != null && exchangeAbIdmap.ContainsKey(query.AddressBookId))
            {
                query.AddressBookId = exchangeAbIdmap[query.AddressBookId];
            }

            // Exchange queries carry no paging or sort values, only the id, the search text and
            // the XML location.
            var exchangeQuery = new FENNOLIN.SL.User.AddressBook.ExchangeContact.Query()
            {
                Id = query.AddressBookId,
                SearchText = query.SearchText.ConvertToString(),
                XmlDefaultFilePath = Server.MapPath("~/Common/Xml"),
                FolderName = "ExchangeContacts"
            };

            var contactList = await _mediator.Send(exchangeQuery);

            return Json(contactList, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("ExternalList")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(AddressBooks = "Id")]
        public async Task<ActionResult> ExternalList(FENNOLIN.SL.User.AddressBook.Contact.Query queryModel)
        {
            // These server-side values overwrite whatever the client bound for the XML path and
            // folder, since the query model comes straight from the request.
            queryModel.XmlDefaultFilePath = Server.MapPath("~/Common/Xml");
            queryModel.FolderName = "Contacts";

            var contact = await _mediator.Send(queryModel);

            JsonResult jsonResult = Json(contact, JsonRequestBehavior.AllowGet);
            // Raised so that a large contact list serializes instead of exceeding the default JSON
            // length limit.
            jsonResult.MaxJsonLength = Int32.MaxValue;

            return jsonResult;
        }

        [HttpPost]
        [Route("Move")]
        [RequestPropertyActionFilter(AddressBooks = "AddressBookId", Contacts = "ContactList")]
        public async Task<ActionResult> Move(Move model)
        {
            // Any exception from the handler becomes success false with no detail, and the
            // response keeps the default 200 status.
            try
            {
                await _mediator.Send(model);
                return Json(new { success = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { success = false }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [Route("Delete")]
        [RequestPropertyActionFilter(Contacts = "ContactList")]
        public async Task<ActionResult> Delete(Delete model)
        {
            try
            {
                // Follows the same pattern as Move: a failure is reported only as success false.
                await _mediator.Send(model);
                return Json(new { success = true }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                return Json(new { success = false }, JsonRequestBehavior.AllowGet);
            }
        }

        [HttpPost]
        [Route("Save")]
        [RequestPropertyActionFilter(Contacts = "ContactId", AddressBooks = "AddressBookId")]
        public async Task<ActionResult> Save(Detail model)
        {
            // The contact returned by the handler is echoed back, and exceptions are not caught
            // here, unlike in Move and Delete.
            var contact = await _mediator.Send(model);

            return Json(contact, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("Add")]
        public async Task<ActionResult> Add(FENNOLIN.SL.User.AddressBook.GroupContact.Detail model)
        {
            // No RequestPropertyActionFilter is applied, so no property of this model is named to
            // that filter.
            var contact = await _mediator.Send(model);

            return Json(contact, JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        [Route("SaveGroup")]
        [RequestPropertyActionFilter(Contacts = "Id")]
        public async Task<ActionResult> SaveGroup(FENNOLIN.SL.User.AddressBook.GroupContact.GroupDetail model)
        {
            var contact = await _mediator.Send(model);

            return Json(contact, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("GetGroup")]
        [AllowGetValidateAntiforgeryToken]
        [RequestPropertyActionFilter(Contacts = "Id")]
        public async Task<ActionResult> GetGroup(FENNOLIN.SL.User.AddressBook.GroupContact.Query model)
        {
            var contact = await _mediator.Send(model);

            return Json(contact, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        [Route("GetGroupList")]
        [AllowGetValidateAntiforgeryToken]
        public async Task<ActionResult> GetGroupList(FENNOLIN.SL.User.AddressBook.GroupContact.GroupContactList model)
        {
            // The bound GroupContactList is copied into a GridQuery rather than sent directly.
            // Only the Contacts folder is set, not an XML path.
            var queryModel = new FENNOLIN.SL.User.AddressBook.GroupContact.GridQuery()
            {
                Id = model.Id,
                Page = model.Page,
                Skip = model.Skip,
                SortBy = model.SortBy,
                Take = model.Take,
                Direction = model.Direction,
                SearchText = model.SearchText.ConvertToString(),
                FolderName = "Contacts"
            };
            var groupList = await _mediator.Send(queryModel);

            return Json(groupList, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Maps a sort column name, compared case-insensitively through ToLower, to its x-prefixed
        /// field name. For example, "LastName" gives xLastName and "visibility" gives
        /// xVisibilityName. Unknown names fall back to xDisplayName. A null column throws
        /// NullReferenceException at ToLower.
        /// </summary>
        private string GetColumn(string column)
        {
            var returnValue = string.Empty;

            switch (column.ToLower())
            {
                case "companyname":
                    returnValue = "xCompanyName";
                    break;
                case "contacttype":
                    returnValue = "xContactType";
                    break;
                case "displayname":
                    returnValue = "xDisplayName";
                    break;
                case "firstname":
                    returnValue = "xFirstName";
                    break;
                case "lastname":
                    returnValue = "xLastName";
                    break;
                case "preferaddress":
                    returnValue = "xPreferAddress";
                    break;
                case "visibility":
                    returnValue = "xVisibilityName";
                    break;
                default:
                    returnValue = "xDisplayName";
                    break;
            }
            return returnValue;
        }
    }
}
