using FENNOLIN.Entity.Job;
using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// Asks for the next render job from the queue; it carries nothing, the handler picks the job.
    /// </summary>
    public class RenderJobQueueRequestModel : IRequest<ResponseModel<PickAndDropJob>>
    {
    }
}
