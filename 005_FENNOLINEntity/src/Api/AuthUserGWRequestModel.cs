using MediatR;

namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// MediatR request of the Dispatch API: checks a gateway user's name and password; answers the user id (-1 on failure).
    /// </summary>
    public class AuthUserGWRequestModel : IRequest<ResponseModel<long>>
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
