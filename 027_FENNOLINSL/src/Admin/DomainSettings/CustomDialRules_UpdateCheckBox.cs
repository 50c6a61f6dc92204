/*
 * Turns a custom dialing rule's active checkbox on or off by saving a DomainCustomRule that
 * carries only its CustomID and the new IsActive flag.
 */
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainSettings
{
  public class CustomDialRules_UpdateCheckBox
  {
    public class Model : IRequest
    {
      public string CustomID { get; set; }

      public bool IsActive { get; set; }
    }

    public sealed class CommandHandler : IRequestHandler<Model>
    {
      private readonly IAdminManager _adminManager;

      public CommandHandler(IAdminManager adminManager) => _adminManager = adminManager;

      public async Task Handle(Model model, CancellationToken cancellationToken)
      {
        // No other field is set, so DialString, ReplaceWith, AppendWith and DomainID reach
        // SaveDmnCustomDialingRule at their default values; the create command uses the same save
        // method with those fields filled.
        DomainCustomRule customRule = new DomainCustomRule {
          CustomID = model.CustomID.ConvertToInt(),
          IsActive = model.IsActive.ToBool()
        };
        _adminManager.SaveDmnCustomDialingRule(customRule);
      }
    }//CommandHandler
  }//CustomDialRules_UpdateCheckBox
}//FENNOLIN.SL.Admin
