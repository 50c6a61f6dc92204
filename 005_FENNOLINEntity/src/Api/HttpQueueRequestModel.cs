using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Takes the next job of the HTTP dispatch queue.
    /// </summary>
    public class HttpQueueRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Job.QJob>>
    {
    }
}
