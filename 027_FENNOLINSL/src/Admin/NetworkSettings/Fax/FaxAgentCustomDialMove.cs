/*
 * Reorders an agent's custom dialing rules. The Command string selects the operation: up and down
 * both call the swap operation, and rearrange moves the rule identified by CustomID to the row
 * given in RowNumber.
 */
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
    public class FaxAgentCustomDialMove
    {
        public class Model : IRequest
        {
            public string CustomID { get; set; }
            public string Command { get; set; }
            public string RowNumber { get; set; }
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
                // Any Command other than "1", "2" or "3" falls through without doing anything.
                switch (model.Command)
                {
                    case "1": //up
                        // The swap receives the command code itself as its second argument, 1 for
                        // up or 2 for down, which is why the two cases look identical.
                        _adminManager.SwapAgentCustomDialingRule(model.CustomID.ConvertToInt(), model.Command.ConvertToInt());
                        break;
                    case "2": //down
                        _adminManager.SwapAgentCustomDialingRule(model.CustomID.ConvertToInt(), model.Command.ConvertToInt());
                        break;
                    case "3": // rearrange
                        _adminManager.MoveAgentCustomDialingRule(model.CustomID.ConvertToInt(), model.RowNumber.ConvertToInt());
                        break;
                }
            }
        }
    }
}
