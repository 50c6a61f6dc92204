using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Dispatch API: asks whether a sender passes the gateway's filter; answers "True"/"False".
    /// </summary>
    public class FilterGatewayRequestModel : IRequest<ResponseModel<string>>
    {
        public string Email { get; set; }
        public GatewayType GatewayType { get; set; }
    }
}
