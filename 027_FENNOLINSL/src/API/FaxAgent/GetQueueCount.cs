/*
 * Reads how many items are queued for one agent and channel through IFAManager.GetQueueCount and
 * returns that count. Failures are logged under the API group and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Fax;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class GetQueueCount : IRequestHandler<GetQueueCountRequestModel, ResponseModel<int>>
    {
        private readonly IFAManager _manager;

        public GetQueueCount(IFAManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle get queue count
        /// </summary>
        public async Task<ResponseModel<int>> Handle(GetQueueCountRequestModel request, CancellationToken cancellationToken)
        {
            // Data starts at 0, but an error rethrows before the return, so a 0 reply means the
            // manager itself reported 0.
            ResponseModel<int> response = new ResponseModel<int>() { Data = 0 };

            try
            {
                Parallel.Invoke(
                        () => response.Data = _manager.GetQueueCount(request.AgentID, request.Channel));
            }
            catch (GARTEVIOException ex)
            {
                // Both branches log under API/BUS and rethrow, so the mediator's caller sees the
                // failure.
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.API, ErrorLevel.BUS);
                throw;
            }

            return response;
        }
    }
}
