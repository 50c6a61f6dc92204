/*
 * Serves the user's address book pages in MVC: each action stores a LinkID in session, builds a
 * request, sends it through MediatR and renders the response as the view model. Index picks
 * between the "domain" view, whose request carries the user ID, XML file paths and the numeric id,
 * and the default view, whose request carries only the action-button path. Execute forwards posted
 * action records to the mediator and returns no content.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web.Mvc;
using WelsaRix.Web.Localization.User.New;
using ObdaTra.Controllers;
using FENNOLIN.SL.Context;
using ObdaTra.Areas.User.Models;
using MediatR;
using static FENNOLIN.SL.User.AddressBook.Contact;
using AB = FENNOLIN.SL.User.AddressBook;

namespace ObdaTra.Areas.User.Controllers
{
    /// <summary>
    /// Authorize requires a signed-in user, and each action is reached by its own name under the
    /// User area and the AddrBook prefix.
    /// </summary>
    [Authorize, RouteArea("User"), RoutePrefix("AddrBook"), Route("{action}")]
    public class AddrBookController : Controller
    {
        private readonly IMediator _mediator;
        private readonly IAuthUserContext _authUserContext;

        public AddrBookController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }

        // GET: User/AddrBook
        [Route(Name = "AddrBookGetAddrBook")]
        public async Task<ActionResult> Index(string id, string name, string addressBook, string linkID)
        {
            // A missing linkID stores null in the session slot.
            Session["LinkID"] = linkID;
            addressBook = addressBook != null ? addressBook.Trim() : addressBook;
            // A null name throws NullReferenceException here.
            ViewBag.PageTitle = name.ToUpper();
            ViewBag.Title = name.ToUpper();
            // Only the first letter is capitalized, so "personal" becomes "Personal", and an empty
            // name gives "".
            ViewBag.AddrBookName = name.Length > 0 ? char.ToUpper(name[0]) + name.Substring(1) : "";

            // Query-string decoding turns '+' into a space, so this restores it: "a b" becomes
            // "a+b". A null id throws here.
            if (id.Contains(" "))
            {
                id = id.Replace(" ", "+");
            }

            ViewBag.Id = id;
            ViewBag.PageSize = _authUserContext["USER.DEFAULT.GRID.PAGE.SIZE"];
            // Trimming has already run, so a whitespace-only addressBook also falls back to name.
            if (string.IsNullOrEmpty(addressBook))
            {
                addressBook = name;
            }
            ViewBag.AddressBook = addressBook;
            ViewBag.EnableCrud = false;
            // The comparison is exact and case-sensitive, so "Domain" takes the default path.
            if (addressBook == "domain")
            {
                // int.Parse throws FormatException unless id is an integer string, such as "12".
                var domainRequest = new NewContactRequest()
                {
                    UserId = _authUserContext["FxUserID"],
                    UserName = _authUserContext.Username,
                    AddrBookXMLPath = Server.MapPath("~/Common/Xml/ExtAuth.xml"),
                    ActionButtonsXMLPath = Server.MapPath("~/Common/Xml/ActionButtonModelAddressBook.xml"),
                    Id = int.Parse(id),
                };

                ViewBag.IsAdmin = true;
                NewContactResponse domainResponse = await _mediator.Send(domainRequest);
                return View("Domain", domainResponse);
            }
            var q = new NewContactRequest
            {
                ActionButtonsXMLPath = Server.MapPath("~/Common/Xml/ActionButtonModelAddressBook.xml"),
            };
            NewContactResponse model = await _mediator.Send(q);

            return View(model);
        }

        [Route("Group", Name = "AddrBookGetContactGroup")]
        public async Task<ActionResult> Group(int? id)
        {
            Session["LinkID"] = "AddrBookGetContactGroup";
            // A missing id is shown as "0".
            ViewBag.Id = id.HasValue ? id.Value.ToString() : "0";
            ViewBag.Title = ContactGroups.CrContGroup;
            var q = new AB.AddressBook.Query
            {
                AddressBook = "personal"
            };
            AB.AddressBook.ViewModel model = await _mediator.Send(q);
            return View(model);
        }

        [Route("Import", Name = "AddrBookGetImport")]
        public async Task<ActionResult> Import(int? id)
        {
            Session["LinkID"] = "AddrBookGetImport";
            NewImportRequest q = new NewImportRequest();
            q.UserId = _authUserContext["FxUserID"];
            NewImportResponse model = await _mediator.Send(q);
            return View(model);
        }

        /// <summary>
        /// Each item is read through dynamic binding, so an element without Id or Name fails only
        /// at run time.
        /// </summary>
        private List<AddressBookModel> GetAddressBookList(dynamic obj, string addressBookName)
        {

            List<AddressBookModel> lst = new List<AddressBookModel>();

            foreach (var item in obj)
            {
                AddressBookModel model = new AddressBookModel
                {
                    Id = item.Id,
                    Name = item.Name
                };
                lst.Add(model);
            }
            return lst;
        }

        [HttpPost, Route("ExecuteAction")]
        public async Task Execute(FENNOLIN.SL.User.AddressBook.Contact.ActionRecords model)
        {
            await _mediator.Send(model);
        }
    }
}
