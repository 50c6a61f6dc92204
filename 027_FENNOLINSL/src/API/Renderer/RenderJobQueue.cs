/*
 * Hands the render agent its next job. Handle asks the message manager to pick one and wraps
 * whatever it returns in a ResponseModel. A failure while picking is logged as a critical
 * rendering-manager error and rethrown unchanged, so the caller sees the same exception and gets
 * no response.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using FENNOLIN.Log;
using MediatR;

namespace FENNOLIN.SL.API.Renderer
{
    /// <summary>
    /// Picks the next render job for the render agent (GET api/renderer/jobq); no job leaves Data null.
    /// </summary>
    public sealed class RenderJobQueue : IRequestHandler<RenderJobQueueRequestModel, ResponseModel<PickAndDropJob>>
    {
        private readonly IMsgManager _msgManager;
        public RenderJobQueue(IMsgManager msgManager)
        {
            _msgManager = msgManager;
        }

        public async Task<ResponseModel<PickAndDropJob>> Handle(RenderJobQueueRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<PickAndDropJob>();
            try
            {
                // No filtering or mapping happens here; the picked job object is returned as it
                // is.
                response.Data = _msgManager.PickJob();
            }
            catch (Exception e)
            {
                LoggerManager.LogError(e, ErrorGroup.RenderingManager, ErrorLevel.Critical);
                throw;
            }
            return response;
        }
    }
}
