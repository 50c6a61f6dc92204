namespace FENNOLIN.SL.Admin.GlobalSettings
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.DL.XML;
    using FENNOLIN.Entity.Xml;
    using FENNOLIN.SL.Common;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;

    using MediatR;

    /// <summary>
    /// OutboundRouteAttemptGrid
    /// </summary>
    public class OutboundRouteAttemptGrid
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutboundRouteAttemptGrid"/> class.
        /// </summary>
        public OutboundRouteAttemptGrid()
        {
        }

        #region Model

        /// <summary>
        /// OutboundRouteAttemptGrid.Model
        /// </summary>
        public class Model : Pagination, IRequest
        {
            /// <summary>
            /// Gets or sets Records
            /// </summary>
            public IQueryable<Record> Records { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Model"/> class.
            /// </summary>
            public Model()
            {
            }
        }

        #endregion Model

        #region Command

        #region GridCommand

        /// <summary>
        /// OutboundRouteAttemptGrid.Record
        /// </summary>
        public class Record : OutboundRouting.AltRecord
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="Record"/> class.
            /// </summary>
            public Record()
            {
            }
            #endregion Constructor
        }

        #endregion GridCommand

        #endregion Command
        #region Data

        #region GridQuery

        /// <summary>
        /// OutboundRouteAttemptGrid.Query
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            /// <summary>
            /// Gets or sets OBRouteID
            /// </summary>
            public string OBRouteID { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Query"/> class.
            /// </summary>
            public Query()
            {
            }
        }

        #endregion GridQuery

        #region GridQueryHandler

        /// <summary>
        /// OutboundRouteAttemptGrid.QueryHandler
        /// </summary>
        public sealed class QueryHandler : GridHandler<Record, Query>, IRequestHandler<Query, Model>
        {
            #region Constructor

            /// <summary>
            /// Initializes a new instance of the <see cref="QueryHandler"/> class.
            /// </summary>
            /// <param name="gridRetrieval">gridRetrieval injection</param>
            /// <param name="authUserContext">IAuthUserContext IoC injection</param>
            public QueryHandler(
                IGridRetrieval gridRetrieval,
                IAuthUserContext authUserContext)
            {
                this._gridRetrieval = gridRetrieval;
                this._authUserContext = authUserContext;
            }

            #endregion Constructor

            #region Methods

            /// <summary>
            /// Handle
            /// </summary>
            /// <param name="request">OutboundRoute data</param>
            /// <param name="cancellationToken">Cancellation Token</param>
            /// <returns>Model data</returns>
            public async Task<Model> Handle(
                Query request, System.Threading.CancellationToken cancellationToken)
            {
                // The user id is read but not used in this handler.
                var userid = ConversionUtils.ConvertToLong(_authUserContext["FxUserID"]);

                // AttemptID is the key and sort field; the grid base calls InitData and
                // CustomRecordCondition to fill Total and Query.
                this.InitGrid(request, "AttemptID", "x", false);

                // Records is an IQueryable, so the rows are only materialised when the caller
                // enumerates them.
                return new Model
                {
                    Total = this.Total,
                    Records = this.Query,
                };
            }

            /// <summary>
            /// InitData
            /// </summary>
            /// <param name="request">OutboundRouteAttemptGrid used for Get Data</param>
            /// <returns>IEnumerable data</returns>
            public override IEnumerable<object> InitData(Query request)
            {
                // OBRouteID is a string from the request and is converted to int before it is
                // passed to the grid retrieval.
                return this._gridRetrieval.GetOBRouteAttemptDt(request.OBRouteID.ConvertToInt());
            }

            /// <summary>
            /// Get attempts data
            /// </summary>
            /// <param name="record">Record object</param>
            /// <param name="item">IDictionary item</param>
            /// <returns>Record</returns>
            public override Record CustomRecordCondition(Record record, IDictionary<string, object> item)
            {
                // Each password is encrypted only when its column is present in the row; otherwise
                // the record keeps what the base mapping set.
                string KeyRmtPwd1 = "RmtPwd1";
                if (item.ContainsKey(KeyRmtPwd1))
                {
                    // The raw value is made a string before encryption, so non-string column
                    // values are encrypted as their text form.
                    record.RmtPwd1 = item[KeyRmtPwd1].ConvertToString().EncryptPassword();
                }

                // Same rule as the first password, for the second remote account.
                string KeyRmtPwd2 = "RmtPwd2";
                if (item.ContainsKey(KeyRmtPwd2))
                {
                    record.RmtPwd2 = item[KeyRmtPwd2].ConvertToString().EncryptPassword();
                }

                // OBRoute Server Type
                string KeyServerType = "xServerType";
                // The numeric server type is turned into a localized label for display.
                if (item.ContainsKey(KeyServerType))
                {
                    var v = item[KeyServerType].ConvertToInt();
                    record.ServerTypeLabel = Localize.ServerType(v);
                }

                // The returned record replaces the row the grid shows.
                return record;
            }

            #endregion Methods

            #region Field

            #region private readonly field

            /// <summary>
            /// private read-only field _gridRetrieval
            /// </summary>
            private readonly IGridRetrieval _gridRetrieval;

            /// <summary>
            /// private read-only field _authUserContext
            /// </summary>
            private readonly IAuthUserContext _authUserContext;

            #endregion private readonly field

            #endregion Field
        }

        #endregion GridQueryHandler

        #endregion Data
    }
}
