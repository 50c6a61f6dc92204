using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Takes the next job of the internal dispatch queue.
    /// </summary>
    public class InternalQueueRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Job.QJob>>
    {
    }
}
