/*
 * Loads one outbound route by its id and copies it into an OutboundRouting.OBRecord.
 * DetailQueryHandler looks the route up through the injected object retrieval. It then formats the
 * creation date with the caller's culture date format, time format and time zone taken from the
 * auth user context. Both remote passwords go through EncryptPassword before the record is
 * returned. A request whose id matches no route gets null instead of a record.
 */
namespace FENNOLIN.SL.Admin.GlobalSettings
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using FENNOLIN.BP.IF.Retr;
    using FENNOLIN.DL.XML;
    using FENNOLIN.Entity.Fax;
    using FENNOLIN.SL.Context;
    using FENNOLIN.SL.Extension;

    using MediatR;

    /// <summary>
    /// OutboundRoutingDetail
    /// </summary>
    public class OutboundRoutingDetail
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OutboundRoutingDetail"/> class.
        /// </summary>
        public OutboundRoutingDetail()
        {
        }

        /// <summary>
        /// OBRoute Query class interface
        /// </summary>
        public class Query : IRequest<OutboundRouting.OBRecord>
        {
            /// <summary>
            /// Gets or sets OBRoute ID
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="Query"/> class.
            /// </summary>
            public Query()
            {
            }
        }

        /// <summary>
        /// OBRoute Query Handler class interface
        /// </summary>
        public sealed class DetailQueryHandler :
            IRequestHandler<Query, OutboundRouting.OBRecord>
        {
            #region Constructor

            /// <summary>
            /// DetailQueryHandler
            /// </summary>
            /// <param name="objRetrieval">objRetrieval injection</param>
            /// <param name="authUserContext">IAuthUserContext IoC injection</param>
            #region DetailQueryHandler

            public DetailQueryHandler(IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext)
            {
                // Both dependencies are only stored here; Handle reads _objRetrieval for the route
                // and _authUserContext for the culture settings.
                _objRetrieval = objRetrieval;

                _authUserContext = authUserContext;
            }

            #endregion DetailQueryHandler

            #endregion Constructor

            #region Method

            /// <summary>
            /// OBRoute Query Handle
            /// </summary>
            /// <param name="request">IDictionary object</param>
            /// <param name="cancellationToken">Cancellation Token</param>
            /// <returns>
            /// detailed Object
            /// </returns>
            public async Task<OutboundRouting.OBRecord> Handle(
        Query request, System.Threading.CancellationToken cancellationToken)
            {
                // The id arrives as text on the query and is converted to an integer before the
                // lookup.
                var dOBRouteID = request.Id.ConvertToInt();

                // An id that matches no route yields no record.
                var pOBRoute = this._objRetrieval.GetOBRoute(dOBRouteID);
                if (pOBRoute == null)
                {
                    // Because the method returns early here, no culture settings are read and no
                    // date is formatted for a missing route.
                    return null;
                }

                // The display pattern is the culture date format, a space, then the time format,
                // so "yyyy/MM/dd" and "HH:mm" give "yyyy/MM/dd HH:mm".
                var dateFormat = _authUserContext["CULTURE.DATE.FORMAT"] + " " + _authUserContext["CULTURE.TIME.FORMAT"];
                // CrDate is formatted with this time zone id together with the combined pattern.
                var timeZoneId = this._authUserContext["CULTURE.TIME.ZONE"];

                // Most fields are copied as they are. CrDate is reformatted, and the remote user
                // names move from RemoteUsername1/2 to RmtUsn1/2. RemotePassword1X/2X go through
                // EncryptPassword, and the null-conditional operator leaves a null password null
                // without calling it.
                OutboundRouting.OBRecord record = new OutboundRouting.OBRecord
                {
                    AgentID = pOBRoute.AgentID,
                    AgentServerLabel = pOBRoute.AgentServerLabel,
                    AgentServerName = pOBRoute.AgentServerName,
                    AgentUniqueName = pOBRoute.AgentUniqueName,
                    BoardID = pOBRoute.BoardID,
                    CrDate = pOBRoute.CrDate.FormatDateTimeToString(timeZoneId, dateFormat),
                    DialString = pOBRoute.DialString,
                    InitRouteExpr1 = pOBRoute.InitRouteExpr1,
                    IsActive = pOBRoute.IsActive,
                    IsActiveLabel = pOBRoute.IsActiveLabel,
                    IsRestrict = pOBRoute.IsRestrict,
                    IsRestrictLabel = pOBRoute.IsRestrictLabel,
                    OBRouteID = pOBRoute.OBRouteID,
                    OverridePriority = pOBRoute.OverridePriority,
                    OverridePriorityEnable = pOBRoute.OverridePriorityEnable,
                    PortAssignMethod = pOBRoute.PortAssignMethod,
                    PortID = pOBRoute.PortID,
                    PrioLabel = pOBRoute.PrioLabel,
                    Priority = pOBRoute.Priority,
                    RmtUsn1 = pOBRoute.RemoteUsername1,
                    RmtPwd1 = pOBRoute.RemotePassword1X?.EncryptPassword(),
                    RmtUsn2 = pOBRoute.RemoteUsername2,
                    RmtPwd2 = pOBRoute.RemotePassword2X?.EncryptPassword(),
                    RouteByString = pOBRoute.RouteByString,
                    RouteByStringExpr = pOBRoute.RouteByStringExpr,
                    ServerIP = pOBRoute.ServerIP,
                    ServerType = pOBRoute.ServerType,
                    ServerTypeLabel = pOBRoute.ServerTypeLabel,
                    ValidBeginTime = pOBRoute.ValidBeginTime,
                    ValidDay = pOBRoute.ValidDay,
                    ValidEndTime = pOBRoute.ValidEndTime,
                };
                // The handler keeps no per-request state, so each call builds and returns a new
                // record.
                return record;
            }

            #endregion Method

            #region Field

            /// <summary>
            /// private read-only field _objRetrieval
            /// </summary>
            private readonly IObjRetrieval _objRetrieval;

            /// <summary>
            /// private read-only field _authUserContext
            /// </summary>
            private readonly IAuthUserContext _authUserContext;

            #endregion Field
        }
    }
}
