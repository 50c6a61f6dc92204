/*
 * Builds the grid of fax channel groups for one agent as a MediatR query. The handler fetches rows
 * from GetChannelGroupDt for the agent id, projects each dictionary-shaped row into a Record, then
 * narrows the sequence with Search and orders it with Sort. Skip and Take are copied from the
 * query onto the result, while Total and Records cover every record that passed the search. The
 * Select, Where and OrderBy steps are deferred, so Count() runs the whole pipeline and each later
 * enumeration of Records runs it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentPortsGroupGrid
    {
        public class Model : Pagination, IRequest
        {
            public Model()
            {
                Records = Enumerable.Empty<Record>();
            }
            public IEnumerable<Record> Records { get; set; }
        }

        public class Record
        {
            public string Id { get; set; }
            public string AgentID { get; set; }
            public string ChannelGrpName { get; set; }
            public string ChannelGrpDesc { get; set; }
            public int TotalCount { get; set; }
        }

        public class Query : Pagination, IRequest<Model>
        {
            private string _SearchText;
            public string AgentID { get; set; }

            /// <summary>
            /// Both accessors pass the text through ConvertToString and Trim, so a search of "  fax
            /// " filters on "fax".
            /// </summary>
            public string SearchText
            {
                get { return ConversionUtils.ConvertToString(_SearchText).Trim(); }
                set { _SearchText = ConversionUtils.ConvertToString(value).Trim(); }
            }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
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
                var model = new Model
                {
                    Skip = request.Skip,
                    Take = request.Take
                };

                // Each row is read as a string-keyed dictionary; Id and AgentID call ToString
                // directly, so those two columns need non-null values, while the other fields go
                // through the conversion helpers.
                var records = _gridRetrieval.GetChannelGroupDt(request.AgentID.ConvertToInt()).Select(x =>
                {
                    IDictionary<string, object> data = x;
                    return new Record
                    {
                        Id = data["xChannelGrpID"].ToString(),
                        AgentID = data["xAgentID"].ToString(),
                        ChannelGrpName = data["xChannelGrpName"].ConvertToString(),
                        ChannelGrpDesc = data["xChannelGrpDesc"].ConvertToString(),
                        TotalCount = data["xTotalCount"].ConvertToInt()
                    };
                });
                records = Search(records, request);
                records = Sort(records, request);
                
                // Total counts all filtered records, not one page: with 25 matches and Take 10,
                // Total is 25 and Records holds all 25.
                model.Total = records.Count();
                model.Records = records;
                return model;
            }

            private IEnumerable<Record> Search(IEnumerable<Record> queryable, Query request)
            {
                // For Search Element
                if (!String.IsNullOrEmpty(request.SearchText))
                {
                    // Matching is a case-insensitive substring test on name, description or the
                    // count as text, so the search "3" keeps a group whose TotalCount is 13;
                    // ChannelGrpName is lowered without conversion, so it must not be null.
                    queryable = queryable.Where(q => q.ChannelGrpName.ToLower().Contains(request.SearchText.ToLower())
                    || q.ChannelGrpDesc.ConvertToString().ToLower().Contains(request.SearchText.ToLower())
                    || q.TotalCount.ConvertToString().ToLower().Contains(request.SearchText.ToLower())
                    );
                }
                return queryable;
            }

            private IEnumerable<Record> Sort(IEnumerable<Record> queryable, Query request)
            {
                // Sorting applies only when both SortBy and Direction are set; otherwise the
                // source order is kept.
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    // "ASC" in any case and with surrounding spaces sorts ascending; every other
                    // non-empty direction sorts descending.
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // SortBy is matched case-sensitively against lowercase keys, so
                        // "TotalCount" or an unknown column falls through and leaves the sequence
                        // unsorted.
                        switch (request.SortBy)
                        {
                            case "channelgrpname":
                                queryable = queryable.OrderBy(x => x.ChannelGrpName);
                                break;
                            case "channelgrpdesc":
                                queryable = queryable.OrderBy(x => x.ChannelGrpDesc);
                                break;
                            case "totalcount":
                                queryable = queryable.OrderBy(x => x.TotalCount);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "channelgrpname":
                                queryable = queryable.OrderByDescending(x => x.ChannelGrpName);
                                break;
                            case "channelgrpdesc":
                                queryable = queryable.OrderByDescending(x => x.ChannelGrpDesc);
                                break;
                            case "totalcount":
                                queryable = queryable.OrderByDescending(x => x.TotalCount);
                                break;
                        }
                    }
                }

                return queryable;
            }
        }
    }
}
