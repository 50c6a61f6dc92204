/*
 * Builds the view model for a template's fax settings and returns it through MediatR from
 * QueryHandler. Handle loads the template only for a nonzero template ID and maps its fax
 * component values into a new Model via InitFaxTabVal; otherwise it keeps an empty Model. It then
 * fills four option lists. Border-text locations and send-as-raw choices come from localized XML.
 * Priorities and cover pages come from data sources fetched for the requesting user, and cover
 * pages are also scoped to the domain, so the query needs UserID and DomainID as well as
 * TemplateID.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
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
    public class Fax
    {
        public class Model
        {
            /// <summary>
            /// Each list is assigned in Handle after any template mapping, so each is present on
            /// both the loaded and the empty path.
            /// </summary>
            public IEnumerable<SelectListItem> LocationSelectItem { get; set; }
            public IEnumerable<SelectListItem> CoverPageSelectItem { get; set; }
            public IEnumerable<SelectListItem> FaxPrioritySelectItem { get; set; }
            public IEnumerable<SelectListItem> SendAsRawSelectItem { get; set; }

            #region Properties
            /// <summary>
            /// Four border-text slots, slot n read from Fax_BorderTxt n and paired with
            /// DdlFaxLocation n read from Fax_BorderTxtLoc n.
            /// </summary>
            public string TxtFaxBorderTxt { get; set; }
            public string TxtFaxBorderTxt2 { get; set; }
            public string TxtFaxBorderTxt3 { get; set; }
            public string TxtFaxBorderTxt4 { get; set; }
            public string DdlFaxLocation { get; set; }
            public string DdlFaxLocation2 { get; set; }
            public string DdlFaxLocation3 { get; set; }
            public string DdlFaxLocation4 { get; set; }
            public string TxtFaxSubject { get; set; }

            /// <summary>
            /// AllowHtml lets markup in the notes pass MVC request validation on post-back for this
            /// property only.
            /// </summary>
            [AllowHtml]
            public string TxtFaxNotes { get; set; }
            public string DdlFaxCP { get; set; }
            /// <summary>
            /// Held as bool although named like a dropdown value; InitFaxTabVal converts the stored
            /// component string with ToBoolean, and DdlFaxSendUsrPro is handled the same way.
            /// </summary>
            public bool DdlFaxInclAtt { get; set; }
            public string DdlFaxPriority { get; set; }
            public bool DdlFaxSendUsrPro { get; set; }
            public string TxtFaxAddr { get; set; }
            public string DdlFaxSendRaw { get; set; }
            #endregion
        }

        public class Query : IRequest<Fax.Model>
        {
            public string TemplateID { get; set; }
            /// <summary>
            /// UserID and DomainID are converted to long and used for the priority and cover page
            /// lookups on every request, even when TemplateID converts to zero.
            /// </summary>
            public string UserID { get; set; }
            public string DomainID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Fax.Query, Fax.Model>
        {
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            public async Task<Fax.Model> Handle(Fax.Query request, CancellationToken cancellationToken)
            {
                // Example: "7" gives 7 and loads template 7; a result of 0 skips the lookup.
                long templateId = ConversionUtils.ConvertToInt64(request.TemplateID);
                Fax.Model model = new Model();

                // With a zero ID no template is read, so strings stay null and both flags stay
                // false.
                if (templateId != 0)
                {
                    var template = _objRetrieval.GetTemplate(templateId);
                    model = InitFaxTabVal(template);
                }

                #region Localize
                // Priorities are fetched with RetrieveTypes.ReportPriNotLocalize and then passed
                // through Localize.PriorityList, so localization is applied here rather than at
                // the source.
                var priorityData = Localize.PriorityList(DataRetrieval.GetGeneralDataSources(request.UserID.ConvertToInt64(), RetrieveTypes.ReportPriNotLocalize, null));
                // Cover pages are looked up for both the user and the domain ID from the query.
                var coverPage = DataRetrieval.GetDomainDataSources(request.UserID.ConvertToInt64(), RetrieveTypes.CoverPageContain, request.DomainID.ConvertToInt64());
                #endregion

                // All four lists are set after the template mapping, because InitFaxTabVal returns
                // a new instance that would drop anything assigned earlier.
                model.LocationSelectItem = XMLString.Load<XmlItems>(Localize.BorderTextLocationXml()).ConvertXmlToSelectListItem();
                model.FaxPrioritySelectItem = priorityData.ConvertDataSourcesToSelectListItem();
                model.CoverPageSelectItem = coverPage.ConvertDataSourcesToSelectListItem();
                model.SendAsRawSelectItem = XMLString.Load<XmlItems>(Localize.SendAsRawXml()).ConvertXmlToSelectListItem();

                return model;
            }

            private Fax.Model InitFaxTabVal(Entity.Cfg.Template template)
            {
                // Keys are ComptUsageRef member names; the two flag components go through
                // ToBoolean, and the other values are copied as stored strings.
                return new Fax.Model
                {
                    TxtFaxBorderTxt = template.GetComptData(ComptUsageRef.Fax_BorderTxt1.ToString()),
                    TxtFaxBorderTxt2 = template.GetComptData(ComptUsageRef.Fax_BorderTxt2.ToString()),
                    TxtFaxBorderTxt3 = template.GetComptData(ComptUsageRef.Fax_BorderTxt3.ToString()),
                    TxtFaxBorderTxt4 = template.GetComptData(ComptUsageRef.Fax_BorderTxt4.ToString()),
                    DdlFaxLocation = template.GetComptData(ComptUsageRef.Fax_BorderTxtLoc1.ToString()),
                    DdlFaxLocation2 = template.GetComptData(ComptUsageRef.Fax_BorderTxtLoc2.ToString()),
                    DdlFaxLocation3 = template.GetComptData(ComptUsageRef.Fax_BorderTxtLoc3.ToString()),
                    DdlFaxLocation4 = template.GetComptData(ComptUsageRef.Fax_BorderTxtLoc4.ToString()),
                    TxtFaxSubject = template.GetComptData(ComptUsageRef.Fax_Subject.ToString()),
                    TxtFaxNotes = template.GetComptData(ComptUsageRef.Fax_Note.ToString()),
                    DdlFaxCP = template.GetComptData(ComptUsageRef.Fax_CP.ToString()),
                    DdlFaxInclAtt = template.GetComptData(ComptUsageRef.Fax_IncludeAtt.ToString()).ToBoolean(),
                    DdlFaxPriority = template.GetComptData(ComptUsageRef.Fax_Priority.ToString()),
                    DdlFaxSendUsrPro = template.GetComptData(ComptUsageRef.Fax_SendUsingUsrProf.ToString()).ToBoolean(),
                    TxtFaxAddr = template.GetComptData(ComptUsageRef.Fax_Addr.ToString()),
                    DdlFaxSendRaw = template.GetComptData(ComptUsageRef.Fax_Raw.ToString())
                };
            }
        }
    }
}
