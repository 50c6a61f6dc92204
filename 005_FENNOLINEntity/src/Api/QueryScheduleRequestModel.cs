using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Releases the scheduled messages that are due.
    /// </summary>
    public class QueryScheduleRequestModel : IRequest<ResponseModel<string>>
    {
    }
}
