/*
 * Asks IFAManager.RescheduleQueue to reschedule an agent's queue, passing AgentID and MsgAge
 * unchanged. No result is returned, and failures are logged under API/BUS and rethrown.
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
    public sealed class RescheduleQueue : RequestHandler<RescheduleQueueRequestModel>
    {
        private readonly IFAManager _manager;

        public RescheduleQueue(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle Reschedule queue
        /// </summary>
        protected override void HandleCore(RescheduleQueueRequestModel model)
        {
            try
            {
                // The call runs to completion before HandleCore returns, because Parallel.Invoke
                // waits for its action.
                Parallel.Invoke(
                    () => _manager.RescheduleQueue(model.AgentID, model.MsgAge));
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
