/*
 * Serves one page of the grid of scheduled messages for an address type, following the same
 * GridHandler pattern as the queue grid. Record adds Batchno to the queue record. InitData reads
 * from GetMsgInScheduleDt. CustomRecordCondition formats the creation and schedule dates for the
 * user's culture and time zone, keeping the raw DateTime for sorting. It also sets Priority from
 * the row. Search and Sort repeat the queue grid's filter fields and date-column sort mapping.
 */
using System.Collections.Generic;
using FENNOLIN.Entity;
using System.Threading;
using MediatR;
using System.Threading.Tasks;
using System.Linq;
using System;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Common;
using FENNOLIN.DL.XML;
using System.Linq.Expressions;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.Admin.NetworkSettings
{
    public sealed class MessageSchedule
    {
        //grid
        public class Record : MessageQueueGrid.Record
        {
            /// <summary>
            /// Batchno is not among the fields Search matches.
            /// </summary>
            public string Batchno { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            public string AddrTypeID { get; set; }
        }

        public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // As in the queue grid, Total and Query are read from the base only after InitGrid
                // has run.
                InitGrid(request, @"Msgtransmitid", "x", true);

                return new Model
                {
                    Total = Total,
                    Records = Query.AsEnumerable()
                };
            }

            public override IEnumerable<object> InitData(Query request)
            {
                // AddrTypeID is converted with ConvertToInt before the retrieval call.
                return _gridRetrieval.GetMsgInScheduleDt(ConversionUtils.ConvertToInt(request.AddrTypeID));
            }

            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // The display format joins the culture date and time formats with a space, and the
                // conversion uses the user's CULTURE.TIME.ZONE.
                string dateFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"]; //This is UI date presentation
                string timeZone = _authUserContext["CULTURE.TIME.ZONE"];

                const string crDate = "xcrdate";
                if (item.ContainsKey(crDate))
                {
                    var cr = item[crDate];
                    var crdateSort = Convert.ToDateTime(cr);                    
                    record.Crdate = ConversionUtils.FormatDateTimeToString(cr, timeZone, dateFormat);
                    record.CrdateSort = crdateSort;
                }

                const string scheduleDate = "xscheduledate";
                if (item.ContainsKey(scheduleDate))
                {
                    var sch = item[scheduleDate];
                    var schdateSort = Convert.ToDateTime(sch);                    
                    record.Scheduledate = ConversionUtils.FormatDateTimeToString(sch, timeZone, dateFormat);
                    record.ScheduledateSort = schdateSort;
                }

                // Priority is read under the plain key "priority", unlike the x-prefixed date
                // keys, and converted with ConvertToInt.
                const string priority = "priority";
                if (item.ContainsKey(priority))
                {
                    int pr = ConversionUtils.ConvertToInt(item[priority]);
                    record.Priority = pr;
                }

                return record;
            }

            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    var filter = request.Filter.ToLower();
                    // The filter is lowercased and matched as a substring against the same eight
                    // fields as the queue grid; numbers are compared through ToString.
                    queryable = queryable.AsQueryable().Where(x => x.MsgNo.ToLower().Contains(filter) || x.MessageID.ToString().ToLower().Contains(filter) || x.PortNo.ToString().ToLower().Contains(filter) || x.Boardid.ToLower().Contains(filter) || x.Serverip.ToLower().Contains(filter) || x.Agentid.ToString().ToLower().Contains(filter) || x.Priority.ToString().ToLower().Contains(filter) || x.Address.ToLower().Contains(filter));
                }

                return queryable;
            }

            public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                // Pickeddate is still mapped to pickeddatesort, although CustomRecordCondition
                // here sets no picked-date fields. Any other column reaches base.Sort with its
                // original casing.
                var sortBy = request.SortBy.ToLower();
                if (sortBy.Equals(@"Crdate".ToLower()) || sortBy.Equals(@"Scheduledate".ToLower()) || sortBy.Equals(@"Pickeddate".ToLower()))
                {
                    var sort = sortBy + "Sort";
                    request.SortBy = sort.ToLower();
                }
                return base.Sort(queryable, request);
            }
        }

        public class Model : Pagination, IRequest
        {
            public IEnumerable<Record> Records { get; set; }
        }
    }
}
