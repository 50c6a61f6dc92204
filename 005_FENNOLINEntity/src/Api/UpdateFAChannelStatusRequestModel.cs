using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Fax agent API: reports a channel's state together with its agent's; the members of ChannelStatusResponse; answered with no value.
    /// </summary>
    public class UpdateFAChannelStatusRequestModel : IRequest
    {
        public int AgentId { get; set; }
        public string Module { get; set; }
        public int Port { get; set; }
        public int ConnectTime { get; set; }
        public int ConnectSpeed { get; set; }
        public int CurrentPage { get; set; }
        public string State { get; set; }
        public bool IsActive { get; set; }
        public int FaActiveChans { get; set; }
        public int FaUtilization { get; set; }
        public bool FaIsStarted { get; set; }
        public string RemoteId { get; set; }
    }
}
