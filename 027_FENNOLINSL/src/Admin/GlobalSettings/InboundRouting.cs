/*
 * Handlers for the inbound routing rules screen, built on MediatR requests and their handlers.
 * FormQuery fills the option lists for the edit form, and Query builds a paged T-SQL statement
 * whose rows become Record objects. DetailQuery loads one route for display, Record itself is the
 * save command passed to IAdminManager.SaveIBRoute, and DeleteRecords removes a batch of routes by
 * id. Record therefore serves as grid row, detail result and save payload, and RecordValidator
 * holds the same restriction rules that CommandHandler checks again before saving. Each handler
 * keeps only its injected services, so no state is shared between calls.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

using WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;

using MediatR;

using Item = FENNOLIN.Entity.Xml.Item;

#endregion

namespace FENNOLIN.SL.Admin.GlobalSettings
{
    public class InboundRouting
    {
        /// <summary>
        /// Option lists for the routing form. Each ConfigType pairs a string with a list of
        /// SelectListItem choices.
        /// </summary>
        public class FormModel : IRequest
        {
            public string DomainId { get; set; }
            public string DomainName { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> ForwardType { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> Condition1 { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> Condition2 { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> FaxAgent { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> AssignMethod { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> PortNo { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> AllowLoopBack { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> IsRouteActivated { get; set; }
        }

        /// <summary>
        /// UserId selects whose data sources are loaded. DomainId is copied back onto the form
        /// model as-is.
        /// </summary>
        public class FormQuery : IRequest<FormModel>
        {
            public string UserId { get; set; }
            public string DomainId { get; set; }
            public string DomainName { get; set; }
        }

        public sealed class FormQueryHandler : IRequestHandler<FormQuery, FormModel>
        {
            public async Task<FormModel> Handle(FormQuery request, CancellationToken cancellationToken)
            {
                // The domain id is parsed into a discard, and the parsed number is not used below.
                long _;
                long.TryParse(request.DomainId, out _);
                // If UserId is not a valid long, TryParse leaves userId at 0, and the retrieval
                // still runs with that value.
                long userId;
                long.TryParse(request.UserId, out userId);

                // The returned data sources are read by position: index 0 for the first type added
                // and 1 for the second. The Add calls and the indexes below must stay in the same
                // order.
                List<RetrieveTypes> retrieveTypes = new List<RetrieveTypes>();
                retrieveTypes.Add(RetrieveTypes.IBRoute_DestTypeList);
                retrieveTypes.Add(RetrieveTypes.IBRoute_PartialDestType);

                List<IDictionary> dataSources = DataRetrieval.GetGeneralDataSources(userId, retrieveTypes);

                XmlItems forwardType = dataSources[0].DestinationTypeList().ConvertDataSourcesToXml(null, "");

                // The second data source becomes one ConfigType built with a message key. That
                // same instance is assigned to both Condition1 and Condition2.
                ConfigType<string, IEnumerable<SelectListItem>> condition = dataSources[1].RouteTypeList().ConvertDataSourcesToXml(null, "").BuildConfigType("$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$");

                // Only ForwardType, the two conditions and DomainId are set here. FaxAgent,
                // AssignMethod, PortNo, AllowLoopBack, IsRouteActivated and DomainName stay null.
                return new FormModel()
                {
                    ForwardType = forwardType.BuildConfigType(),
                    Condition1 = condition,
                    Condition2 = condition,
                    DomainId = request.DomainId
                };
            }
        }

        /// <summary>
        /// One grid page: Total comes from Pagination and holds the row count reported by the grid
        /// retrieval, and Records holds the rows of the requested window.
        /// </summary>
        public class Model : Pagination, IRequest
        {
            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// One inbound route, used as a grid row, a detail result and the save command handled by
        /// CommandHandler. The *Label properties hold the Yes/No or priority text worked out by the
        /// data layer.
        /// </summary>
        public class Record : IRequest
        {
            public string IBRouteID { get; set; }
            public int DestTypeID { get; set; }
            public string CrDate { get; set; }
            public bool IsActive { get; set; }
            public string IsActiveLabel { get; set; }
            public int Priority { get; set; }
            public string PrioLabel { get; set; }
            public string DestTypeSelect { get; set; }
            public string DestExpr { get; set; }
            public string DestExprValue { get; set; }
            public string RouteByString { get; set; }
            public string RouteByStringExpr { get; set; }
            public bool IsRestrict { get; set; }
            public string IsRestrictLabel { get; set; }
            /// <summary>
            /// Stored without its final character by CommandHandler, which removes the last
            /// character before saving a restricted route.
            /// </summary>
            public string ValidDay { get; set; }
            /// <summary>
            /// Both time fields default to empty, which the validator and CommandHandler treat as
            /// "no time bound".
            /// </summary>
            public string ValidBeginTime { get; set; } = string.Empty;
            public string ValidEndTime { get; set; } = string.Empty;
            public bool AllowLoopBack { get; set; }
            public string AllowLoopBackLabel { get; set; }
            public DateTime CrDateSort { get; set; }
        }

        public class RecordValidator : AbstractValidator<Record>
        {
            public RecordValidator()
            {
                // The errors are reported under ForwardAddress and RoutestringExpr, not the
                // property names, so they match the form's field names.
                RuleFor(m => m.DestExpr).NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.RequiredField))
                    .OverridePropertyName("ForwardAddress");

                // NotEmpty on an int fails only for 0. The range rule also rejects 0 and
                // negatives, so 0 gives both messages under the default cascade, -5 gives only
                // PriorityFormat, and 10000 fails the range.
                RuleFor(m => m.Priority).NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.RequiredField))
                    .Must(ctx => ctx <= 9999 && ctx > 0)
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.PriorityFormat));

                RuleFor(m => m.RouteByString).NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.RequiredField))
                    .OverridePropertyName("RoutestringExpr");

                // At least one valid day is required, but only for restricted routes. Unrestricted
                // routes skip the check.
                RuleFor(m => m.ValidDay).NotEmpty()
                    .WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.RequiredOneValidDay))
                    .OverridePropertyName("Days").When(m => m.IsRestrict == true);


                // An empty begin time passes. A non-empty value must match 24-hour "HH:mm"
                // exactly, so "09:30" passes and "25:00" or "9.30am" fails.
                RuleFor(m => m.ValidBeginTime).Must((m, ctx) =>
                {
                    var formatIsValid = true;
                    if (!String.IsNullOrEmpty(m.ValidBeginTime))
                    {
                        DateTime parsedTime;
                        if (!DateTime.TryParseExact(m.ValidBeginTime, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
                        {
                            formatIsValid = false;
                        }
                    }
                    return formatIsValid;
                }).WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidTimeFormat)).When(m => m.IsRestrict == true);

                // The end time is checked in two steps: first its format, then that it comes after
                // the begin time. The trailing When applies to both steps, so neither runs unless
                // IsRestrict is true.
                RuleFor(m => m.ValidEndTime).Must((m, ctx) =>
                {
                    var formatIsValid = true;
                    if (!String.IsNullOrEmpty(m.ValidEndTime))
                    {
                        DateTime parsedTime;
                        if (!DateTime.TryParseExact(m.ValidEndTime, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
                        {
                            formatIsValid = false;
                        }
                    }
                    return formatIsValid;
                }).WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidTimeFormat)).Must((m, ctx) =>
                {
                    // The ordering check runs only when both times are present and parse. If
                    // either one is missing or malformed, this step passes and the format rule
                    // reports the problem instead.
                    var endTimeOk = true;
                    DateTime parsedTime;
                    if (!String.IsNullOrEmpty(m.ValidBeginTime) && DateTime.TryParseExact(m.ValidBeginTime, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime) && !String.IsNullOrEmpty(m.ValidEndTime) && DateTime.TryParseExact(m.ValidEndTime, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
                    {
                        var formatedValidEndTime = DateTime.ParseExact(m.ValidEndTime, "HH:mm", CultureInfo.InvariantCulture);
                        var formatedValidBeginTime = DateTime.ParseExact(m.ValidBeginTime, "HH:mm", CultureInfo.InvariantCulture);
                        // Both values are parsed onto the same date, so this compares only time of
                        // day. The test is strictly greater, so "18:00" after "09:00" passes,
                        // while equal times or "08:00" after "09:00" fail.
                        endTimeOk = formatedValidEndTime > formatedValidBeginTime;
                    }
                    return endTimeOk;
                }).WithLocalizedMessage(typeof(ErrorMessage), nameof(ErrorMessage.InvalidEndTime)).When(m => m.IsRestrict == true);
            }
        }

        /// <summary>
        /// Carries the paging, sort and filter values from Pagination. No fields are added here.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
        }

        /// <summary>
        /// Id is the route id as text. DetailQueryHandler converts it to an int.
        /// </summary>
        public class DetailQuery : IRequest<Record>
        {
            public string Id { get; set; }
        }

        /// <summary>
        /// Builds the SQL for one grid page, runs it through IGridRetrieval and maps the rows into
        /// Records with dates in the user's culture format.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval,
                IAuthUserContext authUserContext)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // SortBy goes through a fixed map. Any value other than a case-insensitive,
                // trimmed "DESC" falls back to ascending order.
                var sortProp = HandleSortProp(request);
                var sortOrder = string.Equals(request.Direction?.Trim(), "DESC", StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";

                var filterProp = HandleFilterProp(request);

                // The filter WHERE ({2}) applies inside the CTE before ROW_NUMBER is taken, so
                // numbering counts only matching rows. The outer WHERE then keeps the inclusive
                // window {3}..{4}.
                var cmdText = @"WITH UserList AS 
                            (
	                            SELECT ROW_NUMBER() OVER (ORDER BY {0} {1}) AS xTotal
		                            ,a.xIBRouteID
		                            ,a.xCrDate 
		                            ,a.xIsActive 
		                            ,CASE WHEN a.xIsActive = 1 THEN N'Yes' ELSE N'No' END AS xIsActiveLabel
		                            ,a.xPriority 
		                            ,dbo.fxfn_Priority_Level_get(a.xPriority) AS xPrioLabel
		                            ,a.xDestTypeID 
		                            ,DestTypeSelect.xDestTypeSelect AS N'xDestTypeSelect'
		                            ,a.xDestExpr 
		                            ,DestExprValue.xDestExprValue
		                            ,a.xRouteByString 
		                            ,RouteByStringExpr.xRouteByStringExpr 
		                            ,a.xIsRestrict 
		                            ,CASE WHEN a.xIsRestrict = 0 THEN N'No' ELSE N'Yes' END xIsRestrictLabel 
		                            ,a.xValidDay 
		                            ,a.xValidBeginTime 
		                            ,a.xValidEndTime 
		                            ,a.xAllowLoopBack  
		                            ,CASE WHEN a.xAllowLoopBack = 0 THEN 'No' ELSE 'Yes' END xAllowLoopBackLabel 
	                            FROM dbo.fxtb_Route_IB_Rules a WITH (NOLOCK)
                                CROSS APPLY 
                                    (SELECT dbo.fxfn_RouteByString_Expr_get(a.xRouteByString) AS xRouteByStringExpr) AS RouteByStringExpr
                                CROSS APPLY
                                    (SELECT dbo.fxfn_Route_DestExpr_Value_get(a.xDestTypeID, a.xDestExpr) AS xDestExprValue) AS DestExprValue
                                OUTER APPLY
                                    (SELECT b.xDestTypeSelect FROM dbo.fxtb_Route_Dest_Types b WITH (NOLOCK) WHERE b.xDestTypeID = a.xDestTypeID) AS DestTypeSelect
                                {2}
                            )
                            SELECT a.*, a.xTotal
                            FROM UserList a
                            WHERE a.xTotal >= {3} AND a.xTotal <= {4}";

                // Only the mapped column name and the fixed "ASC"/"DESC" reach the ORDER BY, and
                // the filter text is quote-escaped; the window bounds are request.Skip + 1 and Take *
                // Page, e.g. Skip 20, Take 10, Page 3 gives rows 21 to 30 inclusive.
                cmdText = string.Format(cmdText, sortProp, sortOrder, filterProp, request.Skip + 1, request.Take * request.Page);

                // Item1 of the result is used as the total count and Item2 as the page rows. The
                // filter text is passed along with the finished command.
                var grid = _gridRetrieval.GetIBRoutePage(cmdText, filterProp);

                // The date and time formats from the user context are joined with one space. The
                // result, with the user's time zone, is used to format each creation date.
                var formatDateTime = $"{_authUserContext["CULTURE.DATE.FORMAT"]} {_authUserContext["CULTURE.TIME.FORMAT"]}";
                var timezone = _authUserContext["CULTURE.TIME.ZONE"];

                // Records is a deferred LINQ Select, so the Record objects are built when the
                // caller enumerates it, not here.
                return new Model()
                {
                    Total = grid.Item1,
                    Records = grid.Item2.Select(x => new Record()
                    {
                        AllowLoopBack = x.AllowLoopBack.Value,
                        AllowLoopBackLabel = x.AllowLoopBackLabel,
                        CrDate = x.CrDate.FormatDateTimeToString(timezone, formatDateTime),
                        CrDateSort = DateTime.Now,
                        DestExpr = x.DestExprID,
                        DestExprValue = x.DestExprValue,
                        DestTypeID = x.DestTypeID,
                        DestTypeSelect = x.DestTypeSelect,
                        IBRouteID = x.IBRouteID.ToString(),
                        IsActive = x.IsActive,
                        IsActiveLabel = x.IsActiveLabel,
                        IsRestrict = x.IsRestrict,
                        IsRestrictLabel = x.IsRestrictLabel,
                        PrioLabel = x.PriorityLabel,
                        Priority = x.Priority,
                        RouteByString = x.RouteByString,
                        RouteByStringExpr = x.RouteByStringExpr,
                        ValidBeginTime = x.ValidBeginTime,
                        ValidDay = x.ValidDay,
                        ValidEndTime = x.ValidEndTime,
                    })
                };
            }

            /// <summary>
            /// Returns an empty string when there is no filter, which leaves {2} in the SQL blank
            /// and returns all routes.
            /// </summary>
            private string HandleFilterProp(Query request)
            {
                if (string.IsNullOrEmpty(request.Filter))
                    return "";

                // Single quotes are doubled for the SQL literal, and LIKE wildcards are wrapped in
                // brackets so they match literally. "[" is replaced first so the brackets added
                // later are not escaped again, e.g. "5_%" becomes "5[_][%]".
                var escapedFilter = request.Filter
                    .Replace("'", "''")
                    .Replace("[", "[[]")
                    .Replace("%", "[%]")
                    .Replace("_", "[_]");

                // One filter text is matched as a substring against two columns: the route string
                // expression and the destination value.
                return $@"WHERE RouteByStringExpr.xRouteByStringExpr LIKE '%{escapedFilter}%' OR DestExprValue.xDestExprValue LIKE '%{escapedFilter}%'";
            }


            /// <summary>
            /// Turns a client sort key into a column path from a fixed, case-insensitive list.
            /// Unknown or empty keys fall back to the route id, so raw client text never reaches
            /// ORDER BY.
            /// </summary>
            private string HandleSortProp(Query request)
            {
                var sortPropMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                {
                    {"Priority","a.xPriority" },
                    {"IsActive","a.xIsActive" },
                    {"IsRestrict","a.xIsRestrict" },
                    {"CrDate","a.xCrDate" },
                    {"DestExprValue","DestExprValue.xDestExprValue" },
                    {"RouteByStringExpr","RouteByStringExpr.xRouteByStringExpr" },
                    {"DestTypeSelect","DestTypeSelect.xDestTypeSelect" },
                };

                if (!string.IsNullOrEmpty(request.SortBy) && sortPropMap.TryGetValue(request.SortBy.Trim(), out var propPath))
                {
                    return propPath;
                }

                return "a.xIBRouteID";
            }
        }
        /// <summary>
        /// Loads one route by id and maps it to a Record, formatting the creation date with the
        /// user's culture and time zone.
        /// </summary>
        public sealed class DetailQueryHandler : IRequestHandler<DetailQuery, Record>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public DetailQueryHandler(IObjRetrieval objRetrieval,
                IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Record> Handle(DetailQuery request, CancellationToken cancellationToken)
            {
                var targetId = request.Id.ConvertToInt();

                // An id that matches no route yields no record.
                var retr = _objRetrieval.GetIBRoute(targetId);
                if (retr == null)
                {
                    return null;
                }

                var formatDateTime = $"{_authUserContext["CULTURE.DATE.FORMAT"]} {_authUserContext["CULTURE.TIME.FORMAT"]}";
                var timezone = _authUserContext["CULTURE.TIME.ZONE"];

                return new Record()
                {
                    IBRouteID = retr.IBRouteID.ConvertToString(),
                    DestTypeID = retr.DestTypeID,
                    CrDate = retr.CrDate.FormatDateTimeToString(timezone, formatDateTime),
                    IsActive = retr.IsActive,
                    IsActiveLabel = retr.IsActiveLabel,
                    Priority = retr.Priority,
                    DestTypeSelect = Localize.DestinationType(retr.DestTypeID),
                    DestExpr = retr.DestExprID,
                    DestExprValue = retr.DestExprValue,
                    RouteByString = retr.RouteByString,
                    RouteByStringExpr = retr.RouteByStringExpr,
                    IsRestrict = retr.IsRestrict,
                    IsRestrictLabel = retr.IsRestrictLabel,
                    ValidDay = retr.ValidDay,
                    ValidBeginTime = retr.ValidBeginTime,
                    ValidEndTime = retr.ValidEndTime,
                    AllowLoopBack = retr.AllowLoopBack.Value,
                    AllowLoopBackLabel = retr.AllowLoopBackLabel,
                };
            }
        }

        /// <summary>
        /// Saves one route. It re-checks the restriction rules and copies the model into an
        /// IBRoute, giving blank values for the time window when the route is unrestricted.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Record>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(Record model, CancellationToken cancellationToken)
            {
                // The same rules as RecordValidator are enforced here by throwing. A restricted
                // route needs a day list, and when both times are given the end must come strictly
                // after the begin.
                if (model.IsRestrict)
                {
                    if (String.IsNullOrEmpty(model.ValidDay))
                    {
                        throw new ArgumentNullException("ValidDay", ErrorMessage.RequiredValidDay);
                    }
                    if (!String.IsNullOrEmpty(model.ValidBeginTime) && !String.IsNullOrEmpty(model.ValidEndTime))
                    {
                        // ParseExact throws a FormatException if either time is not in "HH:mm"
                        // form, so malformed times that reach this point stop the save.
                        var formatedValidBeginTime = DateTime.ParseExact(model.ValidBeginTime, "HH:mm", CultureInfo.InvariantCulture);
                        var formatedValidEndTime = DateTime.ParseExact(model.ValidEndTime, "HH:mm", CultureInfo.InvariantCulture);

                        if (formatedValidEndTime <= formatedValidBeginTime)
                        {
                            throw new ArgumentNullException("ValidEndTime", ErrorMessage.InvalidEndTime);
                        }
                    }
                }

                // SyncObjectID and the three time-window fields start empty. An unrestricted route
                // is saved with no days or times, even if the model carried some.
                var iBRoute = new IBRoute
                {
                    IsActive = model.IsActive,
                    Priority = model.Priority,
                    DestTypeID = model.DestTypeID,
                    DestExprID = model.DestExpr,
                    RouteByString = model.RouteByString,
                    IsRestrict = model.IsRestrict,
                    AllowLoopBack = model.AllowLoopBack,
                    SyncObjectID = "",
                    ValidDay = "",
                    ValidBeginTime = "",
                    ValidEndTime = "",
                };

                if (iBRoute.IsRestrict)
                {
                    // The last character of the day list is dropped, e.g. a 6-character value is
                    // stored as its first 5. The empty-ValidDay check above keeps Substring from
                    // getting a negative length.
                    iBRoute.ValidDay = model.ValidDay.Substring(0, model.ValidDay.Length - 1);
                    iBRoute.ValidBeginTime = ConversionUtils.ConvertToString(model.ValidBeginTime);
                    iBRoute.ValidEndTime = ConversionUtils.ConvertToString(model.ValidEndTime);
                }

                // A blank or whitespace id becomes 0. Any other value must parse as an int, or
                // int.Parse throws before the save.
                iBRoute.IBRouteID = string.IsNullOrWhiteSpace(model.IBRouteID) == false ? int.Parse(model.IBRouteID) : 0;

                _adminManager.SaveIBRoute(iBRoute);
            }
        }

        /// <summary>
        /// Ids are the route ids as strings, each of which must parse as an int.
        /// </summary>
        public class DeleteRecords : IRequest
        {
            public string[] Ids { get; set; }
        }

        public sealed class DeleteCommandHandler : IRequestHandler<DeleteRecords>
        {
            private readonly IAdminManager _adminManager;

            public DeleteCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// All ids are parsed before anything is deleted, so one non-numeric id throws and
            /// nothing is removed. An empty array skips the manager call entirely.
            /// </summary>
            public async Task Handle(DeleteRecords model, CancellationToken cancellationToken)
            {
                var targetIds = new List<int>();

                foreach (string id in model.Ids)
                    targetIds.Add(int.Parse(id));

                if (model.Ids.Any())
                    _adminManager.DeleteIBRouteList(targetIds);
            }
        }
    }
}
