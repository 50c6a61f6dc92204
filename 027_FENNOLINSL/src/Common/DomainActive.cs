/*
 * Reports whether fxtb_Domains holds a row whose xDomainID equals the requested DomainId. It runs
 * raw SQL through the Entity Framework context, and the SQL selects a single bit flag: 1 when such
 * a row exists and 0 otherwise.
 */
using MediatR;
using System.Data.Entity;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using FENNOLIN.BP.Identity;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Migration;
using Microsoft.AspNet.Identity;

namespace FENNOLIN.SL.Common
{
	public class DomainActive
	{
		#region Query

		public class Query : IRequest<bool>
		{
			public long DomainId { get; set; }
		}
		#endregion

		#region Handler
		public sealed class QueryHandler : IRequestHandler<Query, bool>
		{
			private readonly WelsaRixDbContext _dbContext;
			private readonly IIdentityCollaborator _identity;

			public QueryHandler(WelsaRixDbContext dbContext, IIdentityCollaborator identity)
			{
				_identity = identity;
				_dbContext = dbContext;
			}

			public async Task<bool> Handle(Query request, CancellationToken cancellationToken)
			{
				var queryResult = _dbContext.Database
					.SqlQuery<bool>("DECLARE @flag AS BIT IF EXISTS (SELECT * FROM fxtb_Domains WHERE xDomainID = @p0) SET @flag = 1 ELSE SET @flag = 0 SELECT @flag", request.DomainId);
				// AnyAsync guards against an empty result set, so that case returns false rather
				// than depending on the default of FirstOrDefaultAsync. Otherwise the selected
				// flag itself is the answer.
				return await queryResult.AnyAsync() && await queryResult.FirstOrDefaultAsync();
			}
		}
		#endregion
	}
}
