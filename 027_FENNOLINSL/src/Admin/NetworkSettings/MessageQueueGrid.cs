/*
 * Serves one page of the grid of queued messages for an address type, built on the GridHandler
 * base. Handle calls InitGrid and then returns the base's Total and Query as the page. The
 * overrides supply the pieces. InitData fetches rows from GetMsgInQueueDt. CustomRecordCondition
 * turns the raw date columns into display strings in the user's culture and time zone, keeping the
 * raw DateTime in the *Sort properties. Search applies a lowercase substring filter. Sort
 * redirects the three date columns to their *Sort twins, so they order chronologically.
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
    public class MessageQueueGrid
    {
        //record
        public class Record
        {
            public string Msgtransmitid { get; set; }
            public string Crdate { get; set; }
            public string Scheduledate { get; set; }            
            public int Priority { get; set; }
            public bool IsReady { get; set; }
            public string Pickable { get; set; }
            public string Pickeddate { get; set; }
            public int Agentid { get; set; }
            public string Serverip { get; set; }
            public string Boardid { get; set; }
            public int PortNo { get; set; }
            public bool Ispause { get; set; }
            public string MessageID { get; set; }
            public string MsgNo { get; set; }
            public string Address { get; set; }
            public string OpSizeBytes { get; set; }
            public int PageCount { get; set; }
            public string MID { get; set; }
            public string UserMsgID { get; set; }
            
            /// <summary>
            /// These raw DateTime copies exist so sorting is by time, not by formatted text; for
            /// example, "10/01" would sort before "9/30" as text.
            /// </summary>
            public DateTime CrdateSort { get; set; }
            public DateTime ScheduledateSort { get; set; }
            public DateTime PickeddateSort { get; set; }
        }

        //query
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
                // Handle relies on InitGrid having set the base's Total and Query before they are
                // read below.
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
                return _gridRetrieval.GetMsgInQueueDt(ConversionUtils.ConvertToInt(request.AddrTypeID));
            }

            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // The display format joins the culture date and time formats with a space; for
                // example, "dd/MM/yyyy" and "HH:mm" give "dd/MM/yyyy HH:mm".
                string dateFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"]; //This is UI date presentation
                string timeZone = _authUserContext["CULTURE.TIME.ZONE"];

                //Crdate
                const string crDate = "xcrdate";
                // When a key is absent, the display string and sort value keep their defaults
                // (null and DateTime.MinValue).
                if (item.ContainsKey(crDate))
                {
                    var crd = item[crDate];
                    DateTime crdateSort = Convert.ToDateTime(crd);
                    record.Crdate = ConversionUtils.FormatDateTimeToString(crd, timeZone, dateFormat);
                    record.CrdateSort = crdateSort;
                }

                //ScheduleDate
                const string scheduleDate = "xscheduledate";
                if (item.ContainsKey(scheduleDate))
                {
                    var scd = item[scheduleDate];
                    DateTime scheduledateSort = Convert.ToDateTime(scd);
                    record.Scheduledate = ConversionUtils.FormatDateTimeToString(scd, timeZone, dateFormat);
                    record.ScheduledateSort = scheduledateSort;
                }

                //PickedDate
                const string pickedDate = "xpickeddate";
                if (item.ContainsKey(pickedDate))
                {
                    var ped = item[pickedDate];
                    var pickedDateSort = Convert.ToDateTime(ped);
                    // A null picked date gives an empty display string, and
                    // Convert.ToDateTime(null) leaves the sort value at DateTime.MinValue.
                    record.Pickeddate = ped != null
                    ? ConversionUtils.FormatDateTimeToString(ped, timeZone, dateFormat)
                    : string.Empty;
                    record.PickeddateSort = pickedDateSort;
                }
               
                return record;
            }

            public override IQueryable<Record> Search(IQueryable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.Filter))
                {
                    var filter = request.Filter.ToLower();
                    // The filter is lowercased and matched as a substring against eight fields;
                    // numbers are compared through ToString. For example, filter "3" matches
                    // PortNo 13, Agentid 3 or Priority 30.
                    queryable = queryable.AsQueryable().Where(x => x.MsgNo.ToLower().Contains(filter) || x.MessageID.ToString().ToLower().Contains(filter) || x.PortNo.ToString().ToLower().Contains(filter) || x.Boardid.ToLower().Contains(filter) || x.Serverip.ToLower().Contains(filter) || x.Agentid.ToString().ToLower().Contains(filter) || x.Priority.ToString().ToLower().Contains(filter) || x.Address.ToLower().Contains(filter));
                }

                return queryable;
            }

            public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                // SortBy must be non-null here. Only the three date columns are rewritten:
                // "Crdate" becomes "crdatesort". Any other column reaches base.Sort with its
                // original casing, since request.SortBy is reassigned only inside the if.
                var sortBy = request.SortBy.ToLower();
                if (sortBy.Equals(@"Crdate".ToLower()) || sortBy.Equals(@"Scheduledate".ToLower()) || sortBy.Equals(@"Pickeddate".ToLower()))
                {
                    var sort = sortBy + "Sort";
                    request.SortBy = sort.ToLower();
                }

                return base.Sort(queryable, request);
            }           
        }

        //grid model
        public class Model : Pagination, IRequest
        {
            public IEnumerable<Record> Records { get; set; }
        }
    }
}
