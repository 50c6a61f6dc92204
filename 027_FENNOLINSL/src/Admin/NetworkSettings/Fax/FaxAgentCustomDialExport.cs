/*
 * Builds a downloadable plain-text export of custom dialing rules, either for one agent or for a
 * domain. The query carries both identifiers as strings, and the handler picks which export to
 * run. The result model bundles the bytes, MIME type and file name for the caller to send back.
 */
using Global = WelsaRix.Web.Localization.Global;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using WelsaRix.Web.Localization;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Represents Custom Dialing Rule CRUD action handlers
    /// </summary>
    public class FaxAgentCustomDialExport
    {
        public class Model : IRequest
        {
            public byte[] FileContents { get; set; }
            public string ContentType { get; set; }
            public string FileDownloadName { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string Aid { get; set; }
            public string Did { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAdminManager _adminManager;

            public QueryHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model();
                byte[] bytes = null;
                model.FileDownloadName = string.Empty;

                // Aid wins when both identifiers are supplied. Did is only consulted when Aid is
                // null or empty. Each branch also sets its own download file name.
                if (!string.IsNullOrEmpty(request.Aid))
                {
                    var aid = request.Aid.ConvertToInt();
                    bytes = _adminManager.ExportAgentCustomDialingRule(aid);
                    model.FileDownloadName = "export_custom_dialing_rules.txt";
                }
                else if (!string.IsNullOrEmpty(request.Did))
                {
                    // Domain identifiers are converted to a 64-bit value, while agent identifiers
                    // use a 32-bit int.
                    var did = request.Did.ConvertToInt64();
                    bytes = _adminManager.ExportDmnCustomDialingRule(did);
                    model.FileDownloadName = "export_domain_custom_dialing_rules.txt";
                }

                // A null result raises the localized CustomRuleNotFound error instead of returning
                // an empty file. This happens when neither identifier was given or when the export
                // call returned null.
                if (bytes != null)
                {
                    model.FileContents = bytes;
                    model.ContentType = "text/plain";
                }
                else
                {
                    throw new Exception(Global.ErrorMessage.CustomRuleNotFound);
                }

                return model;
            }
        }
    }
}
