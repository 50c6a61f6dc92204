/*
 * Serves a transaction report grid and a default paper-size lookup. DefaultQueryHandler reads one
 * configuration value for a given domain and config id. QueryHandler widens the end date by a
 * second and converts both dates with the user's time zone and culture. It then runs the report
 * SQL for the chosen direction and maps each dynamic row to a Record. Finally it searches, counts,
 * sorts and pages the rows through the GridHandler base, so Total is counted after the search but
 * before paging.
 */
using FENNOLIN.BL.UT;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Common
{
    public class TransactionReport
    {
        #region Default
        public class DefaultQuery : IRequest<DefaultResult>
        {
            public string DomainId { get; set; }
            public string ConfigId { get; set; }
        }

        public class DefaultResult
        {
            public string PaperSize { get; set; }
        }

        public class DefaultQueryHandler : IRequestHandler<DefaultQuery, DefaultResult>
        {
            private readonly DL.DC.DbConnectionString _connectionString;
            private readonly IAuthUserContext _authUserContext;
            private readonly BP.IF.Retr.IObjRetrieval _objRetrieval;

            public DefaultQueryHandler(IAuthUserContext authUserContext, BP.IF.Retr.IObjRetrieval objRetrieval)
            {
                _connectionString = new DL.DC.DbConnectionString(true);
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            public async Task<DefaultResult> Handle(DefaultQuery request, System.Threading.CancellationToken cancellationToken)
            {
                // DomainId must be numeric text: Convert.ToInt64 gives 0 for null and throws on
                // non-numeric text.
                var defId = Convert.ToInt64(request.DomainId);
                // Whatever config id is requested, its value is returned in the PaperSize field.
                var paperSize = _objRetrieval.GetConfigValue(defId, request.ConfigId);
                return await Task.FromResult(new DefaultResult { PaperSize = paperSize });
            }
        }
        #endregion Default

        #region Index
        #region Model
        /// <summary>
        /// Records defaults to an empty sequence for models created without rows.
        /// </summary>
        public class GridModel : Pagination
        {
            public GridModel()
            {
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        public class Record
        {
            public int PagesDelivered { get; set; }
            public string MessageId { get; set; }
            public string MessageNo { get; set; }
            public string UserId { get; set; }
            public string MsgTransactionId { get; set; }
            public string DialNumber { get; set; }
            public string LocalId { get; set; }
            public string CallerId { get; set; }
            public string RemoteId { get; set; }
            public string FaxResult { get; set; }
            public string Direction { get; set; }
            public string CompleteDate { get; set; }
        }
        #endregion Model

        #region Query
        public class GridQuery : Pagination, IRequest<GridModel>
        {
            public long UserId { get; set; }
            public long DomainId { get; set; }
            public string MsgType { get; set; }
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
        }
        #endregion

        #region Handler
        public class QueryHandler : GridHandler<Record, GridQuery>, IRequestHandler<GridQuery, GridModel>
        {
            private readonly DL.DC.DbConnectionString _connectionString;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IAuthUserContext authUserContext)
            {
                _connectionString = new DL.DC.DbConnectionString(true);
                _authUserContext = authUserContext;
            }

            #region IRequestHandler
            public async Task<GridModel> Handle(GridQuery request, System.Threading.CancellationToken cancellationToken)
            {
                // The upper bound is pushed one second later before conversion; for example,
                // 17:00:00 becomes 17:00:01.
                request.EndDate = request.EndDate.AddSeconds(1);
                // MsgTransactionId becomes the record key. InitGrid sets the base handler's Total
                // and Query, which are read right after.
                InitGrid(request, "MsgTransactionId", "", false);
                return await Task.FromResult(new GridModel { Total = Total, Records = Query });
            }
            #endregion IRequestHandler

            #region GridHandler
            /// <summary>
            /// Init Grid
            /// </summary>
            /// <param name="recordKey">record key for fetching value from </param>
            /// <param name="request">GridQuery</param>
            public override IQueryable<Record> InitGrid(GridQuery request, string recordKey = "", string columnPrefix = "x", bool lowercaseRowKey = false)
            {
                // Joins the user's date and time formats with a space. This pattern is used only
                // for CompleteDate.
                var formatDateTime = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                var timeZoneId = _authUserContext["CULTURE.TIME.ZONE"];
                // If the conversion yields null, the unconverted date is kept.
                request.StartDate = request.StartDate.FormatDateTime(timeZoneId, _authUserContext.CurrentCulture) ?? request.StartDate;
                request.EndDate = request.EndDate.FormatDateTime(timeZoneId, _authUserContext.CurrentCulture) ?? request.EndDate;

                if (!string.IsNullOrEmpty(recordKey))
                {
                    request.RecordKey = recordKey;
                }

                Data = InitData(request);

                // With no rows, this method leaves Query and Total as the base handler already
                // holds them.
                if (Data.Any())
                {
                    Query = Data.Select(x =>
                    {
                        var row = (IDictionary<string, object>)x;
                        // Null columns become empty strings and a null PagesDelivered becomes 0. A
                        // non-numeric PagesDelivered makes int.Parse throw when the query is
                        // enumerated.
                        return new Record
                        {
                            PagesDelivered = row["PagesDelivered"] != null ? int.Parse(row["PagesDelivered"].ToString()) : 0,
                            CallerId = row["CallerId"]?.ToString() ?? "",
                            DialNumber = row["DialNumber"]?.ToString() ?? "",
                            Direction = row["Direction"]?.ToString() ?? "",
                            FaxResult = row["FaxResult"]?.ToString() ?? "",
                            LocalId = row["LocalId"]?.ToString() ?? "",
                            MessageId = row["MessageId"]?.ToString() ?? "",
                            MessageNo = row["MessageNo"]?.ToString() ?? "",
                            MsgTransactionId = row["MsgTransactionId"]?.ToString() ?? "",
                            RemoteId = row["RemoteId"]?.ToString() ?? "",
                            UserId = row["UserId"]?.ToString() ?? "",
                            CompleteDate = row["CompleteDate"]?.FormatDateTimeToString(timeZoneId, formatDateTime) ?? ""
                        };
                    }).AsQueryable();

                    // Search runs first so the count covers only matching rows. Sorting and paging
                    // then work on that filtered set.
                    Query = Search(Query, request);
                    Total = Query.Count();
                    Query = Sort(Query, request);
                    Query = Paging(Query, request);
                }
                return Query;
            }

            /// <summary>
            /// Gets data based on query parameters.
            /// </summary>
            /// <param name="request">Entity query parameters.</param>
            public override IEnumerable<dynamic> InitData(GridQuery request)
            {
                // The SQL text is chosen by the numeric direction code from GetMsgType.
                var sql = DL.Lib.Query.Sql_Data_Retrieval.Sql_Get_TransactionReport(GetMsgType(request.MsgType));

                // The user id is taken from the request, not from the auth context.
                var paramList = new DL.DC.DataParameterCollection
                {
                    new DL.DC.InputDataParameter("@xUserID", request.UserId, DbType.Int64),
                    new DL.DC.InputDataParameter("@startDate", request.StartDate, DbType.DateTime),
                    new DL.DC.InputDataParameter("@endDate", request.EndDate, DbType.DateTime)
                };

                return DL.DC.DbUtil.Query(sql, paramList, System.Data.CommandType.Text, _connectionString);
            }
            #endregion GridHandler

            /// <summary>
            /// Maps direction text to a code: "both" gives 0, "inbound" gives 2, and anything else,
            /// including null, gives 1.
            /// </summary>
            private int GetMsgType(string direction)
            {
                var articleType = 0;
                if (direction != "both")
                {
                    articleType = direction == "inbound" ? 2 : 1;
                }
                return articleType;
            }
        }
        #endregion
        #endregion Index
    }
}
