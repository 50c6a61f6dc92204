/*
 * Serves the admin pages for a fax agent's ports as MediatR requests and handlers. QueryHandler
 * reads an agent's channel rows, filters and sorts them, and adds a utilization figure it fetches
 * over HTTP from the agent's server. SaveCommandHandler writes the per-channel enable flags from a
 * grid, then passes them to ApplyToAgent. ConfigurationQueryHandler loads one channel's settings
 * for editing, and SaveConfigurationCommandHandler stores the edited settings before applying
 * them. The port-group types at the end fill two list boxes: ports not yet assigned and the ports
 * of a chosen group.
 */
using WelsaRix.Web.Localization.Admin.NetworkSettings;
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using GARTEVIO.ServiceAgent;
using MediatR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using static FENNOLIN.BL.Data.DataRetrieval;


namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    /// <summary>
    /// Container for the nested request, model, validator and handler types of the port grid and
    /// port configuration screens.
    /// </summary>
    public class FaxAgentPorts
    {
        /// <summary>
        /// Paged grid result; Records starts as an empty sequence, so the view can enumerate it
        /// even when no rows were set.
        /// </summary>
        public class Model : Pagination
        {
            public Model()
            {
                Records = Enumerable.Empty<Record>();
            }

            public IEnumerable<Record> Records { get; set; }

            /// <summary>
            /// Filled by QueryHandler from the Value of the server's Utilization response.
            /// </summary>
            public int Utilization { get; set; }
        }

        /// <summary>
        /// Batch of edited grid rows sent to SaveCommandHandler; only the IDs and the four enable
        /// flags of each row are read there.
        /// </summary>
        public class Grid : IRequest
        {
            public IList<Record> Records { get; set; }
        }

        /// <summary>
        /// One channel row of the grid; the IDs are kept as strings and turned into ints with
        /// ConvertToInt when saved.
        /// </summary>
        public class Record : IRequest
        {
            public string AgentID { get; set; }

            public string ChannelID { get; set; }

            public string ModuleNo { get; set; }

            public int PortNo { get; set; }

            public bool Enabled { get; set; }

            /// <summary>
            /// Set to "Yes" or "No" from the same xEnabled column as Enabled; the save handlers do
            /// not read it.
            /// </summary>
            public string EnabledTxt { get; set; }

            public bool SendEnabled { get; set; }

            public bool ReceiveEnabled { get; set; }

            public bool ToneDetectEnabled { get; set; }
        }

        /// <summary>
        /// Adds per-port settings to Record; the numeric settings are strings so the validator can
        /// reject non-numeric input before SaveConfigurationCommandHandler converts them.
        /// </summary>
        public class Configuration : Record
        {
            /// <summary>
            /// Passed unchanged to UpdateChannelConfig together with the channel entity.
            /// </summary>
            public bool ApplyAll { get; set; }

            public string LabelPortConfig { get; set; }

            public string AnswerRings { get; set; }

            public string DialTimeOut { get; set; }

            public string ToneDetectDigits { get; set; }

            public string ToneWaitTimeOut { get; set; }

            public string LocalCSID { get; set; }

            public string GreetingType { get; set; }

            /// <summary>
            /// ConfigurationQueryHandler fills this with the NotApplicable resource text unless
            /// GreetingType is "WavFile".
            /// </summary>
            public string GreetingWavFile { get; set; }

            public string HeaderStyle { get; set; }

            public string HeaderCustomStr { get; set; }

            public IEnumerable<SelectListItem> GreetingTypeSelectList { get; set; }

            public IEnumerable<SelectListItem> HeaderStyleSelectList { get; set; }
        }

        /// <summary>
        /// Checks the edited port configuration before it is saved.
        /// </summary>
        public class ConfigurationValidator : AbstractValidator<Configuration>
        {
            public ConfigurationValidator()
            {
                // Each of the four numeric settings must be non-empty and parse as Int32, so "12"
                // passes while "12a" or "99999999999" (too large) gets InvalidNumber.
                RuleFor(m => m.AnswerRings).
                    NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField").
                    Must((ctx, property) => Int32.TryParse(ctx.AnswerRings, out int i)).WithLocalizedMessage(typeof(ErrorMessage), "InvalidNumber");

                RuleFor(m => m.DialTimeOut).
                    NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField").
                    Must((ctx, property) => Int32.TryParse(ctx.DialTimeOut, out int i)).WithLocalizedMessage(typeof(ErrorMessage), "InvalidNumber");

                RuleFor(m => m.ToneDetectDigits).
                    NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField").
                    Must((ctx, property) => Int32.TryParse(ctx.ToneDetectDigits, out int i)).WithLocalizedMessage(typeof(ErrorMessage), "InvalidNumber");

                RuleFor(m => m.ToneWaitTimeOut).
                    NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField").
                    Must((ctx, property) => Int32.TryParse(ctx.ToneWaitTimeOut, out int i)).WithLocalizedMessage(typeof(ErrorMessage), "InvalidNumber");

                // Validate the Greeting Wav File when model Greeting Type is WavFile
                RuleFor(m => m.GreetingWavFile).
                    Must((ctx, property) => ctx.GreetingType == "WavFile" ? ctx.GreetingWavFile.ConvertToString().EndsWith(".wav", StringComparison.InvariantCultureIgnoreCase) : true).
                    WithLocalizedMessage(typeof(ErrorMessage), "InvalidWAVFilePath");
            }
        }

        /// <summary>
        /// Paging and sort fields come from Pagination; AgentID selects whose channels are listed.
        /// </summary>
        public class Query : Pagination, IRequest<Model>
        {
            public string AgentID { get; set; }

            /// <summary>
            /// Backing field for SearchText; it is trimmed both on write and on read, so "  12 " is
            /// stored and returned as "12".
            /// </summary>
            private string _SearchText;
            public string SearchText
            {
                get { return _SearchText.ConvertToString().Trim(); }
                set { _SearchText = value.ConvertToString().Trim(); }
            }
        }

        public class ConfigurationQuery : IRequest<Configuration>
        {
            public string ChannelID { get; set; }

            public string AgentID { get; set; }

            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Builds the port grid for one agent.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IGridRetrieval _gridRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval,
                IGridRetrieval gridRetrieval)
            {
                _objRetrieval = objRetrieval;
                _gridRetrieval = gridRetrieval;
            }

            /// <summary>
            /// The rows are a deferred LINQ chain: Count enumerates it once for Total, and Records
            /// keeps the same chain, so the projection runs again when the view reads it. Skip and
            /// Take are copied into the model but not applied here, so Total counts every row left
            /// after the search.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model { Skip = request.Skip, Take = request.Take };
                var results = _gridRetrieval.GetChannelDt(request.AgentID.ConvertToInt());

                var agent = _objRetrieval.GetFaxAgentByID(request.AgentID.ConvertToInt());
                var records = results.Select(x =>
                {
                    // Each row is dynamic; casting it to a dictionary lets columns be read by
                    // name, and a missing column name throws KeyNotFoundException.
                    IDictionary<string, object> obj = x;
                    var record = new Record
                    {
                        ChannelID = obj["xChannelID"].ConvertToString(),
                        AgentID = obj["xAgentID"].ConvertToString(),
                        ModuleNo = obj["xModuleNo"].ConvertToString(),
                        PortNo = obj["xPortNo"].ConvertToInt(),
                        Enabled = obj["xEnabled"].ToBool(),
                        EnabledTxt = obj["xEnabled"].ToBool() ? "Yes" : "No",
                        SendEnabled = obj["xSendEnabled"].ToBool(),
                        ReceiveEnabled = obj["xReceiveEnabled"].ToBool(),
                        ToneDetectEnabled = obj["xToneDetectEnabled"].ToBool()
                    };

                    return record;
                });

                records = Search(records, request);
                records = Sort(records, request);
                model.Total = records.Count();
                model.Records = records;

                // Awaited after the grid is built; an exception from the HTTP call fails the whole
                // query.
                model.Utilization = await GetFxServerUtilization(request);

                return model;
            }

            private async Task<int> GetFxServerUtilization(Query request)
            {
                var providers = ProviderBL.CreateFaxRetrProvider(AppExtensions.DbConnection);
                var faxServer = providers.GetAgentByID(int.Parse(request.AgentID));

                var service = new SelfHostClient($"http://{faxServer.ServerIP}:{faxServer.ServerPort}/", faxServer.ConfigurationPath);
                // EFDR selects the route: true gives "api/etherfax/Utilization", false gives
                // "api/faxagent/Utilization".
                var api = faxServer.EFDR ? $"api/etherfax" : $"api/faxagent";
                api += $"/Utilization";
                var status = await service.Execute<ChannelUtilizationResponse>(api);

                return status.Value;
            }

            /// <summary>
            /// With SearchText set, a row is kept when its ModuleNo or its PortNo as text contains
            /// the text, ignoring case; for example "3" keeps PortNo 13 and ModuleNo "M3". An empty
            /// SearchText returns the input unchanged.
            /// </summary>
            private IEnumerable<Record> Search(IEnumerable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SearchText))
                {
                    queryable = queryable
                        .Where(q => q.ModuleNo.ToLower().Contains(request.SearchText.ToLower()) || q.PortNo.ConvertToString().ToLower().Contains(request.SearchText.ToLower()));
                }

                return queryable;
            }

            /// <summary>
            /// Sorts only when both SortBy and Direction are given. Direction "ASC" (trimmed, any
            /// case) sorts ascending, and every other value sorts descending. SortBy must match one
            /// of the lowercase keys exactly; an unknown key keeps the source order, and on the
            /// flag columns false sorts before true when ascending.
            /// </summary>
            private IEnumerable<Record> Sort(IEnumerable<Record> queryable, Query request)
            {
                if (!string.IsNullOrEmpty(request.SortBy) && !string.IsNullOrEmpty(request.Direction))
                {
                    if (request.Direction.Trim().Equals("ASC", StringComparison.InvariantCultureIgnoreCase))
                    {
                        switch (request.SortBy)
                        {
                            case "moduleno":
                                queryable = queryable.OrderBy(x => x.ModuleNo);
                                break;
                            case "portno":
                                queryable = queryable.OrderBy(x => x.PortNo);
                                break;
                            case "enabled":
                                queryable = queryable.OrderBy(x => x.Enabled);
                                break;
                            case "sendenabled":
                                queryable = queryable.OrderBy(x => x.SendEnabled);
                                break;
                            case "receiveenabled":
                                queryable = queryable.OrderBy(x => x.ReceiveEnabled);
                                break;
                            case "tonedetectenabled":
                                queryable = queryable.OrderBy(x => x.ToneDetectEnabled);
                                break;
                        }
                    }
                    else
                    {
                        switch (request.SortBy)
                        {
                            case "moduleno":
                                queryable = queryable.OrderByDescending(x => x.ModuleNo);
                                break;
                            case "portno":
                                queryable = queryable.OrderByDescending(x => x.PortNo);
                                break;
                            case "enabled":
                                queryable = queryable.OrderByDescending(x => x.Enabled);
                                break;
                            case "sendenabled":
                                queryable = queryable.OrderByDescending(x => x.SendEnabled);
                                break;
                            case "receiveenabled":
                                queryable = queryable.OrderByDescending(x => x.ReceiveEnabled);
                                break;
                            case "tonedetectenabled":
                                queryable = queryable.OrderByDescending(x => x.ToneDetectEnabled);
                                break;
                        }
                    }
                }

                return queryable;
            }
        }

        /// <summary>
        /// Saves the grid's enable flags and passes them on to the agent.
        /// </summary>
        public sealed class SaveCommandHandler : IRequestHandler<Grid>
        {
            private readonly IAdminManager _adminManager;

            public SaveCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// Every grid row becomes a FaxChannel holding only the IDs and the four flags; the
            /// whole list is written in one UpdateChannelListPermission call before anything is
            /// applied.
            /// </summary>
            public async Task Handle(Grid model, CancellationToken cancellationToken)
            {
                //Perform database operation.
                var entities = new List<FaxChannel>();
                foreach (var rec in model.Records)
                {
                    var entity = new FaxChannel
                    {
                        ChannelID = rec.ChannelID.ConvertToInt(),
                        AgentID = rec.AgentID.ConvertToInt(),
                        Enabled = rec.Enabled,
                        SendEnabled = rec.SendEnabled,
                        ReceiveEnabled = rec.ReceiveEnabled,
                        ToneDetectEnabled = rec.ToneDetectEnabled
                    };

                    entities.Add(entity);
                }

                _adminManager.UpdateChannelListPermission(entities);

                // The agent is taken from the first row, so a batch is expected to hold one
                // agent's channels; an empty batch still reaches the database call with an empty
                // list, but ApplyToAgent is skipped.
                var firstRec = model.Records.FirstOrDefault();
                if (firstRec != null)
                {
                    await entities.ApplyToAgent(firstRec.AgentID); //does apply it for all the channels
                }
            }
        }

        /// <summary>
        /// Loads one channel's settings into the edit form.
        /// </summary>
        public sealed class ConfigurationQueryHandler : IRequestHandler<ConfigurationQuery, Configuration>
        {
            private readonly IObjRetrieval _objRetrieval;

            public ConfigurationQueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// The channel is read by ChannelID, while AgentID and ChannelID on the result come
            /// from the request, not from the stored channel.
            /// </summary>
            public async Task<Configuration> Handle(ConfigurationQuery request, CancellationToken cancellationToken)
            {
                var getModel = _objRetrieval.GetChannelByID(request.ChannelID.ConvertToInt());
                var pfxPortConfig = FaxAgentResource.PortConfiguration;
                var notApplicableTxt = FaxAgentResource.NotApplicable;

                // The label comes from formatting the PortConfiguration resource with the port
                // number. The two select lists are read from the XML file at XmlDefaultFilePath,
                // by the element names "GreetingType" and "HeaderStyle".
                var model = new Configuration //Prepopulates the default value
                {
                    LabelPortConfig = string.Format(pfxPortConfig, getModel.PortNo.ConvertToString()),
                    AnswerRings = getModel.AnswerRings.ConvertToString(),
                    DialTimeOut = getModel.DialTimeOut.ConvertToString(),
                    LocalCSID = getModel.LocalCSID,
                    ToneDetectDigits = getModel.ToneDetectDigits.ConvertToString(),
                    ToneWaitTimeOut = getModel.ToneWaitTimeOut.ConvertToString(),
                    GreetingType = getModel.GreetingType,
                    GreetingWavFile = getModel.GreetingType == "WavFile" ? getModel.GreetingWavFile : notApplicableTxt,
                    HeaderStyle = getModel.HeaderStyle,
                    HeaderCustomStr = getModel.HeaderCustomStr,
                    ModuleNo = getModel.ModuleNo,
                    PortNo = getModel.PortNo,
                    AgentID = request.AgentID.ConvertToString(),
                    ChannelID = request.ChannelID.ConvertToString(),
                    GreetingTypeSelectList = request.XmlDefaultFilePath.ConvertXmlToSelectItemByName("GreetingType"),
                    HeaderStyleSelectList = request.XmlDefaultFilePath.ConvertXmlToSelectItemByName("HeaderStyle")
                };

                return model;
            }
        }

        /// <summary>
        /// Saves one channel's configuration and applies it.
        /// </summary>
        public sealed class SaveConfigurationCommandHandler : IRequestHandler<Configuration>
        {
            private readonly IAdminManager _adminManager;

            public SaveConfigurationCommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            /// <summary>
            /// The numeric strings are converted with ConvertToInt; ConfigurationValidator is what
            /// ensures they parse. GreetingWavFile is stored exactly as submitted.
            /// </summary>
            public async Task Handle(Configuration model, CancellationToken cancellationToken)
            {
                //Perform database operation.
                var entity = new FaxChannel
                {
                    ChannelID = model.ChannelID.ConvertToInt(),
                    AgentID = model.AgentID.ConvertToInt(),
                    AnswerRings = model.AnswerRings.ConvertToInt(),
                    DialTimeOut = model.DialTimeOut.ConvertToInt(),
                    HeaderStyle = model.HeaderStyle,
                    LocalCSID = model.LocalCSID,
                    ToneDetectDigits = model.ToneDetectDigits.ConvertToInt(),
                    ToneWaitTimeOut = model.ToneWaitTimeOut.ConvertToInt(),
                    GreetingType = model.GreetingType,
                    GreetingWavFile = model.GreetingWavFile,
                    HeaderCustomStr = model.HeaderCustomStr
                };

                // The database is updated before ApplyToAgent runs, so if the apply step fails the
                // stored change stays in place.
                _adminManager.UpdateChannelConfig(entity, model.ApplyAll);

                await model.ApplyToAgent(); //Apply the port configuration to the agent.
            }
        }
    }

    /// <summary>
    /// Shared model of the port-group list boxes.
    /// </summary>
    public class FaxAgentPortsGroup
    {
        public class Model
        {
            /// <summary>
            /// Value holds the selected entry and Source the options; both start empty, so a
            /// handler can replace Source without a null check.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> UnassignedPorts { get; set; } = new ConfigType<string, IEnumerable<SelectListItem>>
            {
                Value = string.Empty,
                Source = Enumerable.Empty<SelectListItem>()
            };
            public ConfigType<string, IEnumerable<SelectListItem>> GroupPorts { get; set; } = new ConfigType<string, IEnumerable<SelectListItem>>
            {
                Value = string.Empty,
                Source = Enumerable.Empty<SelectListItem>()
            };
        }
    }

    public class FaxAgentListPortsGroup
    {
        /// <summary>
        /// Adds IRequest to the shared list-box model so it can be sent through MediatR.
        /// </summary>
        public class Model : FaxAgentPortsGroup.Model, IRequest
        {
        }

        public class Query : IRequest<Model>
        {
            public string AgentID { get; set; }
            public string ChannelGrpID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IAuthUserContext _authUserContext;

            public QueryHandler(IAuthUserContext authUserContext)
            {
                _authUserContext = authUserContext;
            }

            /// <summary>
            /// The user ID is read from the auth context key "FxUserID" and limits the unassigned
            /// ports to that user and the requested agent. GroupPorts is filled only when
            /// ChannelGrpID is given; otherwise it stays at its empty default.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                var model = new Model();
                var user = _authUserContext["FxUserID"].ConvertToLong();

                // Populate the Unassigned Ports in the Port Group list box.
                var result = GetAgentDataSources(user, RetrieveTypes.PortsByUser, request.AgentID.ConvertToInt());
                model.UnassignedPorts.Source = result.ConvertDataSourcesToSelectListItem();

                // Populate all the Ports in the selected Port Group list box.
                if (!string.IsNullOrEmpty(request.ChannelGrpID))
                {
                    // ChannelGrpID is passed as a string, unlike AgentID, which is converted to
                    // int above.
                    var resultGrpPorts = GetGeneralDataSources(user, RetrieveTypes.PortByPortGrpIDDT, request.ChannelGrpID);
                    model.GroupPorts.Source = resultGrpPorts.ConvertDataSourcesToSelectListItem();
                }

                return model;
            }
        }
    }
}
