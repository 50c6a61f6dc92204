using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Lists the ids of queued jobs left unprocessed.
    /// </summary>
    public class UnproccessedQueueModel : IRequest<ResponseModel<System.Collections.Generic.List<int>>>
    {
    }
}
