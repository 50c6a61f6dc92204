/*
 * Imports custom dialing rules for one agent. The handler converts the agent ID string to an int
 * and forwards it, with the raw ImportDR text, to the admin manager.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Represents Custom Dialing Rule CRUD action handlers
    /// </summary>
    public class FaxAgentCustomDialImport
    {
        public class Model : IRequest
        {
            public string AgentID { get; set; }

            public string ImportDR { get; set; }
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
               // ImportDR is passed through unchanged; no parsing or checking of the text happens
               // in this handler.
               _adminManager.ImportAgentCustomDialingRule(model.AgentID.ConvertToInt(), model.ImportDR);
            }
        }
    }
}
