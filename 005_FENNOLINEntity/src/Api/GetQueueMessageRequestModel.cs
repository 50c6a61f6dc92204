using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: takes the next queued fax job for an agent's module and port.
    /// </summary>
    public class GetQueueMessageRequestModel : IRequest<ResponseModel<FENNOLIN.Entity.Job.FaxJobQ>>
    {
        public int AgentId { get; set; }
        public string Module { get; set; }
        public int Port { get; set; }
    }
}
