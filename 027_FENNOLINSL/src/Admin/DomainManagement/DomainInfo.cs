/*
 * Reads one domain for display and writes back its name and description, using MediatR requests.
 * QueryHandler loads the domain by the id in the request. It copies the domain's fields, its two
 * user summaries and its creation date (formatted for the signed-in user) into a Model. The same
 * Model class is also the save command, so the form can post back what it was given and
 * CommandHandler applies it.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainManagement
{
    /// <summary>
    /// The signed-in administrator's own domain (Manage > Domain): its name, description, state
    /// and user counts, with and without child domains; the save renames and describes it.
    /// </summary>
    public class DomainInfo
    {
        public class Query : IRequest<Model>
        {
            public string initType { get; set; }
            public string DomainId { get; set; }
            public string DomainName { get; set; }
            public string UserId { get; set; }
        }

        /// <summary>
        /// Doubles as the save request: because it implements IRequest, the object the query
        /// returns can be sent back unchanged to CommandHandler.
        /// </summary>
        public class Model : IRequest
        {
            public string DomainID { get; set; }
            public string DomainName { get; set; }
            public string Description { get; set; }
            public bool Active { get; set; }
            public string CrDate { get; set; }
            /// <summary>
            /// The first three totals come from domain.Summary, the three ChildDomain totals from
            /// domain.SummaryInclChild.
            /// </summary>
            public int TotalUser { get; set; }
            public int TotalSyncUser { get; set; }
            public int TotalNonSyncUser { get; set; }
            public int TotalUserChildDomain { get; set; }
            public int TotalSyncUserChildDomain { get; set; }
            public int TotalNonSyncUserChildDomain { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            /// <summary>
            /// Only DomainId is read from the request, and it goes through ConvertToLong before the
            /// lookup. CrDate is turned into text here with the signed-in user's context, so the
            /// Model carries a display string rather than a date.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var domain = _objRetrieval.GetDomain(request.DomainId.ConvertToLong());
                return await Task.FromResult(new Model
                {
                    DomainID = domain.DomainID.ToString(),
                    DomainName = domain.DomainName,
                    Description = domain.Description,
                    Active = domain.IsActive,
                    CrDate = domain.CrDate.FormatDateTimeToString(_authUserContext),
                    TotalUser = domain.Summary.TotalUser,
                    TotalSyncUser = domain.Summary.TotalSyncUser,
                    TotalNonSyncUser = domain.Summary.TotalNonSyncUser,
                    TotalUserChildDomain = domain.SummaryInclChild.TotalUser,
                    TotalSyncUserChildDomain = domain.SummaryInclChild.TotalSyncUser,
                    TotalNonSyncUserChildDomain = domain.SummaryInclChild.TotalNonSyncUser,
                });
            }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;

            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Only the name and description change; the rest of the stored domain is kept.
            /// </summary>
            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // The domain is loaded again by id before the two fields are assigned. SaveDomain
                // therefore receives the stored object with its state, dates and summaries as they
                // are now, not as the form last saw them.
                var domain = _objRetrieval.GetDomain(model.DomainID.ConvertToLong());
                domain.DomainName = model.DomainName;
                domain.Description = model.Description;
                _adminManager.SaveDomain(domain);
                await Task.CompletedTask;
            }
        }
    }
}
