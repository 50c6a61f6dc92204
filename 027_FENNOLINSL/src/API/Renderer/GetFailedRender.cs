/*
 * Serves a job's failed renders. Handle turns the request's JobId into a long, asks the message
 * manager for the joined failed-render text and returns that text as the response's Data. Any
 * exception is logged as a critical rendering-manager error and then rethrown, so a failed call
 * returns no response object.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Msg;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using FENNOLIN.SL.Extension;
using MediatR;

namespace FENNOLIN.SL.API.Renderer
{
    /// <summary>
    /// The failed renders of a job (GET api/renderer/jobq_failed?jobId=), as "renderingID&amp;&amp;sourceID" entries joined by "||".
    /// </summary>
    public sealed class GetFailedRender : IRequestHandler<GetFailedRenderRequestModel, ResponseModel<string>>
    {
        private readonly IMsgManager _msgManager;
        public GetFailedRender(IMsgManager msgManager)
        {
            _msgManager = msgManager;
        }

        public async Task<ResponseModel<string>> Handle(GetFailedRenderRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<string>();
            try
            {
                response.Data = _msgManager.GetFailedRender(request.JobId.ConvertToLong());
            }
            catch (Exception e)
            {
                LoggerManager.LogError(e, ErrorGroup.RenderingManager, ErrorLevel.Critical);
                // A throw without an operand rethrows the caught exception and keeps its original
                // stack trace.
                throw;
            }
            return response;
        }
    }
}
