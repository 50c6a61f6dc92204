/*
 * Imports custom dialing rules for one domain by passing the parsed domain ID and the raw ImportDR
 * text straight to the admin manager.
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
  public class CustomDialRules_Import
  {
    public class Model : IRequest
    {
      public string DomainId { get; set; }

      public string ImportDR { get; set; }
    }

    public sealed class CommandHandler : IRequestHandler<Model>
    {
      private readonly IAdminManager _adminManager;

      public CommandHandler(IAdminManager adminManager) => _adminManager = adminManager;

      public async Task Handle(Model model, CancellationToken cancellationToken)
      {
        // The parse result is ignored, so a missing or non-numeric DomainId leaves domId at 0 and
        // the import still runs with that value.
        long.TryParse(model.DomainId, out long domId);
        _adminManager.ImportDmnCustomDialingRule(domId, model.ImportDR);
      }
    }//CommandHandler
  }//CustomDialRules_Import
}//FENNOLIN.SL.Admin
