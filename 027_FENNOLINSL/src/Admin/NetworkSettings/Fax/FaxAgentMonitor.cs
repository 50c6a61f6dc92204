/*
 * Serves one fax agent's port statuses as a paged, searchable and sortable grid through a MediatR
 * query. The handler looks the agent up by numeric ID and asks the agent's HTTP service for live
 * module status, turning each channel into a Record. If that call fails or returns nothing, it
 * reads stored channel rows instead. Both paths run Search, then Sort, then count, then page. As a
 * result Total reflects the filtering but not the paging.
 */
using FENNOLIN.BL;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using Entity = FENNOLIN.Entity;
using GARTEVIO.ServiceAgent;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentMonitor
    {
        public FaxAgentMonitor()
        {

        }

        /// <summary>
        /// Result page. It gets Skip, Take and Total from Pagination. Records starts empty rather
        /// than null, so a model that gets no records can still be enumerated.
        /// </summary>
        public class Model : Pagination
        {
            public Model()
            {
                this.Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// One row per fax port. The live path leaves ChannelID empty and builds ModuleNo from
        /// module and port. The stored path copies both from the database row.
        /// </summary>
        public class Record
        {
            public string AgentID { get; set; }

            public string ChannelID { get; set; }

            public string ModuleNo { get; set; }

            public int PortNo { get; set; }

            public string PortStatus { get; set; }

            public int? ConnectSpeed { get; set; }

            public int? ConnectTime { get; set; }

            public string RemoteCSID { get; set; }

            public int? CurrentPage { get; set; }
        }

        /// <summary>
        /// AgentID is a string but must parse as an integer, because Handle uses int.Parse and the
        /// fallback uses Convert.ToInt32.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            private string _SearchText;

            public string AgentID { get; set; }
            /// <summary>
            /// Trimmed both when stored and when read, so "  busy " searches as "busy".
            /// </summary>
            public string SearchText
            {
                get
                {
                    return _SearchText.ConvertToString().Trim();
                }
                set
                {
                    _SearchText = value.ConvertToString().Trim();
                }
            }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            /// <summary>
            /// Source of stored channel rows, used only by the fallback path.
            /// </summary>
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IGridRetrieval gridRetrieval)
            {
                _gridRetrieval = gridRetrieval;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // The agent lookup happens outside the try. A non-numeric AgentID or a provider
                // exception therefore reaches the caller instead of falling back to stored rows.
                var agent = ProviderBL.CreateFaxRetrProvider(AppExtensions.DbConnection)
                    .GetAgentByID(int.Parse(request.AgentID));



                if (agent != null)
                {
                    try
                    {

                        // The base URL comes from the agent's stored ServerIP and ServerPort, with
                        // a trailing slash so the relative path appends cleanly.
                        var client = new SelfHostClient($"http://{agent.ServerIP}:{agent.ServerPort}/", agent.ConfigurationPath);

                        // EFDR agents expose status under api/etherfax and all others under
                        // api/faxagent. Either way the request goes to ModuleStatus beneath it.
                        string path = agent.EFDR ? "api/etherfax" : "api/faxagent";
                        path += "/ModuleStatus";
                        var response = await client.Execute<IEnumerable<Entity.Api.ChannelStatusResponse>>(path);
                        if (response != null && response.Any())
                        {
                            var model = new Model
                            {
                                Skip = request.Skip,
                                Take = request.Take,
                            };

                            // Module 2, port 5 gives ModuleNo "2,5". A null RemoteId becomes an
                            // empty string. The projection is lazy, so Records are built each time
                            // the sequence is enumerated.
                            var queryable = response.Select(x => new Record
                            {
                                AgentID = x.AgentId.ToString(),
                                ChannelID = "",
                                ModuleNo = $"{x.Module},{x.Port}",
                                PortNo = x.Port,
                                PortStatus = x.State,
                                ConnectSpeed = x.ConnectSpeed,
                                ConnectTime = x.ConnectTime,
                                RemoteCSID = x.RemoteId ?? "",
                                CurrentPage = x.CurrentPage
                            });


                            queryable = Search(queryable, request);
                            queryable = Sort(queryable, request);

                            // Counted after Search but before paging, so the grid learns how many
                            // filtered rows exist in all. Count enumerates the lazy sequence, and
                            // reading Records later enumerates it again.
                            model.Total = queryable.Count();

                            // Paging applies only when both Take and Skip are set, the same as the
                            // stored-data fallback.
                            if (request.Take.HasValue && request.Skip.HasValue)
                            {
                                queryable = queryable.Skip(request.Skip.Value).Take(request.Take.Value);
                            }

                            model.Records = queryable;

                            return model;
                        }
                        else
                        {
                            // A null or empty live response is turned into an exception so the
                            // catch below serves the stored rows instead.
                            throw new Exception("");
                        }

                    }
                    catch (Exception)
                    {
                        // Any failure in the live path lands here, including the empty-response
                        // case, and the same request is answered from the database. Examples are a
                        // connection error or a response that cannot be read.
                        return await HandleRecordFromDb(request, cancellationToken);
                    }

                }
                else
                {
                    // An unknown agent ID is an error, not an empty grid, and no fallback is
                    // tried.
                    throw new InvalidOperationException();
                }

            }

            /// <summary>
            /// Builds the same Model from stored channel rows. Each row is read as a dictionary
            /// keyed by column name. A missing column throws KeyNotFoundException when the
            /// projection runs, not when GetChannelDt returns.
            /// </summary>
            public async Task<Model> HandleRecordFromDb(Query request, CancellationToken cancellationToken)
            {
                var model = new Model
                {
                    Skip = request.Skip,
                    Take = request.Take,
                };



                // Select is lazy, so rows are converted to Records once for Count and again when
                // Records is read.
                var queryable = _gridRetrieval.GetChannelDt(Convert.ToInt32(request.AgentID))
                    .Select(x =>
                    {
                        var data = (IDictionary<string, object>)x;

                        var record = new Record
                        {
                            AgentID = data["xAgentID"].ConvertToString(),
                            ChannelID = data["xChannelID"].ConvertToString(),
                            ModuleNo = data["xModuleNo"].ConvertToString(),
                            PortNo = data["xPortNo"].ConvertToInt(),
                            PortStatus = data["xPortStatus"].ConvertToString(),
                            ConnectSpeed = data["xConnectSpeed"].ConvertToNullableInt(),
                            ConnectTime = data["xConnectTime"].ConvertToNullableInt(),
                            RemoteCSID = data["xRemoteCSID"] == null ? "" : data["xRemoteCSID"].ToString(),
                            CurrentPage = data["xCurrentPage"].ConvertToNullableInt()
                        };
                        return record;
                    });


                queryable = Search(queryable, request);
                queryable = Sort(queryable, request);

                model.Total = queryable.Count();

                // As in the live path, both Take and Skip must be present. Skip 20 with Take 10
                // returns filtered rows 21 to 30, and Take alone returns every filtered row.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                    {
                        queryable = queryable.Skip(request.Skip.Value).Take(request.Take.Value);
                    }
                }

                model.Records = queryable;

                return model;
            }

            /// <summary>
            /// Case-insensitive substring match over every shown column except AgentID and
            /// ChannelID. Numbers are matched on their text, so searching "2" keeps a row with
            /// PortNo 12 or ModuleNo "3,2". A SearchText that is empty or all spaces leaves the
            /// sequence unfiltered, because the property trims it.
            /// </summary>
            private IEnumerable<Record> Search(IEnumerable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SearchText))
                {
                    queryable = queryable.Where(q =>
                    q.ModuleNo.ToLower().Contains(request.SearchText.ToLower()) ||
                    q.PortNo.ConvertToString().ToLower().Contains(request.SearchText.ToLower()) ||
                    q.PortStatus.ConvertToString().ToLower().Contains(request.SearchText.ToLower()) ||
                    q.ConnectSpeed.ConvertToString().ToLower().Contains(request.SearchText.ToLower()) ||
                    q.ConnectTime.ConvertToString().ToLower().Contains(request.SearchText.ToLower()) ||
                    q.RemoteCSID.ConvertToString().ToLower().Contains(request.SearchText.ToLower()) ||
                    q.CurrentPage.ConvertToString().ToLower().Contains(request.SearchText.ToLower())

                    );
                }
                return queryable;
            }

            /// <summary>
            /// Runs only when both SortBy and Direction are non-empty. Direction is trimmed and
            /// compared to ASC ignoring case, and any other value sorts descending. SortBy must
            /// match one of the lowercase keys exactly; any other value, including a capitalized
            /// one, leaves the order unchanged.
            /// </summary>
            private IEnumerable<Record> Sort(IEnumerable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        switch (request.SortBy)
                        {
                            case "moduleno":
                                queryable = queryable.OrderBy(x => x.ModuleNo);
                                break;
                            case "portno":
                                queryable = queryable.OrderBy(x => x.PortNo);
                                break;
                            case "portstatus":
                                queryable = queryable.OrderBy(x => x.PortStatus);
                                break;
                            case "connectspeed":
                                // For nullable ints the default comparer ranks null below every
                                // value. Ascending order therefore lists ports with no speed
                                // first, and descending order lists them last.
                                queryable = queryable.OrderBy(x => x.ConnectSpeed);
                                break;
                            case "connecttime":
                                queryable = queryable.OrderBy(x => x.ConnectTime);
                                break;
                            case "remotecsid":
                                queryable = queryable.OrderBy(x => x.RemoteCSID);
                                break;
                            case "currentpage":
                                queryable = queryable.OrderBy(x => x.CurrentPage);
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "moduleno":
                                queryable = queryable.OrderByDescending(x => x.ModuleNo);
                                break;
                            case "portno":
                                queryable = queryable.OrderByDescending(x => x.PortNo);
                                break;
                            case "portstatus":
                                queryable = queryable.OrderByDescending(x => x.PortStatus);
                                break;
                            case "connectspeed":
                                queryable = queryable.OrderByDescending(x => x.ConnectSpeed);
                                break;
                            case "connecttime":
                                queryable = queryable.OrderByDescending(x => x.ConnectTime);
                                break;
                            case "remotecsid":
                                queryable = queryable.OrderByDescending(x => x.RemoteCSID);
                                break;
                            case "currentpage":
                                queryable = queryable.OrderByDescending(x => x.CurrentPage);
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Returns the input sequence itself when no sort applies, so Search's filtering is
                // kept either way.
                return queryable;
            }

        }
    }
}
