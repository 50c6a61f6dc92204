/*
 * Reads and saves one domain's user-permission settings through two MediatR handlers that share a
 * single Model. QueryHandler loads the domain's UserPermission config records and looks each one
 * up by its config ID. It turns each record into a ConfigType, adding an option list for the
 * settings chosen from a list. CommandHandler takes the edited Model back, checks its Action,
 * rebuilds a DomainConfig for every setting under the same config IDs, and hands the list to
 * IAdminManager to save it or to apply it to all. The config ID literals are the only link between
 * a stored record and a Model property, so both handlers' lists must change together.
 */
using WelsaRix.Web.Localization.Global;
using FENNOLIN.BL.Data;
using FENNOLIN.BP;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Extension;
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainSettings
{
    /// <summary>
    /// Groups the request, the Model and both handlers, so callers refer to them as
    /// UserPermissions.Query, UserPermissions.Model and UserPermissions.CommandHandler.
    /// </summary>
    public sealed class UserPermissions
    {
        /// <summary>
        /// Carries every user-permission setting in both directions: QueryHandler fills it for
        /// display, and CommandHandler receives it back as a command, which is why it implements
        /// IRequest with no result.
        /// </summary>
        public class Model : IRequest
        {
            /// <summary>
            /// Kept as text and parsed by each handler with long.TryParse, so "42" becomes 42 and
            /// an unparsable value becomes 0 rather than raising an error.
            /// </summary>
            public string DomainId { get; set; }
            /// <summary>
            /// Selects what CommandHandler does: 1 saves, 2 applies to all, and any other value is
            /// rejected with an exception. QueryHandler never sets it, so a model it returns
            /// carries 0 and needs 1 or 2 before it is sent back as a command.
            /// </summary>
            public int Action { get; set; }

            public ConfigType<string, bool> UsrAutoLogon { get; set; }
            public ConfigType<string, bool> UsrMsgAssign { get; set; }
            public ConfigType<string, bool> UsrMsgDeletePermanentAllow { get; set; }

            /// <summary>
            /// Settings typed with a SelectListItem sequence carry a set of choices, which
            /// QueryHandler builds from an option list; the bool-typed settings are built without
            /// one.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> UsrOptionSet { get; set; }
            public ConfigType<string, bool> UsrExchIntEnable { get; set; }
            public ConfigType<string, bool> UsrBroadcastAllow { get; set; }
            public ConfigType<string, bool> UsrDelegationAllow { get; set; }
            public ConfigType<string, bool> UsrMsgAutoResumeOn { get; set; }
            public ConfigType<string, bool> UsrMsgHistoryViewAllow { get; set; }
            public ConfigType<string, bool> UsrMsgDownload { get; set; }
            public ConfigType<string, bool> UsrMsgPrint { get; set; }
            public ConfigType<string, bool> UsrAddrBookEdit { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UsrAddrBookEditPriv { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> UsrPFolderLevelAllow { get; set; }
            public ConfigType<string, bool> UsrMsgRecvSuccess { get; set; }
            public ConfigType<string, bool> UsrMsgRecvFail { get; set; }
            public ConfigType<string, bool> UsrMsgSendSuccess { get; set; }
            public ConfigType<string, bool> UsrMsgSendFail { get; set; }
            public ConfigType<string, bool> UsrMsgSendBatch { get; set; }

            /// <summary>
            /// Settings from here to FwdCtrlUsrOn map to keys in the RECV.CTRL, SEND.CTRL and
            /// FORWARD.CTRL families. Several of these keys differ only by a number after an
            /// underscore, so the pairing of property and key exists only in the two handlers'
            /// lists.
            /// </summary>
            public ConfigType<string, bool> RecvCtrlUsrFwdOn { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdFax { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdFaxRaw { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdEmail { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdAttachEmail { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> RecvCtrlUsrFwdAttachSizeEmail { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdPrinter { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdHttp { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdFtp { get; set; }
            public ConfigType<string, bool> RecvCtrlUsrFwdFile { get; set; }

            public ConfigType<string, bool> SendCtrlUsrOn { get; set; }
            public ConfigType<string, bool> SendCtrlUsrFax { get; set; }
            public ConfigType<string, bool> SendCtrlUsrFaxIntl { get; set; }
            public ConfigType<string, bool> SendCtrlUsrFaxColor { get; set; }
            public ConfigType<string, bool> SendCtrlUsrFaxRaw { get; set; }
            public ConfigType<string, bool> SendCtrlUsrEmail { get; set; }
            public ConfigType<string, bool> SendCtrlUsrAttachEmail { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> SendCtrlUsrAttachSizeEmail { get; set; }
            public ConfigType<string, bool> SendCtrlUsrHttp { get; set; }
            public ConfigType<string, bool> SendCtrlUsrFtp { get; set; }
            public ConfigType<string, bool> SendCtrlUsrFile { get; set; }
            public ConfigType<string, bool> SendCtrlUsrPrinter { get; set; }

            public ConfigType<string, bool> FwdCtrlUsrOn { get; set; }

            /// <summary>
            /// Stored under DOC.CTRL.USER.UPLOAD.ALLOW and DOC.CTRL.USER.UPLOAD.QUOTA; the quota
            /// takes its choices from the same size list as the two attachment-size settings.
            /// </summary>
            public ConfigType<string, bool> DocCtrlUsrUploadAllow { get; set; }
            public ConfigType<string, IEnumerable<SelectListItem>> DocCtrlUsrUploadQuota { get; set; }
        }

        /// <summary>
        /// Asks for the Model of one domain. UserId does not select which settings are read; it
        /// only decides whose role data sources fill the role option list.
        /// </summary>
        public class Query : IRequest<Model>
        {
            public string DomainId { get; set; }
            public string UserId { get; set; }
            /// <summary>
            /// Used only to read the FolderLevel option list through GetXmlByName.
            /// </summary>
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Builds the Model for display from stored records, reading through IObjRetrieval and
        /// DataRetrieval; it holds no state beyond the injected retrieval service.
        /// </summary>
        public sealed class QueryHandler : IRequestHandler<Query, Model>
        {
            /// <summary>
            /// Source of the stored config records, called once for each query.
            /// </summary>
            private readonly IObjRetrieval _objRetrieval;

            public QueryHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Parses the IDs, fetches the domain's records once, loads the three option lists,
            /// then finds each setting in memory and converts it. The method contains no await, so
            /// the returned task is already complete when Handle returns.
            /// </summary>
            public async Task<Model> Handle(Query request, CancellationToken cancellationToken)
            {
                // Both values start at 0 and stay 0 when TryParse fails, because TryParse writes 0
                // to its out value on failure. A non-numeric DomainId such as "abc" therefore
                // reads the records of domain 0 instead of throwing.
                long _iDmnId = 0, _iUsrId = 0;
                long.TryParse(request.UserId, out _iUsrId);
                long.TryParse(request.DomainId, out _iDmnId);

                // A single fetch of every UserPermission record for the domain; the Find calls
                // below search this list in memory instead of making one query per setting.
                List<DomainConfig> _userConfig = _objRetrieval.GetDomainConfigList(DomainConfigType.UserPermission, _iDmnId);

                // Folder levels come from the XML file at the request's path and feed only
                // UsrPFolderLevelAllow.
                XmlItems xmlFolderLevelList = request.XmlDefaultFilePath.GetXmlByName("FolderLevel");
                // Sizes are parsed from the localized SizeXml string and shared by both
                // attachment-size settings and the upload quota.
                XmlItems xmlSizeList = XMLString.Load<XmlItems>(Localize.SizeXml());
                // Roles come from the requesting user's role data sources, converted to XmlItems,
                // and feed UsrOptionSet and UsrAddrBookEditPriv.
                XmlItems xmlRoleList = Localize.UserRoleList(DataRetrieval.GetUserDataSources(_iUsrId, RetrieveTypes.RoleDataSources)).ConvertDataSourcesToXml();

                // Each stored ID is upper-cased with the invariant culture and then compared
                // ordinally with an upper-case literal. A record stored as "user.auto.logon" still
                // matches, but the literals must stay upper-case to match at all. A record whose
                // ConfigID is null throws NullReferenceException at ToUpperInvariant. Find returns
                // the first match, or null when no record has the key, and that value goes
                // straight to BuildConfigType.
                DomainConfig _UsrAutoLogon = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.AUTO.LOGON"));
                DomainConfig _UsrMsgAssign = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.ASSIGN"));
                DomainConfig _UsrMsgDeletePermanentAllow = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.DELETE.PERMANENT.ALLOW"));

                DomainConfig _UsrOptionSet = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.OPTION.SET"));
                DomainConfig _UsrExchIntEnable = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.EXCHANGE.INTEGRATION.ENABLE"));
                DomainConfig _UsrBroadcastAllow = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.BROADCAST.ALLOW"));
                DomainConfig _UsrDelegationAllow = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DELEGATION.ALLOW"));
                DomainConfig _UsrMsgAutoResumeOn = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.AUTO.RESUME.ON"));
                DomainConfig _UsrMsgHistoryViewAllow = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.HISTORY.VIEW.ALLOW"));
                DomainConfig _UsrMsgDownload = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.DOWNLOAD"));
                DomainConfig _UsrMsgPrint = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.PRINT"));
                DomainConfig _UsrAddrBookEdit = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.ADDRBOOK.EDIT"));
                DomainConfig _UsrAddrBookEditPriv = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.ADDRBOOK.EDIT.PRIV"));
                DomainConfig _UsrPFolderLevelAllow = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.P.FOLDER.LEVEL.ALLOW"));
                DomainConfig _UsrMsgRecvSuccess = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.RECEIVE.SUCCESS"));
                DomainConfig _UsrMsgRecvFail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.RECEIVE.FAIL"));
                DomainConfig _UsrMsgSendSuccess = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.SEND.SUCCESS"));
                DomainConfig _UsrMsgSendFail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.SEND.FAIL"));
                DomainConfig _UsrMsgSendBatch = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.SEND.BATCH"));

                // Keys such as RECV.CTRL.USER.FORWARD_2 differ from their neighbours only by the
                // number after the underscore. Which property each number feeds is set here and
                // repeated in CommandHandler's list, and the two must stay identical or a saved
                // value is read back into a different property.
                DomainConfig _RecvCtrlUsrFwdOn = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD.ON"));
                DomainConfig _RecvCtrlUsrFwdFax = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_2"));
                DomainConfig _RecvCtrlUsrFwdFaxRaw = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_9"));
                DomainConfig _RecvCtrlUsrFwdEmail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_1"));
                DomainConfig _RecvCtrlUsrFwdAttachEmail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD.ATTACH_1"));
                DomainConfig _RecvCtrlUsrFwdAttachSizeEmail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1"));
                DomainConfig _RecvCtrlUsrFwdPrinter = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_6"));
                DomainConfig _RecvCtrlUsrFwdHttp = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_3"));
                DomainConfig _RecvCtrlUsrFwdFtp = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_4"));
                DomainConfig _RecvCtrlUsrFwdFile = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_5"));

                // Send-side keys follow the same numbered pattern, with SEND.CTRL.USER_2.INTL and
                // SEND.CTRL.USER_2.COLOR as separate keys beside SEND.CTRL.USER_2.
                DomainConfig _SendCtrlUsrOn = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.ON"));
                DomainConfig _SendCtrlUsrFax = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_2"));
                DomainConfig _SendCtrlUsrFaxIntl = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_2.INTL"));
                DomainConfig _SendCtrlUsrFaxColor = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_2.COLOR"));
                DomainConfig _SendCtrlUsrFaxRaw = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_9"));
                DomainConfig _SendCtrlUsrEmail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_1"));
                DomainConfig _SendCtrlUsrAttachEmail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.ATTACH_1"));
                DomainConfig _SendCtrlUsrAttachSizeEmail = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.ATTACH.MAXBYTES_1"));
                DomainConfig _SendCtrlUsrHttp = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_3"));
                DomainConfig _SendCtrlUsrFtp = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_4"));
                DomainConfig _SendCtrlUsrFile = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_5"));
                DomainConfig _SendCtrlUsrPrinter = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_6"));

                DomainConfig _FwdCtrlUsrOn = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("FORWARD.CTRL.USER.ON"));

                DomainConfig _DocCtrlUsrUploadAllow = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOC.CTRL.USER.UPLOAD.ALLOW"));
                DomainConfig _DocCtrlUsrUploadQuota = _userConfig.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOC.CTRL.USER.UPLOAD.QUOTA"));

                // Only DomainId is copied from the request; Action stays at its default 0.
                // BuildConfigType gets an option list only for list-valued settings: roles for
                // UsrOptionSet and UsrAddrBookEditPriv, folder levels for UsrPFolderLevelAllow,
                // and sizes for the two attachment-size settings and DocCtrlUsrUploadQuota.
                return new Model
                {
                    DomainId = request.DomainId,
                    UsrAutoLogon = _UsrAutoLogon.BuildConfigType(),
                    UsrMsgAssign = _UsrMsgAssign.BuildConfigType(),
                    UsrMsgDeletePermanentAllow = _UsrMsgDeletePermanentAllow.BuildConfigType(),

                    UsrOptionSet = _UsrOptionSet.BuildConfigType(xmlRoleList),
                    UsrExchIntEnable = _UsrExchIntEnable.BuildConfigType(),
                    UsrBroadcastAllow = _UsrBroadcastAllow.BuildConfigType(),
                    UsrDelegationAllow = _UsrDelegationAllow.BuildConfigType(),
                    UsrMsgAutoResumeOn = _UsrMsgAutoResumeOn.BuildConfigType(),
                    UsrMsgHistoryViewAllow = _UsrMsgHistoryViewAllow.BuildConfigType(),
                    UsrMsgDownload = _UsrMsgDownload.BuildConfigType(),
                    UsrMsgPrint = _UsrMsgPrint.BuildConfigType(),
                    UsrAddrBookEdit = _UsrAddrBookEdit.BuildConfigType(),
                    UsrAddrBookEditPriv = _UsrAddrBookEditPriv.BuildConfigType(xmlRoleList),
                    UsrPFolderLevelAllow = _UsrPFolderLevelAllow.BuildConfigType(xmlFolderLevelList),
                    UsrMsgRecvSuccess = _UsrMsgRecvSuccess.BuildConfigType(),
                    UsrMsgRecvFail = _UsrMsgRecvFail.BuildConfigType(),
                    UsrMsgSendSuccess = _UsrMsgSendSuccess.BuildConfigType(),
                    UsrMsgSendFail = _UsrMsgSendFail.BuildConfigType(),
                    UsrMsgSendBatch = _UsrMsgSendBatch.BuildConfigType(),

                    RecvCtrlUsrFwdOn = _RecvCtrlUsrFwdOn.BuildConfigType(),
                    RecvCtrlUsrFwdFax = _RecvCtrlUsrFwdFax.BuildConfigType(),
                    RecvCtrlUsrFwdFaxRaw = _RecvCtrlUsrFwdFaxRaw.BuildConfigType(),
                    RecvCtrlUsrFwdEmail = _RecvCtrlUsrFwdEmail.BuildConfigType(),
                    RecvCtrlUsrFwdAttachEmail = _RecvCtrlUsrFwdAttachEmail.BuildConfigType(),
                    RecvCtrlUsrFwdAttachSizeEmail = _RecvCtrlUsrFwdAttachSizeEmail.BuildConfigType(xmlSizeList),
                    RecvCtrlUsrFwdPrinter = _RecvCtrlUsrFwdPrinter.BuildConfigType(),
                    RecvCtrlUsrFwdHttp = _RecvCtrlUsrFwdHttp.BuildConfigType(),
                    RecvCtrlUsrFwdFtp = _RecvCtrlUsrFwdFtp.BuildConfigType(),
                    RecvCtrlUsrFwdFile = _RecvCtrlUsrFwdFile.BuildConfigType(),

                    SendCtrlUsrOn = _SendCtrlUsrOn.BuildConfigType(),
                    SendCtrlUsrFax = _SendCtrlUsrFax.BuildConfigType(),
                    SendCtrlUsrFaxIntl = _SendCtrlUsrFaxIntl.BuildConfigType(),
                    SendCtrlUsrFaxColor = _SendCtrlUsrFaxColor.BuildConfigType(),
                    SendCtrlUsrFaxRaw = _SendCtrlUsrFaxRaw.BuildConfigType(),
                    SendCtrlUsrEmail = _SendCtrlUsrEmail.BuildConfigType(),
                    SendCtrlUsrAttachEmail = _SendCtrlUsrAttachEmail.BuildConfigType(),
                    SendCtrlUsrAttachSizeEmail = _SendCtrlUsrAttachSizeEmail.BuildConfigType(xmlSizeList),
                    SendCtrlUsrHttp = _SendCtrlUsrHttp.BuildConfigType(),
                    SendCtrlUsrFtp = _SendCtrlUsrFtp.BuildConfigType(),
                    SendCtrlUsrFile = _SendCtrlUsrFile.BuildConfigType(),
                    SendCtrlUsrPrinter = _SendCtrlUsrPrinter.BuildConfigType(),

                    FwdCtrlUsrOn = _FwdCtrlUsrOn.BuildConfigType(),

                    DocCtrlUsrUploadAllow = _DocCtrlUsrUploadAllow.BuildConfigType(),
                    DocCtrlUsrUploadQuota = _DocCtrlUsrUploadQuota.BuildConfigType(xmlSizeList)
                };
            }
        }

        /// <summary>
        /// Handles the Model sent back as a command: it validates Action, turns every setting back
        /// into a DomainConfig, and passes the whole list to IAdminManager in one call.
        /// </summary>
        public sealed class CommandHandler : IRequestHandler<Model>
        {
            /// <summary>
            /// Receives the finished list; this handler builds the records but persists nothing
            /// itself.
            /// </summary>
            private readonly IAdminManager _adminManager;

            public CommandHandler(IAdminManager adminManager)
            {
                _adminManager = adminManager;
            }

            public async Task Handle(Model model, CancellationToken cancellationToken)
            {
                // Validation runs before any record is built, so a bad Action throws
                // GARTEVIOException with code 986 and ErrorMessage.InvalidAction, and nothing
                // reaches IAdminManager.
                if (!IsValidModelAction(model))
                {
                    throw new GARTEVIOException(986, ErrorMessage.InvalidAction, true);
                }

                // Parsed the same way as in QueryHandler, so an unparsable DomainId yields 0 and
                // the records are built for domain 0.
                long _iDmnId = 0;
                long.TryParse(model.DomainId, out _iDmnId);

                // Each setting becomes one DomainConfig built from the parsed domain ID and its
                // config ID. The literals match QueryHandler's lookups, so a value saved here is
                // found again on the next read. The list has one entry for every setting in the
                // Model, not only the changed ones, and it keeps the same order as the properties.
                List<DomainConfig> _userConfig = new List<DomainConfig>
                {
                    model.UsrAutoLogon.BuildDomainConfig(_iDmnId, "USER.AUTO.LOGON"),
                    model.UsrMsgAssign.BuildDomainConfig(_iDmnId, "USER.MSG.ASSIGN"),
                    model.UsrMsgDeletePermanentAllow.BuildDomainConfig(_iDmnId, "USER.MSG.DELETE.PERMANENT.ALLOW"),

                    model.UsrOptionSet.BuildDomainConfig(_iDmnId, "USER.OPTION.SET"),
                    model.UsrExchIntEnable.BuildDomainConfig(_iDmnId, "USER.EXCHANGE.INTEGRATION.ENABLE"),
                    model.UsrBroadcastAllow.BuildDomainConfig(_iDmnId, "USER.BROADCAST.ALLOW"),
                    model.UsrDelegationAllow.BuildDomainConfig(_iDmnId, "USER.DELEGATION.ALLOW"),
                    model.UsrMsgAutoResumeOn.BuildDomainConfig(_iDmnId, "USER.MSG.AUTO.RESUME.ON"),
                    model.UsrMsgHistoryViewAllow.BuildDomainConfig(_iDmnId, "USER.MSG.HISTORY.VIEW.ALLOW"),
                    model.UsrMsgDownload.BuildDomainConfig(_iDmnId, "USER.MSG.DOWNLOAD"),
                    model.UsrMsgPrint.BuildDomainConfig(_iDmnId, "USER.MSG.PRINT"),
                    model.UsrAddrBookEdit.BuildDomainConfig(_iDmnId, "USER.ADDRBOOK.EDIT"),
                    model.UsrAddrBookEditPriv.BuildDomainConfig(_iDmnId, "USER.ADDRBOOK.EDIT.PRIV"),
                    model.UsrPFolderLevelAllow.BuildDomainConfig(_iDmnId, "USER.P.FOLDER.LEVEL.ALLOW"),
                    model.UsrMsgRecvSuccess.BuildDomainConfig(_iDmnId, "USER.MSG.RECEIVE.SUCCESS"),
                    model.UsrMsgRecvFail.BuildDomainConfig(_iDmnId, "USER.MSG.RECEIVE.FAIL"),
                    model.UsrMsgSendSuccess.BuildDomainConfig(_iDmnId, "USER.MSG.SEND.SUCCESS"),
                    model.UsrMsgSendFail.BuildDomainConfig(_iDmnId, "USER.MSG.SEND.FAIL"),
                    model.UsrMsgSendBatch.BuildDomainConfig(_iDmnId, "USER.MSG.SEND.BATCH"),

                    model.RecvCtrlUsrFwdOn.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD.ON"),
                    model.RecvCtrlUsrFwdFax.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_2"),
                    model.RecvCtrlUsrFwdFaxRaw.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_9"),
                    model.RecvCtrlUsrFwdEmail.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_1"),
                    model.RecvCtrlUsrFwdAttachEmail.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD.ATTACH_1"),
                    model.RecvCtrlUsrFwdAttachSizeEmail.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1"),
                    model.RecvCtrlUsrFwdPrinter.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_6"),
                    model.RecvCtrlUsrFwdHttp.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_3"),
                    model.RecvCtrlUsrFwdFtp.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_4"),
                    model.RecvCtrlUsrFwdFile.BuildDomainConfig(_iDmnId, "RECV.CTRL.USER.FORWARD_5"),

                    model.SendCtrlUsrOn.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER.ON"),
                    model.SendCtrlUsrFax.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_2"),
                    model.SendCtrlUsrFaxIntl.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_2.INTL"),
                    model.SendCtrlUsrFaxColor.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_2.COLOR"),
                    model.SendCtrlUsrFaxRaw.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_9"),
                    model.SendCtrlUsrEmail.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_1"),
                    model.SendCtrlUsrAttachEmail.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER.ATTACH_1"),
                    model.SendCtrlUsrAttachSizeEmail.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER.ATTACH.MAXBYTES_1"),
                    model.SendCtrlUsrHttp.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_3"),
                    model.SendCtrlUsrFtp.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_4"),
                    model.SendCtrlUsrFile.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_5"),
                    model.SendCtrlUsrPrinter.BuildDomainConfig(_iDmnId, "SEND.CTRL.USER_6"),

                    model.FwdCtrlUsrOn.BuildDomainConfig(_iDmnId, "FORWARD.CTRL.USER.ON"),

                    model.DocCtrlUsrUploadAllow.BuildDomainConfig(_iDmnId, "DOC.CTRL.USER.UPLOAD.ALLOW"),
                    model.DocCtrlUsrUploadQuota.BuildDomainConfig(_iDmnId, "DOC.CTRL.USER.UPLOAD.QUOTA")
                };

                // Only 1 or 2 can reach this point, because the guard above rejected every other
                // value. 1 saves the list through SaveSetting.
                if (model.Action == 1)
                {
                    _adminManager.SaveSetting(DomainConfigType.UserPermission, _userConfig);
                }
                else if (model.Action == 2)
                {
                    // 2 passes the same list, built with this model's domain ID, to ApplyToAll.
                    _adminManager.ApplyToAll(DomainConfigType.UserPermission, _userConfig);
                }
            }

            private bool IsValidModelAction(Model model)
            {
                // Accepts exactly 1 and 2. Both bounds are exclusive, so Action 0, as QueryHandler
                // leaves it, and Action 3 both fail.
                return (model.Action > 0 && model.Action < 3);
            }
        }
    }
}
