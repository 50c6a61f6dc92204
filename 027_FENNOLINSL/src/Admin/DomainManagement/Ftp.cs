/*
 * Supplies the view model for a template's FTP settings: four border texts with their locations,
 * attached image and report file names, and a report body. Handle converts the template ID and,
 * when the result is not zero, loads the template and maps its Ftp_ components into a new Model
 * through InitFtpTabVal; for zero, the Model stays empty. Afterwards, on both paths, the location
 * dropdown options are built from localized XML, so the view always receives them.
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
    public class Ftp
    {
        public class Model
        {
            /// <summary>
            /// Filled in Handle after any mapping, so it is populated even when no template exists.
            /// </summary>
            public IEnumerable<SelectListItem> LocationSelectItem { get; set; }

            #region Properties
            /// <summary>
            /// Each border-text slot n comes from Ftp_BorderTxt n, and its location DdlFtpLocation
            /// n from Ftp_BorderTxtLoc n.
            /// </summary>
            public string TxtFtpBorderTxt { get; set; }
            public string TxtFtpBorderTxt2 { get; set; }
            public string TxtFtpBorderTxt3 { get; set; }
            public string TxtFtpBorderTxt4 { get; set; }
            public string DdlFtpLocation { get; set; }
            public string DdlFtpLocation2 { get; set; }
            public string DdlFtpLocation3 { get; set; }
            public string DdlFtpLocation4 { get; set; }
            public string TxtFtpImgFN { get; set; }
            public string TxtFtpReportFN { get; set; }

            /// <summary>
            /// AllowHtml disables MVC request validation for this one property so an HTML body can
            /// be posted.
            /// </summary>
            [AllowHtml]
            public string TxtFtpReportBody { get; set; }
            #endregion
        }

        public class Query : IRequest<Ftp.Model>
        {
            /// <summary>
            /// Converted to long in Handle; zero means nothing is loaded.
            /// </summary>
            public string TemplateID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Ftp.Query, Ftp.Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Ftp.Model> Handle(Ftp.Query request, CancellationToken cancellationToken)
            {
                // Example: "3" yields 3 and the template is read; a result of 0 returns a model
                // with only the location list set.
                long templateId = ConversionUtils.ConvertToInt64(request.TemplateID);
                Ftp.Model model = new Model();

                if (templateId != 0)
                {
                    var template = _objRetrieval.GetTemplate(templateId);
                    // Replaces the empty model, which is why the location list is assigned only
                    // after this point.
                    model = InitFtpTabVal(template);
                }

                #region Localize
                // Built from the localized location XML, converted through XmlItems into select
                // items.
                model.LocationSelectItem = XMLString.Load<XmlItems>(Localize.BorderTextLocationXml()).ConvertXmlToSelectListItem();
                #endregion

                return model;
            }

            private Ftp.Model InitFtpTabVal(Entity.Cfg.Template template)
            {
                // Each value is read by the string name of its ComptUsageRef member, so these
                // names and the stored component keys must match exactly.
                return new Ftp.Model
                {
                    TxtFtpBorderTxt = template.GetComptData(ComptUsageRef.Ftp_BorderTxt1.ToString()),
                    TxtFtpBorderTxt2 = template.GetComptData(ComptUsageRef.Ftp_BorderTxt2.ToString()),
                    TxtFtpBorderTxt3 = template.GetComptData(ComptUsageRef.Ftp_BorderTxt3.ToString()),
                    TxtFtpBorderTxt4 = template.GetComptData(ComptUsageRef.Ftp_BorderTxt4.ToString()),
                    DdlFtpLocation = template.GetComptData(ComptUsageRef.Ftp_BorderTxtLoc1.ToString()),
                    DdlFtpLocation2 = template.GetComptData(ComptUsageRef.Ftp_BorderTxtLoc2.ToString()),
                    DdlFtpLocation3 = template.GetComptData(ComptUsageRef.Ftp_BorderTxtLoc3.ToString()),
                    DdlFtpLocation4 = template.GetComptData(ComptUsageRef.Ftp_BorderTxtLoc4.ToString()),
                    TxtFtpImgFN = template.GetComptData(ComptUsageRef.Ftp_AttImageName.ToString()),
                    TxtFtpReportFN = template.GetComptData(ComptUsageRef.Ftp_AttFileName.ToString()),
                    TxtFtpReportBody = template.GetComptData(ComptUsageRef.Ftp_Body.ToString()),
                };
            }
        }
    }
}
