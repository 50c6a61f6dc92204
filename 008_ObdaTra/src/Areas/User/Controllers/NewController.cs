/*
 * Serves the User area pages for starting something new: messages, broadcasts, contacts, contact
 * groups, contact import, documents and compose. Each action first writes its own route name to
 * Session["LinkID"]. It then does one of three things: builds a Model from query-string values and
 * a culture-formatted current time, sends the bound request through MediatR and renders the reply,
 * or renders a view with no model. IAuthUserContext supplies the user's time zone, date format and
 * time format. Some actions add a CustomAuthorize permission key, or a RequestPropertyActionFilter
 * that names UserId.
 */
using MediatR;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using NewContactRequest = FENNOLIN.SL.User.AddressBook.Contact.NewContactRequest;
using static FENNOLIN.SL.User.New.NewMessage;
using System;
using System.Web;
using System.Web.Mvc;
using System.Threading.Tasks;
using ObdaTra.Attributes;
using System.Web.Security;
using FENNOLIN.SL;

namespace ObdaTra.Areas.User.Controllers
{
    [Authorize]
    [RouteArea("User")]
    public class NewController : Controller
    {
        /// <summary>
        /// Dispatches each request object to its handler, which returns the view model.
        /// </summary>
        private readonly IMediator _mediator;
        /// <summary>
        /// Indexed by setting key to read the user's culture settings for MinDate.
        /// </summary>
        private readonly IAuthUserContext _authUserContext;

        public NewController(IMediator mediator, IAuthUserContext authUserContext)
        {
            _mediator = mediator;
            _authUserContext = authUserContext;
        }


        [Route("Message", Name = "NewGetMessage")]
        [CustomAuthorize("SEND.CTRL.USER.ON")]
        public ActionResult Message(string delegatorID, string delgProID, string rf, string umid, string des, string mid, string token)
        {
            // Each action stores its own route name under the same session key, so the value
            // always names the page of this controller that was opened last.
            Session["LinkID"] = "NewGetMessage";

            // MinDate is the current UTC time shown in the user's time zone. Its pattern is the
            // user's date format, a space, then the time format as returned by TimeFormatForJs: a
            // date format "X" and a converted time format "Y" give the pattern "X Y".
            var model = new Model
            {
                DelegatorID = delegatorID,
                DelgProID = delgProID,
                Rf = rf,
                Umid = umid,
                Des = des,
                Mid = mid,
                MinDate = ConversionUtils.FormatDateTimeToString(DateTime.UtcNow, _authUserContext["CULTURE.TIME.ZONE"],
                    _authUserContext["CULTURE.DATE.FORMAT"] + " " +
                    ConversionUtils.TimeFormatForJs(_authUserContext["CULTURE.TIME.FORMAT"]))
            };

            return View("Message", model);
        }

        [Route("Broadcast", Name = "NewGetBroadcast")]
        [CustomAuthorize("USER.BROADCAST.ALLOW")]
        public async Task<ActionResult> Broadcast(FENNOLIN.SL.User.New.NewBroadcast.Query query)
        {
            Session["LinkID"] = "NewGetBroadcast";

            // The Query is bound from the request, and the handler's response is rendered by the
            // view named after this action.
            var response = await _mediator.Send(query);

            return View(response);
        }

        [Route("Contact", Name = "NewGetContact")]
        [RequestPropertyActionFilter(Users = "UserId")]
        public async Task<ActionResult> Contact(NewContactRequest query)
        {
            Session["LinkID"] = "NewGetContact";

            // MapPath turns the app-relative path into a physical path, so the request carries a
            // file location the handler can open.
            query.ActionButtonsXMLPath = Server.MapPath("~/Common/Xml/ActionButtonModelAddressBook.xml");

            var response = await _mediator.Send(query);
            // Copies the handler's flag to ViewBag, so the view can read it alongside the response
            // model.
            ViewBag.EnableCrud = response.EnableCrud;
            return View(response);
        }

        [Route("ContactGroup", Name = "NewGetContactGroup")]
        [RequestPropertyActionFilter(Users = "UserId")]
        public async Task<ActionResult> ContactGroup(NewContactRequest query)
        {
            Session["LinkID"] = "NewGetContactGroup";

            // Uses the same button XML file and the same flow as Contact; only the session value
            // and the view differ.
            query.ActionButtonsXMLPath = Server.MapPath("~/Common/Xml/ActionButtonModelAddressBook.xml");

            var response = await _mediator.Send(query);
            ViewBag.EnableCrud = response.EnableCrud;
            return View(response);
        }

        [Route("ImportContact", Name = "NewGetImportContact")]
        public ActionResult ImportContact()
        {
            Session["LinkID"] = "NewGetImportContact";
            return View();
        }

        [Route("Document", Name = "NewGetDocument")]
        [CustomAuthorize("DOC.CTRL.USER.UPLOAD.ALLOW")]
        public ActionResult Document(string selectedFolder)
        {
            Session["LinkID"] = "NewGetDocument";
            ViewBag.SelectedFolder = selectedFolder;

            return View();
        }

        [Route("Compose", Name = "NewGetCompose")]
        public ActionResult Compose(string delegatorID, string delgProID, string rf, string umid, string des, string mid, string token)
        {
            Session["LinkID"] = "NewGetCompose";

            // Builds the same Model as Message, but renders it with the view named after this
            // action.
            var model = new Model
            {
                DelegatorID = delegatorID,
                DelgProID = delgProID,
                Rf = rf,
                Umid = umid,
                Des = des,
                Mid = mid,
                MinDate = ConversionUtils.FormatDateTimeToString(DateTime.UtcNow, _authUserContext["CULTURE.TIME.ZONE"],
                    _authUserContext["CULTURE.DATE.FORMAT"] + " " +
                    ConversionUtils.TimeFormatForJs(_authUserContext["CULTURE.TIME.FORMAT"]))
            };


            return View(model);
        }
    }
}
