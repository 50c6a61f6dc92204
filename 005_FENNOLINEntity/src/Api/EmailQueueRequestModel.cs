using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Takes the next job of the e-mail dispatch queue.
    /// </summary>
    public class EmailQueueRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Job.QJob>>
    {
    }
}
