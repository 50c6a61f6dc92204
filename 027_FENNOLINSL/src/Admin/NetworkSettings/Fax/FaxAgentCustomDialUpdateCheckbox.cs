/*
 * Toggles the active flag of one existing custom dialing rule. It sends a partly filled
 * AgentCustomRule through the same save call that is used to create rules.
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
    /// Represents fax Switch Custom Dialing Rule CRUD action handlers
    /// </summary>
    public class FaxAgentCustomDialUpdateCheckbox
    {
        public class Model : IRequest
        {
            public string CustomID { get; set; }

            public bool IsActive { get; set; }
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
                // Only CustomID and IsActive are set here. AgentID, DialString, ReplaceWith and
                // AppendWith keep their default values.
                var acr = new AgentCustomRule
                {
                    CustomID = model.CustomID.ConvertToInt(),
                    IsActive = model.IsActive.ToBool()
                };

                _adminManager.SaveAgentCustomDialingRule(acr);
            }
        }
    }
}
