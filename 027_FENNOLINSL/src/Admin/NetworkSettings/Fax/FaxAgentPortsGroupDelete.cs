/*
 * Deletes fax channel groups by id as a MediatR command: the request carries an array of ids, and
 * the handler passes them as a list to the admin manager's DeleteChannelGrpList in one call.
 */
using FENNOLIN.BP.IF.Dir;
using MediatR;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentPortsGroupDelete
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
                // A null or empty id array ends the command without calling the manager.
                if (model.Ids != null && model.Ids.Any())
                {
                    _adminManager.DeleteChannelGrpList(model.Ids.ToList());
                }
            }
        }
    }
}
