/*
 * Serves one page of an address book's contacts as a grid, through a MediatR handler. InitData
 * turns the paging and sort fields of a Query into arguments for
 * IGridRetrieval.GetAddrBookContactDt, which does the filtering, sorting and paging itself, so the
 * Search, Sort and Paging overrides pass rows through unchanged. CustomRecordCondition reformats
 * each row's preferred address. Handle returns the base grid's Query of records, with the total
 * read from the retrieval's ItemCount.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    public sealed class AddressBookContactGrid
    {
        public AddressBookContactGrid()
        {
        }

        public class Model : Pagination, IRequest
        {
            public IQueryable<Record> Records { get; set; }
        }

        public class Record : IRequest
        {
            public string RowNum { get; set; }

            public string ContactID { get; set; }

            public string ContactTypeID { get; set; }

            public string ContactType { get; set; }

            public string DisplayName { get; set; }

            public string FirstName { get; set; }

            public string LastName { get; set; }

            public string CompanyName { get; set; }

            public string PreferAddress { get; set; }

            public string Desc { get; set; }

            public string VisibilityID { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string Id { get; set; }

            public int? Limit { get; set; }

            public string OrderBy { get; set; }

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
                // InitGrid runs before Query is read. Total here comes from
                // _gridRetrieval.ItemCount, not from the base class's Total as in the main address
                // book grid.
                InitGrid(request, "", "x");
                return new Model
                {
                    Records = Query,
                    Total = _gridRetrieval.ItemCount
                };
            }

            public override IEnumerable<dynamic> InitData(Query request)
            {
                // A null or empty Direction becomes NONE. The value is upper-cased and trimmed
                // before parsing, so " none " parses as NONE, and Enum.Parse throws
                // ArgumentException for any text that is not an OrderBy member.
                request.Direction = string.IsNullOrEmpty(request.Direction) ? "NONE" : request.Direction;

                // A missing Take means int.MaxValue rows and a missing Page means page 1, so a
                // bare request asks for every row in one page.
                var take = request.Take ?? int.MaxValue;
                var pageNo = request.Page ?? 1;
                var direction = (OrderBy)Enum.Parse(typeof(OrderBy), request.Direction.ToUpper().Trim());

                // SortBy is overwritten on the request itself with the data column key, so later
                // readers see, for example, "xLastName" instead of "lastname".
                request.SortBy = FormatSort(request.SortBy);

                return _gridRetrieval.GetAddrBookContactDt(pageNo,
                     take,
                     request.SortBy,
                     direction,
                     request.Id.ConvertToInt(),
                     request.Filter.ConvertToString()
                     );
            }

            /// <summary>
            /// When the row has an xPreferAddress column, PreferAddress is replaced by
            /// ConversionUtils.FormatPrefAddr of that value. A row without the key keeps whatever
            /// PreferAddress the record already held.
            /// </summary>
            public override Record CustomRecordCondition(Record record, IDictionary<string, dynamic> item)
            {
                const string PreferAddressKeyName = "xPreferAddress";
                if (item.ContainsKey(PreferAddressKeyName))
                {
                    var preferAddressName = item[PreferAddressKeyName];
                    record.PreferAddress = ConversionUtils.FormatPrefAddr(preferAddressName);
                }

                return record;
            }

            /// <summary>
            /// Search, Sort and Paging return the rows unchanged, because the filter, sort key,
            /// direction and page were all passed to GetAddrBookContactDt.
            /// </summary>
            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                return queryable;
            }

            public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                return queryable;
            }

            public override IQueryable<Record> Paging(IQueryable<Record> queryable, Query request)
            {
                return queryable;
            }

            /// <summary>
            /// Maps a lower-case grid column name to its data column key, and null or empty gives
            /// xDisplayName. Matching is exact and case-sensitive, so "LastName" or an unlisted
            /// name returns an empty string rather than a default.
            /// </summary>
            private string FormatSort(string request)
            {
                if (string.IsNullOrEmpty(request))
                {
                    return "xDisplayName";
                }

                var sortName = string.Empty;
                switch (request)
                {
                    case "companyname":
                        sortName = "xCompanyName";
                        break;
                    case "contacttype":
                        sortName = "xContactType";
                        break;
                    case "displayname":
                        sortName = "xDisplayName";
                        break;
                    case "firstname":
                        sortName = "xFirstName";
                        break;
                    case "lastname":
                        sortName = "xLastName";
                        break;
                    case "preferaddress":
                        sortName = "xPreferAddress";
                        break;
                    case "visibility":
                        sortName = "xVisibilityName";
                        break;
                    case "address":
                        sortName = "xAddress";
                        break;
                    case "notifyaddress":
                        sortName = "xNotifyAddress";
                        break;
                }

                return sortName;
            }
        }
    }
}
