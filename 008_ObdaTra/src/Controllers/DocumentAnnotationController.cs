/*
 * An MVC controller that renders the shared Annotation view for two sources. One is a message
 * document whose model is bound directly from route segments; the other is a message-viewer
 * message whose model comes from a MediatR handler. Before rendering, both actions add the user's
 * date format and font-size options read from an XML file under ~/Common/Xml.
 */
using ObdaTra.Attributes;
using FENNOLIN.SL;
using FENNOLIN.SL.Common;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using Extension = FENNOLIN.SL.Extension;

namespace ObdaTra.Controllers
{
    [Authorize, RoutePrefix("annotation"), Route("{action}")]
    public class DocumentAnnotationController : Controller
    {
        private readonly IMediator _mediator;

        public DocumentAnnotationController(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        /// The three routes let MessageId, or both MessageId and DeselectedPages, be left out of
        /// the URL.
        /// </summary>
        [HttpGet, Route("index/{Name}/{DocUid}/{DocumentId}/{DocTypes}"), Route("index/{Name}/{DocUid}/{DocumentId}/{DocTypes}/{MessageId}"), Route("index/{Name}/{DocUid}/{DocumentId}/{DocTypes}/{MessageId}/{DeselectedPages}"), RequestPropertyActionFilter(Messages = "MessageId", Documents = "DocumentId")]
        public async Task<ActionResult> AnnotationDocument(Annotation.Index.Model model)
        {
            // The image source is fixed to MessageDocument, whatever was bound from the request.
            model.AnnotationImageSrc = Annotation.AnnotationImageSrc.MessageDocument;
            model.DateFormat = User.Get("CULTURE.DATE.FORMAT");
            model.FontSize = Extension.ConversionUtils.ConvertXmlToSelectItemByName(Server.MapPath("~/Common/Xml"), "FontSizeAnnotation");
            return View("Annotation", model);
        }

        /// <summary>
        /// TransactId and DelegatorId are optional route segments. Unlike AnnotationDocument, this
        /// model is passed through the handler before the view options are added.
        /// </summary>
        [HttpGet, Route("msgviewer/{Name}/{MessageId}/{TransactId?}/{DelegatorId?}"), RequestPropertyActionFilter(Messages = "MessageId")]
        public async Task<ActionResult> AnnotationXdoc(Annotation.Index.Query model)
        {
            var viewmodel = await _mediator.Send(model);

            viewmodel.DateFormat = User.Get("CULTURE.DATE.FORMAT");
            viewmodel.FontSize = Extension.ConversionUtils.ConvertXmlToSelectItemByName(Server.MapPath("~/Common/Xml"), "FontSizeAnnotation");
            return View("Annotation", viewmodel);
        }
    }
}
