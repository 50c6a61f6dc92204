using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the dispatch API: Resolves a gateway sender to its user id (below 3: not authorised).
    /// </summary>
    public class AuthGatewayRequestModel : IRequest<ResponseModel<long>>
    {
        public string Email { get; set; }
        public GatewayType GatewayType { get; set; }
    }
}
