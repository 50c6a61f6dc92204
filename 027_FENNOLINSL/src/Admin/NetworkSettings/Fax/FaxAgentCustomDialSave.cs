/*
 * Creates an active custom dialing rule for an agent from a serialized form. The form arrives as a
 * JSON array of name/value pairs, which the handler turns into a dictionary and maps onto an
 * AgentCustomRule before saving it.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Context;
using Newtonsoft.Json;
using System.Linq;
using FENNOLIN.Entity.Fax;
using FENNOLIN.SL.Extension;
using FENNOLIN.SL.Common;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Represents fax Switch Custom Dialing Rule CRUD action handlers
    /// </summary>
    public class FaxAgentCustomDialSave
    {
        public class Model : IRequest
        {
            public string AgentID { get; set; }

            public string FormData { get; set; }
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
                // Duplicate field names make ToDictionary throw, and a missing field makes the
                // lookups below throw KeyNotFoundException.
                var formFields = JsonConvert.DeserializeObject<List<FormModel>>(model.FormData).ToDictionary(a => a.Name, a => a.Value);

                var acr = new AgentCustomRule
                {
                    AgentID = model.AgentID.ConvertToInt(),
                    DialString = formFields["DialString"],
                    ReplaceWith = formFields["ReplaceWith"].ToLowerInvariant().Equals("r") ? formFields["txtCustDRValue"] : string.Empty,
                    IsActive = true,
                    AppendWith = formFields["ReplaceWith"].ToLowerInvariant().Equals("a") ? formFields["txtCustDRValue"] : string.Empty
                };

                _adminManager.SaveAgentCustomDialingRule(acr);
            }
        }
    }
}
