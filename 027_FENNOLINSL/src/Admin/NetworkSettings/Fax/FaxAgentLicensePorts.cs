/*
 * Shows and updates which fax channels are licensed to an agent. The query loads the licensed and
 * unlicensed channels for the signed-in user and agent in one call. It then reports the agent's
 * license total and how many more channels may still be licensed. The command checks the submitted
 * licensed list against that total and hands the admin manager one LicChannel per submitted
 * channel.
 */
using Global = WelsaRix.Web.Localization.Global;
using System.Collections.Generic;
using System.Web.Mvc;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Context;
using MediatR;
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.SL.Extension;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.ViewModels;
using System.Linq;
using WelsaRix.Web.Localization;
using System;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentLicensePorts
    {
        public class Model : IRequest
        {
            public Model()
            {
            }

            /// <summary>
            /// Passing true fills both lists with empty values and empty sources, so a bound form
            /// starts with empty lists; otherwise they stay null.
            /// </summary>
            public Model(bool setEmptyVal)
            {
                if (setEmptyVal)
                {
                    this.LicensedPortList = new ConfigType<string, IEnumerable<SelectListItem>> { Value = string.Empty, Source = Enumerable.Empty<SelectListItem>() };
                    this.UnlicensedPortList = new ConfigType<string, IEnumerable<SelectListItem>> { Value = string.Empty, Source = Enumerable.Empty<SelectListItem>() };
                }
            }

            public ConfigType<string, IEnumerable<SelectListItem>> LicensedPortList { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UnlicensedPortList { get; set; }
            public int TotalLicCount { get; set; }
            public int TotalAllowPorts { get; set; }
            public string AgentID { get; set; }
        }

        public class Query : IRequest<Model>
        {
            public string UserID { get; set; }
            public string AgentID { get; set; }
        }

        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAuthUserContext _authUserContext;
            
            public QueryHandler(IObjRetrieval objRetrieval, IAuthUserContext authUserContext)
            {
                _objRetrieval = objRetrieval;
                _authUserContext = authUserContext;
            }

            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                int aid = request.AgentID.ConvertToInt();

                long userId = _authUserContext["FxUserID"].ConvertToLong();

                var totLic = 0;
                var totalAllowLic = 0;

                // The order of retrieve types matters. The results are read by position, so index
                // 0 is treated as licensed and index 1 as unlicensed.
                var rtList = new List<RetrieveTypes>();
                rtList.Add(RetrieveTypes.FaxExtLicensed);
                rtList.Add(RetrieveTypes.FaxExtUnLicensed);

                
                var dsList = DataRetrieval.GetAgentDataSources(userId, rtList, aid);

                var licensedList = dsList[0].ConvertDataSourcesToXml();
                var unlicensedList = dsList[1].ConvertDataSourcesToXml();

                // License totals are looked up only for a positive agent ID; otherwise both counts
                // stay 0.
                if (aid > 0)
                {
                    totLic = _objRetrieval.GetTotalLicensedPort(aid);
                    // The remaining allowance is the license total minus the channels already
                    // licensed, or 0 when the agent has no licenses. Example: 8 licenses with 3
                    // licensed channels gives 5.
                    totalAllowLic = totLic == 0 ? 0 : totLic - dsList[0].Count;
                }

                return new Model
                {
                    LicensedPortList = licensedList.BuildConfigType(),
                    UnlicensedPortList = unlicensedList.BuildConfigType(),
                    TotalLicCount = totLic,
                    TotalAllowPorts = totalAllowLic
                };
            }
        }

        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;
            private readonly IObjRetrieval _objRetrieval;

            public CommandHandler(IAdminManager adminManager, IObjRetrieval objRetrieval)
            {
                _adminManager = adminManager;
                _objRetrieval = objRetrieval;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // check maximum allow licensed ports   
                int totPort = model.LicensedPortList.Source?.Count() ?? 0;
                int aid = model.AgentID.ConvertToInt(); 
                int totLic = _objRetrieval.GetTotalLicensedPort(aid);

                // Submitting more channels than the agent's license total is rejected with a
                // localized error before anything is saved. Example: with a total of 4, submitting
                // 5 throws and submitting 4 passes. A null Source counts as zero submitted ports.
                if (totPort > totLic)
                {
                    throw new Exception(Global.ErrorMessage.MaximumLicensedPorts);
                }

                List<LicChannel> lcList = new List<LicChannel>();

                // Each submitted item's Value is trimmed and parsed as the channel ID. A
                // non-numeric value makes Convert.ToInt32 throw before the assign call is reached.
                if (totPort > 0)
                {
                    foreach (var item in model.LicensedPortList.Source.ToList())
                    {
                        lcList.Add
                        (
                            new LicChannel
                            {
                                AgentID = aid,
                                ChannelID = Convert.ToInt32(item.Value.Trim()),
                                IsLicensed = true
                            }
                        );
                    }
                }
                else
                {
                    // When no channels are submitted, a single entry with ChannelID -1 and
                    // IsLicensed false is sent instead of an empty list.
                    lcList.Add
                    (
                        new LicChannel
                        {
                            AgentID = aid,
                            ChannelID = -1,
                            IsLicensed = false
                        }
                    );
                }

                _adminManager.AssignLicChannelList(lcList);
            }
        }
    }
}
