/*
 * Builds the view model for a template's email settings and serves it through MediatR, where Query
 * is answered by QueryHandler. Handle converts the template ID. For a nonzero ID it loads the
 * template and copies its stored component values into a new Model through InitEmailTabVal; for
 * zero it keeps an empty Model. On both paths it then fills the location and body-format option
 * lists from localized XML, so those lists are populated even when no template was read.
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
    public class Email
    {
        public class Model
        {
            /// <summary>
            /// Rebuilt from the localized border-text location XML on every call to Handle, whether
            /// or not a template was loaded.
            /// </summary>
            public IEnumerable<SelectListItem> LocationSelectItem { get; set; }
            public IEnumerable<SelectListItem> BodyFormatSelectItem { get; set; }

            #region Properties
            /// <summary>
            /// The four border-text slots pair with DdlEmlLocation to DdlEmlLocation4: slot n is
            /// read from component HTML_BorderTxt n and its location from HTML_BorderTxtLoc n.
            /// </summary>
            public string TxtEmlBorderTxt { get; set; }
            public string TxtEmlBorderTxt2 { get; set; }
            public string TxtEmlBorderTxt3 { get; set; }
            public string TxtEmlBorderTxt4 { get; set; }
            public string DdlEmlLocation { get; set; }
            public string DdlEmlLocation2 { get; set; }
            public string DdlEmlLocation3 { get; set; }
            public string DdlEmlLocation4 { get; set; }
            public string TxtEmlFrom { get; set; }
            public string TxtEmlSubject { get; set; }
            public string TxtEmlImgFN { get; set; }

            /// <summary>
            /// AllowHtml turns off MVC request validation for this property alone, so a body
            /// containing markup can be posted back without the whole request being rejected.
            /// </summary>
            [AllowHtml]
            public string EdEmlBody { get; set; }
            public string DdlEmlBodyFormat { get; set; }
            #endregion
        }

        public class Query : IRequest<Email.Model>
        {
            /// <summary>
            /// Arrives as a string; only a value that converts to a nonzero long leads to a
            /// template lookup.
            /// </summary>
            public string TemplateID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Email.Query, Email.Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Email.Model> Handle(Email.Query request, CancellationToken cancellationToken)
            {
                // Example: "42" converts to 42, so template 42 is read and mapped; if the
                // conversion yields 0, no template is read and every setting stays null.
                long templateId = ConversionUtils.ConvertToInt64(request.TemplateID);
                Email.Model model = new Model();

                if (templateId != 0)
                {
                    var template = _objRetrieval.GetTemplate(templateId);
                    // The mapped model replaces the empty one outright, which is why the option
                    // lists are assigned below rather than before; set earlier, they would be lost
                    // with the discarded instance.
                    model = InitEmailTabVal(template);
                }

                #region Localize
                // Each XML string is parsed into XmlItems and turned into dropdown items, freshly
                // on every request.
                model.LocationSelectItem = XMLString.Load<XmlItems>(Localize.BorderTextLocationXml()).ConvertXmlToSelectListItem();
                model.BodyFormatSelectItem = XMLString.Load<XmlItems>(Localize.EmailBodyFormatXml()).ConvertXmlToSelectListItem();
                #endregion

                return model;
            }

            private Email.Model InitEmailTabVal(Entity.Cfg.Template template)
            {
                // Each value is looked up by the name of a ComptUsageRef member, because enum
                // ToString yields the member name, so renaming a member changes the key that is
                // read.
                return new Email.Model
                {
                    TxtEmlBorderTxt = template.GetComptData(ComptUsageRef.HTML_BorderTxt1.ToString()),
                    TxtEmlBorderTxt2 = template.GetComptData(ComptUsageRef.HTML_BorderTxt2.ToString()),
                    TxtEmlBorderTxt3 = template.GetComptData(ComptUsageRef.HTML_BorderTxt3.ToString()),
                    TxtEmlBorderTxt4 = template.GetComptData(ComptUsageRef.HTML_BorderTxt4.ToString()),
                    DdlEmlLocation = template.GetComptData(ComptUsageRef.HTML_BorderTxtLoc1.ToString()),
                    DdlEmlLocation2 = template.GetComptData(ComptUsageRef.HTML_BorderTxtLoc2.ToString()),
                    DdlEmlLocation3 = template.GetComptData(ComptUsageRef.HTML_BorderTxtLoc3.ToString()),
                    DdlEmlLocation4 = template.GetComptData(ComptUsageRef.HTML_BorderTxtLoc4.ToString()),
                    TxtEmlFrom = template.GetComptData(ComptUsageRef.HTML_SendFrom.ToString()),
                    TxtEmlSubject = template.GetComptData(ComptUsageRef.HTML_Subject.ToString()),
                    TxtEmlImgFN = template.GetComptData(ComptUsageRef.HTML_AttImageName.ToString()),
                    EdEmlBody = template.GetComptData(ComptUsageRef.HTML_Body.ToString()),
                    DdlEmlBodyFormat = template.GetComptData(ComptUsageRef.HTML_BodyFmt.ToString())
                };
            }
        }
    }
}
