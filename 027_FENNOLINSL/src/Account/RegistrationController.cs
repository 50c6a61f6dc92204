/*
 * Registers a new directory user through a user provider bound to the caller's host address and
 * the app's database connection. Failure is reported in the response rather than thrown.
 */
using FENNOLIN.BL.IF.Dir;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Dir;
using FENNOLIN;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace FENNOLIN.SL.Account
{
    using User = FENNOLIN.Entity.Dir.User; // FENNOLIN.SL.User (the User folder) would hide the entity here
	public class GartevioRegistrationModel : IRequest<ResponseModel<string>>
	{
		public User User { get; set; }

		public string Email { get; set; }
	}

	public class RegistrationHandler : IRequestHandler<GartevioRegistrationModel, ResponseModel<string>>
	{
		private readonly IUserBL _manager;

		public RegistrationHandler(HttpContextBase http)
		{
			// The provider is built once per handler instance, so it keeps the client address of
			// the request that created the handler.
			this._manager = BL.ProviderBL.CreateUserProvider(http.Request.UserHostAddress, AppExtensions.DbConnection);
		}

		public async Task<ResponseModel<string>> Handle(GartevioRegistrationModel request, CancellationToken cancellationToken)
		{
			var result = new ResponseModel<string>();
			
			// Any exception from Create becomes an error status with the exception's message. On
			// success the response is returned as newly constructed.
			try
			{
				this._manager.Create(request.User, request.Email);
			}
			catch (System.Exception ex)
			{
				result.Message = ex.Message;
				result.Status = Status.Error.ToString();
			}            

			return result;
		}
	}
}
