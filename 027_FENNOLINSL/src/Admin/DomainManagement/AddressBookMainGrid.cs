/*
 * Lists all address books of one domain as a grid, through a MediatR handler. InitData fetches the
 * domain's address books from IGridRetrieval.GetDomainAddrBookDt without paging arguments.
 * CustomRecordCondition copies the ID, connection type and visibility columns onto each record,
 * and Search narrows the rows by a case-insensitive text filter. Sort and Paging are not
 * overridden, so the base GridHandler's versions apply, and Handle returns the base grid's Query
 * and Total.
 */
using FENNOLIN.SL.Common;
using MediatR;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public sealed class AddressBookMainGrid
    {
        public AddressBookMainGrid()
        {
        }

        public class Model : Pagination, IRequest
        {
            public IQueryable<Record> Records { get; set; }
        }

        public class Record : IRequest
        {
            public string Id { get; set; }
            public string AddrBookName { get; set; }
            public string AddrBookDesc { get; set; }
            public string VisibilityID { get; set; }
            public string VisibilityLabel { get; set; }
            public string IsAddrBookExt { get; set; }
            public string AddrBookConnTypeID { get; set; }
            public string AddrBookConnTypeLabel { get; set; }
            public string DomainId { get; set; }
            public string ConnectionString { get; set; }
            public string QueryExpression { get; set; }
            public string ServerAddress { get; set; }
            public string ClientID { get; set; }
            public string TenantID { get; set; }
            public string LoginDomain { get; set; }
            public string LoginUserID { get; set; }
            public string LoginPassword { get; set; }
            public string FBAEnabled { get; set; }
            public string PublicAddressBook { get; set; }
        }

        /// <summary>
        /// Grid request. Of its own fields, this handler reads only DomainId; it also reads the
        /// inherited Filter.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            private string _SearchText;

            public int? Limit { get; set; }

            /// <summary>
            /// Both the getter and the setter trim, so leading and trailing spaces are removed
            /// whichever path stored the value.
            /// </summary>
            public string SearchText
            {
                get { return _SearchText.ConvertToString().Trim(); }
                set { _SearchText = value.ConvertToString().Trim(); }
            }

            public string UserId { get; set; }

            public string UserName { get; set; }

            public string DomainId { get; set; }

            public string DomainName { get; set; }
        }

        public class QueryHandler : GridHandler<Record, Query>,
            IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IXmlRetrieval _xmlRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval,
                IAuthUserContext authUserContext,
                IXmlRetrieval xmlRetrieval
                )
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _xmlRetrieval = xmlRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // InitGrid runs first. Total here is the base handler's own Total, not a count
                // from the retrieval object as in the contact grid.
                InitGrid(request, "", "x");
                return new Model
                {
                    Total = Total,
                    Records = Query
                };
            }

            public override IEnumerable<dynamic> InitData(Query request)
            {
                // Only DomainId is sent, so the domain's address books come back with no filter,
                // sort or page applied. Any narrowing is left to the later grid steps.
                return _gridRetrieval.GetDomainAddrBookDt(request.DomainId.ConvertToInt());
            }

            /// <summary>
            /// Three columns are copied by hand: xAddrBookID into Id, xIsExternal into
            /// AddrBookConnTypeLabel and xVisibility into VisibilityLabel. A row missing one of
            /// these keys leaves that property as it was.
            /// </summary>
            public override Record CustomRecordCondition(Record record, IDictionary<string, dynamic> item)
            {
                const string AddrBookIDKeyName = "xAddrBookID";
                if (item.ContainsKey(AddrBookIDKeyName))
                {
                    object aIdName = item[AddrBookIDKeyName];
                    record.Id = aIdName.ConvertToString();
                }

                const string IsExternalKeyName = "xIsExternal";
                if (item.ContainsKey(IsExternalKeyName))
                {
                    object aIdName = item[IsExternalKeyName];
                    record.AddrBookConnTypeLabel = aIdName.ConvertToString();
                }

                const string VisibilityKeyName = "xVisibility";
                if (item.ContainsKey(VisibilityKeyName))
                {
                    object aIdName = item[VisibilityKeyName];
                    record.VisibilityLabel = aIdName.ConvertToString();
                }

                return record;
            }

            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                // A null or empty Filter keeps all rows. Otherwise the filter and the fields are
                // both lower-cased, so case is ignored, and a row stays when its name,
                // description, visibility label or connection type label contains the text; for
                // example, filter "Sales" keeps a book named "sales team".
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    var filter = request.Filter.ToLower();
                    queryable = queryable.AsQueryable().Where(x =>
                            x.AddrBookName.ToString().ToLower().Contains(filter) ||
                            x.AddrBookDesc.ToLower().Contains(filter) ||
                            x.VisibilityLabel.ToString().ToLower().Contains(filter) ||
                            x.AddrBookConnTypeLabel.ToLower().Contains(filter)
                        );
                }

                return queryable;
            }
        }
    }
}
