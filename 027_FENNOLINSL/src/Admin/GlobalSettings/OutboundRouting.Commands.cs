/*
 * Handles the write side of the outbound routing screens and the lookups that feed them.
 * CommandHandler copies a posted route or attempt into OBRoute or OBRouteAttempt, filling an empty
 * port with "0", and passes it to IAdminManager. The delete handlers convert the selected ids to
 * ints first, and the swap handler passes an attempt id and a direction through. The grid handler
 * lists routes through GridHandler and encrypts both remote passwords on the way out, which is
 * what Password undoes on save. Two more handlers build an agent's port choices and the page's
 * agent and priority drop-downs for the signed-in user's FxUserID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Fax;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.GlobalSettings
{
    /// <summary>
    /// The outbound routes' commands (OutboundRouting.cs holds the records): routes and their
    /// alternative attempts saved, deleted and reordered through IAdminManager. Passwords come back
    /// as OutboundRoutingDetail / OutboundRouteAttemptGrid sent them: encrypted when IsEncrypted.
    /// </summary>
    public partial class OutboundRouting
    {
        public class OBSaveModel : OBRecord, IRequest
        {
            /// <summary>
            /// Set by the client when RmtPwd1 and RmtPwd2 hold the encrypted text the grid sent;
            /// when false, the passwords are taken as typed.
            /// </summary>
            public bool IsEncrypted { get; set; }
        }

        public class AltSaveModel : AltRecord, IRequest
        {
            public bool IsEncrypted { get; set; }
        }

        public class DeleteRecords : IRequest
        {
            /// <summary>
            /// Route ids; each must parse as an int, or the delete throws before the manager is
            /// called.
            /// </summary>
            public string[] Ids { get; set; }
        }

        public class AlternativeDeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        /// <summary>
        /// MoveCmd as IAdminManager.SwapOBRouteAttempt takes it (the direction of the swap).
        /// </summary>
        public class AlternativeSwapRecords : IRequest
        {
            public string AttemptID { get; set; }
            public int MoveCmd { get; set; }
        }

        /// <summary>
        /// Decrypts only when the flag is set and the value is non-empty, trimming the encrypted
        /// text first. A false flag or an empty or null value skips decryption and goes through
        /// ConvertToString instead.
        /// </summary>
        private static string Password(string value, bool isEncrypted)
            => isEncrypted && !string.IsNullOrEmpty(value) ? value.Trim().DecryptPassword() : value.ConvertToString();

        public sealed class CommandHandler : IRequestHandler<OBSaveModel>, IRequestHandler<AltSaveModel>, IRequestHandler<DeleteRecords>,
            IRequestHandler<AlternativeDeleteRecords>, IRequestHandler<AlternativeSwapRecords>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(OBSaveModel m, CancellationToken cancellationToken)
            {
                // OBRecord already holds typed ints and bools, so only the strings are normalised.
                // Labels, CrDate, RouteByStringExpr and the agent name fields are display values
                // and are not copied.
                _adminManager.SaveOBRoute(new OBRoute
                {
                    OBRouteID = m.OBRouteID,
                    Priority = m.Priority,
                    ServerType = m.ServerType,
                    AgentID = m.AgentID,
                    ServerIP = m.ServerIP.ConvertToString(),
                    PortAssignMethod = m.PortAssignMethod.ConvertToString(),
                    BoardID = m.BoardID.ConvertToString(),
                    PortID = string.IsNullOrEmpty(m.PortID) ? "0" : m.PortID,
                    IsActive = m.IsActive,
                    IsRestrict = m.IsRestrict,
                    ValidDay = m.ValidDay.ConvertToString(),
                    ValidBeginTime = m.ValidBeginTime.ConvertToString(),
                    ValidEndTime = m.ValidEndTime.ConvertToString(),
                    RouteByString = m.RouteByString.ConvertToString(),
                    RemoteUsername1 = m.RmtUsn1.ConvertToString(),
                    RemotePassword1X = Password(m.RmtPwd1, m.IsEncrypted),
                    RemoteUsername2 = m.RmtUsn2.ConvertToString(),
                    RemotePassword2X = Password(m.RmtPwd2, m.IsEncrypted),
                    OverridePriority = m.OverridePriority,
                    OverridePriorityEnable = m.OverridePriorityEnable,
                    DialString = m.DialString.ConvertToString(),
                    InitRouteExpr1 = m.InitRouteExpr1.ConvertToString()
                });
            }

            /// <summary>
            /// AltRecord carries every field as a string, so the ids, attempt number, server type
            /// and agent go through ConvertToInt. DialString, ServerNameDef and ServerTypeLabel are
            /// not copied.
            /// </summary>
            public async Task Handle(AltSaveModel m, CancellationToken cancellationToken)
            {
                _adminManager.SaveOBRouteAttempt(new OBRouteAttempt
                {
                    AttemptID = m.AttemptID.ConvertToInt(),
                    OBRouteID = m.OBRouteID.ConvertToInt(),
                    AttemptNo = m.AttemptNo.ConvertToInt(),
                    ServerType = m.ServerType.ConvertToInt(),
                    AgentID = m.AgentID.ConvertToInt(),
                    ServerIP = m.ServerIP.ConvertToString(),
                    PortID = string.IsNullOrEmpty(m.PortID) ? "0" : m.PortID,
                    RemoteUsername1 = m.RmtUsn1.ConvertToString(),
                    RemotePassword1X = Password(m.RmtPwd1, m.IsEncrypted),
                    RemoteUsername2 = m.RmtUsn2.ConvertToString(),
                    RemotePassword2X = Password(m.RmtPwd2, m.IsEncrypted)
                });
            }

            /// <summary>
            /// Each id is converted inside ToList, so a bad id throws before DeleteOBRouteList is
            /// called. Unlike the DID pool delete, an empty list is still passed on.
            /// </summary>
            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
                => _adminManager.DeleteOBRouteList(model.Ids.Select(x => Convert.ToInt32(x)).ToList());

            public async Task Handle(AlternativeDeleteRecords model, CancellationToken cancellationToken)
                => _adminManager.DeleteOBRouteAttemptList(model.Ids.Select(x => Convert.ToInt32(x)).ToList());

            /// <summary>
            /// AttemptID arrives as a string and is converted; MoveCmd is passed to the manager
            /// unchanged.
            /// </summary>
            public async Task Handle(AlternativeSwapRecords model, CancellationToken cancellationToken)
                => _adminManager.SwapOBRouteAttempt(model.AttemptID.ConvertToInt(), model.MoveCmd);
        }
    }
}

namespace FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingGrid
{
    public class Model : Pagination
    {
        public IQueryable<OutboundRouting.OBRecord> Records { get; set; }
    }

    public class Query : Pagination, IRequest<Model>
    {
    }

    /// <summary>
    /// The outbound routes (rows of GetOBRouteDt, OBRoute's columns), passwords encrypted as the detail sends them.
    /// </summary>
    public sealed class QueryHandler : GridHandler<OutboundRouting.OBRecord, Query>, IRequestHandler<Query, Model>
    {
        private readonly IGridRetrieval _gridRetrieval;

        public QueryHandler(IGridRetrieval gridRetrieval)
        {
            _gridRetrieval = gridRetrieval;
        }

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            // Rows come from InitData below, with "OBRouteID" given as the grid's column argument.
            InitGrid(request, "OBRouteID");
            return new Model { Records = Query, Total = Total };
        }

        public override IEnumerable<object> InitData(Query request) => _gridRetrieval.GetOBRouteDt(request.Filter);

        /// <summary>
        /// Adjusts each mapped row before it reaches the page. Both passwords are encrypted and
        /// nulls stay null, so plain passwords are not sent out. A row with ServerType 2 and no
        /// label gets Localize.ServerType(2), while a row that already has a label keeps it.
        /// </summary>
        public override OutboundRouting.OBRecord CustomRecordCondition(OutboundRouting.OBRecord record, IDictionary<string, object> item)
        {
            record.RmtPwd1 = record.RmtPwd1?.EncryptPassword();
            record.RmtPwd2 = record.RmtPwd2?.EncryptPassword();
            if (string.IsNullOrEmpty(record.ServerTypeLabel) && record.ServerType.HasValue)
            {
                record.ServerTypeLabel = Localize.ServerType(record.ServerType.Value);
            }
            return record;
        }
    }
}

namespace FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingPort
{
    /// <summary>
    /// The choices for a route's port: a fax agent's port groups when the route assigns by
    /// "PORTGROUP", else its ports.
    /// </summary>
    public class Query : IRequest<IEnumerable<SelectListItem>>
    {
        public string AgentID { get; set; }
        public string PortAssignMethod { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, IEnumerable<SelectListItem>>
    {
        private readonly IAuthUserContext _authUserContext;

        public QueryHandler(IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
        }

        public async Task<IEnumerable<SelectListItem>> Handle(Query request, CancellationToken cancellationToken)
        {
            // The match ignores case and surrounding spaces, so " portgroup " selects port groups;
            // any other value lists single ports.
            var type = "PORTGROUP".Equals(request.PortAssignMethod.ConvertToString().Trim(), StringComparison.OrdinalIgnoreCase)
                ? RetrieveTypes.PortGroups : RetrieveTypes.Ports;
            // The agent id is converted to an int and the user id is taken from the signed-in
            // context before the lookup.
            return DataRetrieval.GetAgentDataSources(_authUserContext["FxUserID"].ConvertToLong(), type, request.AgentID.ConvertToInt())
                .ConvertDataSourcesToSelectListItem().ToList();
        }
    }
}

namespace FENNOLIN.SL.Admin.GlobalSettings.OutboundRoutingForm
{
    /// <summary>
    /// The outbound routing page's drop-downs: fax agents and priorities.
    /// </summary>
    public class Model
    {
        public IEnumerable<SelectListItem> Agents { get; set; }
        public IEnumerable<SelectListItem> Priorities { get; set; }
    }

    public class Query : IRequest<Model>
    {
    }

    public sealed class QueryHandler : IRequestHandler<Query, Model>
    {
        private readonly IAuthUserContext _authUserContext;

        public QueryHandler(IAuthUserContext authUserContext)
        {
            _authUserContext = authUserContext;
        }

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            long userId = _authUserContext["FxUserID"].ConvertToLong();
            // Both lists are fetched for the same user. Priorities pass through
            // Localize.PriorityList before becoming items, while agents are converted as
            // retrieved.
            return new Model
            {
                Agents = DataRetrieval.GetGeneralDataSources(userId, RetrieveTypes.FaxAgents).ConvertDataSourcesToSelectListItem().ToList(),
                Priorities = Localize.PriorityList(DataRetrieval.GetGeneralDataSources(userId, RetrieveTypes.Priority)).ConvertDataSourcesToSelectListItem().ToList()
            };
        }
    }
}
