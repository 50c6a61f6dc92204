/*
 * Hands a received fax job, its TIFF data, the server IP and the agent id to
 * IMsgManager.ReceiveMessage, together with fixed extra arguments, and reports success as a
 * boolean. Failures are logged and rethrown.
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
    public sealed class Incoming : IRequestHandler<IncomingRequestModel, ResponseModel<bool>>
    {
        private readonly IMsgManager _manager;

        public Incoming(IMsgManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Handle Receiving
        /// </summary>
        public async Task<ResponseModel<bool>> Handle(IncomingRequestModel request, CancellationToken cancellationToken)
        {
            // Data is preset to true and never changed, so true only means that no exception
            // escaped. Any result from ReceiveMessage is not used.
            ResponseModel<bool> response = new ResponseModel<bool>() { Data = true };

            try
            {
                // The last three arguments are always 2, 0 and a new empty List<long>, whatever
                // the request holds.
                Parallel.Invoke(
                    () =>  
                        _manager.ReceiveMessage(request.InJob, request.Tiff, request.ServerIp, request.Agentid, 2, 0, new System.Collections.Generic.List<long>())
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

            return response;
        }
    }
}
