/*
 * Saves a fax channel group and its selected ports as a MediatR command. The validator requires a
 * non-empty ChannelGrpName and reports a failure against the field name "txtGrpName" with a
 * localized RequiredField message. The handler converts the string ids to integers, builds a
 * FaxChannelGroup and passes it, with the selected port ids, to SaveChannelGrp in a single call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Dir;
using MediatR;
using FENNOLIN.Entity.Fax;
using FluentValidation;
using WelsaRix.Web.Localization.Global;
using FENNOLIN;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentPortsGroupSave
    {
        public class Model : IRequest
        {
            public string AgentID { get; set; }
            public string ChannelGrpID { get; set; }
            public string ChannelGrpName { get; set; }
            public string ChannelGrpDesc { get; set; }
            public int[] SelectedGroupPorts { get; set; }
        }

        public class ModelValidator : AbstractValidator<Model>
        {
            public ModelValidator()
            {
                RuleFor(m => m.ChannelGrpName).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField")
                    .OverridePropertyName("txtGrpName");
            }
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
                // Starts empty so SaveChannelGrp receives a list even when no ports are selected.
                List<int> selectedGrpList = new List<int>();
                var group = new FaxChannelGroup()
                {
                    ChannelGrpID = ConversionUtils.ConvertToInt(model.ChannelGrpID),
                    AgentID = ConversionUtils.ConvertToInt(model.AgentID),
                    ChannelGrpName = ConversionUtils.ConvertToString(model.ChannelGrpName),
                    ChannelGrpDesc = ConversionUtils.ConvertToString(model.ChannelGrpDesc)
                };
                // A null or empty port array leaves the list empty; otherwise the array is copied
                // into it as is, duplicates included.
                if (model.SelectedGroupPorts != null && model.SelectedGroupPorts.Any())
                {
                    selectedGrpList = model.SelectedGroupPorts.ToList();
                }
                _adminManager.SaveChannelGrp(group, selectedGrpList);
            }
        }
    }
}
