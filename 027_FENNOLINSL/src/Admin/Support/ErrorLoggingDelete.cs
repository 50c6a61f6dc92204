/*
 * Deletes error-log entries through IAdminManager, either the whole log when DeleteAll is set or
 * only the entries whose string Ids convert to longs.
 */
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Admin.Support
{
    public class ErrorLoggingDelete
    {
        public class Model : IRequest
        {
            public string[] Ids { get; set; }
            public bool DeleteAll { get; set; }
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
                // DeleteAll takes precedence, so any Ids sent with it are ignored.
                if (model.DeleteAll)
                    _adminManager.DeleteAllErrorLog();
                else
                {
                    // With DeleteAll false, a null or empty Ids array deletes nothing; otherwise
                    // each Id goes through ConvertToLong before the list is passed on.
                    if (model.Ids != null && model.Ids.Any())
                        _adminManager.DeleteErrorLogList(model.Ids.Select(a => a.ConvertToLong()).ToList());
                }
            }
        }
    }
}
