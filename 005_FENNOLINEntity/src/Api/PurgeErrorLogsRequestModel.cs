using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Purges one batch of the error log; Data tells whether more remain.
    /// </summary>
    public class PurgeErrorLogsRequestModel : IRequest<ResponseModel<bool>>
    {
    }
}
