/*
 * Passes AgentID and MsgAge to IFAManager.ResetQueue to reset an agent's queue. Nothing is
 * returned, and failures are logged under API/BUS and rethrown.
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
    public sealed class ResetQueue : RequestHandler<ResetQueueRequestModel>
    {
        private readonly IFAManager _manager;

        public ResetQueue(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle reset queue
        /// </summary>
        protected override void HandleCore(ResetQueueRequestModel message)
        {
            try
            {
                // Parallel.Invoke waits for its one action, so the reset has finished, or failed,
                // before HandleCore returns.
                Parallel.Invoke(
                    () => _manager.ResetQueue(message.AgentID, message.MsgAge));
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
