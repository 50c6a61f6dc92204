/*
 * Builds the fax-settings view model for one user and declares the request and model types for
 * that user's permissions. FaxSettingHandler answers a FaxSettingQuery through MediatR. It reads
 * the user's stored config rows and picks each setting by its config ID. It loads option lists
 * from XML files under the query's default folder and fills a FaxSettingModel that pairs each
 * option list with the user's selected row. It then resolves the unassigned-user setting to a user
 * name and turns the user's document-type data sources into the cover-page options.
 * PermissionQuery, PermissionModel and PermissionHandler follow the same pattern of option lists
 * paired with selected rows.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.ViewModels;
using FENNOLIN.Entity.Xml;
using FENNOLIN.Permissions;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using log4net;
using MediatR;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;

namespace FENNOLIN.SL.Admin.DomainManagement {
    public partial class ManageUser {

        #region Fax Setting
        public partial class FaxSettingModel : IRequest {
            /// <summary>
            /// Choices for the send-notification attachment size, built from Size.xml. The
            /// _Selected row below holds the user's stored choice and is null when the user has no
            /// such row.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FaxSendNotifyAttachSizeEmail { get; set; }
            public UserConfig FaxSendNotifyAttachSizeEmail_Selected { get; set; }

            public ConfigType<string, IEnumerable<SelectListItem>> FaxSendXmitReso { get; set; }
            /// <summary>
            /// The user's stored resolution row, shown against the RenderResolution.xml choices in
            /// FaxSendXmitReso.
            /// </summary>
            public UserConfig FaxSendXmitReso_selected { get; set; }
            public UserConfig FaxSendXmitHeader { get; set; }

            public UserConfig FaxSendPageCountLimit { get; set; }
            public UserConfig SendCtrlUsrXsactLimit { get; set; }
            public UserConfig FaxRecvAllowPartial { get; set; }

            public UserConfig FaxRecvFwdAttachEmail { get; set; }
            public UserConfig FaxRecvFwdAttachSizeEmail_Selected { get; set; }
            /// <summary>
            /// Filled from the same Size.xml list as FaxSendNotifyAttachSizeEmail, so receive
            /// forwarding and send notification offer identical size choices.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> FaxRecvFwdAttachSizeEmail { get; set; }
            public UserConfig FaxRecvUnassignedUser { get; set; }
            /// <summary>
            /// Display name for the user ID held in FaxRecvUnassignedUser. It is set only when that
            /// ID parses as an int and the lookup returns a non-empty name.
            /// </summary>
            public string UnassignUserName { get; set; }

            /// <summary>
            /// Cover-page choices, built from the user's document-type data sources rather than
            /// from an XML file.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> UsrDefaultCP { get; set; }
            public UserConfig UsrDefaultCP_Selected { get; set; }
        }

        /// <summary>
        /// Reads only. It loads config rows and XML option files, and it writes nothing back to
        /// storage.
        /// </summary>
        public class FaxSettingHandler : IRequestHandler<FaxSettingQuery, FaxSettingModel> {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            public FaxSettingHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval) {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }

            /// <summary>
            /// Each setting looked up below is null when the user has no row with that ID, and such
            /// nulls pass into the model as they are.
            /// </summary>
            public async Task<FaxSettingModel> Handle(FaxSettingQuery request, CancellationToken cancellationToken) {
                System.Convert.ToInt64(request.DomainID);
                // Convert.ToInt64 throws FormatException on a non-numeric UserID and turns a null
                // one into 0.
                var UserInfos = _objRetrieval.GetUserConfigList(System.Convert.ToInt64(request.UserID));
                // This instance is used only for its ConvertDataSourcesToXml conversion.
                ManageUser mu = new ManageUser();

                List<RetrieveTypes> dslst = new List<RetrieveTypes>(); ;
                dslst.Add(RetrieveTypes.DocumentType);
                // Only DocumentType is requested, so xmlItems[0] below is taken as the
                // document-type list. An empty result would make that index throw.
                var xmlItems = DataRetrieval.GetUserDataSources(System.Convert.ToInt64(request.UserID), dslst);

                XmlItems dsItm = new XmlItems() {
                    Items = mu.ConvertDataSourcesToXml(xmlItems[0])
                };

                // ConfigID is upper-cased before the comparison, so a stored "fax.send.xmit.reso"
                // still matches its upper-case literal. Find returns the first matching row or
                // null.
                UserConfig TelcoDialRulesCountryCode = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("TELCO.DIAL.RULES.COUNTRY.CODE"));
                UserConfig TelcoDialRulesAreaCode = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("TELCO.DIAL.RULES.AREA.CODE"));
                UserConfig FaxSendDialPrefix = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.PREFIX"));
                UserConfig FaxSendDialPrefixRule = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.PREFIX.RULE"));
                UserConfig FaxSendDialSuffix = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.SUFFIX"));
                UserConfig FaxSendDialSuffixRule = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DIAL.SUFFIX.RULE"));

                UserConfig FaxSendLocalCSID = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.LOCAL.CSID"));
                UserConfig FaxSendLocalCallerID = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.LOCAL.CALLER.ID"));
                UserConfig FaxSendLocalNumber = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.LOCAL.NUMBER"));
                UserConfig FaxSendDefaultAddrType = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.DEFAULT.ADDR.TYPE"));

                // The _1 suffix is part of the stored ID and must match exactly, as must the
                // underscore in SEND.CTRL.USER.XSACT_LIMIT.
                UserConfig FaxSendNotifyAttachEmail = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.NOTIFY.ATTACH_1"));

                UserConfig FaxSendNotifyAttachSizeEmail_Selected = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1"));

                UserConfig FaxSendXmitReso_selected = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.XMIT.RESO"));
                UserConfig FaxSendXmitHeader = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.XMIT.HEADER"));
                UserConfig FaxSendPageCountLimit = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.SEND.PAGE.COUNT.LIMIT"));
                UserConfig SendCtrlUsrXsactLimit = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.XSACT_LIMIT"));

                UserConfig FaxRecvAllowPartial = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.ALLOW.PARTIAL"));
                UserConfig FaxRecvFwdAttachEmail = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.FORWARD.ATTACH_1"));
                UserConfig FaxRecvFwdAttachSizeEmail_Selected = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.FORWARD.ATTACH.MAXBYTES_1"));
                UserConfig FaxRecvUnassignedUser = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("FAX.RECV.UNASSIGNED.USER"));

                UserConfig UsrDefaultCP_Selected = UserInfos.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DEFAULT.COVER.PAGE"));

                // Each name selects one file in XmlDefaultFilePath, so "Size" loads Size.xml. A
                // missing file fails the whole request here, before the model is built.
                XmlItems dialRuleItemsPrefix = this.GetXmlByName(request.XmlDefaultFilePath, "DialPrefixRule");
                XmlItems dialRuleItemsSuffix = this.GetXmlByName(request.XmlDefaultFilePath, "DialSuffixRule");
                XmlItems sendNotifyAttachSize = this.GetXmlByName(request.XmlDefaultFilePath, "Size");
                XmlItems xmitReso = this.GetXmlByName(request.XmlDefaultFilePath, "RenderResolution");
                
                // Option lists come from BuildConfigType on the loaded XML, and the matching
                // _selected or _Selected property carries the user's row.
                FaxSettingModel faxSettingModel = new FaxSettingModel {
                    TelcoDialRulesCountryCode = TelcoDialRulesCountryCode,
                    TelcoDialRulesAreaCode = TelcoDialRulesAreaCode,
                    FaxSendDialPrefix = FaxSendDialPrefix,
                    FaxSendDialPrefixRule = dialRuleItemsPrefix.BuildConfigType(),
                    FaxSendDialPrefixRule_selected = FaxSendDialPrefixRule,
                    
                    FaxSendDialSuffix = FaxSendDialSuffix,
                    FaxSendDialSuffixRule = dialRuleItemsSuffix.BuildConfigType(),
                    FaxSendDialSuffixRule_selected = FaxSendDialSuffixRule,
                    
                    FaxSendLocalCSID = FaxSendLocalCSID,
                    FaxSendLocalCallerID = FaxSendLocalCallerID,
                    FaxSendLocalNumber = FaxSendLocalNumber,
                    FaxSendDefaultAddrType = FaxSendDefaultAddrType,
                    
                    FaxSendNotifyAttachEmail = FaxSendNotifyAttachEmail,
                    FaxSendNotifyAttachSizeEmail = sendNotifyAttachSize.BuildConfigType(),
                    FaxSendNotifyAttachSizeEmail_Selected = FaxSendNotifyAttachSizeEmail_Selected,
                    
                    FaxSendXmitReso = xmitReso.BuildConfigType(),
                    FaxSendXmitReso_selected = FaxSendXmitReso_selected,
                    FaxSendXmitHeader = FaxSendXmitHeader,
                    FaxSendPageCountLimit = FaxSendPageCountLimit,
                    SendCtrlUsrXsactLimit = SendCtrlUsrXsactLimit,

                    FaxRecvAllowPartial = FaxRecvAllowPartial,
                    FaxRecvFwdAttachEmail = FaxRecvFwdAttachEmail,
                    FaxRecvFwdAttachSizeEmail_Selected = FaxRecvFwdAttachSizeEmail_Selected,
                    FaxRecvFwdAttachSizeEmail = sendNotifyAttachSize.BuildConfigType(),
                    FaxRecvUnassignedUser = FaxRecvUnassignedUser
                };

                // Skipped when the user has no FAX.RECV.UNASSIGNED.USER row, because Find
                // returns null then. An empty value leaves
                // both the stored value and UnassignUserName untouched.
                if (FaxRecvUnassignedUser != null && !string.IsNullOrEmpty(FaxRecvUnassignedUser.ConfigValue.ToString())) {
                    // UserConfig must be a class, because the assignments through the model
                    // property below would not compile on a struct. Those writes therefore change
                    // the same row object that came from UserInfos.
                    var userID = FaxRecvUnassignedUser.ConfigValue.ToString();
                    // int.TryParse accepts only 32-bit values. For example, "42" looks up user 42,
                    // while "abc" or "3000000000" take the else branch and blank both fields.
                    if (int.TryParse(userID, out int idata)) {
                        string unassignUserName = this._objRetrieval.GetUserName(System.Convert.ToInt64(FaxRecvUnassignedUser.ConfigValue.ToString()));

                        // When the lookup returns an empty name, ConfigValue keeps its stored ID
                        // and UnassignUserName stays null.
                        if (!string.IsNullOrEmpty(unassignUserName)) {
                            // This stores the string form of the value back, so any non-string
                            // ConfigValue becomes a string here.
                            faxSettingModel.FaxRecvUnassignedUser.ConfigValue = userID;
                            faxSettingModel.UnassignUserName = unassignUserName;
                        }
                    } else {
                        faxSettingModel.FaxRecvUnassignedUser.ConfigValue = "";
                        faxSettingModel.UnassignUserName = "";
                    }
                }

                // The cover-page list is set after the initializer and comes from the data sources
                // converted near the top of Handle.
                faxSettingModel.UsrDefaultCP = dsItm.BuildConfigType();
                faxSettingModel.UsrDefaultCP_Selected = UsrDefaultCP_Selected;

                return faxSettingModel;
            }

            private XmlItems GetXmlByName(string defaultPath, string name) {
                // The folder and name are joined with a backslash, so folder "Defaults" and name
                // "Size" give "Defaults\Size.xml".
                return XmlFile.Load<XmlItems>(defaultPath + @"\" + name + ".xml");
            }
        }
        #endregion

        #region Permission
        /// <summary>
        /// Carries the user ID as a string and the folder of default XML option files, like the
        /// fax-settings query.
        /// </summary>
        public class PermissionQuery : IRequest<PermissionModel> {
            public string UserID { get; set; }
            public string XmlDefaultFilePath { get; set; }
        }

        /// <summary>
        /// Each option list here is paired with a _Selected row that holds the user's stored
        /// choice, following the same pattern as FaxSettingModel.
        /// </summary>
        public class PermissionModel : IRequest {
            public string DomainId { get; set; }
            private int _action;
            /// <summary>
            /// A plain get and set over _action, with no validation or side effects.
            /// </summary>
            public int Action { get { return _action; } set { _action = value; } }

            // General configuration
            public UserConfig UsrAutoLogon { get; set; }
            public UserConfig UsrMsgAssign { get; set; }
            /// <summary>
            /// Each UserConfig property holds one stored config row for the user and is null when
            /// the user has no matching row.
            /// </summary>
            public UserConfig UsrMsgDeletePermanentAllow { get; set; }
            public UserConfig UsrBroadcastAllow { get; set; }
            public UserConfig UsrDelegationAllow { get; set; }
            public UserConfig UsrMsgAutoResumeOn { get; set; }
            public UserConfig UsrMsgHistoryViewAllow { get; set; }
            public UserConfig UsrMsgDownload { get; set; }
            public UserConfig UsrMsgPrint { get; set; }
            public UserConfig UsrAddrBookEdit { get; set; }
            // Personal Folder 
            public ConfigType<string, IEnumerable<SelectListItem>> UsrPFolderLevelAllow { get; set; }
            /// <summary>
            /// The user's stored personal-folder level, read against the choices in
            /// UsrPFolderLevelAllow.
            /// </summary>
            public UserConfig UsrPFolderLevelAllow_Selected { get; set; }
            public UserConfig UsrMsgRecvSuccess { get; set; }
            public UserConfig UsrMsgRecvFail { get; set; }
            public UserConfig UsrMsgSendSuccess { get; set; }
            public UserConfig UsrMsgSendFail { get; set; }
            public UserConfig UsrMsgSendBatch { get; set; }

            // Receive control forward
            public UserConfig RecvCtrlUsrFwdOn { get; set; }
            public UserConfig RecvCtrlUsrFwdFax { get; set; }
            public UserConfig RecvCtrlUsrFwdFaxRaw { get; set; }
            public UserConfig RecvCtrlUsrFwdEmail { get; set; }
            public UserConfig RecvCtrlUsrFwdAttachEmail { get; set; }
            /// <summary>
            /// Attachment-size choices for forwarding by email.
            /// RecvCtrlUsrFwdAttachSizeEmail_Selected holds the stored size.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> RecvCtrlUsrFwdAttachSizeEmail { get; set; }
            public UserConfig RecvCtrlUsrFwdAttachSizeEmail_Selected { get; set; }
            public UserConfig RecvCtrlUsrFwdHttp { get; set; }
            public UserConfig RecvCtrlUsrFwdFtp { get; set; }
            public UserConfig RecvCtrlUsrFwdFile { get; set; }
            public UserConfig RecvCtrlUsrFwdPrinter { get; set; }

            // Send control
            public UserConfig SendCtrlUsrOn { get; set; }
            public UserConfig SendCtrlUsrFax { get; set; }
            public UserConfig SendCtrlUsrFaxIntl { get; set; }
            public UserConfig SendCtrlUsrFaxColor { get; set; }
            public UserConfig SendCtrlUsrFaxRaw { get; set; }
            public UserConfig SendCtrlUsrEmail { get; set; }
            public UserConfig SendCtrlUsrAttachEmail { get; set; }
            /// <summary>
            /// Attachment-size choices for sending by email, paired with
            /// SendCtrlUsrAttachSizeEmail_Selected.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> SendCtrlUsrAttachSizeEmail { get; set; }
            public UserConfig SendCtrlUsrAttachSizeEmail_Selected { get; set; }
            public UserConfig SendCtrlUsrHttp { get; set; }
            public UserConfig SendCtrlUsrFtp { get; set; }
            public UserConfig SendCtrlUsrFile { get; set; }
            public UserConfig SendCtrlUsrPrinter { get; set; }

            // Forward control
            public UserConfig FwdCtrlUsrOn { get; set; }

            // Document control
            public UserConfig DocCtrlUsrUploadAllow { get; set; }
            /// <summary>
            /// Upload quota choices, paired with DocCtrlUsrUploadQuota_Selected, which holds the
            /// user's stored quota.
            /// </summary>
            public ConfigType<string, IEnumerable<SelectListItem>> DocCtrlUsrUploadQuota { get; set; }
            public UserConfig DocCtrlUsrUploadQuota_Selected { get; set; }
        }

        public partial class PermissionHandler : IRequestHandler<PermissionQuery, PermissionModel> {
            /// <summary>
            /// Holds the same three services as FaxSettingHandler, injected through the
            /// constructor.
            /// </summary>
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;

            /// <summary>
            /// The constructor stores the services exactly as they are passed in, with no null
            /// checks.
            /// </summary>
            public PermissionHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval) {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }
        }
        #endregion
    }
}
