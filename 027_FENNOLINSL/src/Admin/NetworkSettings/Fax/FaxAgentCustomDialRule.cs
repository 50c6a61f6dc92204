/*
 * Returns one page of an agent's custom dialing rules for a grid. The handler loads the rule rows,
 * projects each into a Record and counts the full set into Total. It then applies Skip and Take
 * from the query's pagination fields.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Context;
using MediatR;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.Fax;
using WelsaRix.Web.Localization;
using Newtonsoft.Json;
using System;
using FENNOLIN.BP.IF.Dir;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Represents agent Custom Dialing Rule CRUD action handlers
    /// </summary>
    public class FaxAgentCustomDialRule
    {
        public class Model : Common.Pagination
        {
            public Model()
            {
                this.Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }
        }

        /// <summary>
        /// One grid row. Every field except Seq and IsActive is kept as a string converted from the
        /// data row.
        /// </summary>
        public class Record
        {
            public string Id { get; set; }
            public string AgentID { get; set; }
            public string ChannelID { get; set; }
            public int Seq { get; set; }
            public string DialString { get; set; }
            public string ReplaceWith { get; set; }
            public bool IsActive { get; set; }
            public string AppendWith { get; set; }
        }

        public class Query : Common.Pagination, IRequest<Model>
        {
            public string AgentID { get; set; }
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
                var model = new Model();

                int intAgentID = request.AgentID.ConvertToInt();

                var v = _gridRetrieval.GetAgentCustomDialRuleDt(intAgentID).Select(x =>
                {
                    // Each row is cast to IDictionary<string, object> so its columns can be read
                    // by their x-prefixed names. A missing column key makes the indexer throw.
                    var drv = (IDictionary<string, object>)x;
                    return new Record
                    {
                        Id = drv["xCustomID"].ToString(),
                        AgentID = drv["xAgentID"].ConvertToString(),
                        ChannelID = drv["xChannelID"].ConvertToString(),
                        Seq = drv["xSeq"].ConvertToString().ConvertToInt(),
                        DialString = drv["xDialString"].ConvertToString(),
                        ReplaceWith = drv["xReplaceWith"].ConvertToString(),
                        IsActive = drv["xIsActive"].ToBool(),                
                        AppendWith = drv["xAppendWith"].ConvertToString()
                    };
                }).AsQueryable();

                // Total counts every rule before paging, so the grid can show the full record
                // count while only one page is returned.
                model.Total = v.Count();

                // Paging is applied only when both Take and Skip are present; with Take alone, the
                // full list is returned. Example: Skip 20 and Take 10 over 45 rules yield rows 21
                // to 30, while Total stays 45.
                if (request.Take.HasValue)
                {
                    if (request.Skip.HasValue)
                        v = v.Skip(request.Skip.Value).Take(request.Take.Value);
                };

                model.Records = v;

                return model;
            }
        }
    }
}
