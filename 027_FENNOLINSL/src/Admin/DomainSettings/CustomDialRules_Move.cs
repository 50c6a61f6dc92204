/*
 * Reorders a custom dialing rule: commands "1" and "2" ask the admin manager to swap the rule, and
 * command "3" asks it to move the rule using a row number.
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
  public class CustomDialRules_Move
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

      public CommandHandler(IAdminManager adminManager) => _adminManager = adminManager;

      public async Task Handle(Model model, CancellationToken cancellationToken)
      {
        // Command arrives as text, so any value other than "1", "2" or "3" matches no case and the
        // handler returns without calling the manager.
        switch (model.Command)
        {
          case "1":
            // The second argument is the command number itself, so the manager receives 1 or 2
            // from Command rather than a row number.
            _adminManager.SwapDmnCustomDialingRule(model.CustomID.ConvertToInt(), model.Command.ConvertToInt());
            break;
          case "2":
            _adminManager.SwapDmnCustomDialingRule(model.CustomID.ConvertToInt(), model.Command.ConvertToInt());
            break;
          case "3":
            // Only this case reads RowNumber; it is passed with CustomID to the manager's move
            // call.
            _adminManager.MoveDmnCustomDialingRule(model.CustomID.ConvertToInt(), model.RowNumber.ConvertToInt());
            break;
        }//switch
      }
    }//CommandHandler
  }//CustomDialRules_Move
}//FENNOLIN.SL.Admin
