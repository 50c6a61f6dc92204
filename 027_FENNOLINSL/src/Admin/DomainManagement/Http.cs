/*
 * Builds the view model for a template's HTTP settings: border texts and locations, the HTTP
 * method, an attached image name, a query string, a body and a list of headers. For a nonzero
 * template ID, Handle maps the template's components through InitHttpTabVal and then loads the
 * headers separately by the same ID. A null header list is then replaced with an empty one, so the
 * model always carries a list. The location and method option lists are added last from localized
 * XML.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public class Http
    {
        public class Model
        {
            public IEnumerable<SelectListItem> LocationSelectItem { get; set; }
            /// <summary>
            /// Options for DdlHttpMethod, built from the localized HTTP method XML on every
            /// request.
            /// </summary>
            public IEnumerable<SelectListItem> HttpMethodSelectItem { get; set; }
            /// <summary>
            /// Never null once Handle returns: it is empty when no template is loaded or when the
            /// header lookup gives null.
            /// </summary>
            public List<TemplateHTTPHeader> HttpHeaders { get; set; }

            #region Properties
            /// <summary>
            /// Border-text slot n maps to Http_BorderTxt n, and DdlHttpLocation n to
            /// Http_BorderTxtLoc n.
            /// </summary>
            public string TxtHttpBorderTxt { get; set; }
            public string TxtHttpBorderTxt2 { get; set; }
            public string TxtHttpBorderTxt3 { get; set; }
            public string TxtHttpBorderTxt4 { get; set; }
            public string DdlHttpLocation { get; set; }
            public string DdlHttpLocation2 { get; set; }
            public string DdlHttpLocation3 { get; set; }
            public string DdlHttpLocation4 { get; set; }
            public string DdlHttpMethod { get; set; }
            public string TxtHttpImgFN { get; set; }
            public string TxtHttpReportQS { get; set; }

            /// <summary>
            /// AllowHtml allows this body to contain markup without MVC request validation
            /// rejecting the post-back.
            /// </summary>
            [AllowHtml]
            public string TxtHttpReportBody { get; set; }
            #endregion
        }

        public class Query : IRequest<Http.Model>
        {
            /// <summary>
            /// Converted to long; only a nonzero result loads the template and its headers.
            /// </summary>
            public string TemplateID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Http.Query, Http.Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Http.Model> Handle(Http.Query request, CancellationToken cancellationToken)
            {
                // Example: "9" gives 9, so the template and its headers are read; 0 skips both and
                // leaves an empty model.
                long templateId = ConversionUtils.ConvertToInt64(request.TemplateID);
                Http.Model model = new Model();

                if (templateId != 0)
                {
                    var template = _objRetrieval.GetTemplate(templateId);
                    model = InitHttpTabVal(template);
                    // Headers are fetched by ID, apart from the component data, and assigned after
                    // InitHttpTabVal because that call returns a fresh model with no headers.
                    model.HttpHeaders = _objRetrieval.GetTemplateHTTPHeaders(templateId);
                }

                // Covers both the zero-ID path, where HttpHeaders was never set, and a null result
                // from GetTemplateHTTPHeaders, so the view can enumerate headers without a null
                // check.
                if (model.HttpHeaders == null) {
                    model.HttpHeaders = new List<TemplateHTTPHeader>();
                }

                #region Localize
                // Both lists are set after the mapping step so the new instance created there
                // keeps them.
                model.LocationSelectItem = XMLString.Load<XmlItems>(Localize.BorderTextLocationXml()).ConvertXmlToSelectListItem();
                model.HttpMethodSelectItem = XMLString.Load<XmlItems>(Localize.HttpMethodXml()).ConvertXmlToSelectListItem();
                #endregion

                return model;
            }

            private Http.Model InitHttpTabVal(Entity.Cfg.Template template)
            {
                // Values are keyed by ComptUsageRef member names; the headers are not part of this
                // mapping and are loaded in Handle.
                return new Http.Model
                {
                    TxtHttpBorderTxt = template.GetComptData(ComptUsageRef.Http_BorderTxt1.ToString()),
                    TxtHttpBorderTxt2 = template.GetComptData(ComptUsageRef.Http_BorderTxt2.ToString()),
                    TxtHttpBorderTxt3 = template.GetComptData(ComptUsageRef.Http_BorderTxt3.ToString()),
                    TxtHttpBorderTxt4 = template.GetComptData(ComptUsageRef.Http_BorderTxt4.ToString()),
                    DdlHttpLocation = template.GetComptData(ComptUsageRef.Http_BorderTxtLoc1.ToString()),
                    DdlHttpLocation2 = template.GetComptData(ComptUsageRef.Http_BorderTxtLoc2.ToString()),
                    DdlHttpLocation3 = template.GetComptData(ComptUsageRef.Http_BorderTxtLoc3.ToString()),
                    DdlHttpLocation4 = template.GetComptData(ComptUsageRef.Http_BorderTxtLoc4.ToString()),
                    DdlHttpMethod = template.GetComptData(ComptUsageRef.Http_Method.ToString()),
                    TxtHttpImgFN = template.GetComptData(ComptUsageRef.Http_AttImageName.ToString()),
                    TxtHttpReportQS = template.GetComptData(ComptUsageRef.Http_Querystring.ToString()),
                    TxtHttpReportBody = template.GetComptData(ComptUsageRef.Http_Body.ToString()),
                };
            }
        }
    }
}
