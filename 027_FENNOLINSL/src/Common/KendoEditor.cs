/*
 * Answers MediatR queries for an editor's dropdowns and returns them as ready-made HTML option
 * markup. The user id comes from the auth context, and each request first fetches the general data
 * sources for that user. Init fills all three lists: barcode sizes from an XML file, token groups,
 * and the tokens of the first group. GetDdlToken refreshes only the token list for a group the
 * caller picked.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.DL;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public sealed class KendoEditor
    {
        /// <summary>
        /// Decides which Model fields the handler fills in.
        /// </summary>
        public enum Command
        {
            Init = 1,
            GetDdlToken = 2
        }

        public class Model : IRequest<Model>
        {
            public string DdlBarcodeSize { get; set; }
            public string DdlTokenGroups { get; set; }
            public string DdlToken { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string XmlDefaultFilePath { get; set; }
            public Command Command { get; set; }
            public string SelectedTokenGroupId { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;
            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {

                // This id scopes both the general lookup and the per-group token lookup.
                var userId = _authUserContext["FxUserID"].ConvertToLong();
                List<RetrieveTypes> retrTypes = new List<RetrieveTypes>();
                retrTypes.Add(RetrieveTypes.Materials_Image_Category);
                retrTypes.Add(RetrieveTypes.MailMergeFields);
                // Only the first returned dictionary is kept. It supplies the token-group options
                // and the default group id.
                var dict = DataRetrieval.GetGeneralDataSources(userId, retrTypes)[0];

                var model = new Model();
                switch (request.Command)
                {
                    case Command.Init:
                        model.DdlBarcodeSize = ConversionUtils.ConvertXmlToDropdownOptionByName(request.XmlDefaultFilePath, "BarcodeSize");
                        model.DdlTokenGroups = ConversionUtils.ToDropDownHtml(dict, false);
                        // Only string keys count. With none, the id is null and is passed on
                        // unchanged.
                        string selectedTokenGroupId = dict.Keys.OfType<string>().FirstOrDefault();
                        model.DdlToken = GetTokenByTokenGroup(userId, selectedTokenGroupId);
                        break;
                    // DdlBarcodeSize and DdlTokenGroups stay null in this case.
                    case Command.GetDdlToken:
                        model.DdlToken = GetTokenByTokenGroup(userId, request.SelectedTokenGroupId);
                        break;
                    // Any other value returns an empty Model, but the lookup above has already
                    // run.
                    default:
                        break;
                }

                return model;

            }


            /// <summary>
            /// Fetches the MailMergeFields entries for one group and renders them with the same
            /// false flag as the group list.
            /// </summary>
            private string GetTokenByTokenGroup(long userId, string tokenGroupId)
            {
                var dict = DataRetrieval.GetGeneralDataSources(userId, RetrieveTypes.MailMergeFields, tokenGroupId);
                return dict.ToDropDownHtml(false);
            }
        }
    }
}
