using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reports the result of a sent fax.
    /// </summary>
    public class OutboundRequestModel : IRequest<ResponseModel<bool>>
    {
        public FENNOLIN.Entity.Job.FaxJobOut OutJob { get; set; }
    }
}
