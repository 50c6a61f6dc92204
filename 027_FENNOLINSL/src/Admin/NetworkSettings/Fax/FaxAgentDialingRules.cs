/*
 * Reads the dialing rule of one fax agent for display and saves the edited rule back. QueryHandler
 * converts AgentID with ConvertToInt and puts the DialingRule returned by
 * IObjRetrieval.GetDialingRuleByAgent into the Model. CommandHandler builds a new DialingRule from
 * the posted Model and hands it to IAdminManager.SaveDialingRule. That rule holds the agent ID
 * plus the international, domestic, custom and raw prefixes and suffixes.
 */
using WelsaRix.Web.Localization;
using FluentValidation;
using MediatR;
using System.Collections.Generic;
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
using System.Web.Mvc;
using FENNOLIN.SL.Context;

namespace FENNOLIN.SL.Admin.NetworkSettings.Fax
{
    public class FaxAgentDialingRules
    {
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
                // Reads the FxUserID entry from the auth context as a long on every call; nothing
                // else in this handler reads _userId.
                _userId = _authUserContext["FxUserID"].ConvertToLong();

                Model model = new Model();
                int agntId = request.AgentID.ConvertToInt();
                // Model.AgentID is not filled here, so the ID used on save is whatever the posted
                // Model carries.
                model.DialingRule = _objRetrieval.GetDialingRuleByAgent(agntId);                

                return model;
            }
        }

        public class Model : IRequest
        {
            public string AgentID { get; set; }
            public DialingRule DialingRule { get; set; }
            
            /// <summary>
            /// Neither handler in this class sets or reads this select list.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> ImportFxAgntSelectItem { get; set; }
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
                // A new entity is built instead of saving the posted DialingRule, so only AgentID
                // and the eight prefix/suffix fields reach SaveDialingRule. model.DialingRule must
                // be non-null, or the property reads below throw NullReferenceException.
                FENNOLIN.Entity.Fax.DialingRule dialRuleInfo = new FENNOLIN.Entity.Fax.DialingRule();

                // ConvertToInt turns the posted string ID into the rule's integer AgentID.
                dialRuleInfo.AgentID = model.AgentID.ConvertToInt();
                dialRuleInfo.IntlDialPrefix = model.DialingRule.IntlDialPrefix.ConvertToString();
                dialRuleInfo.DomesticDialPrefix = model.DialingRule.DomesticDialPrefix.ConvertToString();
                dialRuleInfo.CustomDialPrefix = model.DialingRule.CustomDialPrefix.ConvertToString();
                dialRuleInfo.RawDialPrefix = model.DialingRule.RawDialPrefix.ConvertToString();
                dialRuleInfo.IntlDialSuffix = model.DialingRule.IntlDialSuffix.ConvertToString();
                dialRuleInfo.DomesticDialSuffix = model.DialingRule.DomesticDialSuffix.ConvertToString();
                dialRuleInfo.CustomDialSuffix = model.DialingRule.CustomDialSuffix.ConvertToString();
                dialRuleInfo.RawDialSuffix = model.DialingRule.RawDialSuffix.ConvertToString();

                _adminManager.SaveDialingRule(dialRuleInfo);
            }
        }
    }
}
