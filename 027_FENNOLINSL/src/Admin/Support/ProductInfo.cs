/*
 * Collects the version of each product component for the product information screen. Handle
 * appends one "Label:version" entry per component to verList, eighteen in all. The versions come
 * from the database migration version, the caller-supplied web version, this assembly, the
 * document-factory assembly and a series of IObjRetrieval lookups. Seven of those entries are
 * split back apart to fill the Model's display fields, and the full list, one entry per line, goes
 * into HfClipboard.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using FENNOLIN.DocumentFactory;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.Support
{
    public sealed class ProductInfo
    {
        public class Model : IRequest
        {
            public string UserId { get; set; }
            public string TxtGartevioWebClient { get; set; }
            public string TxtDBVersion { get; set; }
            public string TxtFXCBLVersion { get; set; }
            public string TxtDBAVersion { get; set; }
            public string TxtFXCBPVersion { get; set; }
            public string TxtDocFacVersion { get; set; }
            public string TxtImgVersion { get; set; }
            public string HfClipboard { get; set; }
            private List<String> VerList { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string UserId { get; set; }
            public string WebVersion { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private string _verWebClient = string.Empty;
            private string _verFXCBL = string.Empty;
            private string _verFXCBP = string.Empty;
            private string _verFXCDLLib = string.Empty;
            private string _verFXCDL = string.Empty;
            private string _verGARTEVIODocFac = string.Empty;
            private string _verFXCEAExt = string.Empty;
            private string _verFXCEALDAP = string.Empty;
            private string _verGARTEVIOEntity = string.Empty;
            private string _verGARTEVIOException = string.Empty;
            private string _verGARTEVIOImg = string.Empty;
            private string _verGARTEVIOLic = string.Empty;
            private string _verGARTEVIOLog = string.Empty;
            private string _verGARTEVIONetwork = string.Empty;
            private string _verGARTEVIOUtility = string.Empty;
            private string _verGARTEVIOSecure = string.Empty;
            private string _verDB = string.Empty;
            private string _verWeb = string.Empty;
            private string _clipboard = string.Empty;
            private string _verFXCSL = string.Empty;

            /// <summary>
            /// Handle appends entries to this list, and CopyToClipboard reads them back.
            /// </summary>
            List<String> verList = new List<String>();

            public QueryHandler(IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {

                long? intUserId = request.UserId.ConvertToInt64();
                var res = new Model();
                res.UserId = request.UserId;

                // Each assignment stores the labelled string in its field and also adds it to
                // verList, so the order of these lines is the order of the lines in HfClipboard,
                // starting with DB, WEB and SL.
                verList.Add(_verDB = "DB:" + _objRetrieval.GetMigrationVersion());
                verList.Add(_verWeb = "WEB:" + request.WebVersion);
                verList.Add(_verFXCSL = "SL:" + LoadSLVersion());


                verList.Add(_verFXCBL = "BL:" + _objRetrieval.GetFXCBLVersionInfo());
                verList.Add(_verFXCBP = "BP:" + _objRetrieval.GetFXCBPVersionInfo());
                verList.Add(_verFXCDLLib = "DLLib:" + _objRetrieval.GetFXCDLLibVersionInfo());
                verList.Add(_verFXCDL = "DL:" + _objRetrieval.GetFXCDLVersionInfo());
                verList.Add(_verGARTEVIODocFac = "DOCFact:" + LoadGARTEVIODocFactoryVersion());
                verList.Add(_verFXCEAExt = "EAExt:" + _objRetrieval.GetFXCEAExtSrcVersionInfo());
                verList.Add(_verFXCEALDAP = "EALDAP:" + _objRetrieval.GetFXCEALDAPVersionInfo());
                verList.Add(_verGARTEVIOEntity = "Entity:" + _objRetrieval.GetGARTEVIOEntityVersionInfo());
                verList.Add(_verGARTEVIOException = "Exception:" + _objRetrieval.GetGARTEVIOExceptionVersionInfo());
                verList.Add(_verGARTEVIOImg = "IMG:" + _objRetrieval.GetGARTEVIOImgVersionInfo());
                verList.Add(_verGARTEVIOLic = "LIC:" + _objRetrieval.GetGARTEVIOLicVersionInfo());
                verList.Add(_verGARTEVIOLog = "Log:" + _objRetrieval.GetGARTEVIOLogVersionInfo());
                verList.Add(_verGARTEVIONetwork = "Network:" + _objRetrieval.GetGARTEVIONetworkVersionInfo());
                verList.Add(_verGARTEVIOSecure = "Secure:" + _objRetrieval.GetGARTEVIOSecureVersionInfo());
                verList.Add(_verGARTEVIOUtility = "Utility:" + _objRetrieval.GetGARTEVIOUtilityVersionInfo());


                // Splitting on ":" and taking index 1 keeps the text between the first and second
                // colon: "DB:42" gives "42", while WEB with version "1:2" gives only "1". Every
                // entry is built with a label and a colon, so index 1 always exists.
                res.TxtGartevioWebClient = _verWeb.Split(new[] { ":" }, StringSplitOptions.None)[1];
                res.TxtDBVersion = _verDB.Split(new[] { ":" }, StringSplitOptions.None)[1];
                res.TxtFXCBLVersion = _verFXCBL.Split(new[] { ":" }, StringSplitOptions.None)[1];
                // TxtDBAVersion is filled from the DL entry.
                res.TxtDBAVersion = _verFXCDL.Split(new[] { ":" }, StringSplitOptions.None)[1];
                res.TxtFXCBPVersion = _verFXCBP.Split(new[] { ":" }, StringSplitOptions.None)[1];
                res.TxtDocFacVersion = _verGARTEVIODocFac.Split(new[] { ":" }, StringSplitOptions.None)[1];
                res.TxtImgVersion = _verGARTEVIOImg.Split(new[] { ":" }, StringSplitOptions.None)[1];

                // This runs after all eighteen entries have been appended, so the clipboard text
                // includes every component.
                res.HfClipboard = CopyToClipboard();

                return res;
            }

            private string LoadSLVersion()
            {
                // SL reports this assembly's own version; DOCFact reports the assembly that
                // defines RenderAdhoc.
                return Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }

            private string LoadGARTEVIODocFactoryVersion()
            {
                return Assembly.GetAssembly(typeof(RenderAdhoc)).GetName().Version.ToString();
            }

            private string CopyToClipboard()
            {
                // AppendLine ends every entry, the last one included, with Environment.NewLine.
                var result = new StringBuilder();

                foreach (var ver in verList)
                {
                    result.AppendLine(ver);
                }
                return result.ToString();
            }
        }
    }
}
