/*
 * Two request handlers read from a fax agent's queue: one returns the queued fax job for an agent,
 * module and port, and the other returns the raw bytes of a fax image by its id. Both hand their
 * single manager call to Parallel.Invoke, leave Message unset, and put the manager's result
 * straight into Data, so a null result reaches the caller as null Data. Failures are logged under
 * the fax group at diagnostic level and rethrown.
 */
using FENNOLIN.BP.IF.Fax;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using FENNOLIN;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.FaxAgent
{
    public sealed class GetMessageQueue : IRequestHandler<GetQueueMessageRequestModel, ResponseModel<FaxJobQ>>
    {
        private readonly IFAManager _manager;

        public GetMessageQueue(IFAManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<FaxJobQ>> Handle(GetQueueMessageRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<FaxJobQ>();

            try
            {
                // Parallel.Invoke with one action runs it synchronously and wraps any failure in
                // AggregateException, so the GARTEVIOException catch below does not match it; both
                // paths reach the general catch.
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    // Module and port go to the manager as separate arguments, rather than being
                    // folded into one key string as in the channel lookup.
                    response.Data = _manager.GetFaxQueue(request.AgentId, request.Module, request.Port);
                });
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Fax, ErrorLevel.Diagnostic);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Fax, ErrorLevel.Diagnostic);
                throw;
            }

            return response;
        }
    }

    public sealed class GetImageQueue : IRequestHandler<GetQueueImageRequestModel, ResponseModel<byte[]>>
    {
        private readonly IFAManager _manager;

        public GetImageQueue(IFAManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<byte[]>> Handle(GetQueueImageRequestModel request, CancellationToken cancellationToken)
        {
            // Data starts null and changes only when GetFaxImage returns; a failure leaves through
            // the rethrow, so no half-filled response is returned.
            var response = new ResponseModel<byte[]>() { Data = null };

            try
            {
                System.Threading.Tasks.Parallel.Invoke(() =>
                {
                    // The image is found by ImgId alone; no agent, module or port is involved.
                    response.Data = _manager.GetFaxImage(request.ImgId);
                });
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Fax, ErrorLevel.Diagnostic);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(ex, ErrorGroup.Fax, ErrorLevel.Diagnostic);
                throw;
            }

            return response;
        }
    }
}
