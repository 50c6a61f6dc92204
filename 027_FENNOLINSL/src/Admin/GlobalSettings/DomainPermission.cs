/*
 * Loads one domain's fax-setting configuration entries into a form model, and writes an edited
 * model back. The query side parses the domain id and fetches the FaxSetting config list once. It
 * then picks out each entry by its upper-case config ID and converts it with BuildConfigType, and
 * the three size fields get their choices from a localized size XML. The command side checks the
 * action code and turns every model field back into a DomainConfig with BuildDomainConfig under
 * the same config ID. It then hands the whole list to the admin manager either to save or to apply
 * to all. The two sides share only the config ID strings, which must match pair for pair.
 */
using WelsaRix.Web.Localization.Global;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Xml;
using FENNOLIN;
using FENNOLIN.SL.Extension;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.GlobalSettings {
    /// <summary>
    /// Sealed container that groups the model, the query and both handlers for one settings screen;
    /// it has no members of its own.
    /// </summary>
    public sealed class DomainPermission {
        /// <summary>
        /// Serves both as the view model the query returns and as the MediatR command posted back
        /// to CommandHandler. Each ConfigType property maps to exactly one config ID on both sides.
        /// </summary>
        public class Model:IRequest {
            /// <summary>
            /// The three size properties carry select-list choices built from the localized size
            /// XML, unlike the bool-valued properties that follow.
            /// </summary>
            public Entity.ViewModels.ConfigType<string,IEnumerable<SelectListItem>> SendEmailAttachSize { get; set; }
            public Entity.ViewModels.ConfigType<string,IEnumerable<SelectListItem>> FwdEmailAttachMaxSize { get; set; }
            public Entity.ViewModels.ConfigType<string,IEnumerable<SelectListItem>> DocumentQuotaSize { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ExchAddrBookInt { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> AllowMsgDelegate { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> MsgDownload { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> MsgPrint { get; set; }
            public Entity.ViewModels.ConfigType<string, bool> SendOn { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendFax { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendFaxIntl { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendFaxColor { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendRawFax { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendEmail { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendEmailAttach { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendHttp { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendFtp { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendFile { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> SendPrint { get; set; }
	        public Entity.ViewModels.ConfigType<string,bool> ForwardOn { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardFax { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardRawFax { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardEmail { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardEmailAttach { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardPrint { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardHttp { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardFtp { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardFile { get; set; }
            public Entity.ViewModels.ConfigType<string,bool> ForwardUserOn { get; set; }
	        public Entity.ViewModels.ConfigType<string,bool> AllowDoc { get; set; }
            /// <summary>
            /// Copied straight from the query's DomainId string, so a posted model targets the
            /// domain it was loaded for; it is parsed again on save.
            /// </summary>
            public string DomainId { get; set; }
			/// <summary>
			/// Only 1 (save) and 2 (apply) are accepted; any other value makes HandleCore throw
			/// before anything is written.
			/// </summary>
			public int Action { get; set; }
        }

        /// <summary>
        /// Carries the domain id as text; nothing checks it here, and it is only parsed inside the
        /// handler.
        /// </summary>
        public class Query:IRequest<Model> {
            public string DomainId { get; set; }
        }

        /// <summary>
        /// Builds the Model for one domain from the config list returned by IObjRetrieval.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query,Model> {
            private readonly IObjRetrieval _objRetrieval;
            public QueryHandler(IObjRetrieval objRetrieval) {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Nothing inside is awaited, so the method runs synchronously and returns an already
            /// completed task.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken) {
                long intDomainId = 0;
                // The parse result is ignored. A missing or non-numeric id such as "abc" leaves
                // intDomainId at 0, so the list for domain 0 is requested instead of failing.
                long.TryParse(request.DomainId,out intDomainId);

                // Fetched once and then searched in memory; every setting below comes from this
                // single list.
                var configList = _objRetrieval.GetDomainConfigList(DomainConfigType.FaxSetting,intDomainId);

                // Parsed once and used by the three size fields only; the bool-valued fields are
                // built without it.
                var xmlItems = FENNOLIN.DL.XML.XMLString.Load<XmlItems>(Localize.SizeXml());

                // Config IDs are upper-cased with the invariant culture before comparing, so a
                // stored id written as "send.ctrl.domain.attach.maxbytes_1" still matches. List
                // Find returns null when no entry matches, and that null is passed on to
                // BuildConfigType as it is.
                var xsendemail_attach_size = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1"));
                var xfwd_email_attach_size = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1"));
                var xdoc_quota_size = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOC.CTRL.DOMAIN.UPLOAD.QUOTA"));
                var xintegration_config = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.EXCHANGE.INTEGRATION.ENABLE"));
                var xallow_delegation = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.DELEGATION.ALLOW"));
                // The _1 to _6 and _9 suffixes map to email, fax, HTTP, FTP, file, print and raw
                // fax, the same for send and for forward; keep these pairs in step with the save
                // list.
                var sendOn = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN.ON"));
                // SendFax, SendFaxIntl and SendFaxColor are three separate entries; the INTL and
                // COLOR ids extend the _2 id but are looked up on their own.
                var sendFax = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_2"));
                var sendFaxIntl = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_2.INTL"));
                var sendFaxColor = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_2.COLOR"));
                var sendRawFax = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_9"));
                var sendEmail = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_1"));
                var sendEmailAttach = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN.ATTACH_1"));
                var sendHttp = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_3"));
                var sendFtp = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_4"));
                var sendFile = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_5"));
                var sendPrint = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.DOMAIN_6"));
                var forwardOn = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD.ON"));
                var forwardFax = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_2"));
                var forwardRawFax = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_9"));
                var forwardEmail = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_1"));
                var forwardEmailAttach = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD.ATTACH_1"));
                var forwardPrint = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_6"));
                var forwardHttp = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_3"));
                var forwardFtp = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_4"));
                var forwardFile = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.DOMAIN.FORWARD_5"));
                // FORWARD.CTRL.DOMAIN.ON is a different key from RECV.CTRL.DOMAIN.FORWARD.ON; they
                // feed ForwardUserOn and ForwardOn respectively.
                var forwardUserOn = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("FORWARD.CTRL.DOMAIN.ON"));
                var allowDoc = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOC.CTRL.DOMAIN.UPLOAD.ALLOW"));
			    // These two message settings are read and saved like the toggles above but sit
			    // outside the send and forward groups.
			    var msgdownload = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.MSG.DOWNLOAD"));
                var msgprint = configList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOMAIN.MSG.PRINT"));

                // Property order here does not matter; each value is tied to its field only by the
                // variable assigned to it.
                return new Model {
                    SendEmailAttachSize = xsendemail_attach_size.BuildConfigType(xmlItems),
                    FwdEmailAttachMaxSize = xfwd_email_attach_size.BuildConfigType(xmlItems),
                    DocumentQuotaSize = xdoc_quota_size.BuildConfigType(xmlItems),
                    AllowDoc = allowDoc.BuildConfigType(),
                    AllowMsgDelegate = xallow_delegation.BuildConfigType(),
                    ExchAddrBookInt = xintegration_config.BuildConfigType(),
                    ForwardEmail = forwardEmail.BuildConfigType(),
                    ForwardEmailAttach = forwardEmailAttach.BuildConfigType(),
                    ForwardFax = forwardFax.BuildConfigType(),
                    ForwardFile = forwardFile.BuildConfigType(),
                    ForwardFtp = forwardFtp.BuildConfigType(),
                    ForwardHttp = forwardHttp.BuildConfigType(),
                    ForwardOn = forwardOn.BuildConfigType(),
                    ForwardPrint = forwardPrint.BuildConfigType(),
                    ForwardRawFax = forwardRawFax.BuildConfigType(),
                    ForwardUserOn = forwardUserOn.BuildConfigType(),
                    SendEmail = sendEmail.BuildConfigType(),
                    SendEmailAttach = sendEmailAttach.BuildConfigType(),
                    SendFax = sendFax.BuildConfigType(),
                    SendFaxColor = sendFaxColor.BuildConfigType(),
                    SendFaxIntl = sendFaxIntl.BuildConfigType(),
                    SendFile = sendFile.BuildConfigType(),
                    SendFtp = sendFtp.BuildConfigType(),
                    SendHttp = sendHttp.BuildConfigType(),
                    SendOn = sendOn.BuildConfigType(),
                    SendPrint = sendPrint.BuildConfigType(),
                    SendRawFax = sendRawFax.BuildConfigType(),
                    DomainId = request.DomainId,
					MsgDownload = msgdownload.BuildConfigType(),
                    MsgPrint = msgprint.BuildConfigType()
                };
            }
        }

        /// <summary>
        /// Saves a posted Model; RequestHandler&lt;Model&gt; routes the command to HandleCore,
        /// which returns nothing.
        /// </summary>
        public sealed class CommandHandler : RequestHandler<Model> {
            private readonly IAdminManager _adminManager;
            public CommandHandler(IAdminManager adminManager) {
                _adminManager = adminManager;
            }

            /// <summary>
            /// The action check runs before any conversion, so an invalid action never builds or
            /// sends a config list.
            /// </summary>
            protected override void HandleCore(Model model) {
                if (!IsValidModelAction(model)) {
                    throw new GARTEVIOException(986, ErrorMessage.InvalidAction, true);
                }

                long intDomainId;
                // As in the query, a missing or non-numeric DomainId falls back to 0, so the
                // entries are built for domain 0.
                long.TryParse(model.DomainId, out intDomainId);
                // Each field is converted under the same config ID the query reads it from.
                // Renaming an ID on one side only would make that setting load from one key and
                // save to another. The list always holds all 29 entries, whether or not they were
                // changed.
                var configList = new List<DomainConfig> {
                    model.AllowDoc.BuildDomainConfig(intDomainId, "DOC.CTRL.DOMAIN.UPLOAD.ALLOW"),
                    model.AllowMsgDelegate.BuildDomainConfig(intDomainId, "DOMAIN.DELEGATION.ALLOW"),
                    model.DocumentQuotaSize.BuildDomainConfig(intDomainId, "DOC.CTRL.DOMAIN.UPLOAD.QUOTA"),
                    model.ExchAddrBookInt.BuildDomainConfig(intDomainId,"DOMAIN.EXCHANGE.INTEGRATION.ENABLE"),
                    model.ForwardEmail.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD_1"),
                    model.ForwardEmailAttach.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD.ATTACH_1"),
                    model.ForwardFax.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD_2"),
                    model.ForwardFile.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD_5"),
                    model.ForwardFtp.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD_4"),
                    model.ForwardHttp.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD_3"),
                    model.ForwardOn.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD.ON"),
                    model.ForwardPrint.BuildDomainConfig(intDomainId, "RECV.CTRL.DOMAIN.FORWARD_6"),
                    model.ForwardRawFax.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD_9"),
                    model.ForwardUserOn.BuildDomainConfig(intDomainId,"FORWARD.CTRL.DOMAIN.ON"),
                    model.FwdEmailAttachMaxSize.BuildDomainConfig(intDomainId,"RECV.CTRL.DOMAIN.FORWARD.ATTACH.MAXBYTES_1"),
                    model.SendEmail.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_1"),
                    model.SendEmailAttach.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN.ATTACH_1"),
                    model.SendEmailAttachSize.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN.ATTACH.MAXBYTES_1"),
                    model.SendFax.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_2"),
                    model.SendFaxColor.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_2.COLOR"),
                    model.SendFaxIntl.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_2.INTL"),
                    model.SendFile.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_5"),
                    model.SendFtp.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_4"),
                    model.SendHttp.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_3"),
                    model.SendOn.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN.ON"),
                    model.SendPrint.BuildDomainConfig(intDomainId, "SEND.CTRL.DOMAIN_6"),
                    model.SendRawFax.BuildDomainConfig(intDomainId,"SEND.CTRL.DOMAIN_9"),
					model.MsgDownload.BuildDomainConfig(intDomainId, "DOMAIN.MSG.DOWNLOAD"),
                    model.MsgPrint.BuildDomainConfig(intDomainId, "DOMAIN.MSG.PRINT")
                };

                // No default branch is needed, because IsValidModelAction has already limited
                // Action to 1 or 2.
                switch (model.Action) {
                    //save
                    case 1:
                        // Action 1 passes the list to SaveSetting under the FaxSetting type, the
                        // same type the query loads.
                        _adminManager.SaveSetting(DomainConfigType.FaxSetting, configList);
                        break;
                    //apply
                    case 2:
                        // Action 2 passes the same list, built for this domain's id, to ApplyToAll
                        // instead.
                        _adminManager.ApplyToAll(DomainConfigType.FaxSetting, configList);
                        break;
                }
            }

            /// <summary>
            /// True only for 1 and 2. Zero, negative values and 3 or more all fail; for example,
            /// Action = 3 gives 3 &lt; 3, which is false.
            /// </summary>
            private bool IsValidModelAction(Model model) {
                return model.Action > 0 && model.Action < 3;
            }
        }
    }
}
