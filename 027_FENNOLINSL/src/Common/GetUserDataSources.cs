/*
 * Answers a MediatR query for the signed-in user's data sources as drop-down items. The handler
 * reads the user id from the auth context and fetches a dictionary of pairs from DataRetrieval for
 * the requested retrieve type. It converts them to SelectListItem values only for the two
 * outgoing-address types.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.SL.Context;
using System.Collections.Generic;
using MediatR;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.SL.Extension;
using System.Collections;

namespace FENNOLIN.SL.Common
{
    public sealed class GetUserDataSources
    {
        #region Model
        public class Model : IRequest
        {
            public IEnumerable<SelectListItem> Results { get; set; }
        }
        #endregion Model

        #region Query
        public class Query : IRequest<Model>
        {
            public RetrieveTypes RetrieveTypes { get; set; }
        }
        #endregion Query

        #region Handler
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;

            #region Constructor
            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }
            #endregion Constructor

            #region IRequestHandler
            public async Task<Model> Handle(Query request, System.Threading.CancellationToken cancellationToken)
            {
                var result = new Model();

                // The lookup runs for every retrieve type, before the switch decides whether its
                // pairs are used at all.
                IDictionary pairs = DataRetrieval.GetUserDataSources(_authUserContext["FxUserID"].ConvertToLong(), request.RetrieveTypes);
                switch (request.RetrieveTypes)
                {
                    case RetrieveTypes.OUTGOING_ADDRESS:
                    case RetrieveTypes.OUTGOING_ADDRESS_TEXTMSG:
                        result.Results = pairs.AddrTypeList().ConvertDataSourcesToSelectListItem();
                        break;
                    // Any other retrieve type leaves Results unset, so callers get a Model whose
                    // Results is null.
                    default:
                        break;
                }
                return result;
            }
            #endregion IRequestHandler
        }
        #endregion Handler
    }
}
