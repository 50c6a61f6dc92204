/*
 * Serves a paged, filterable grid of the entries of one tracked dictionary as a MediatR request. A
 * Query carries paging, filter and selection values. QueryHandler.Handle passes it to the
 * inherited InitGrid and returns the inherited Total and Query as a Model. The three overrides
 * plug into the base grid: one supplies raw rows, one maps each row's entry type to a label, and
 * one filters by text.
 */
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public sealed class TrackDictionaryTDGrid
    {
        public class Model : Pagination, IRequest
        {
            public IQueryable<Record> Records { get; set; }
        }

        public class Record : IRequest
        {
            public string SaveType { get; set; }
            public string EntryName { get; set; }
            public string EntryValue { get; set; }
            public string DictID { get; set; }
            public string DictValueID { get; set; }
            public string EntryTypeID { get; set; }
            public string EntryTypeLabel { get; set; }
            public string EntryAutoNumber { get; set; }
            public string IncrementBy { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string UserId { get; set; }
            public string UserName { get; set; }
            public string DomainId { get; set; }
            public string DomainName { get; set; }
            public string InitType { get; set; }
            public string DictID { get; set; }
            public string DictValueID { get; set; }
        }

        public class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Total and Query are read only after this call returns, so it must come before
                // the Model is built.
                base.InitGrid(request, "", "x", true);

                return new Model
                {
                    Total = Total,
                    Records = this.Query
                };
            }

            public override System.Collections.Generic.IEnumerable<object> InitData(Query request)
            {
                // Starts empty, so any InitType other than "3" gives no rows. A null InitType also
                // fails the Equals check and gives an empty grid.
                System.Collections.Generic.IEnumerable<object> data = System.Linq.Enumerable.Empty<object>();
                if ("3".Equals(request.InitType))
                {
                    data = _gridRetrieval.GetTrackDictEntryDt(request.DictID.ConvertToInt());
                }
                return data;
            }

            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // Rows without the "xEntryTypeID" key keep EntryTypeLabel unset. When the key is
                // present, its value is converted to an int and turned into a localized label.
                var EntryTypeValue = "xEntryTypeID";
                if (item.ContainsKey(EntryTypeValue))
                {
                    var EntryTypeValueId = item[EntryTypeValue];
                    record.EntryTypeLabel = FENNOLIN.SL.Extension.Localize.EntryType(EntryTypeValueId.ConvertToInt());
                }
                return record;
            }

            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                // A null or empty Filter returns all rows unchanged. Otherwise both sides are
                // lowercased for a case-insensitive substring match on EntryName, so a filter of
                // "Cod" matches "PostCode".
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    var filter = request.Filter.ToLower();
                    queryable = queryable.AsQueryable().Where(x => x.EntryName.ToString().ToLower().Contains(filter));
                }
                return queryable;
            }
        }
    }
}
