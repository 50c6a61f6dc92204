/*
 * Loads and saves a domain's fax settings as one form model. QueryHandler fetches every FaxSetting
 * config row for the domain once and looks up each known config id in memory. It wraps each value
 * either as plain text, as a bool, or together with a list of choices taken from Localize XML
 * strings or the user's cover-page data sources. CommandHandler maps the same fields back to
 * DomainConfig rows under the same id literals. It then either saves them for the domain or
 * applies them to all, depending on Action. The id strings in both handlers must stay in step: a
 * mismatch leaves a field unread, or writes it under a different id.
 */
using WelsaRix.Web.Localization.Global;
using FluentValidation;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Xml;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BL.Data;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.SL.Extension;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    public sealed class FaxSetting
    {
        /// <summary>
        /// Serves both as the query result and as the save command, since it is itself an IRequest.
        /// The second type argument of each ConfigType is string for free-text fields, bool for the
        /// partial-receive switch, and a SelectListItem list for drop-down fields.
        /// </summary>
        public class Model: IRequest
        {
            public string DomainId { get; set; }
            /// <summary>
            /// The command accepts this only when it lies strictly between KeyType.Default and
            /// KeyType.Cancel. Only Apply and ApplyToAll lead to a write.
            /// </summary>
            public int Action { get; set; }
            
            public Entity.ViewModels.ConfigType<string, string> TelcoDialRulesCountryCode { get; set; }
            public Entity.ViewModels.ConfigType<string, string> TelcoDialRulesAreaCode { get; set; }

            public Entity.ViewModels.ConfigType<string, string> FaxSendDialPrefix { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendDialPrefixRule { get; set; }

            public Entity.ViewModels.ConfigType<string, string> FaxSendDialSuffix { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendDialSuffixRule { get; set; }

            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendRawDialRuleOn { get; set; }

            public Entity.ViewModels.ConfigType<string, string> FaxSendLocalCSID { get; set; }
            public Entity.ViewModels.ConfigType<string, string> FaxSendLocalCallerID { get; set; }
            public Entity.ViewModels.ConfigType<string, string> FaxSendLocalNumber { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendDefaultAddrType { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendNotifyAttachEmail { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendNotifyAttachSizeEmail { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxSendXmitReso { get; set; }
            public Entity.ViewModels.ConfigType<string, string> FaxSendXmitHeader { get; set; }
            public Entity.ViewModels.ConfigType<string, string> FaxSendPageCountLimit { get; set; }
            public Entity.ViewModels.ConfigType<string, string> SendCtrlUsrXsactLimit { get; set; }

            public Entity.ViewModels.ConfigType<string, bool> FaxRecvAllowPartial { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxRecvFwdAttachEmail { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> FaxRecvFwdAttachSizeEmail { get; set; }
            public Entity.ViewModels.ConfigType<string, string> FaxRecvUnassignedUser { get; set; }
            /// <summary>
            /// Plain string for display only: the query fills it from the stored unassigned-user
            /// value, and the command never saves it.
            /// </summary>
            public string FaxRecvUnassignedUserName { get; set; }
            public Entity.ViewModels.ConfigType<string, IEnumerable<System.Web.Mvc.SelectListItem>> UsrDefaultCP { get; set; }
        }

        public class ModelValidator : AbstractValidator<Model>
        {
            public ModelValidator()
            {
                // The country code is the only field checked here. NotEmpty rejects a null, empty
                // or whitespace-only value, and every other field is accepted as given.
                RuleFor(m => m.TelcoDialRulesCountryCode.Value).NotEmpty().WithLocalizedMessage(typeof(ErrorMessage), "RequiredField");
            }
        }

        public class Query : IRequest<Model> {
            public string DomainId { get; set; }
            /// <summary>
            /// UserId is used only to pick the cover-page data sources offered as choices.
            /// </summary>
            public string UserId { get; set; }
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
                long userID = 0;
                // An unparsable UserId or DomainId becomes 0 here rather than raising an error.
                long.TryParse(request.UserId, out userID);

                long domainId = 0;
                long.TryParse(request.DomainId, out domainId);

                // A single fetch supplies every lookup below, so every Find runs against this
                // in-memory list.
                List<DomainConfig> domainConfigs = _objRetrieval.GetDomainConfigList(DomainConfigType.FaxSetting, domainId);

                // The choice tables are parsed from Localize strings on every request and then
                // passed to BuildConfigType along with the stored row.
                var dialPrefixRuleT = XMLString.Load<XmlItems>(Localize.DialPrefixRuleXml());
                var dialSuffixRuleT = XMLString.Load<XmlItems>(Localize.DialSuffixRuleXml());
                var rawFaxDialRuleT = XMLString.Load<XmlItems>(Localize.RawFaxDialRuleXml());
                var xmlFaxFormat = XMLString.Load<XmlItems>(Localize.FaxFormatXml());
                var xmlEmailNotifyFormat = XMLString.Load<XmlItems>(Localize.EmailNotifyFormatXml());
                var xmlFileSize = XMLString.Load<XmlItems>(Localize.SizeXml());
                var xmlReso = XMLString.Load<XmlItems>(Localize.RenderResolutionXml());
                // Cover-page choices come from the data sources for this user and domain,
                // converted into the same item form as the XML tables.
                var xmlUserDC = ConversionUtils.ConvertDataSourcesToXml(BL.Data.DataRetrieval.GetDomainDataSources(userID, RetrieveTypes.UserCoverPage, domainId));
                // The SelectNone entry with value "0" is inserted at index 0, so it comes ahead of
                // every real cover page.
                xmlUserDC.Items.Insert(0, new Item { Text = WelsaRix.Web.Localization.Global.Common.SelectNone, Value = "0" });

                // Each Find returns the first row whose upper-cased ConfigID equals the literal,
                // or null if the domain has no such row. That null is passed on to the Build
                // extension methods, which produce the value shown for a missing setting.
                var dnCountryCode = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TELCO.DIAL.RULES.COUNTRY.CODE"));
                var dnAreaCode = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("TELCO.DIAL.RULES.AREA.CODE"));

                var dnSendDialPrefix = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.PREFIX"));
                var dnSendDialPrefixRule = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.PREFIX.RULE"));
                var dnSendDialSuffix = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.SUFFIX"));
                var dnSendDialSuffixRule = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.SUFFIX.RULE"));

                var dnsendRawDialRuleOn = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.RAW.DIAL.RULE.ON"));
                var dnSendLocalCSID = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.LOCAL.CSID"));
                var dnSendLocalCallerID = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.LOCAL.CALLER.ID"));
                var dnSendLocalNumber = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.LOCAL.NUMBER"));

                var dnSendDefaultAddrType = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DEFAULT.ADDR.TYPE"));
                var dnSendNotifyAttachEmail = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.NOTIFY.ATTACH_1"));
                var dnSendNotifyAttachSizeEmail = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1"));
                var dnSendXmitReso = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.XMIT.RESO"));
                var dnSendXmitHeader = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.XMIT.HEADER"));
                var dnSendPageCountLimit = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.PAGE.COUNT.LIMIT"));
                var dnSendCtrlUsrXsactLimit = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.XSACT_LIMIT"));

                // This lookup feeds the parameterless BuildConfigType, which yields the bool-typed
                // wrapper with no choice list.
                var dnFaxRecvAllowPartial = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.ALLOW.PARTIAL"));
                var dnFaxRecvFwdAttachEmail = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.FORWARD.ATTACH_1"));
                var dnFaxRecvFwdAttachSizeEmail = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.FORWARD.ATTACH.MAXBYTES_1"));
                var dnFaxRecvUnassignedUser = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.UNASSIGNED.USER"));
                var dnUsrDefaultCP = domainConfigs.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DEFAULT.COVER.PAGE"));

                // The email-notify format and file-size tables are each used twice: once for the
                // send-notify fields and once for the receive-forward fields, each paired with its
                // own stored row.
                var model = new Model
                {
                    DomainId = request.DomainId,

                    TelcoDialRulesCountryCode = dnCountryCode.BuildConfigTypeString(),
                    TelcoDialRulesAreaCode = dnAreaCode.BuildConfigTypeString(),

                    FaxSendDialPrefix = dnSendDialPrefix.BuildConfigTypeString(),
                    FaxSendDialPrefixRule = dialPrefixRuleT.BuildConfigType(dnSendDialPrefixRule),

                    FaxSendDialSuffix = dnSendDialSuffix.BuildConfigTypeString(),
                    FaxSendDialSuffixRule = dialSuffixRuleT.BuildConfigType(dnSendDialSuffixRule),

                    FaxSendRawDialRuleOn = rawFaxDialRuleT.BuildConfigType(dnsendRawDialRuleOn),

                    FaxSendLocalCSID = dnSendLocalCSID.BuildConfigTypeString(),
                    FaxSendLocalCallerID = dnSendLocalCallerID.BuildConfigTypeString(),
                    FaxSendLocalNumber = dnSendLocalNumber.BuildConfigTypeString(),

                    FaxSendDefaultAddrType = xmlFaxFormat.BuildConfigType(dnSendDefaultAddrType),
                    FaxSendNotifyAttachEmail = xmlEmailNotifyFormat.BuildConfigType(dnSendNotifyAttachEmail),
                    FaxSendNotifyAttachSizeEmail = xmlFileSize.BuildConfigType(dnSendNotifyAttachSizeEmail),
                    FaxSendXmitReso = xmlReso.BuildConfigType(dnSendXmitReso),
                    FaxSendXmitHeader = dnSendXmitHeader.BuildConfigTypeString(),
                    FaxSendPageCountLimit = dnSendPageCountLimit.BuildConfigTypeString(),
                    SendCtrlUsrXsactLimit = dnSendCtrlUsrXsactLimit.BuildConfigTypeString(),

                    FaxRecvAllowPartial = dnFaxRecvAllowPartial.BuildConfigType(),
                    FaxRecvFwdAttachEmail = xmlEmailNotifyFormat.BuildConfigType(dnFaxRecvFwdAttachEmail),
                    FaxRecvFwdAttachSizeEmail = xmlFileSize.BuildConfigType(dnFaxRecvFwdAttachSizeEmail),
                    FaxRecvUnassignedUser = dnFaxRecvUnassignedUser.BuildConfigTypeString(),
                    UsrDefaultCP = xmlUserDC.BuildConfigType(dnUsrDefaultCP)
                };

#pragma warning disable CS0612
                // This runs after the model is built, because it reads FaxRecvUnassignedUser.Value
                // and resolves the display name through _objRetrieval.
                model.FaxRecvUnassignedUserName = ConversionUtils.FormatUserSelectionName(_objRetrieval, model.FaxRecvUnassignedUser.Value);
#pragma warning restore CS0612
                return model;
            }
        }

        /// <summary>
        /// Writes back under exactly the config ids the query reads. FaxRecvUnassignedUserName and
        /// DomainId itself are not part of the saved rows.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model>
        {
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }
            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // The action is checked before anything is built. An out-of-range Action throws
                // GARTEVIOException with code 986 and ErrorMessage.InvalidAction, and nothing is
                // saved.
                if (!IsValidModelAction(model))
                    throw new GARTEVIOException(986, ErrorMessage.InvalidAction);

                long domainId = 0;
                long.TryParse(model.DomainId, out domainId);

                // Every field is converted through BuildDomainConfig with this domain's id and its
                // config id. All of them go into one list, so the whole form is saved together
                // rather than field by field.
                var domainConfigs = new List<DomainConfig>
                {
                    model.TelcoDialRulesCountryCode.BuildDomainConfig(domainId, "TELCO.DIAL.RULES.COUNTRY.CODE"),
                    model.TelcoDialRulesAreaCode.BuildDomainConfig(domainId, "TELCO.DIAL.RULES.AREA.CODE"),

                    model.FaxSendDialPrefix.BuildDomainConfig(domainId, "FAX.SEND.DIAL.PREFIX"),
                    model.FaxSendDialPrefixRule.BuildDomainConfig(domainId, "FAX.SEND.DIAL.PREFIX.RULE"),
                    model.FaxSendDialSuffix.BuildDomainConfig(domainId, "FAX.SEND.DIAL.SUFFIX"),
                    model.FaxSendDialSuffixRule.BuildDomainConfig(domainId, "FAX.SEND.DIAL.SUFFIX.RULE"),
                    model.FaxSendRawDialRuleOn.BuildDomainConfig(domainId, "FAX.SEND.RAW.DIAL.RULE.ON"),

                    model.FaxSendLocalCSID.BuildDomainConfig(domainId, "FAX.SEND.LOCAL.CSID"),
                    model.FaxSendLocalCallerID.BuildDomainConfig(domainId, "FAX.SEND.LOCAL.CALLER.ID"),
                    model.FaxSendLocalNumber.BuildDomainConfig(domainId, "FAX.SEND.LOCAL.NUMBER"),

                    model.FaxSendDefaultAddrType.BuildDomainConfig(domainId, "FAX.SEND.DEFAULT.ADDR.TYPE"),
                    model.FaxSendNotifyAttachEmail.BuildDomainConfig(domainId, "FAX.SEND.NOTIFY.ATTACH_1"),
                    model.FaxSendNotifyAttachSizeEmail.BuildDomainConfig(domainId, "FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1"),
                    model.FaxSendXmitReso.BuildDomainConfig(domainId, "FAX.SEND.XMIT.RESO"),
                    model.FaxSendXmitHeader.BuildDomainConfig(domainId, "FAX.SEND.XMIT.HEADER"),
                    model.FaxSendPageCountLimit.BuildDomainConfig(domainId, "FAX.SEND.PAGE.COUNT.LIMIT"),
                    model.SendCtrlUsrXsactLimit.BuildDomainConfig(domainId, "SEND.CTRL.USER.XSACT_LIMIT"),

                    model.FaxRecvAllowPartial.BuildDomainConfig(domainId, "FAX.RECV.ALLOW.PARTIAL"),
                    model.FaxRecvFwdAttachEmail.BuildDomainConfig(domainId, "FAX.RECV.FORWARD.ATTACH_1"),
                    model.FaxRecvFwdAttachSizeEmail.BuildDomainConfig(domainId, "FAX.RECV.FORWARD.ATTACH.MAXBYTES_1"),
                    model.FaxRecvUnassignedUser.BuildDomainConfig(domainId, "FAX.RECV.UNASSIGNED.USER"),
                    model.UsrDefaultCP.BuildDomainConfig(domainId, "USER.DEFAULT.COVER.PAGE")
                };

                // Apply saves the list for this domain alone. ApplyToAll passes the same list,
                // still carrying this domain's id, to ApplyToAll. An Action that passes the range
                // check but is neither of the two returns without writing anything.
                if (model.Action == (int)Tools.KeyType.Apply)
                    _adminManager.SaveSetting(DomainConfigType.FaxSetting, domainConfigs);
                else if (model.Action == (int)Tools.KeyType.ApplyToAll)
                    _adminManager.ApplyToAll(DomainConfigType.FaxSetting, domainConfigs);
            }

            private bool IsValidModelAction(Model model)
            {
                // Both bounds are exclusive, so Default and Cancel themselves are rejected along
                // with anything outside them.
                return model.Action > (int)Tools.KeyType.Default && model.Action < (int)Tools.KeyType.Cancel;
            }
        }
    }
}
