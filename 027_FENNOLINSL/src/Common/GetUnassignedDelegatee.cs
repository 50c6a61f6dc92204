/*
 * Serves a MediatR query that lists delegatees as one page of user rows plus the full count. The
 * handler picks one of two IGridRetrieval overloads by the request's area, counts the rows,
 * optionally pages them, then maps each dynamic row to a Record by its column keys.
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
    public sealed class GetUnassignedDelegatee
    {
        public GetUnassignedDelegatee() { }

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
            public string UserName { get; set; }

            public string Name { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string DelegatorID { get; set; }

            public string Areas { get; set; }

            public string DomainId { get; set; }
            public string SearchText { get; set; }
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

                // An unparsable or missing DomainId leaves domainId at 0 instead of failing.
                long.TryParse(request.DomainId, out long domainId);

                var query = Enumerable.Empty<dynamic>();

                // Only the Admin area also passes the delegator; the match against "Admin" is
                // case-sensitive on the converted text.
                if (ConversionUtils.UppercaseFirst(request.Areas).Equals("Admin"))
                {

                    long.TryParse(request.DelegatorID, out long userId);

                    query = _gridRetrieval.GetUnassignedDelegateeDt(userId, domainId, request.SearchText);
                } else
                {
                    query = _gridRetrieval.GetUnassignedDelegateeDt(domainId, request.SearchText);
                }

                // Total is taken before paging, so it counts every matching row, not just the
                // returned page.
                model.Total = query.Count();

                // Paging applies only when both Take and Skip are set; for example, Skip 20 and
                // Take 10 over 45 rows yield rows 21 to 30, while Take without Skip returns all
                // rows.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        query = query.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                // The mapping is deferred until Records is enumerated, and each row must be an
                // IDictionary holding the xUserID, xUserName and xName keys.
                model.Records = query.Select(x =>
                {
                    IDictionary<string, dynamic> dict = (IDictionary<string, dynamic>)x;

                    return new Record
                    {
                        UserId = dict["xUserID"].ToString(),
                        UserName = dict["xUserName"].ToString(),
                        Name = dict["xName"].ToString()
                    };
                });

                return model;
            }
        }

    }
}
