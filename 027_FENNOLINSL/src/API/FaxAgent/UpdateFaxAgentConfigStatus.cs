/*
 * Passes an agent id, a config path and a service path to IFAManager.UpdateFAConfig. The handler
 * returns nothing and logs, then rethrows, any failure under API/BUS.
 */
using System;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Fax;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class UpdateFaxAgentConfigStatus : RequestHandler<UpdateFaxAgentConfigStatusRequestModel>
    {
        private readonly IFAManager _manager;

        public UpdateFaxAgentConfigStatus(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle Update fax agent config status
        /// </summary>
        protected override void HandleCore(UpdateFaxAgentConfigStatusRequestModel model)
        {
            try
            {
                // The paths are forwarded exactly as given, and HandleCore returns only after
                // UpdateFAConfig has finished.
                Parallel.Invoke(
                    () => _manager.UpdateFAConfig(model.AgentId, model.ConfigPath, model.ServicePath)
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
