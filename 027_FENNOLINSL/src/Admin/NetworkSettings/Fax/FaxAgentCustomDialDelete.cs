/*
 * Handles a request to delete agent custom dialing rules in bulk. The handler receives an array of
 * rule IDs and passes them to the admin manager as a list.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Represents agent Custom Dialing Rule CRUD action handlers
    /// </summary>
    public class FaxAgentCustomDialDelete
    {
        public class Model : IRequest
        {
            public int[] Ids { get; set; }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // An empty array skips the manager call. A null Ids array makes Any() throw
                // ArgumentNullException.
                if (model.Ids.Any())
                    _adminManager.DeleteAgentCustomDialingRuleList(model.Ids.ToList());
            }
        }
    }
}
