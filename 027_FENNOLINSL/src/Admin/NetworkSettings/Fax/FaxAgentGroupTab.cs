/*
 * Loads and saves the group membership tab for a fax agent. The query picks which agent to show,
 * falling back to the first agent the signed-in user can access, and returns that agent's group
 * list wrapped in a ConfigType. The nested command handler takes the edited list back and sends
 * the entries marked InGroup to the admin manager to create the agent's groups.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Context;
using MediatR;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.ViewModels;
using System.Linq;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentGroupTab
    {
        public class Model : IRequest
        {
            public Model()
            {
            }

            /// <summary>
            /// Passing true fills AgentGroupList with an empty value and an empty source, so a form
            /// can bind to it. The parameterless constructor leaves it null.
            /// </summary>
            public Model(bool setEmptyVal)
            {
                if (setEmptyVal)
                {
                    this.AgentGroupList = new ConfigType<string, IEnumerable<FaxAgentGroup>> { Value = string.Empty, Source = Enumerable.Empty<FaxAgentGroup>() };
                }
            }

            public string AgentID { get; set; }
            public ConfigType<string, IEnumerable<FaxAgentGroup>> AgentGroupList { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string AgentID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
           
            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                //get first available agent user is authorized
                long userId = _authUserContext["FxUserID"].ConvertToLong();
                // The user's accessible fax agents are loaded on every call, even when AgentID is
                // supplied and the list goes unused.
                var fxAgent = DataRetrieval.GetGeneralDataSources(userId, RetrieveTypes.FaxAgent, null).ConvertDataSourcesToXml();

                //AgentID from URL param           
                string strId = !string.IsNullOrEmpty(request.AgentID) ? request.AgentID : fxAgent.Items[0].Value;

                // Convert.ToInt32 throws FormatException when the chosen ID is not numeric.
                var result = _objRetrieval.GetAgentGroupList(Convert.ToInt32(strId));

                return new Model
                {
                    AgentID = strId,
                    AgentGroupList = result.BuildConfigType()
                };
            }

            public sealed class AgentGroupCommandHandler : IRequestHandler<Model>
            {
                private readonly IAdminManager _adminManager;

                public AgentGroupCommandHandler(IAdminManager adminManager)
                {
                    _adminManager = adminManager;
                }

                public async Task Handle(Model model, CancellationToken cancellationToken)
                {
                    // TryParse leaves aid at 0 when AgentID is missing or not a number, and the
                    // create call still runs with that 0.
                    int aid;
                    int.TryParse(model.AgentID, out aid);

                    var agentGIDs = new List<int>();
                    // Only entries with InGroup set are collected, each contributing its AgentID
                    // converted to an int. An empty selection sends an empty list.
                    foreach (var fag in model.AgentGroupList.Source.Where(x => x.InGroup))
                    {
                        agentGIDs.Add(Convert.ToInt32(fag.AgentID));
                    }

                    _adminManager.CreateAgentGroup(aid, agentGIDs);
                }
            }
        }
    }
}
