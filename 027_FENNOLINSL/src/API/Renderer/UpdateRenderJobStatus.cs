/*
 * Records the render agent's final status for a job. Handle packs the request's job id (as a
 * long), status and error text into a RenderDocJob and passes it to the message manager. Nothing
 * is returned; an exception is logged as a critical rendering-manager error and rethrown, so the
 * agent's request fails.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Job;
using FENNOLIN.Log;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.API.Renderer
{
    /// <summary>
    /// The render agent's overall result for a job (PUT api/renderer/job_status): drops the job with its status and error text.
    /// </summary>
    public sealed class UpdateRenderJobStatus : IRequestHandler<UpdateJobStatusRequestModel>
    {
        private readonly IMsgManager _msgManager;
        public UpdateRenderJobStatus(IMsgManager msgManager)
        {
            _msgManager = msgManager;
        }

        public async Task Handle(UpdateJobStatusRequestModel request, CancellationToken cancellationToken)
        {
            try
            {
                // Only these three properties are set; every other RenderDocJob member keeps the
                // value a new instance starts with.
                _msgManager.UpdateRenderingStatus(new RenderDocJob
                {
                    RenderJobID = request.JobId.ConvertToLong(),
                    RenderStatus = request.Status,
                    ErrorInfo = request.Error
                });
            }
            catch (Exception e)
            {
                LoggerManager.LogError(e, ErrorGroup.RenderingManager, ErrorLevel.Critical);
                throw;
            }
        }
    }
}
