/*
 * Defines the request, view-model and MediatR handler types behind the fax agent administration
 * screens: agent settings, agent groups, port licensing, port and port-group grids, custom dialing
 * rules, rule export and port monitoring. Query handlers read through IObjRetrieval,
 * IGridRetrieval and the static DataRetrieval, then map dictionary rows or entities into the
 * models here. Command handlers copy posted models into FENNOLIN entities and pass them to
 * IAdminManager. A FaxAgentTab value routes reading (QueryHandler) and saving (SaveCommandHandler)
 * to the port, port-group or dialing-rule branch, and inside those branches a Type string of "1"
 * or "2" picks list work or single-item work. The user id and default grid page size are read from
 * IAuthUserContext keys.
 */
using WelsaRix.Web.Localization;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Common;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using MediatR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.NetworkSettings
{
    /// <summary>
    /// Container type only: every request, model and handler for the fax agent screens is nested
    /// inside it, so MediatR pairs each nested request with its nested handler.
    /// </summary>
    public sealed class FaxAgent
    {
        /// <summary>
        /// Tab selector shared by Query.InitType and ViewModel.InitType; QueryHandler.Handle and
        /// SaveCommandHandler.Handle switch on it, and a value outside 1–3 matches no case, so
        /// nothing is loaded or saved for it.
        /// </summary>
        public enum FaxAgentTab
        {
            Port = 1,
            PortGroup = 2,
            Dial = 3
        }
        /// <summary>
        /// Picks the branch in SaveCommandHandler.SaveDial; SaveRules, SaveNewRule, UpdateCheckbox
        /// and Import have cases there, while Export has none and file export is served by
        /// ExportQueryHandler instead.
        /// </summary>
        public enum DialSaveType
        {
            SaveRules = 1,
            SaveNewRule = 2,
            UpdateCheckbox = 3,
            Import = 4,
            Export = 5
        }

        /// <summary>
        /// Serves as both the result of ConfigQuery and the command posted back to
        /// ConfigCommandHandler; on the way back only Action, AgentID, ServerLabel, CountryCode,
        /// AreaCode, ServerIP and IsFaxPoolingOn are read.
        /// </summary>
        public class ConfigModel : IRequest
        {
            public ConfigType<string, IEnumerable<SelectListItem>> FaxAgentList { get; set; }
            public ConfigType<string, string> ServerName { get; set; }
            public ConfigType<string, string> ServerIP { get; set; }
            public ConfigType<string, string> ServerLabel { get; set; }

            public ConfigType<string, string> FaxDriverType { get; set; }
            public ConfigType<string, string> ServicePath { get; set; }
            public ConfigType<string, string> ConfigurationPath { get; set; }

            public ConfigType<string, string> CountryCode { get; set; }
            public ConfigType<string, string> AreaCode { get; set; }

            public ConfigType<bool, string> IsActive { get; set; }
            public ConfigType<int, string> NumPorts { get; set; }
            public ConfigType<bool, string> IsFaxPoolingOn { get; set; }

            /// <summary>
            /// Action must be 1 or 2 for ConfigCommandHandler to accept the model, and only 2 leads
            /// to a save.
            /// </summary>
            public int Action { get; set; }
            public string AgentID { get; set; }
        }

        /// <summary>
        /// Holds one sub-model per tab; QueryHandler fills all three with defaults but only the one
        /// matching InitType with real data, and SaveCommandHandler reads only the sub-model
        /// matching InitType.
        /// </summary>
        public class ViewModel : IRequest
        {
            public FaxAgentTab InitType { get; set; }
            public PortModel PortModel { get; set; }
            public PortGroupModel PortGroupModel { get; set; }
            public DialModel DialModel { get; set; }
        }

        /// <summary>
        /// Used both for the port grid (Type "1", PortList/PortArr) and for a single port's
        /// configuration form (Type "2", PortModal); Type is compared as the strings "1" and "2".
        /// </summary>
        public class PortModel
        {
            public string AgentID { get; set; }
            public string ChannelId { get; set; }
            public string Type { get; set; }
            public int Size { get; set; }
            public int Total { get; set; }
            /// <summary>
            /// Passed straight to UpdateChannelConfig when a single port's settings are saved.
            /// </summary>
            public bool ApplyAll { get; set; }
            public Record PortModal { get; set; }
            /// <summary>
            /// Posted rows for the bulk permission save; each entry needs Id and a numeric AgentID
            /// string, since SavePort parses AgentID with int.Parse.
            /// </summary>
            public Record[] PortArr { get; set; }
            /// <summary>
            /// Rows for the current grid page only; Total carries the count before paging.
            /// </summary>
            public IQueryable<Record> PortList { get; set; }

            public IEnumerable<SelectListItem> GreetingTypeSelectItem { get; set; }
            public IEnumerable<SelectListItem> HeaderStyleSelectItem { get; set; }
        }

        /// <summary>
        /// Carries the dialing-rule tab in both directions: prefix/suffix rules and the custom rule
        /// grid on read, and one of the DialSaveType operations on save.
        /// </summary>
        public class DialModel
        {
            public string AgentID { get; set; }
            public string Type { get; set; }
            public int Size { get; set; }
            public int Total { get; set; }
            public string FormData { get; set; }

            public string CustomID { get; set; }
            public bool IsActive { get; set; }
            public DialingRule DialingRule { get; set; }
            public Record DialModal { get; set; }
            /// <summary>
            /// Form name/value pairs for a new custom rule; SaveDial turns them into a dictionary,
            /// so names must be unique and must include DialString, ReplaceWith and txtCustDRValue.
            /// </summary>
            public List<FormModel> FormModelList { get; set; }
            public DialSaveType DialSaveType { get; set; }
            /// <summary>
            /// Rule text handed unchanged to ImportAgentCustomDialingRule together with the agent
            /// id.
            /// </summary>
            public string ImportDR { get; set; }
            public IQueryable<Record> DialList { get; set; }

            public IEnumerable<SelectListItem> CustDRTypeSelectItem { get; set; }
            public IEnumerable<SelectListItem> ImportFxAgntSelectItem { get; set; }
            public string ImportFxAgntValue { get; set; }
        }

        /// <summary>
        /// Output of ExportQueryHandler, shaped to match the three values an MVC file result needs.
        /// </summary>
        public class DownloadModel
        {
            public byte[] FileContents { get; set; }
            public string ContentType { get; set; }
            public string FileDownloadName { get; set; }
        }

        /// <summary>
        /// Port-group tab model; on read UnassignedPorts is always filled and GroupPorts only for
        /// Type "2", on save PortGroup, ChannelGrpID, AgentID and SelectedGroupPorts are used.
        /// </summary>
        public class PortGroupModel
        {
            public string AgentID { get; set; }
            public string ChannelGrpID { get; set; }
            public string Type { get; set; }
            public string UnassignedPorts_value { get; set; }
            public string GroupPorts_value { get; set; }
            public int Size { get; set; }
            public int Total { get; set; }
            /// <summary>
            /// Channel ids chosen for the group; null or empty saves the group with an empty port
            /// list.
            /// </summary>
            public int[] SelectedGroupPorts { get; set; }
            public Record PortGroup { get; set; }
            public IQueryable<Record> PortGroupList { get; set; }

            public IEnumerable<SelectListItem> UnassignedPorts { get; set; }
            public IEnumerable<SelectListItem> GroupPorts { get; set; }
        }

        /// <summary>
        /// Channel group ids to delete; an empty array makes the handler skip the manager call.
        /// </summary>
        public class DeletePortGroup : IRequest
        {
            public int[] Ids { get; set; }
        }

        public class DeleteDial : IRequest
        {
            public int[] Ids { get; set; }
        }

        /// <summary>
        /// Command "1" or "2" swaps the rule identified by CustomID, "3" moves it to RowNumber; any
        /// other command does nothing.
        /// </summary>
        public class MoveDial : IRequest
        {
            public string CustomID { get; set; }
            public string Command { get; set; }
            public int RowNumber { get; set; }
        }

        /// <summary>
        /// One flat row type reused by several grids and forms: the first block plus status fields
        /// fill the port grid, the Lbl/Txt/Ddl fields the port configuration form, ChannelGrp
        /// fields the port-group grid, and ChannelID through AppendWith the custom dialing rule
        /// grid. Each producer sets only its own block, so the rest stay at their defaults.
        /// </summary>
        public class Record : IRequest
        {
            public long Id { get; set; }
            public string AgentID { get; set; }
            public string ModuleNo { get; set; }
            public string PortNo { get; set; }
            public bool Enabled { get; set; }
            public string EnabledTxt { get; set; }

            public bool SendEnabled { get; set; }
            public bool ReceiveEnabled { get; set; }
            public bool ToneDetectEnabled { get; set; }
            public string PortStatus { get; set; }
            public string ConnectSpeed { get; set; }
            public string ConnectTime { get; set; }
            public string RemoteCSID { get; set; }
            public string CurrentPage { get; set; }

            /// <summary>
            /// Form-bound strings for one channel; SavePort converts the numeric ones back with
            /// Convert.ToInt32, so non-numeric text throws there.
            /// </summary>
            public string LblPortConfig { get; set; }
            public string TxtAnsRing { get; set; }
            public string TxtDialTmOut { get; set; }
            public string TxtLclCSID { get; set; }
            public string TxtTDDigit { get; set; }
            public string TxtTWTmout { get; set; }
            public string DdlGType { get; set; }
            public string TxtGWavFile { get; set; }
            public string DdlHdrStyle { get; set; }
            public string TxtCustFxHdr { get; set; }

            public string ChannelGrpName { get; set; }
            public string ChannelGrpDesc { get; set; }
            /// <summary>
            /// String form of the group's port count; empty when the source column is null.
            /// </summary>
            public string TotalCount { get; set; }

            public string ChannelID { get; set; }
            public string Seq { get; set; }
            public string DialString { get; set; }
            public string ReplaceWith { get; set; }
            public bool IsActive { get; set; }
            public string AppendWith { get; set; }
        }

        /// <summary>
        /// Both the AgentGroupQuery result and the command posted back; AgentGroupCommandHandler
        /// reads the entries of AgentGroupList.Source whose InGroup is true.
        /// </summary>
        public class AgentGroupModel : IRequest
        {
            public ConfigType<string, IEnumerable<FaxAgentGroup>> AgentGroupList { get; set; }

            public int Action { get; set; }
            public string AgentID { get; set; }
        }

        /// <summary>
        /// Monitoring grid result; only Records and Total are set by AgentMonitorHandler, so Size
        /// stays 0.
        /// </summary>
        public class AgentMonitorModel : IRequest
        {
            public int Size { get; set; }
            public int Total { get; set; }
            public IQueryable<AgentMonitorRecord> Records { get; set; }
        }

        /// <summary>
        /// Licensing view and command: the three port lists from DataRetrieval plus the agent's
        /// license total and the number of licenses still free.
        /// </summary>
        public class LicensePortsModel : IRequest
        {
            public ConfigType<string, IEnumerable<SelectListItem>> LicensedPortList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UnlicensedPortList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UnassignedPortList { get; set; }

            public int TotalLicCount { get; set; }
            /// <summary>
            /// Licenses left after the already-licensed ports are subtracted; 0 when no valid agent
            /// id was given.
            /// </summary>
            public int TotalAllowPorts { get; set; }
            public int Action { get; set; }
            public string AgentID { get; set; }
        }

        /// <summary>
        /// Reads one agent's settings; an empty AgentID falls back to the first agent the user may
        /// see.
        /// </summary>
        public class ConfigQuery : IRequest<ConfigModel>
        {
            public string UserId { get; set; }
            public string AgentID { get; set; }
        }

        public class AgentGroupQuery : IRequest<AgentGroupModel>
        {
            public string UserId { get; set; }
            public string AgentID { get; set; }
        }

        public class AgentMonitorQuery : IRequest<AgentMonitorModel>
        {
            public string UserID { get; set; }
            public string AgentID { get; set; }
        }
        public class AgentMonitorRecord : IRequest
        {
            public string ChannelID { get; set; }
            public string ModuleNo { get; set; }
            public string PortNo { get; set; }
            public string Enabled { get; set; }
            public string SendEnabled { get; set; }
            public string ReceiveEnabled { get; set; }
            public string PortStatus { get; set; }
            public string ToneDetectEnabled { get; set; }
            public string ConnectSpeed { get; set; }
            public string ConnectTime { get; set; }
            public string RemoteCSID { get; set; }
            public string CurrentPage { get; set; }
            public int Action { get; set; }
            public string AgentID { get; set; }
        }

        /// <summary>
        /// Type "aid" exports an agent's custom rules with ID parsed as int, "did" a domain's rules
        /// with ID parsed as long.
        /// </summary>
        public class ExportQuery : IRequest<DownloadModel>
        {
            public string ID { get; set; }
            public string Type { get; set; }
        }

        /// <summary>
        /// Top-level read request for the tabbed page; only the sub-query matching InitType is
        /// used, so it must be non-null for that tab.
        /// </summary>
        public class Query : IRequest<ViewModel>
        {
            public FaxAgentTab InitType { get; set; }
            /// <summary>
            /// Path of the XML defaults file that supplies the GreetingType and HeaderStyle
            /// drop-down items.
            /// </summary>
            public string XmlDefaultFilePath { get; set; }
            public string AgentID { get; set; }
            public string ChannelId { get; set; }
            public string ChannelGrpID { get; set; }
            public string Type { get; set; }
            public PortQuery PortQuery { get; set; }
            public PortGroupQuery PortGroupQuery { get; set; }
            public DialQuery DialQuery { get; set; }
        }

        /// <summary>
        /// Paging and lookup parameters for the port tab; Page is 1-based, and paging applies only
        /// when both Page and Limit are present.
        /// </summary>
        public class PortQuery
        {
            public string AgentID { get; set; }
            public string ChannelId { get; set; }
            public string Type { get; set; }

            public int? Page { get; set; }
            public int? Limit { get; set; }
            public string SortBy { get; set; }
            public string Direction { get; set; }

            private string _SearchText;
            /// <summary>
            /// Normalised through ConvertToString and trimmed both when stored and when read, so
            /// surrounding spaces never reach the caller.
            /// </summary>
            public string SearchText
            {
                get => _SearchText.ConvertToString().Trim();
                set => _SearchText = value.ConvertToString().Trim();
            }
        }
        /// <summary>
        /// Parameters for the dialing-rule tab; Type is not read by ProcessDial, which always loads
        /// the rule grid.
        /// </summary>
        public class DialQuery
        {
            public string UserID { get; set; }
            public string AgentID { get; set; }
            public string Type { get; set; }

            public int? Page { get; set; }
            public int? Limit { get; set; }
            public string SortBy { get; set; }
            public string Direction { get; set; }

            private string _SearchText;
            public string SearchText
            {
                get => _SearchText.ConvertToString().Trim();
                set => _SearchText = value.ConvertToString().Trim();
            }
        }
        /// <summary>
        /// Parameters for the port-group tab; Type "1" loads the group grid and "2" the ports of
        /// ChannelGrpID.
        /// </summary>
        public class PortGroupQuery
        {
            public string AgentID { get; set; }
            public string ChannelGrpID { get; set; }
            public string UserId { get; set; }
            public string Type { get; set; }

            public int? Page { get; set; }
            public int? Limit { get; set; }
            public string SortBy { get; set; }
            public string Direction { get; set; }

            private string _SearchText;
            public string SearchText
            {
                get => _SearchText.ConvertToString().Trim();
                set => _SearchText = value.ConvertToString().Trim();
            }
        }

        /// <summary>
        /// Loads the licensed, unlicensed and unassigned port lists for one agent.
        /// </summary>
        public class LicensePortQuery : IRequest<LicensePortsModel>
        {
            public string UserID { get; set; }
            public string AgentID { get; set; }
        }

        /// <summary>
        /// Builds the agent settings model for the requested agent, or for the first agent in the
        /// user's list when none is given.
        /// </summary>
        public sealed class ConfigQueryHandler : IRequestHandler<ConfigQuery, ConfigModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public ConfigQueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext) =>
                (_objRetrieval, _authUserContext) = (objRetrieval, authUserContext);

            /// <summary>
            /// Marked async but contains no await, so it runs synchronously and returns an already
            /// completed task, as do the other handlers here.
            /// </summary>
            public async Task<ConfigModel> Handle(ConfigQuery request, CancellationToken cancellationToken)
            {
                // Agent list scoped to the user id kept in the auth context under "FxUserID"; it
                // feeds both the fallback id and the drop-down.
                var dataSource = DataRetrieval.GetGeneralDataSources(_authUserContext["FxUserID"].ConvertToLong(), RetrieveTypes.AgentList, null);
                var agentDT = dataSource.ConvertDataSourcesToXml();

                // Fallback depends on the user seeing at least one agent, since it reads the first
                // item of the list.
                var currentAgentID = !string.IsNullOrEmpty(request.AgentID) ? request.AgentID : agentDT.Items[0].Value;
                // The chosen id must be numeric text; Convert.ToInt32 throws FormatException for
                // anything else.
                var agentObj = _objRetrieval.GetFaxAgentByID(Convert.ToInt32(currentAgentID));

                return new ConfigModel
                {
                    ServerIP = agentObj.ServerIP.BuildConfigTypeString(),
                    ServerName = agentObj.ServerName.BuildConfigTypeString(),
                    ServerLabel = agentObj.ServerLabel.BuildConfigTypeString(),
                    FaxDriverType = agentObj.FaxDriverType.BuildConfigTypeString(),
                    ServicePath = agentObj.ServicePath.BuildConfigTypeString(),
                    ConfigurationPath = agentObj.ConfigurationPath.BuildConfigTypeString(),
                    CountryCode = agentObj.CountryCode.BuildConfigTypeString(),
                    AreaCode = agentObj.AreaCode.BuildConfigTypeString(),
                    IsActive = agentObj.IsActive.BuildConfigType(),
                    NumPorts = agentObj.NumPorts.BuildConfigType(),
                    IsFaxPoolingOn = Convert.ToBoolean(agentObj.IsFaxPoolingOn).BuildConfigType(),
                    FaxAgentList = agentDT.BuildConfigType(currentAgentID)
                };
            }
        }

        /// <summary>
        /// Produces a plain-text download of custom dialing rules for an agent or a domain.
        /// </summary>
        public sealed class ExportQueryHandler : IRequestHandler<ExportQuery, DownloadModel>
        {
            private readonly IAdminManager _adminManager;
            public ExportQueryHandler(IAdminManager adminManager) =>
                (_adminManager) = (adminManager);

            /// <summary>
            /// Any Type other than "aid" or "did" leaves the content null, so it ends in the same
            /// not-found exception as an export that returns nothing.
            /// </summary>
            public async Task<DownloadModel> Handle(ExportQuery request, CancellationToken cancellationToken)
            {
                var downloadObj = new DownloadModel();
                try
                {
                    var contactFileContent = (byte[])null;
                    downloadObj.FileDownloadName = string.Empty;
                    switch (request.Type)
                    {
                        case "aid":
                            {
                                var agentID = request.ID.ConvertToInt();
                                contactFileContent = _adminManager.ExportAgentCustomDialingRule(agentID);
                                downloadObj.FileDownloadName = "export_custom_dialing_rules.txt";
                                break;
                            }
                        case "did":
                            {
                                var domainID = request.ID.ConvertToInt64();
                                contactFileContent = _adminManager.ExportDmnCustomDialingRule(domainID);
                                downloadObj.FileDownloadName = "export_domain_custom_dialing_rules.txt";
                                break;
                            }
                    }
                    // A null result from either export call is treated as no rules found; a
                    // non-null array, even an empty one, is returned as the file.
                    if (contactFileContent != null)
                    {
                        downloadObj.FileContents = contactFileContent;
                        downloadObj.ContentType = "text/plain";
                    }
                    else
                    {
                        throw new Exception(WelsaRix.Web.Localization.Global.ErrorMessage.CustomRuleNotFound);
                    }
                    return downloadObj;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Loads the data for one tab of the fax agent page, picked by Query.InitType.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, ViewModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval) =>
                (_gridRetrieval, _authUserContext, _objRetrieval) = (gridRetrieval, authUserContext, objRetrieval);

            /// <summary>
            /// Defaults are set first so the view gets non-null drop-down lists for the tabs that
            /// are not loaded; the chosen tab's model is then replaced entirely by its Process
            /// method.
            /// </summary>
            public async Task<ViewModel> Handle(Query request, CancellationToken cancellationToken)
            {
                var responseModel = new ViewModel();
                // One empty list instance is shared by the four default drop-downs; no code here
                // adds to it.
                var defaultList = new List<SelectListItem>();

                responseModel.PortModel = new PortModel();
                responseModel.PortModel.GreetingTypeSelectItem = request.XmlDefaultFilePath.ConvertXmlToSelectItemByName("GreetingType");
                responseModel.PortModel.HeaderStyleSelectItem = request.XmlDefaultFilePath.ConvertXmlToSelectItemByName("HeaderStyle");

                responseModel.PortGroupModel = new PortGroupModel();
                responseModel.PortGroupModel.UnassignedPorts = defaultList;
                responseModel.PortGroupModel.GroupPorts = defaultList;

                responseModel.DialModel = new DialModel();
                responseModel.DialModel.CustDRTypeSelectItem = defaultList;
                responseModel.DialModel.ImportFxAgntSelectItem = defaultList;

                switch (request.InitType)
                {
                    case FaxAgentTab.Port:
                        // ProcessPort builds a new PortModel and loads the greeting and header
                        // items again, because the one set above is discarded.
                        responseModel.PortModel = ProcessPort(request.PortQuery, request.XmlDefaultFilePath);
                        break;
                    case FaxAgentTab.PortGroup:
                        responseModel.PortGroupModel = ProcessPortGroup(request.PortGroupQuery);
                        break;
                    case FaxAgentTab.Dial:
                        responseModel.DialModel = ProcessDial(request.DialQuery);
                        break;
                }
                return responseModel;
            }

            #region Private

            /// <summary>
            /// Type "1" fills the paged port grid for the agent and Type "2" fills PortModal for
            /// ChannelId; Type must be non-null, because Equals is called on it.
            /// </summary>
            private PortModel ProcessPort(PortQuery request, string xmlDefaultFilePath)
            {
                var resposneModel = new PortModel();

                // A missing agent id becomes "0", which is then passed to the channel grid query.
                var currentAgentID = !string.IsNullOrEmpty(request.AgentID) ? request.AgentID : "0";
                resposneModel.AgentID = currentAgentID;
                resposneModel.GreetingTypeSelectItem = xmlDefaultFilePath.ConvertXmlToSelectItemByName("GreetingType");
                resposneModel.HeaderStyleSelectItem = xmlDefaultFilePath.ConvertXmlToSelectItemByName("HeaderStyle");

                if (request.Type.Equals("1"))
                {
                    // Each row is a dynamic dictionary keyed by column name; boolean columns are
                    // cast directly, so they must hold bool values and not null.
                    var PortList = _gridRetrieval.GetChannelDt(Convert.ToInt32(currentAgentID)).Select(x =>
                {
                    IDictionary<string, dynamic> recordDic = x;
                    var record = new Record()
                    {
                        Id = long.Parse(recordDic["xChannelID"].ToString()),
                        AgentID = recordDic["xAgentID"].ToString(),
                        ModuleNo = recordDic["xModuleNo"].ToString(),
                        PortNo = recordDic["xPortNo"].ToString(),
                        Enabled = (bool)recordDic["xEnabled"],
                        EnabledTxt = (bool)recordDic["xEnabled"] ? "Yes" : "No",
                        SendEnabled = (bool)recordDic["xSendEnabled"],
                        ReceiveEnabled = (bool)recordDic["xReceiveEnabled"],
                        PortStatus = recordDic["xPortStatus"].ToString(),
                        ToneDetectEnabled = (bool)recordDic["xToneDetectEnabled"],
                        ConnectSpeed = recordDic["xConnectSpeed"].ToString(),
                        ConnectTime = recordDic["xConnectTime"].ToString(),
                        RemoteCSID = recordDic["xRemoteCSID"].ToString(),
                        CurrentPage = recordDic["xCurrentPage"].ToString()
                    };
                    return record;
                }).AsQueryable();
                    // Counted before paging, so Total is the full number of ports while PortList
                    // keeps one page.
                    resposneModel.Total = PortList.Count();
                    // Page size comes from the user's settings; int.Parse throws if the key holds
                    // no number.
                    resposneModel.Size = int.Parse(_authUserContext["USER.DEFAULT.GRID.PAGE.SIZE"]);
                    if (request.Page.HasValue && request.Limit.HasValue)
                    {
                        // Page is 1-based: Page 3 with Limit 10 skips 20 rows and takes rows
                        // 21–30, and Page 1 skips none.
                        var skipCount = (request.Page.Value - 1) * request.Limit.Value;
                        PortList = PortList.Skip(skipCount).Take(request.Limit.Value);
                    }
                    ;
                    resposneModel.PortList = PortList;
                }

                // Separate if rather than else: only one of the two branches runs, because Type
                // cannot be both "1" and "2".
                if (request.Type.Equals("2"))
                {
                    var portRecordModel = new Record();
                    var channelId = Convert.ToInt32(request.ChannelId);
                    var channelObj = _objRetrieval.GetChannelByID(channelId);

                    // Builds the form title from the channel's port number, e.g. port 4 gives
                    // "Port 4 Configuration".
                    var PortConfigLabel = "Port {0} Configuration";
                    portRecordModel.LblPortConfig = string.Format(PortConfigLabel, channelObj.PortNo.ToString());
                    portRecordModel.TxtAnsRing = channelObj.AnswerRings.ToString();
                    portRecordModel.TxtDialTmOut = channelObj.DialTimeOut.ToString();
                    portRecordModel.TxtLclCSID = channelObj.LocalCSID;
                    portRecordModel.TxtTDDigit = channelObj.ToneDetectDigits.ToString();
                    portRecordModel.TxtTWTmout = channelObj.ToneWaitTimeOut.ToString();
                    portRecordModel.DdlGType = channelObj.GreetingType;
                    portRecordModel.TxtGWavFile = channelObj.GreetingWavFile;
                    portRecordModel.DdlHdrStyle = channelObj.HeaderStyle;
                    portRecordModel.TxtCustFxHdr = channelObj.HeaderCustomStr;

                    resposneModel.PortModal = portRecordModel;
                    // Id is set after PortModal is assigned so the save round-trip carries the
                    // channel id back to SavePort.
                    resposneModel.PortModal.Id = channelId;
                }
                return resposneModel;
            }

            /// <summary>
            /// Fills the port-group tab: the unassigned-port list always, then the group grid for
            /// Type "1" or the group's member ports for Type "2".
            /// </summary>
            private PortGroupModel ProcessPortGroup(PortGroupQuery request)
            {
                var resposneModel = new PortGroupModel();
                var currentAgentID = request.AgentID.ConvertToInt();

                // Ports of the agent that can still be put into a group, returned whatever the
                // Type.
                var dataSource = DataRetrieval.GetAgentDataSources(_authUserContext["FxUserID"].ConvertToLong(), RetrieveTypes.ChannelList, currentAgentID);
                resposneModel.UnassignedPorts = dataSource.ConvertDataSourcesToSelectListItem();

                if (request.Type.Equals("1"))
                {
                    var PortGroupList = _gridRetrieval.GetChannelGroupDt(currentAgentID).Select(x =>
                    {
                        IDictionary<string, dynamic> recordDic = x;
                        // Read once so a null count can become an empty string rather than
                        // throwing in ToString.
                        var totalCount = recordDic["xTotalCount"];
                        var record = new Record()
                        {
                            Id = long.Parse(recordDic["xChannelGrpID"].ToString()),
                            AgentID = recordDic["xAgentID"].ToString(),
                            ChannelGrpName = recordDic["xChannelGrpName"].ToString(),
                            ChannelGrpDesc = recordDic["xChannelGrpDesc"],
                            TotalCount = totalCount != null ? totalCount.ToString() : ""
                        };
                        return record;
                    }).AsQueryable();
                    // Same paging as the port grid: Total counts all groups and PortGroupList
                    // keeps one page.
                    resposneModel.Total = PortGroupList.Count();
                    resposneModel.Size = int.Parse(_authUserContext["USER.DEFAULT.GRID.PAGE.SIZE"]);
                    if (request.Page.HasValue && request.Limit.HasValue)
                    {
                        var skipCount = (request.Page.Value - 1) * request.Limit.Value;
                        PortGroupList = PortGroupList.Skip(skipCount).Take(request.Limit.Value);
                    };
                    resposneModel.PortGroupList = PortGroupList;
                }

                // Member ports of one group, loaded through the general data sources with
                // ChannelGrpID as the key.
                if (request.Type.Equals("2"))
                {
                    var groupDataSources = DataRetrieval.GetGeneralDataSources(_authUserContext["FxUserID"].ConvertToLong(), RetrieveTypes.ChannelGrps, request.ChannelGrpID);
                    resposneModel.GroupPorts = groupDataSources.ConvertDataSourcesToSelectListItem();
                }
                return resposneModel;
            }

            /// <summary>
            /// Loads the agent's prefix/suffix dialing rule, the paged custom rule grid and the
            /// agent list used as import sources.
            /// </summary>
            private DialModel ProcessDial(DialQuery request)
            {
                var resposneModel = new DialModel();
                var currentAgentID = request.AgentID.ConvertToInt();

                // DialingRule stays null when the agent has no rule, so the view must handle a
                // missing rule.
                var dialingRule = _objRetrieval.GetDialingRuleByAgent(currentAgentID);
                if (dialingRule != null)
                {
                    resposneModel.DialingRule = dialingRule;
                }

                var dialList = _gridRetrieval.GetAgentCustomDialRuleDt(currentAgentID).Select(x =>
                {
                    // Uses ConvertToString and ToBool on each column, unlike the port grid's
                    // direct casts.
                    IDictionary<string, object> recordDic = x;
                    var record = new Record
                    {
                        Id = long.Parse(recordDic["xCustomID"].ToString()),
                        AgentID = recordDic["xAgentID"].ConvertToString(),
                        ChannelID = recordDic["xChannelID"].ConvertToString(),
                        Seq = recordDic["xSeq"].ConvertToString(),
                        DialString = recordDic["xDialString"].ConvertToString(),
                        ReplaceWith = recordDic["xReplaceWith"].ConvertToString(),
                        IsActive = recordDic["xIsActive"].ToBool(),
                        AppendWith = recordDic["xAppendWith"].ConvertToString()
                    };
                    return record;
                }).AsQueryable();

                // Total covers every custom rule and DialList only the requested page, e.g. 25
                // rules with Page 2 and Limit 10 return rules 11–20 and Total 25.
                resposneModel.Total = dialList.Count();
                resposneModel.Size = int.Parse(_authUserContext["USER.DEFAULT.GRID.PAGE.SIZE"]);
                if (request.Page.HasValue && request.Limit.HasValue)
                {
                    var skipCount = (request.Page.Value - 1) * request.Limit.Value;
                    dialList = dialList.Skip(skipCount).Take(request.Limit.Value);
                }
                resposneModel.DialList = dialList;

                // Every agent the user can see is offered as an import source, including the
                // current one.
                var dataSource = DataRetrieval.GetGeneralDataSources(_authUserContext["FxUserID"].ConvertToLong(), RetrieveTypes.AgentList, null);
                resposneModel.ImportFxAgntSelectItem = dataSource.ConvertDataSourcesToSelectListItem();
                return resposneModel;
            }
            #endregion
        }

        /// <summary>
        /// Deletes a batch of channel groups in one manager call.
        /// </summary>
        public sealed class DeletePortGroupHandler : IRequestHandler<DeletePortGroup>
        {
            private readonly IAdminManager _adminManager;
            public DeletePortGroupHandler(IAdminManager adminManager) =>
                (_adminManager) = (adminManager);

            /// <summary>
            /// Ids must be non-null; ToList on a null array throws, while an empty array skips the
            /// call.
            /// </summary>
            public async Task Handle(DeletePortGroup model, CancellationToken cancellationToken)
            {
                var objsToBeDeleted = model.Ids.ToList();
                if (objsToBeDeleted.Any())
                {
                    _adminManager.DeleteChannelGrpList(objsToBeDeleted);
                }
            }
        }
        /// <summary>
        /// Deletes a batch of agent custom dialing rules in one manager call; an empty id list
        /// skips it.
        /// </summary>
        public sealed class DeleteDialHandler : IRequestHandler<DeleteDial>
        {
            private readonly IAdminManager _adminManager;
            public DeleteDialHandler(IAdminManager adminManager) =>
                _adminManager = adminManager;

            public async Task Handle(DeleteDial model, CancellationToken cancellationToken)
            {
                var dialObjsToBeDeleted = model.Ids.ToList();
                if (dialObjsToBeDeleted.Any())
                {
                    _adminManager.DeleteAgentCustomDialingRuleList(dialObjsToBeDeleted);
                }
            }
        }
        /// <summary>
        /// Reorders a custom dialing rule in one of three ways chosen by Command.
        /// </summary>
        public sealed class MoveDialHandler : IRequestHandler<MoveDial>
        {
            private readonly IAdminManager _adminManager;
            public MoveDialHandler(IAdminManager adminManager) =>
                _adminManager = adminManager;

            public async Task Handle(MoveDial model, CancellationToken cancellationToken)
            {
                switch (model.Command)
                {
                    // For "1" and "2" the command text is turned into the number 1 or 2 and passed
                    // as the swap's second argument, so the same call serves both.
                    case "1":
                        _adminManager.SwapAgentCustomDialingRule(model.CustomID.ConvertToInt(), model.Command.ConvertToInt());
                        break;
                    case "2":
                        _adminManager.SwapAgentCustomDialingRule(model.CustomID.ConvertToInt(), model.Command.ConvertToInt());
                        break;
                    // Moves the rule straight to the row given by RowNumber.
                    case "3":
                        _adminManager.MoveAgentCustomDialingRule(model.CustomID.ConvertToInt(), model.RowNumber);
                        break;
                }
            }
        }
        /// <summary>
        /// Returns the agent group list for one agent, falling back to the first visible agent when
        /// none is given.
        /// </summary>
        public sealed class AgentGroupQueryHandler : IRequestHandler<AgentGroupQuery, AgentGroupModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public AgentGroupQueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext) =>
                (_objRetrieval, _authUserContext) = (objRetrieval, authUserContext);

            public async Task<AgentGroupModel> Handle(AgentGroupQuery request, CancellationToken cancellationToken)
            {
                var dataSource = DataRetrieval.GetGeneralDataSources(_authUserContext["FxUserID"].ConvertToLong(), RetrieveTypes.AgentList, null);
                var agentDT = dataSource.ConvertDataSourcesToXml();

                // Same fallback as ConfigQueryHandler; the list must hold at least one agent when
                // AgentID is empty.
                var currentAgentID = !string.IsNullOrEmpty(request.AgentID) ? request.AgentID : agentDT.Items[0].Value;
                var agentObjList = _objRetrieval.GetAgentGroupList(Convert.ToInt32(currentAgentID));

                return new AgentGroupModel
                {
                    AgentID = currentAgentID,
                    AgentGroupList = agentObjList.BuildConfigType()
                };
            }
        }
        /// <summary>
        /// Gathers the licensing view for one agent: three port lists plus license totals.
        /// </summary>
        public sealed class LicensePortQueryHandler : IRequestHandler<LicensePortQuery, LicensePortsModel>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;

            public LicensePortQueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext) =>
                (_objRetrieval, _authUserContext) = (objRetrieval, authUserContext);

            public async Task<LicensePortsModel> Handle(LicensePortQuery request, CancellationToken cancellationToken)
            {
                // A missing or non-numeric AgentID leaves currentAgentID at 0, which skips the
                // license totals below.
                int currentAgentID = 0;
                int.TryParse(request.AgentID, out currentAgentID);

                var userId = _authUserContext["FxUserID"].ConvertToLong();
                int licCount = 0;
                int allowCount = 0;

                // The order of this list sets the order of the results: index 0 licensed, 1
                // unlicensed, 2 unassigned.
                var retrTypes = new List<RetrieveTypes> { RetrieveTypes.LicChannelPorts, RetrieveTypes.UnlicChannelPorts, RetrieveTypes.ChannelList };
                var dataSources = DataRetrieval.GetAgentDataSources(userId, retrTypes, currentAgentID);
                var tbLic = dataSources[0].ConvertDataSourcesToXml();
                var tbUnlic = dataSources[1].ConvertDataSourcesToXml();
                var tbUnassigned = dataSources[2].ConvertDataSourcesToXml();

                // Totals are looked up only for a positive agent id; otherwise both stay 0.
                if (currentAgentID > 0)
                {
                    licCount = _objRetrieval.GetTotalLicensedPort(currentAgentID);
                    // Free licenses are the agent's total minus the ports already licensed, e.g. 8
                    // licensed ports allowed and 5 already licensed gives 3.
                    allowCount = licCount - dataSources[0].Count;
                }

                return new LicensePortsModel
                {
                    LicensedPortList = tbLic.BuildConfigType(),
                    UnlicensedPortList = tbUnlic.BuildConfigType(),
                    UnassignedPortList = tbUnassigned.BuildConfigType(),
                    TotalLicCount = licCount,
                    TotalAllowPorts = allowCount
                };
            }
        }
        /// <summary>
        /// Returns the live state of every channel of an agent for the monitor grid, without
        /// paging.
        /// </summary>
        public sealed class AgentMonitorHandler : IRequestHandler<AgentMonitorQuery, AgentMonitorModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            public AgentMonitorHandler(IGridRetrieval gridRetrieval) =>
                _gridRetrieval = gridRetrieval;

            public async Task<AgentMonitorModel> Handle(AgentMonitorQuery request, CancellationToken cancellationToken)
            {
                // AgentID must be numeric text; Convert.ToInt32 throws for anything else and
                // returns 0 for null.
                var monitorRecords = _gridRetrieval.GetChannelDt(Convert.ToInt32(request.AgentID)).Select(x =>
                {
                    IDictionary<string, dynamic> recordDic = x;
                    // Boolean columns are sent as their ToString text, and the four optional
                    // columns become the literal text "null" when empty.
                    var record = new AgentMonitorRecord()
                    {
                        AgentID = recordDic["xAgentID"].ToString(),
                        ChannelID = recordDic["xChannelID"].ToString(),
                        ModuleNo = recordDic["xModuleNo"].ToString(),
                        PortNo = recordDic["xPortNo"].ToString(),
                        Enabled = recordDic["xEnabled"].ToString(),
                        SendEnabled = recordDic["xSendEnabled"].ToString(),
                        ReceiveEnabled = recordDic["xReceiveEnabled"].ToString(),
                        PortStatus = recordDic["xPortStatus"].ToString(),
                        ToneDetectEnabled = recordDic["xToneDetectEnabled"].ToString(),
                        ConnectSpeed = recordDic["xConnectSpeed"] == null ? "null" : recordDic["xConnectSpeed"].ToString(),
                        ConnectTime = recordDic["xConnectTime"] == null ? "null" : recordDic["xConnectTime"].ToString(),
                        RemoteCSID = recordDic["xRemoteCSID"] == null ? "null" : recordDic["xRemoteCSID"].ToString(),
                        CurrentPage = recordDic["xCurrentPage"] == null ? "null" : recordDic["xCurrentPage"].ToString()
                    };
                    return record;
                }).AsQueryable();

                // Total is counted over the same unpaged sequence, so it equals the number of
                // records returned.
                return new AgentMonitorModel()
                {
                    Records = monitorRecords,
                    Total = monitorRecords.Count()
                };
            }
        }

        /// <summary>
        /// Saves agent settings from a posted ConfigModel when Action is 2.
        /// </summary>
        public sealed class ConfigCommandHandler : IRequestHandler<ConfigModel>
        {
            private readonly IAdminManager _adminManager;

            public ConfigCommandHandler(IAdminManager adminManager) =>
                _adminManager = adminManager;

            public async Task Handle(ConfigModel model, CancellationToken cancellationToken)
            {
                // Rejects any Action outside 1–2 with error 986 before anything is read from the
                // model.
                if (!IsValidModelAction(model))
                {
                    throw new GARTEVIOException(986, "Action value is invalid", true);
                }

                // A non-numeric AgentID leaves agentID at 0, which is still passed to the save.
                int agentID;
                int.TryParse(model.AgentID, out agentID);

                // Only these five settings are copied; the other ConfigModel fields are not sent
                // to the manager.
                var obj = new FENNOLIN.Entity.Fax.FaxAgent();
                obj.AgentID = agentID;
                obj.ServerLabel = model.ServerLabel.Value;
                obj.CountryCode = model.CountryCode.Value;
                obj.AreaCode = model.AreaCode.Value;
                obj.ServerIP = model.ServerIP.Value;
                // Pooling is saved as whether the config value was set, not from its Value.
                obj.IsFaxPoolingOn = Convert.ToBoolean(model.IsFaxPoolingOn.IsSet);

                // Action 1 passes validation but saves nothing.
                if (model.Action == 2)
                {
                    _adminManager.SaveFaxAgent(obj);
                }
            }

            /// <summary>
            /// Accepts 1 and 2 only.
            /// </summary>
            bool IsValidModelAction(ConfigModel model)
            {
                return (model.Action > 0 && model.Action < 3);
            }
        }
        /// <summary>
        /// Rebuilds an agent's group from the posted list when Action is 1.
        /// </summary>
        public sealed class AgentGroupCommandHandler : IRequestHandler<AgentGroupModel>
        {
            private readonly IAdminManager _adminManager;
            public AgentGroupCommandHandler(IAdminManager adminManager) =>
                _adminManager = adminManager;

            public async Task Handle(AgentGroupModel model, CancellationToken cancellationToken)
            {
                if (!IsValidModelAction(model))
                {
                    throw new GARTEVIOException(986, "Action value is invalid", true);
                }

                int agentID;
                int.TryParse(model.AgentID, out agentID);
                // Action 2 is valid but does nothing here.
                if (model.Action == 1)
                {
                    var fagentIds = new List<int>();
                    // Only entries marked as in the group are kept; each AgentID is converted with
                    // Convert.ToInt32 and a non-numeric one throws.
                    var groupList = model.AgentGroupList.Source.Where(x => x.InGroup == true);
                    foreach (var item in groupList)
                    {
                        fagentIds.Add(Convert.ToInt32(item.AgentID));
                    }

                    _adminManager.CreateAgentGroup(agentID, fagentIds);
                }
            }

            /// <summary>
            /// Accepts 1 and 2 only.
            /// </summary>
            bool IsValidModelAction(AgentGroupModel model)
            {
                return (model.Action > 0 && model.Action < 3);
            }
        }
        /// <summary>
        /// Assigns licenses to the ports in LicensedPortList when Action is 3.
        /// </summary>
        public sealed class LicensePortCommandHandler : IRequestHandler<LicensePortsModel>
        {
            private readonly IAdminManager _adminManager;

            public LicensePortCommandHandler(IAdminManager adminManager) =>
                _adminManager = adminManager;

            public async Task Handle(LicensePortsModel model, CancellationToken cancellationToken)
            {
                if (!IsValidModelAction(model))
                {
                    throw new GARTEVIOException(986, "Action value is invalid", true);
                }

                // A non-numeric AgentID gives 0, which is stamped on every LicChannel.
                var agentID = 0;
                int.TryParse(model.AgentID, out agentID);
                var items = new List<LicChannel>();

                // The list is built for every valid Action, so a non-numeric port value throws
                // even when Action is 1 or 2; values are trimmed first, so " 12 " becomes channel
                // 12.
                foreach (var item in model.LicensedPortList.Source)
                {
                    items.Add(new LicChannel { AgentID = agentID, ChannelID = Convert.ToInt32(item.Value.Trim()), IsLicensed = true });
                }

                // Actions 1 and 2 pass validation and build the list but assign nothing.
                if (model.Action == 3)
                {
                    _adminManager.AssignLicChannelList(items);
                }
            }


            /// <summary>
            /// Accepts 1 through 3.
            /// </summary>
            bool IsValidModelAction(LicensePortsModel model)
            {
                return (model.Action > 0 && model.Action < 4);
            }
        }

        /// <summary>
        /// Saves whichever tab InitType names, using only that tab's sub-model.
        /// </summary>
        public sealed class SaveCommandHandler : IRequestHandler<ViewModel>
        {
            private readonly IAdminManager _adminManager;
            public SaveCommandHandler(IAdminManager adminManager) =>
                _adminManager = adminManager;

            public async Task Handle(ViewModel model, CancellationToken cancellationToken)
            {
                switch (model.InitType)
                {
                    case FaxAgentTab.Port:
                        SavePort(model.PortModel);
                        break;
                    case FaxAgentTab.PortGroup:
                        SavePortGroup(model.PortGroupModel);
                        break;
                    case FaxAgentTab.Dial:
                        SaveDial(model.DialModel);
                        break;
                }
            }

            #region Private
            /// <summary>
            /// Type "1" saves the enable flags of many ports at once, and Type "2" saves one port's
            /// full configuration, optionally applied to all ports.
            /// </summary>
            private void SavePort(PortModel model)
            {
                switch (model.Type)
                {
                    // PortArr must be non-null; each entry's Id and AgentID become the channel and
                    // agent ids.
                    case "1": //List
                        var objList = new List<FaxChannel>();

                        foreach (var item in model.PortArr)
                        {
                            var obj = new FaxChannel();
                            obj.ChannelID = Convert.ToInt32(item.Id);
                            obj.AgentID = int.Parse(item.AgentID);
                            obj.Enabled = item.Enabled;
                            obj.SendEnabled = item.SendEnabled;
                            obj.ReceiveEnabled = item.ReceiveEnabled;
                            obj.ToneDetectEnabled = item.ToneDetectEnabled;

                            objList.Add(obj);
                        }
                        _adminManager.UpdateChannelListPermission(objList);
                        break;
                    case "2": //View
                        // A WavFile greeting requires a path ending in .wav in any letter case:
                        // "hello.WAV" passes, "hello.mp3" throws before anything is saved.
                        if (model.PortModal.DdlGType == "WavFile" && !model.PortModal.TxtGWavFile.EndsWith(".wav", StringComparison.InvariantCultureIgnoreCase))
                            throw new Exception("Missing WAV file path.");
                        var portObj = new FaxChannel();

                        portObj.ChannelID = Convert.ToInt32(model.PortModal.Id);
                        portObj.AgentID = Convert.ToInt32(model.PortModal.AgentID);
                        portObj.AnswerRings = Convert.ToInt32(model.PortModal.TxtAnsRing);
                        portObj.DialTimeOut = Convert.ToInt32(model.PortModal.TxtDialTmOut);
                        portObj.HeaderStyle = model.PortModal.DdlHdrStyle;
                        portObj.LocalCSID = model.PortModal.TxtLclCSID;
                        portObj.ToneDetectDigits = Convert.ToInt32(model.PortModal.TxtTDDigit);
                        portObj.ToneWaitTimeOut = Convert.ToInt32(model.PortModal.TxtTWTmout);
                        portObj.GreetingType = model.PortModal.DdlGType;
                        portObj.GreetingWavFile = model.PortModal.TxtGWavFile;
                        portObj.HeaderCustomStr = model.PortModal.TxtCustFxHdr;

                        // ApplyAll comes straight from the form and decides whether the manager
                        // applies this configuration beyond the one channel.
                        _adminManager.UpdateChannelConfig(portObj, model.ApplyAll);
                        break;
                }
            }

            /// <summary>
            /// Saves a channel group and its member ports in one manager call; PortGroup must be
            /// non-null.
            /// </summary>
            private void SavePortGroup(PortGroupModel model)
            {
                var PortGroup = model.PortGroup;

                var portIds = new List<int>();

                var channelGroupObj = new FaxChannelGroup()
                {
                    ChannelGrpID = ConversionUtils.ConvertToInt(model.ChannelGrpID),
                    AgentID = ConversionUtils.ConvertToInt(model.AgentID),
                    ChannelGrpName = PortGroup.ChannelGrpName,
                    ChannelGrpDesc = PortGroup.ChannelGrpDesc
                };

                // With no selection the empty list made above is passed, so the group is saved
                // with no ports.
                if (model.SelectedGroupPorts != null && model.SelectedGroupPorts.Any())
                {
                    portIds = model.SelectedGroupPorts.ToList();
                }

                _adminManager.SaveChannelGrp(channelGroupObj, portIds);
            }

            /// <summary>
            /// Dispatches one dialing-rule operation; Export and unknown values fall through
            /// without saving.
            /// </summary>
            private void SaveDial(DialModel model)
            {
                switch (model.DialSaveType)
                {
                    // Copies the four prefix and four suffix fields; DialingRule must be non-null.
                    case DialSaveType.SaveRules:
                        var dialingRuleObj = new DialingRule
                        {
                            AgentID = model.AgentID.ConvertToInt(),
                            IntlDialPrefix = model.DialingRule.IntlDialPrefix,
                            DomesticDialPrefix = model.DialingRule.DomesticDialPrefix,
                            CustomDialPrefix = model.DialingRule.CustomDialPrefix,
                            RawDialPrefix = model.DialingRule.RawDialPrefix,
                            IntlDialSuffix = model.DialingRule.IntlDialSuffix,
                            DomesticDialSuffix = model.DialingRule.DomesticDialSuffix,
                            CustomDialSuffix = model.DialingRule.CustomDialSuffix,
                            RawDialSuffix = model.DialingRule.RawDialSuffix
                        };
                        _adminManager.SaveDialingRule(dialingRuleObj);
                        break;
                    case DialSaveType.SaveNewRule:
                        // ToDictionary throws on a repeated field name, and a missing key throws
                        // in the lookups below.
                        var modelDictionary = model.FormModelList.ToDictionary(a => a.Name, b => b.Value);
                        // The ReplaceWith choice decides where txtCustDRValue goes: "r" in any
                        // case fills ReplaceWith, "a" fills AppendWith, anything else leaves both
                        // empty. For example, "R" with value "9" gives ReplaceWith "9" and
                        // AppendWith "". New rules are always active.
                        var agentCRObj = new AgentCustomRule
                        {
                            AgentID = model.AgentID.ConvertToInt(),
                            DialString = modelDictionary["DialString"],
                            ReplaceWith = modelDictionary["ReplaceWith"].ToLowerInvariant().Equals("r") ? modelDictionary["txtCustDRValue"] : string.Empty,
                            IsActive = true,
                            AppendWith = modelDictionary["ReplaceWith"].ToLowerInvariant().Equals("a") ? modelDictionary["txtCustDRValue"] : string.Empty,
                        };
                        _adminManager.SaveAgentCustomDialingRule(agentCRObj);
                        break;
                    // Builds a rule with only CustomID and IsActive set and saves it through the
                    // same method as a new rule.
                    case DialSaveType.UpdateCheckbox:
                        var objAgent = new AgentCustomRule
                        {
                            CustomID = model.CustomID.ConvertToInt(),
                            IsActive = model.IsActive.ToBool()
                        };
                        _adminManager.SaveAgentCustomDialingRule(objAgent);
                        break;
                    // Hands the raw import text and the agent id to the manager without parsing it
                    // here.
                    case DialSaveType.Import:
                        _adminManager.ImportAgentCustomDialingRule(model.AgentID.ConvertToInt(), model.ImportDR);
                        break;
                }
            }
            #endregion   
        }
    }
}
