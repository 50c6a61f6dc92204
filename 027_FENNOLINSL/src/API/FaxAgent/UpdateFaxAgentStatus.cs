/*
 * Reports one fax channel's state together with its agent's totals. HandleCore builds a FaxAgent
 * from the Fa-prefixed request fields and a FaxChannel from the per-port fields, then passes both,
 * with FaIsStarted, to IFAManager.UpdateChannel. Failures are logged under API/BUS and rethrown.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Fax;
using FENNOLIN.Entity.Fax;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class UpdateFaxAgentStatus : RequestHandler<UpdateFAChannelStatusRequestModel>
    {
        private readonly IFAManager _manager;

        public UpdateFaxAgentStatus(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle Update fax agent
        /// </summary>
        protected override void HandleCore(UpdateFAChannelStatusRequestModel model)
        {
            try
            {
                Parallel.Invoke(
                    () => {
                        // The agent carries only AgentID, ActiveChannels and Utilization, filled
                        // from AgentId, FaActiveChans and FaUtilization. Its other members keep
                        // their defaults.
                        FENNOLIN.Entity.Fax.FaxAgent agent = new FENNOLIN.Entity.Fax.FaxAgent()
                        {
                            AgentID = model.AgentId,
                            ActiveChannels = model.FaActiveChans,
                            Utilization = model.FaUtilization
                        };

                        // Channel fields map under new names: Module to ModuleNo, Port to PortNo,
                        // RemoteId to RemoteCSID and State to PortStatus. Both objects take the
                        // same AgentId, so the agent and the channel always refer to one agent.
                        FaxChannel chan = new FaxChannel()
                        {
                            AgentID = model.AgentId,
                            ConnectSpeed = model.ConnectSpeed,
                            ConnectTime = model.ConnectTime,
                            CurrentPage = model.CurrentPage,
                            ModuleNo = model.Module,
                            PortNo = model.Port,
                            IsActive = model.IsActive,
                            RemoteCSID = model.RemoteId,
                            PortStatus = model.State
                        };

                        _manager.UpdateChannel(agent, chan, model.FaIsStarted);
                    }
                 );
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
        }
    }
}
