/*
 * Loads one fax agent's settings into an admin form model and saves edited settings back.
 * QueryHandler parses the agent ID and reads the stored agent through IObjRetrieval. It wraps each
 * field in a ConfigType through BuildConfigTypeString or BuildConfigType. IsActive is not taken
 * from the stored record: it comes from a live HTTP call to the agent's self-host service.
 * SaveValidator requires a non-empty ServerIP. CommandHandler copies only a subset of the form
 * into a new FaxAgent entity and passes it to IAdminManager.SaveFaxAgent.
 */
using Global = WelsaRix.Web.Localization.Global;
using WelsaRix.Web.Localization;
using FluentValidation;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.BL;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Extension;
using GARTEVIO.ServiceAgent;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentConfiguration
    {
        /// <summary>
        /// AgentID arrives as a string and is parsed twice: with ConvertToInt in Handle and with
        /// int.Parse in GetFxServerStatus. int.Parse throws on a null or non-numeric value, so such
        /// an ID makes the query fail at the status step.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string AgentID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private long _userId;

            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Reads the FxUserID entry from the auth context as a long on every Handle call;
                // nothing else in this handler reads _userId.
                _userId = _authUserContext["FxUserID"].ConvertToLong();

                int agntId = request.AgentID.ConvertToInt();
                FENNOLIN.Entity.Fax.FaxAgent configuration = _objRetrieval.GetFaxAgentByID(agntId);

                Model model = new Model();
                model.ServerIP = configuration.ServerIP.BuildConfigTypeString();
                model.ServerName = configuration.ServerName.BuildConfigTypeString();
                model.ServerLabel = configuration.ServerLabel.BuildConfigTypeString();
                model.FaxDriverType = configuration.FaxDriverType.BuildConfigTypeString();
                model.ServicePath = configuration.ServicePath.BuildConfigTypeString();
                model.ConfigurationPath = configuration.ConfigurationPath.BuildConfigTypeString();
                model.CountryCode = configuration.CountryCode.BuildConfigTypeString();
                model.AreaCode = configuration.AreaCode.BuildConfigTypeString();
                // Handle awaits the remote status call, so the response waits on the fax agent's
                // service, and any exception from that call propagates out of Handle.
                model.IsActive = (await GetFxServerStatus(request)).BuildConfigType();
                model.NumPorts = configuration.NumPorts.BuildConfigType();

                // Convert.ToBoolean turns the stored pooling flag into a bool before it is wrapped
                // for the view.
                model.IsFaxPoolingOn = Convert.ToBoolean(configuration.IsFaxPoolingOn).BuildConfigType();                

                return model;
            }

            async Task<bool> GetFxServerStatus(Query request)
            {
                var srvIpRetrieval = ProviderBL.CreateFaxRetrProvider(AppExtensions.DbConnection);
                FENNOLIN.Entity.Fax.FaxAgent FxSrv = srvIpRetrieval.GetAgentByID(int.Parse(request.AgentID));

                SelfHostClient client = new SelfHostClient($"http://{FxSrv.ServerIP}:{FxSrv.ServerPort}/", FxSrv.ConfigurationPath);

                string controllerPath = FxSrv.EFDR ? "api/etherfax" : "api/faxagent";
                   
                controllerPath += "/FaxServerState";
                FaxServerStatusResponse result = await client.Execute<FaxServerStatusResponse>(controllerPath);
                // The Value of the service's response becomes the agent's IsActive flag.
                return result.Value;
            }
        }


        /// <summary>
        /// Model is both the form shape returned by the query and the MediatR command that
        /// CommandHandler handles. Each ConfigType has a default (empty strings, false, 0), so a
        /// freshly constructed Model has no null wrappers.
        /// </summary>
        public class Model : IRequest
        {
            public string AgentID { get; set; }

            public ConfigType<string, string> ServerName { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> ServerIP { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> ServerLabel { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> FaxDriverType { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> ServicePath { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> ConfigurationPath { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> CountryCode { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<string, string> AreaCode { get; set; } = new ConfigType<string, string>() { Value = string.Empty, Source = string.Empty };
            public ConfigType<bool, string> IsActive { get; set; } = new ConfigType<bool, string>() { Value = false, Source = string.Empty };
            public ConfigType<int, string> NumPorts { get; set; } = new ConfigType<int, string>() { Value = 0, Source = string.Empty };
            public ConfigType<bool, string> IsFaxPoolingOn { get; set; } = new ConfigType<bool, string>() { Value = false, Source = string.Empty };
        }

        /// <summary>
        /// ServerIP.Value is the only field checked; when it is empty, the localized RequiredField
        /// message is used.
        /// </summary>
        public class SaveValidator : AbstractValidator<Model>
        {
            public SaveValidator()
            {
                RuleFor(m => m.ServerIP.Value).NotEmpty().WithLocalizedMessage(typeof(Global.ErrorMessage), @"RequiredField");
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
                int agtId;
                // TryParse leaves agtId at 0 when AgentID is null, empty or non-numeric, so the
                // save then goes out with AgentID 0.
                int.TryParse(model.AgentID, out agtId);

                // Only the label, country code, area code, server IP and pooling flag are copied;
                // edits to ServerName, FaxDriverType, ServicePath, ConfigurationPath and NumPorts
                // do not reach SaveFaxAgent from this handler. Pooling is read from the
                // ConfigType's IsSet rather than its Value, unlike the other fields.
                FENNOLIN.Entity.Fax.FaxAgent faxAgntInfo = new FENNOLIN.Entity.Fax.FaxAgent
                {
                    AgentID = agtId,
                    ServerLabel = model.ServerLabel.Value,
                    CountryCode = model.CountryCode.Value,
                    AreaCode = model.AreaCode.Value,
                    ServerIP = model.ServerIP.Value,
                    IsFaxPoolingOn = Convert.ToBoolean(model.IsFaxPoolingOn.IsSet)
                };
                // SaveFaxAgent is called synchronously; Handle awaits nothing, so it finishes only
                // after the save returns.
                _adminManager.SaveFaxAgent(faxAgntInfo);
            }
        }

    }
}
