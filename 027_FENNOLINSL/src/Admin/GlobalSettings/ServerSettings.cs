/*
 * Loads and saves a domain's server settings as a flat list of DomainConfig entries. The query
 * fetches the domain's ServerSetting configs, picks each field by its upper-cased ConfigID, and
 * pairs the list fields with choices loaded from XML. The save turns each field back into a
 * DomainConfig under the same ID and passes all eight to SaveSetting in one list. The ids used in
 * the two methods must therefore stay in step.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.DL.XML;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.GlobalSettings.ServerSettings
{
    /// <summary>
    /// The server settings page (DomainConfigType.ServerSetting of the signed-in admin's domain):
    /// network identification (GARTEVIO.SERVER/PORT/HTTP.MODE) and image rendering (output file
    /// type, page type, skip blank pages, OCR and its language), as ServerSettingsResource names them.
    /// </summary>
    public class Model : IRequest
    {
        /// <summary>
        /// Echoed from the query so the save writes to the same domain.
        /// </summary>
        public string DomainId { get; set; }
        public ConfigType<string, string> Server { get; set; }
        public ConfigType<string, string> Port { get; set; }
        public ConfigType<string, string> HttpMode { get; set; }
        public ConfigType<string, IEnumerable<SelectListItem>> OutFileType { get; set; }
        public ConfigType<string, IEnumerable<SelectListItem>> PageType { get; set; }
        public ConfigType<string, bool> SkipBlankPage { get; set; }
        public ConfigType<string, bool> AllowOcr { get; set; }
        public ConfigType<string, IEnumerable<SelectListItem>> OcrLanguage { get; set; }
    }

    /// <summary>
    /// OutputFilePath / OcrLangFilePath: the site's XML lists of output types and OCR languages
    /// (a missing OCR file falls back to Localize.OCRLangXml).
    /// </summary>
    public class Query : IRequest<Model>
    {
        public string DomainId { get; set; }
        public string OutputFilePath { get; set; }
        public string OcrLangFilePath { get; set; }
    }

    public sealed class Handler : IRequestHandler<Query, Model>, IRequestHandler<Model>
    {
        private readonly IObjRetrieval _objRetrieval;
        private readonly IAdminManager _adminManager;

        public Handler(IObjRetrieval objRetrieval, IAdminManager adminManager)
        {
            _objRetrieval = objRetrieval;
            _adminManager = adminManager;
        }

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            var configs = _objRetrieval.GetDomainConfigList(DomainConfigType.ServerSetting, request.DomainId.ConvertToLong());
            // The stored ConfigID is upper-cased but compared exactly with the given id, so the
            // ids passed here must be upper case. An id that is absent makes Find return null,
            // which is handed to the Build extension as is.
            DomainConfig Get(string id) => configs.Find(c => c.ConfigID.ToUpperInvariant().Equals(id));
            // A missing output-type file gives an empty item list rather than an error.
            var outputTypes = File.Exists(request.OutputFilePath) ? XmlFile.Load<XmlItems>(request.OutputFilePath) : new XmlItems();
            // Only the OCR list has a built-in fallback; page types come from Localize directly
            // below.
            var ocrLangs = File.Exists(request.OcrLangFilePath) ? XmlFile.Load<XmlItems>(request.OcrLangFilePath) : XMLString.Load<XmlItems>(Localize.OCRLangXml());
            // Text fields use BuildConfigTypeString and the two flags call BuildConfigType on
            // their config. The three lists call BuildConfigType on their XML items with the
            // matching config.
            return new Model
            {
                DomainId = request.DomainId,
                Server = Get("GARTEVIO.SERVER").BuildConfigTypeString(),
                Port = Get("GARTEVIO.PORT").BuildConfigTypeString(),
                HttpMode = Get("GARTEVIO.HTTP.MODE").BuildConfigTypeString(),
                OutFileType = outputTypes.BuildConfigType(Get("RENDER.OUTPUT.FILE.TYPE")),
                PageType = XMLString.Load<XmlItems>(Localize.PageTypeXml()).BuildConfigType(Get("RENDER.PAGE.TYPE")),
                SkipBlankPage = Get("RENDER.SKIP.BLANK").BuildConfigType(),
                AllowOcr = Get("DOMAIN.OCR.ALLOW").BuildConfigType(),
                OcrLanguage = ocrLangs.BuildConfigType(Get("DOMAIN.OCR.LANGUAGE"))
            };
        }

        public async Task Handle(Model model, CancellationToken cancellationToken)
        {
            // The domain comes from the posted model, not from the signed-in user.
            long domainId = model.DomainId.ConvertToLong();
            // The eight entries are built in the same order and under the same ids the read uses,
            // then passed to SaveSetting in a single list.
            _adminManager.SaveSetting(DomainConfigType.ServerSetting, new List<DomainConfig>
            {
                model.Server.BuildDomainConfig(domainId, "GARTEVIO.SERVER"),
                model.Port.BuildDomainConfig(domainId, "GARTEVIO.PORT"),
                model.HttpMode.BuildDomainConfig(domainId, "GARTEVIO.HTTP.MODE"),
                model.OutFileType.BuildDomainConfig(domainId, "RENDER.OUTPUT.FILE.TYPE"),
                model.PageType.BuildDomainConfig(domainId, "RENDER.PAGE.TYPE"),
                model.SkipBlankPage.BuildDomainConfig(domainId, "RENDER.SKIP.BLANK"),
                model.AllowOcr.BuildDomainConfig(domainId, "DOMAIN.OCR.ALLOW"),
                model.OcrLanguage.BuildDomainConfig(domainId, "DOMAIN.OCR.LANGUAGE")
            });
        }
    }
}
