using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Resets the given unprocessed jobs for another dispatch.
    /// </summary>
    public class ProcessFailedQueueModel : IRequest<ResponseModel<bool>>
    {
        public System.Collections.Generic.List<int> JobIds { get; set; }
    }
}
