/*
 * Builds a FaxAgent holding only the agent id, active channels and utilization. It then calls
 * IFAManager.UpdateFAStatus with that agent and the request Status. Failures are logged under
 * API/BUS and rethrown.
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
    public sealed class UpdateFaxAgentConfig : RequestHandler<UpdateFaxAgentConfigRequestModel>
    {
        private readonly IFAManager _manager;

        public UpdateFaxAgentConfig(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle Update fax agent config
        /// </summary>
        protected override void HandleCore(UpdateFaxAgentConfigRequestModel model)
        {
            try
            {
                Parallel.Invoke(
                    () => {
                        // Only AgentID, ActiveChannels and Utilization are set, and every other
                        // FaxAgent member keeps its default. The status travels as a separate
                        // argument rather than on the entity.
                        FENNOLIN.Entity.Fax.FaxAgent agent = new FENNOLIN.Entity.Fax.FaxAgent()
                        {
                            AgentID = model.AgentId,
                            ActiveChannels = model.ActiveChans,
                            Utilization = model.Utilization  
                        };

                        _manager.UpdateFAStatus(agent, model.Status);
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
