/*
 * Serves two admin screens over the error log. ErrorLoggingGrid returns one page of log rows:
 * Handle reads the user's date, time and time-zone culture settings into fields and then calls
 * InitGrid, whose overridden hooks shape the rows. InitData passes the page, take, sort column and
 * direction to GetErrorLogDt, CustomRecordCondition reformats each row's creation date, and Sort
 * and Paging leave the query untouched. ErrorLoggingDetails loads a single entry, copies it into a
 * response with string forms of its ID and date, and probes for neighbouring entries to set the
 * next and previous flags.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Log;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.Support
{
    public class ErrorLoggingGrid
    {
        public class Model : Pagination, IRequest
        {
            public IQueryable<Record> Records { get; set; }
        }

        public class Record
        {
            public string RowNum { get; set; }
            public string RecUID { get; set; }
            public string CrDate { get; set; }
            public string ErrMsg { get; set; }
            public string ErrGroup { get; set; }
            public string ErrLevel { get; set; }
            public string Username { get; set; }
            public string RequestIp { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
        }

        public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            /// <summary>
            /// These are set in Handle before InitGrid so that CustomRecordCondition can format
            /// each record's date without reading the user context again; the pattern is the date
            /// format, a space, then the time format.
            /// </summary>
            private string _formatDateTime;
            private string _timezone;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // common convert param
                //convert time zone
                _formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " +
                                  _authUserContext["CULTURE.TIME.FORMAT"];
                _timezone = _authUserContext["CULTURE.TIME.ZONE"];

                InitGrid(request, "RecUID");

                // Total is read from _gridRetrieval.ItemCount after InitGrid has run, rather than
                // counted from Records.
                return new Model()
                {
                    Total = _gridRetrieval.ItemCount,
                    Records = Query
                };
            }


            public override IEnumerable<object> InitData(Query request)
            {
                OrderBy orderBy = OrderBy.NONE;
                // Direction is trimmed and dereferenced without a null check, so a null Direction
                // throws here; any value other than ASC or DESC gives OrderBy.NONE.
                if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                {
                    orderBy = OrderBy.ASC;
                }
                else if (request.Direction.Trim().Equals("DESC", StringComparison.InvariantCultureIgnoreCase))
                {
                    orderBy = OrderBy.DESC;
                }

                // Column names get an x prefix to match the retrieval's column keys, e.g. SortBy
                // "CrDate" becomes "xCrDate", the same key CustomRecordCondition reads; a null or
                // empty SortBy sends an empty string.
                string sortBy = string.IsNullOrEmpty(request.SortBy) ? "" : "x" + request.SortBy;
                // Page and Take are nullable and read with .Value, so both must be set or this
                // throws InvalidOperationException.
                return _gridRetrieval.GetErrorLogDt(request.Page.Value, request.Take.Value, sortBy, orderBy);
            }

            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // A row without an xCrDate key keeps whatever CrDate it already had; otherwise the
                // raw value is formatted with the user's time zone and the combined date-time
                // pattern.
                if (item.ContainsKey("xCrDate"))
                {
                    var dtAsDeliverd = item["xCrDate"];
                    record.CrDate =
                        ConversionUtils.FormatDateTimeToString(dtAsDeliverd, _timezone, _formatDateTime);
                }

                return record;
            }

            /// <summary>
            /// Sort and Paging return the query unchanged; sort column, direction, page and take
            /// reach the data only through GetErrorLogDt in InitData.
            /// </summary>
            public override IQueryable<Record> Sort(IQueryable<Record> queryable, Query request)
            {
                return queryable;
            }

            public override IQueryable<Record> Paging(IQueryable<Record> queryable, Query request)
            {
                return queryable;
            }

        }
    }

    /// <summary>
    /// Returns one error-log entry for a details view, together with flags for whether neighbouring
    /// entries exist.
    /// </summary>
    public class ErrorLoggingDetails
    {
        public class ResponseModel : ErrorLog, IRequest
        {
            public string RecUIDX { get; set; }
            public string CrDateX { get; set; }

            public bool HasNext { get; set; }
            public bool HasPrev { get; set; }
        }

        public class Model : IRequest<ResponseModel>
        {
            public string LogID { get; set; }
            public LogPosition LogPosition { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Model, ResponseModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<ResponseModel> Handle(Model model, CancellationToken cancellationToken)
            {
                // LogID arrives as a string and goes through ConvertToLong; LogPosition travels
                // with it to GetErrorLog, the same call used below with Next and Previous to look
                // up neighbours.
                var errorLog = _objRetrieval.GetErrorLog(model.LogID.ConvertToLong(), model.LogPosition);
                var error = new ResponseModel();
                // copy the large numbers (RecUID)
                error = (ResponseModel)(errorLog.CopyLongToString(error));
                // The CrDate read here is the one copied from errorLog in the previous step, so
                // the copy must come first; CrDateX is its display form, and CrDate itself stays
                // on the response.
                error.CrDateX =
                    error.CrDate.FormatDateTimeToString(_authUserContext);

                // Next and Previous, taken from this entry's RecUID, are used as next and previous
                // probes; a null result disables that navigation button.
                var errorNext = _objRetrieval.GetErrorLog(errorLog.RecUID, LogPosition.Next);

                var errorPrevious = _objRetrieval.GetErrorLog(errorLog.RecUID, LogPosition.Previous);
                error.HasNext = errorNext != null;
                error.HasPrev = errorPrevious != null;

                return error;
            }
        }
    }
}
