/*
 * Lists the members of one contact group for a grid. The query handler derives from GridHandler:
 * InitGrid gets the request and the GroupListID column and leaves its results in the base class's
 * Query and Total, which Handle then copies into the Model. InitData is the override that supplies
 * the rows, fetched from GetGroupContactDt by the request's ContactID converted to a long.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    /// <summary>
    /// The entries of one contact group (ContactID = the group contact) of a domain address book
    /// (Id), as AddressBookContactGrid lists the book's contacts; rows of GetGroupContactDt.
    /// </summary>
    public sealed class AddressBookContactGroupGrid
    {
        public class Model : Pagination
        {
            /// <summary>
            /// Typed as IQueryable: it is the base handler's Query, handed over without being
            /// enumerated here.
            /// </summary>
            public IQueryable<Record> Records { get; set; }
        }

        /// <summary>
        /// Every id, including AddressTypeID, is a string here; only the two notify flags are
        /// bools.
        /// </summary>
        public class Record
        {
            public string GroupListID { get; set; }
            public string GroupContactID { get; set; }
            public string ContactID { get; set; }
            public string AddressID { get; set; }
            public string DisplayName { get; set; }
            public string CompanyName { get; set; }
            public bool UseInInboundNotify { get; set; }
            public bool UseInOutboundNotify { get; set; }
            public string AddressTypeID { get; set; }
            public string DisplayAddress { get; set; }
            public string CanonicalAddress { get; set; }
            public string NotifyAddr { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string Id { get; set; }
            public string ContactID { get; set; }
            public string UserId { get; set; }
            public string DomainId { get; set; }
        }

        public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // InitGrid must run before Query and Total are read, because Handle takes both
                // from the base class straight after it.
                InitGrid(request, "GroupListID");
                return new Model { Records = Query, Total = Total };
            }

            public override IEnumerable<object> InitData(Query request)
                => _gridRetrieval.GetGroupContactDt(request.ContactID.ConvertToLong());
        }
    }
}
