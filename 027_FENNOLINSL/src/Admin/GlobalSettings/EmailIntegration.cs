/*
 * Lists email domain mappings in a paged, filterable grid and deletes selected mappings by id. The
 * query handler builds on GridHandler: it supplies the raw rows through InitData and a text filter
 * through Search. It then reads the Total and Query that the base prepares in InitGrid. Deletion
 * parses the string ids to integers and hands them to the admin manager in a single call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using MediatR;

namespace FENNOLIN.SL.Admin.GlobalSettings {
    public class EmailIntegration {
        public class Model : Pagination, IRequest {
            public IQueryable<Record> Records { get; set; }
        }

        public class Record:IRequest {
            public string MapID { get; set; }
            public string IsActiveLabel { get; set; }
            public bool IsActive { get; set; }
            public string DomainName { get; set; }
            public string ExtDomain { get; set; }
            public string IsAllowSubDomainSrchLabel { get; set; }
            public bool IsAllowSubDomainSrch { get; set; }
            public string IsAllowAnonymousUserLabel { get; set; }
            public bool IsAllowAnonymousUser { get; set; }
            public string UserProfile { get; set; }
        }

        public class Query : Pagination, IRequest<Model> {
        }

        public sealed class QueryHandler : GridHandler<Record,Query>, IRequestHandler<Query, Model> {
            private readonly IGridRetrieval _gridRetrieval;
            public QueryHandler(IGridRetrieval gridRetrieval) {
                _gridRetrieval = gridRetrieval;
            }

            /// <summary>
            /// InitGrid must run first, because Total and Query are read from the base afterwards;
            /// nothing is awaited.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken) {
                InitGrid(request,"MapID","x",true);
                return new Model {
                    Total = Total,
                    Records = Query
                };
            }

            public override IEnumerable<object> InitData(Query request) {
                return _gridRetrieval.GetEmailMapDt();
            }

            /// <summary>
            /// A null or empty filter returns the rows untouched. Otherwise the lowercased filter
            /// must appear in DomainName, ExtDomain or UserProfile, so "Corp" matches a DomainName
            /// of "sales.corp.local".
            /// </summary>
            public override IQueryable<Record> Search(IQueryable<Record> queryable,Query request) {
                if (!string.IsNullOrEmpty(request.Filter)) {
                    var filter = request.Filter.ToLower();
                    queryable = queryable.Where(q => q.DomainName.ToLower().Contains(filter) || q.ExtDomain.ToLower().Contains(filter) || q.UserProfile.ToLower().Contains(filter));
                }
                return queryable;
            }

        }

        public class DeleteRecords : IRequest {
            public string[] Ids { get; set; }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords> {
            private readonly IAdminManager _adminManager;
            public DeleteCommandHandler(IAdminManager adminManager) {
                _adminManager = adminManager;
            }

            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken) {
                var oids = new List<int>();
                foreach (var s in model.Ids) {
                    // int.Parse throws on a non-numeric id, which stops the handler before
                    // anything is deleted.
                    oids.Add(int.Parse(s));
                }

                // An empty Ids array skips the delete call altogether.
                if (oids.Any()) {
                    _adminManager.DeleteEmailMapList(oids);
                }

            }
        }

    }
}
