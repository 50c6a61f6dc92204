using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Purges one batch of the action trail; Data tells whether more remain.
    /// </summary>
    public class PurgeLogsRequestModel : IRequest<ResponseModel<bool>>
    {
    }
}
