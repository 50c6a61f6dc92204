/*
 * Passes one finished rendering from the render agent to the message manager. Handle converts the
 * request's string ids and copies its document, page count, size, path and status into a
 * WFRenderJob for UpdateWFRendering. Nothing is returned; any exception is logged as a critical
 * rendering-manager error and rethrown.
 */
using System;
using System.Linq;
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
    /// One rendering the render agent made for a job (PUT api/renderer/wf); a first render carries no rendering id.
    /// </summary>
    public sealed class UpdateWfRendering : IRequestHandler<UpdateWfRequestModel>
    {
        private readonly IMsgManager _msgManager;
        public UpdateWfRendering(IMsgManager msgManager)
        {
            _msgManager = msgManager;
        }

        public async Task Handle(UpdateWfRequestModel request, CancellationToken cancellationToken)
        {
            try
            {
                // Xsacts may be null: it is replaced by an empty sequence before Select, so
                // XsactList becomes an empty list instead of throwing. StorageID is the only id
                // converted to int; JobID, SourceID, RenderingID and each xsact become longs.
                _msgManager.UpdateWFRendering(new WFRenderJob
                {
                    JobID = request.JobId.ConvertToLong(),
                    RenderDoc = request.RenderDoc,
                    XsactList = (request.Xsacts ?? Enumerable.Empty<string>()).Select(x => x.ConvertToLong()).ToList(),
                    PageCount = request.PageCount,
                    FileSize = request.Size,
                    FinalPath = request.Path,
                    StorageID = request.StorageId.ConvertToInt(),
                    Status = request.RenderStatus,
                    ErrorInfo = request.ErrorInfo,
                    SourceID = request.SourceId.ConvertToLong(),
                    RenderingID = request.RenderingId.ConvertToLong(),
                    IsReRender = request.IsReRender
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
