/*
 * Deletes a set of custom dialing rules by their IDs in one MediatR command, handing the whole ID
 * list to the admin manager in a single call.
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
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.DomainSettings
{
  public class CustomDialRules_Delete
  {
    public class Model : IRequest
    {
      public int[] Ids { get; set; }
    }

    public sealed class CommandHandler : IRequestHandler<Model>
    {
      private readonly IAdminManager _adminManager;

      public CommandHandler(IAdminManager adminManager) => _adminManager = adminManager;

      public async Task Handle(Model model, CancellationToken cancellationToken)
      {
        // An empty Ids array skips the call, so the manager is only asked to delete when at least
        // one ID came in.
        if (model.Ids.Any())
        {
          _adminManager.DeleteDmnCustomDialingRuleList(model.Ids.ToList());
        }
      }
    }//CommandHandler
  }//CustomDialRules_Delete
}//FENNOLIN.SL.Admin
