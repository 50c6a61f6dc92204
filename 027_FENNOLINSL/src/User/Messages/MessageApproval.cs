using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Common;
using MediatR;
using WelsaRix.Web.Localization.User.SideNav;

namespace FENNOLIN.SL.User.Messages.MessageApproval
{
    /// <summary>
    /// The message menu's approval folder (system folder 1011), shown to a user who may approve
    /// messages.
    /// </summary>
    public class Query : IRequest<Model>
    {
        public string UserId { get; set; }
    }

    public class Model
    {
        public bool AllowApproval { get; set; }
        public MenuViewModel Folder { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, Model>
    {
        private readonly IObjRetrieval _objRetrieval;

        public QueryHandler(IObjRetrieval objRetrieval)
        {
            _objRetrieval = objRetrieval;
        }

        public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
        {
            // The user's own preference (no delegator, no profile), as the toolbar reads it.
            var usrPref = _objRetrieval.GetUserPreference(0, 0);
            return new Model
            {
                AllowApproval = usrPref.AllowApproval,
                Folder = new MenuViewModel
                {
                    Text = Navigation.UsrMsgApproval,
                    Value = ((int)Folders.MessageApproval).ToString(),
                    Category = "0"
                }
            };
        }
    }
}
