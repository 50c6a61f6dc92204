using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Takes the next job of the file dispatch queue.
    /// </summary>
    public class FileQueueRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Job.QJob>>
    {
    }
}
