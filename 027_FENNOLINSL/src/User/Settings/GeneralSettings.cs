using System.Threading;
using System.Threading.Tasks;
using System.Web;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Admin.DomainManagement.Manage;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using static FENNOLIN.SL.Extension.ConversionUtils;

namespace FENNOLIN.SL.User.Settings.GeneralSettings
{
    // The signed-in user's own general settings: the same fields, lists and config entries as the
    // admin's ManageUserGeneralSetting screen for one user (its Model is what the page shows).

    /// <summary>
    /// The settings page; the controller sets UserId to the signed-in user.
    /// </summary>
    public class Query : IRequest<ManageUserGeneralSetting.Model>
    {
        public string UserId { get; set; }
    }

    /// <summary>
    /// The page's form data (JSON); the controller sets UserId to the signed-in user.
    /// </summary>
    public class FormPopulateQuery : IRequest<ManageUserGeneralSetting.Model>
    {
        public string UserId { get; set; }
    }

    /// <summary>
    /// The posted settings, bound by name onto the same properties the form was filled from.
    /// </summary>
    public class SaveModel : ManageUserGeneralSetting.Model, IRequest
    {
    }

    /// <summary>
    /// Sets one file format on every contact of the signed-in user.
    /// </summary>
    public class ApplyContactModel : IRequest
    {
        public bool FormatFileIsPDF { get; set; }
    }

    public sealed class QueryHandler : IRequestHandler<Query, ManageUserGeneralSetting.Model>, IRequestHandler<FormPopulateQuery, ManageUserGeneralSetting.Model>
    {
        private readonly IObjRetrieval _objRetrieval;

        public QueryHandler(IObjRetrieval objRetrieval)
        {
            _objRetrieval = objRetrieval;
        }

        public Task<ManageUserGeneralSetting.Model> Handle(Query request, CancellationToken cancellationToken)
            => Load(request.UserId, cancellationToken);

        public Task<ManageUserGeneralSetting.Model> Handle(FormPopulateQuery request, CancellationToken cancellationToken)
            => Load(request.UserId, cancellationToken);

        /// <summary>
        /// Runs the admin screen's handler for the user, with the site's default lists folder.
        /// </summary>
        private Task<ManageUserGeneralSetting.Model> Load(string userId, CancellationToken cancellationToken)
        {
            return new ManageUserGeneralSetting.QueryHandler(_objRetrieval).Handle(new ManageUserGeneralSetting.Query
            {
                UserId = userId,
                XmlDefaultFilePath = HttpContext.Current.Server.MapPath("~/Common/Xml")
            }, cancellationToken);
        }
    }

    public sealed class CommandHandler : IRequestHandler<SaveModel>, IRequestHandler<ApplyContactModel>
    {
        private readonly IUserManager _userManager;
        private readonly IAuthUserContext _authUserContext;

        public CommandHandler(IUserManager userManager, IAuthUserContext authUserContext)
        {
            _userManager = userManager;
            _authUserContext = authUserContext;
        }

        public async Task Handle(SaveModel model, CancellationToken cancellationToken)
        {
            var userId = _authUserContext["FxUserID"].ConvertToLong();
            var configs = ManageUserGeneralSettingHelper.GenerateConfigMap().ModelToUserConfig<ManageUserGeneralSetting.Model>(model, userId);
            _userManager.SaveUserConfigList(configs);
        }

        public async Task Handle(ApplyContactModel model, CancellationToken cancellationToken)
        {
            var userId = _authUserContext["FxUserID"].ConvertToLong();
            // As the admin's apply-all: true gives PDF, false gives TIF.
            var format = model.FormatFileIsPDF ? FormatFile.PDF.ToString() : FormatFile.TIF.ToString();
            _userManager.ApplyToAllUserContact(userId, format.ToUpper());
        }
    }
}
