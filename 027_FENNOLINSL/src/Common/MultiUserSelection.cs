/*
 * Serves a MediatR query that lists the active users of one domain, optionally filtered by search
 * text, then sorted, paged and mapped to Records. Handle fetches rows from IGridRetrieval, passes
 * them through Sort, counts the sorted rows for Total, applies Skip and Take, then converts each
 * dynamic row by its column keys. Sorting runs before paging, so every page is cut from the same
 * order.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public sealed class MultiUserSelection
    {
        public MultiUserSelection() { }

        public class Model : Pagination
        {
            public Model()
            {
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }

        }

        public class Record
        {
            public string UserId { get; set; }
            public string DomainID { get; set; }

            public string Name { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string DomainId { get; set; }
            private string _SearchText;
            /// <summary>
            /// The value is trimmed both when stored and when read, so the handler always sees the
            /// search text without surrounding spaces.
            /// </summary>
            public string SearchText
            {
                get
                {
                    return ConversionUtils.ConvertToString(_SearchText).Trim();
                }
                set
                {
                    _SearchText = ConversionUtils.ConvertToString(value).Trim();
                }
            }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model { Skip = request.Skip, Take = request.Take };

                // A DomainId that does not parse leaves domainId at 0.
                long.TryParse(request.DomainId, out long domainId);

                var query = _gridRetrieval.GetAllActiveUserDtByDomain(domainId, ConversionUtils.ConvertToString(request.SearchText));

                query = Sort(query, request);

                // The count is taken after sorting but before paging, so Total covers every
                // matching user.
                model.Total =  query.Count();

                // Both Take and Skip must be set for paging; Take alone returns every row.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        query = query.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }
            
                // This is deferred: rows are cast and read only when Records is enumerated, and
                // each row needs the xUserID, xDomainID and xName keys.
                model.Records = query.Select(x =>
                {
                    IDictionary<string, dynamic> dict = (IDictionary<string, dynamic>)x;

                    return new Record
                    {
                        UserId = dict["xUserID"].ToString(),
                        DomainID = dict["xDomainID"].ToString(),
                        Name = dict["xName"].ToString()
                    }; 
                });

                return model;
            }
            /// <summary>
            /// Orders rows by xName only when SortBy is exactly "name", and any Direction other
            /// than ASC (ignoring case and surrounding spaces) sorts descending. When SortBy and
            /// Direction are both given but SortBy has another value, rows keep the retrieval
            /// order.
            /// </summary>
            private IEnumerable<dynamic> Sort(IEnumerable<dynamic> queryable, Query request)
            {

                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", System.StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (request.SortBy == "name")
                        {
                            queryable = queryable.OrderBy(x => x.xName);
                        }

                    } else
                    {
                        if (request.SortBy == "name")
                        {
                            queryable = queryable.OrderByDescending(x => x.xName);
                        }
                    }
                }
                else
                {
                    // When SortBy or Direction is missing, rows fall back to ascending xUserID
                    // order.
                    queryable = queryable.OrderBy(x => x.xUserID);
                }

                return queryable;
            }

        }

    }
}
