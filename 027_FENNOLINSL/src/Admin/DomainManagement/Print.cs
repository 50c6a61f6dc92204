/*
 * Supplies the view model for a template's print settings: four border texts with their locations,
 * a print-with choice and a boilerplate body. QueryHandler.Handle reads the template only when its
 * ID converts to a nonzero value, mapping the Print_ components through InitPrintTabVal; otherwise
 * the Model stays empty. On both paths, the location and print-with option lists are then filled
 * from localized XML, so the dropdowns always have choices.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public class Print
    {
        public class Model
        {
            public IEnumerable<SelectListItem> LocationSelectItem { get; set; }
            /// <summary>
            /// Options for DdlPrintWith, taken from the localized print-with XML on every call.
            /// </summary>
            public IEnumerable<SelectListItem> PrintWithSelectItem { get; set; }

            #region Properties
            /// <summary>
            /// Border-text slot n is read from Print_BorderTxt n and paired with DdlPrintLocation n
            /// from Print_BorderTxtLoc n.
            /// </summary>
            public string TxtPrintBorderTxt { get; set; }
            public string TxtPrintBorderTxt2 { get; set; }
            public string TxtPrintBorderTxt3 { get; set; }
            public string TxtPrintBorderTxt4 { get; set; }
            public string DdlPrintLocation { get; set; }
            public string DdlPrintLocation2 { get; set; }
            public string DdlPrintLocation3 { get; set; }
            public string DdlPrintLocation4 { get; set; }
            public string DdlPrintWith { get; set; }

            /// <summary>
            /// AllowHtml exempts the boilerplate body from MVC request validation so markup can be
            /// posted back.
            /// </summary>
            [AllowHtml]
            public string TxtPrintBPBody { get; set; }
            #endregion
        }

        public class Query : IRequest<Print.Model>
        {
            /// <summary>
            /// Converted to long in Handle; a result of zero means no template is read.
            /// </summary>
            public string TemplateID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Print.Query, Print.Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Print.Model> Handle(Print.Query request, CancellationToken cancellationToken)
            {
                // Example: "12" becomes 12 and that template is mapped; a result of 0 gives a
                // model whose settings are all null.
                long templateId = ConversionUtils.ConvertToInt64(request.TemplateID);
                Print.Model model = new Model();

                if (templateId != 0)
                {
                    var template = _objRetrieval.GetTemplate(templateId);
                    // A new model is returned here, so the option lists must be assigned
                    // afterwards to survive.
                    model = InitPrintTabVal(template);
                }

                // Both XML strings are parsed into XmlItems and turned into select items.
                model.LocationSelectItem = XMLString.Load<XmlItems>(Localize.BorderTextLocationXml()).ConvertXmlToSelectListItem();
                model.PrintWithSelectItem = XMLString.Load<XmlItems>(Localize.PrintWithXml()).ConvertXmlToSelectListItem();

                return model;
            }

            private Print.Model InitPrintTabVal(Entity.Cfg.Template template)
            {
                // Each property is looked up by the string name of a Print_ ComptUsageRef member
                // and copied as stored.
                return new Print.Model
                {
                    TxtPrintBorderTxt = template.GetComptData(ComptUsageRef.Print_BorderTxt1.ToString()),
                    TxtPrintBorderTxt2 = template.GetComptData(ComptUsageRef.Print_BorderTxt2.ToString()),
                    TxtPrintBorderTxt3 = template.GetComptData(ComptUsageRef.Print_BorderTxt3.ToString()),
                    TxtPrintBorderTxt4 = template.GetComptData(ComptUsageRef.Print_BorderTxt4.ToString()),
                    DdlPrintLocation = template.GetComptData(ComptUsageRef.Print_BorderTxtLoc1.ToString()),
                    DdlPrintLocation2 = template.GetComptData(ComptUsageRef.Print_BorderTxtLoc2.ToString()),
                    DdlPrintLocation3 = template.GetComptData(ComptUsageRef.Print_BorderTxtLoc3.ToString()),
                    DdlPrintLocation4 = template.GetComptData(ComptUsageRef.Print_BorderTxtLoc4.ToString()),
                    DdlPrintWith = template.GetComptData(ComptUsageRef.Print_PrintWith.ToString()),
                    TxtPrintBPBody = template.GetComptData(ComptUsageRef.Print_BoilerplateBody.ToString())
                };
            }
        }
    }
}
