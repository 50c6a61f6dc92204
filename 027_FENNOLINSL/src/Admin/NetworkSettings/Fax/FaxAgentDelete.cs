/*
 * Deletes a fax agent by ID. The handler converts the AgentID string to an int and passes it to
 * the admin manager.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.ViewModels;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Represents agent Information CRUD action handlers
    /// </summary>
    public class FaxAgentDelete
    {
        public class Model : IRequest
        {
            public string AgentID { get; set; }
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
                int aid = model.AgentID.ConvertToInt();

                // Only positive IDs reach the delete call. A zero or negative result from the
                // conversion is ignored without raising an error.
                if(aid > 0)
                {
                    _adminManager.DeleteFaxAgent(aid);
                }
            }
        }
    }
}
