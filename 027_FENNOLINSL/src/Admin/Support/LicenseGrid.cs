/*
 * Feeds the license status grid. Handle runs InitGrid and returns the base grid's Total together
 * with the resulting Records. InitData chooses the source rows by Type, and Search narrows them by
 * server name.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.Support
{
    public sealed class LicenseGrid
    {
        public class Model : Pagination, IRequest
        {
            public IQueryable<Record> Records { get; set; }
        }

        public class Record : IRequest
        {
            public string ServerName { get; set; }
            public string LicSourceID { get; set; }
            public string LicCode { get; set; }
            public string LicStatus { get; set; }
            public string LicEvalInfo { get; set; }

        }

        public class Query : Pagination, IRequest<Model>
        {
            public string UserId { get; set; }
            public string UserName { get; set; }
            public string DomainId { get; set; }
            public string DomainName { get; set; }
            public string Type { get; set; }
        }

        public class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IXmlRetrieval _xmlRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IXmlRetrieval xmlRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _xmlRetrieval = xmlRetrieval;
            }


            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                InitGrid(request);
                return new Model()
                {
                    Total = Total,
                    Records = Query
                };
            }

            public override IEnumerable<object> InitData(Query request)
            {
                var result = Enumerable.Empty<object>();
                // Only Type "2" loads rows, from GetFaxAgentStatusDt; any other value, null
                // included, gives an empty grid, because "2".Equals(null) returns false rather
                // than throwing.
                if ("2".Equals(request.Type))
                    result = _gridRetrieval.GetFaxAgentStatusDt();
                return result;
            }
            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    // Both sides are lower-cased, which makes this a case-insensitive substring
                    // test: filter "Fax" keeps a row with ServerName "FAX-SRV01". A null or empty
                    // filter leaves the rows unfiltered.
                    string filter = request.Filter.ToLower();

                    queryable = queryable.AsQueryable().Where(x => x.ServerName.ToString().ToLower().Contains(filter));
                }

                return queryable;
            }
        }
    }
}
