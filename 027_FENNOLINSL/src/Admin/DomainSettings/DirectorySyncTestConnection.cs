/*
 * Answers a MediatR query by asking the admin manager to authenticate against a directory server
 * with the given provider, server, user name and password, and returns its boolean result.
 */
namespace FENNOLIN.SL.Admin.DomainSettings
{
	using System.Threading;
	using System.Threading.Tasks;

	using MediatR;


	using FENNOLIN.BP.IF.Dir;
	using FENNOLIN.SL.Extension;

	public class DirectorySyncTestConnection
	{
		public class Model : DirectorySync.TestConnModel, IRequest<bool>
		{
		}

		public sealed class QueryHandler : IRequestHandler<Model, bool>
		{
			private readonly IAdminManager _adminManager;

			public QueryHandler(IAdminManager adminManager)
			{
				_adminManager = adminManager;
			}

			public async Task<bool> Handle(Model model, CancellationToken cancellationToken)
			{
				// The password is converted with ConvertToString before the call.
				return _adminManager.TestSyncAuthentication(model.Provider.Value,
					model.Server, model.UserName, model.Password.ConvertToString());
			}
		}
	}
}
