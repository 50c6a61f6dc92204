using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: registers the channels of an agent's module; answered with no value.
    /// </summary>
    public class RegisterFaxChannelRequestModel : IRequest
    {
        public int AgentId { get; set; }
        public string Module { get; set; }
        public int Channels { get; set; }
    }
}
