/*
 * Records the result of an outbound fax job by passing request.OutJob to
 * IMsgManager.UpdateOBResult, then replies with a boolean.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.Log;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.BP.IF.Msg;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class Outbound : IRequestHandler<OutboundRequestModel, ResponseModel<bool>>
    {
        private readonly IMsgManager _manager;

        public Outbound(IMsgManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle Sending
        /// </summary>
        public async Task<ResponseModel<bool>> Handle(OutboundRequestModel request, CancellationToken cancellationToken)
        {
            // Data is preset to true and never changed, so true only says that no exception
            // escaped. Any value from UpdateOBResult is ignored.
            ResponseModel<bool> response = new ResponseModel<bool>() { Data = true };

            try
            {
                Parallel.Invoke(
                    () => _manager.UpdateOBResult(request.OutJob));
            }
            catch (GARTEVIOException ex)
            {
                // Both branches log under API/BUS and rethrow, so a failure never shows up as
                // false.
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
