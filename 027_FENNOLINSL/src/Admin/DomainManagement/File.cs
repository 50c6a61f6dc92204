/*
 * Produces the view model for a template's file settings: four border texts with their locations,
 * the names of an attached image and a report file, and a report body. QueryHandler.Handle maps
 * these from the template's stored components through InitFileTabVal only when the template ID
 * converts to a nonzero value; otherwise it returns an empty Model. The border-text location
 * options are attached last, on both paths, from localized XML.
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
    public class File
    {
        public class Model
        {
            /// <summary>
            /// This is the only option list on this model, and Handle refills it on every request.
            /// </summary>
            public IEnumerable<SelectListItem> LocationSelectItem { get; set; }

            #region Properties
            /// <summary>
            /// Slot n is read from File_BorderTxt n, and DdlFileLocation n, its location, from
            /// File_BorderTxtLoc n.
            /// </summary>
            public string TxtFileBorderTxt { get; set; }
            public string TxtFileBorderTxt2 { get; set; }
            public string TxtFileBorderTxt3 { get; set; }
            public string TxtFileBorderTxt4 { get; set; }
            public string DdlFileLocation { get; set; }
            public string DdlFileLocation2 { get; set; }
            public string DdlFileLocation3 { get; set; }
            public string DdlFileLocation4 { get; set; }
            public string TxtFileImgFN { get; set; }
            public string TxtFileReportFN { get; set; }

            /// <summary>
            /// AllowHtml exempts this body from MVC request validation, so HTML content survives
            /// post-back.
            /// </summary>
            [AllowHtml]
            public string TxtFileReportBody { get; set; }
            #endregion
        }

        public class Query : IRequest<File.Model>
        {
            /// <summary>
            /// A string that must convert to a nonzero long for any template data to be read.
            /// </summary>
            public string TemplateID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<File.Query, File.Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<File.Model> Handle(File.Query request, CancellationToken cancellationToken)
            {
                // Example: "15" gives 15 and the template is mapped; 0 leaves every setting null.
                long templateId = ConversionUtils.ConvertToInt64(request.TemplateID);
                File.Model model = new Model();

                if (templateId != 0)
                {
                    var template = _objRetrieval.GetTemplate(templateId);
                    // A new model is returned here, so anything set on the earlier empty instance
                    // is discarded; the option list below is therefore assigned afterwards.
                    model = InitFileTabVal(template);
                }

                #region Localize
                // Parsed from the localized XML string into XmlItems, then converted into dropdown
                // items.
                model.LocationSelectItem = XMLString.Load<XmlItems>(Localize.BorderTextLocationXml()).ConvertXmlToSelectListItem();
                #endregion

                return model;
            }

            private File.Model InitFileTabVal(Entity.Cfg.Template template)
            {
                // Every value is fetched by the name of a File_ member of ComptUsageRef and copied
                // unchanged as a string.
                return new File.Model
                {
                    TxtFileBorderTxt = template.GetComptData(ComptUsageRef.File_BorderTxt1.ToString()),
                    TxtFileBorderTxt2 = template.GetComptData(ComptUsageRef.File_BorderTxt2.ToString()),
                    TxtFileBorderTxt3 = template.GetComptData(ComptUsageRef.File_BorderTxt3.ToString()),
                    TxtFileBorderTxt4 = template.GetComptData(ComptUsageRef.File_BorderTxt4.ToString()),
                    DdlFileLocation = template.GetComptData(ComptUsageRef.File_BorderTxtLoc1.ToString()),
                    DdlFileLocation2 = template.GetComptData(ComptUsageRef.File_BorderTxtLoc2.ToString()),
                    DdlFileLocation3 = template.GetComptData(ComptUsageRef.File_BorderTxtLoc3.ToString()),
                    DdlFileLocation4 = template.GetComptData(ComptUsageRef.File_BorderTxtLoc4.ToString()),
                    TxtFileImgFN = template.GetComptData(ComptUsageRef.File_AttImageName.ToString()),
                    TxtFileReportFN = template.GetComptData(ComptUsageRef.File_AttFileName.ToString()),
                    TxtFileReportBody = template.GetComptData(ComptUsageRef.File_Body.ToString()),
                };
            }
        }
    }
}
