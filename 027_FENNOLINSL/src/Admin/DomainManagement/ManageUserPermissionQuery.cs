/*
 * Answers MediatR queries that read one user's stored settings and shape them into view models for
 * managing that user. The permission, SMTP and Exchange handlers each convert the request's user
 * ID text to Int64 and fetch the user's UserConfig list once through IObjRetrieval. They then pick
 * single settings out of that list by comparing upper-cased ConfigIDs with fixed keys. The
 * permission handler also loads option lists from XML files under the request's XmlDefaultFilePath
 * and pairs each list with the stored selection. The Exchange handler fills its model only after
 * IObjRetrieval confirms the integration permission, and the default handler builds role and
 * address-type choices from DataRetrieval instead of the config list.
 */
using FENNOLIN.BL.Data;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.DL.XML;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Xml;
using FENNOLIN.SL.Context;
using FENNOLIN.SL.Extension;
using FENNOLIN.SMTP.OAuth.Base;
using MediatR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;


namespace FENNOLIN.SL.Admin.DomainManagement
{
    public partial class ManageUser
    {
        public partial class PermissionHandler : IRequestHandler<PermissionQuery, PermissionModel>
        {
            /// <summary>
            /// Stores the retrieval service that Handle uses to read the user's configuration rows.
            /// </summary>
            public PermissionHandler(IObjRetrieval objRetrieval)
            {
                _objRetrieval = objRetrieval;
            }
            /// <summary>
            /// Builds the permission model in three steps: read every config row for the user, pick
            /// out each known key, then pass each match to UserConfigModelSet, or null when the key
            /// is absent. The dropdown settings also get an option list from an XML file.
            /// </summary>
            public async Task<PermissionModel> Handle(PermissionQuery request, CancellationToken cancellationToken)
            {

                // Convert.ToInt64 returns 0 for a null UserID and throws FormatException for text
                // that is not a whole number, e.g. "42" becomes 42 but "42a" fails before any
                // lookup.
                Int64 userId = Convert.ToInt64(request.UserID);
                // userId is already Int64, so this second conversion returns it unchanged; the
                // list holds the settings that GetUserConfigList returns for that user.
                List<UserConfig> usrConfigList = _objRetrieval.GetUserConfigList(Convert.ToInt64(userId));
                // The stored ConfigID is upper-cased before the comparison, so "user.auto.logon"
                // and "USER.AUTO.LOGON" both match. List.Find returns the first match, so a later
                // row with the same key is ignored, and it returns null when no row has the key. A
                // row whose ConfigID is null throws here, because ToUpperInvariant is called on
                // it.
                UserConfig usrAutoLogon = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.AUTO.LOGON"));
                UserConfig usrMsgAssign = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.ASSIGN"));
                UserConfig usrMsgDeletePermanentAllow = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.DELETE.PERMANENT.ALLOW"));
                UserConfig usrBroadcastAllow = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.BROADCAST.ALLOW"));
                UserConfig usrDelegationAllow = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.DELEGATION.ALLOW"));
                UserConfig usrMsgAutoResumeOn = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.AUTO.RESUME.ON"));
                UserConfig usrMsgHistoryViewAllow = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.HISTORY.VIEW.ALLOW"));
                UserConfig usrMsgDownload = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.DOWNLOAD"));
                UserConfig usrMsgPrint = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.PRINT"));
                UserConfig usrAddrBookEdit = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.ADDRBOOK.EDIT"));
                UserConfig usrPFolderLevelAllow = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.P.FOLDER.LEVEL.ALLOW"));
                UserConfig usrMsgRecvSuccess = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.RECEIVE.SUCCESS"));
                UserConfig usrMsgRecvFail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.RECEIVE.FAIL"));
                UserConfig usrMsgSendSuccess = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.SEND.SUCCESS"));
                UserConfig usrMsgSendFail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.SEND.FAIL"));
                UserConfig usrMsgSendBatch = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.MSG.SEND.BATCH"));
                UserConfig recvCtrlUsrFwdOn = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD.ON"));
                // The receive-forward keys differ only by the suffix after FORWARD_. Equals needs
                // the whole ID to match, so FORWARD_2 and FORWARD_9 are separate rows.
                UserConfig recvCtrlUsrFwdFax = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_2"));
                UserConfig recvCtrlUsrFwdFaxRaw = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_9"));
                UserConfig recvCtrlUsrFwdEmail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_1"));
                UserConfig recvCtrlUsrFwdAttachEmail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD.ATTACH_1"));
                // This row holds only the chosen attachment size; the choices come from Size.xml
                // below.
                UserConfig recvCtrlUsrFwdAttachSizeEmail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1"));
                UserConfig recvCtrlUsrFwdHttp = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_3"));
                UserConfig recvCtrlUsrFwdFtp = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_4"));
                UserConfig recvCtrlUsrFwdFile = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_5"));
                UserConfig recvCtrlUsrFwdPrinter = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("RECV.CTRL.USER.FORWARD_6"));
                // The send-control keys follow the receive-forward pattern with the SEND.CTRL.USER
                // prefix. SEND.CTRL.USER_2.INTL and SEND.CTRL.USER_2.COLOR are looked up as their
                // own rows, not as parts of the SEND.CTRL.USER_2 row.
                UserConfig sendCtrlUsrOn = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.ON"));
                UserConfig sendCtrlUsrFax = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_2"));
                UserConfig sendCtrlUsrFaxIntl = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_2.INTL"));
                UserConfig sendCtrlUsrFaxColor = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_2.COLOR"));
                UserConfig sendCtrlUsrFaxRaw = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_9"));
                UserConfig sendCtrlUsrEmail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_1"));
                UserConfig sendCtrlUsrAttachEmail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.ATTACH_1"));
                UserConfig sendCtrlUsrAttachSizeEmail = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER.ATTACH.MAXBYTES_1"));
                UserConfig sendCtrlUsrHttp = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_3"));
                UserConfig sendCtrlUsrFtp = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_4"));
                UserConfig sendCtrlUsrFile = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_5"));
                UserConfig sendCtrlUsrPrinter = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("SEND.CTRL.USER_6"));
                UserConfig fwdCtrlUsrOn = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("FORWARD.CTRL.USER.ON"));
                UserConfig docCtrlUsrUploadAllow = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOC.CTRL.USER.UPLOAD.ALLOW"));
                // The upload quota row holds only the selected value; its choices come from the
                // same Size.xml list as the attachment sizes.
                UserConfig docCtrlUsrUploadQuota = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("DOC.CTRL.USER.UPLOAD.QUOTA"));
                // Loads FolderLevel.xml from the request's folder to supply the choices for the
                // folder-level setting; the row found above supplies only the selection.
                XmlItems usrPFolderLevelList = GetXmlByName(request.XmlDefaultFilePath, "FolderLevel");
                // Loaded once and reused as the option list for three settings: the
                // receive-forward attachment size, the send attachment size and the document
                // upload quota. All three therefore offer the same choices.
                XmlItems usrFwdAttachSizeList = GetXmlByName(request.XmlDefaultFilePath, "Size");
                // Created per request only to call its conversion helpers.
                ManageUser manageUser = new ManageUser();
                // Dropdown settings come in pairs: the property without a suffix holds the option
                // list built from XML, and the _Selected property holds the user's stored row.
                // Every other property holds only the stored row.
                PermissionModel model = new PermissionModel
                {
                    UsrAutoLogon = manageUser.UserConfigModelSet(usrAutoLogon),
                    UsrMsgAssign = manageUser.UserConfigModelSet(usrMsgAssign),
                    UsrMsgDeletePermanentAllow = manageUser.UserConfigModelSet(usrMsgDeletePermanentAllow),
                    UsrBroadcastAllow = manageUser.UserConfigModelSet(usrBroadcastAllow),
                    UsrDelegationAllow = manageUser.UserConfigModelSet(usrDelegationAllow),
                    UsrMsgAutoResumeOn = manageUser.UserConfigModelSet(usrMsgAutoResumeOn),
                    UsrMsgHistoryViewAllow = manageUser.UserConfigModelSet(usrMsgHistoryViewAllow),
                    UsrMsgDownload = manageUser.UserConfigModelSet(usrMsgDownload),
                    UsrMsgPrint = manageUser.UserConfigModelSet(usrMsgPrint),
                    UsrAddrBookEdit = manageUser.UserConfigModelSet(usrAddrBookEdit),
                    UsrPFolderLevelAllow = usrPFolderLevelList.BuildConfigType(),
                    UsrPFolderLevelAllow_Selected = manageUser.UserConfigModelSet(usrPFolderLevelAllow),
                    UsrMsgRecvSuccess = manageUser.UserConfigModelSet(usrMsgRecvSuccess),
                    UsrMsgRecvFail = manageUser.UserConfigModelSet(usrMsgRecvFail),
                    UsrMsgSendSuccess = manageUser.UserConfigModelSet(usrMsgSendSuccess),
                    UsrMsgSendFail = manageUser.UserConfigModelSet(usrMsgSendFail),
                    UsrMsgSendBatch = manageUser.UserConfigModelSet(usrMsgSendBatch),
                    RecvCtrlUsrFwdOn = manageUser.UserConfigModelSet(recvCtrlUsrFwdOn),
                    RecvCtrlUsrFwdFax = manageUser.UserConfigModelSet(recvCtrlUsrFwdFax),
                    RecvCtrlUsrFwdFaxRaw = manageUser.UserConfigModelSet(recvCtrlUsrFwdFaxRaw),
                    RecvCtrlUsrFwdEmail = manageUser.UserConfigModelSet(recvCtrlUsrFwdEmail),
                    RecvCtrlUsrFwdAttachEmail = manageUser.UserConfigModelSet(recvCtrlUsrFwdAttachEmail),
                    RecvCtrlUsrFwdAttachSizeEmail_Selected = manageUser.UserConfigModelSet(recvCtrlUsrFwdAttachSizeEmail),
                    RecvCtrlUsrFwdAttachSizeEmail = usrFwdAttachSizeList.BuildConfigType(),
                    RecvCtrlUsrFwdHttp = manageUser.UserConfigModelSet(recvCtrlUsrFwdHttp),
                    RecvCtrlUsrFwdFtp = manageUser.UserConfigModelSet(recvCtrlUsrFwdFtp),
                    RecvCtrlUsrFwdFile = manageUser.UserConfigModelSet(recvCtrlUsrFwdFile),
                    RecvCtrlUsrFwdPrinter = manageUser.UserConfigModelSet(recvCtrlUsrFwdPrinter),
                    SendCtrlUsrOn = manageUser.UserConfigModelSet(sendCtrlUsrOn),
                    SendCtrlUsrFax = manageUser.UserConfigModelSet(sendCtrlUsrFax),
                    SendCtrlUsrFaxIntl = manageUser.UserConfigModelSet(sendCtrlUsrFaxIntl),
                    SendCtrlUsrFaxColor = manageUser.UserConfigModelSet(sendCtrlUsrFaxColor),
                    SendCtrlUsrFaxRaw = manageUser.UserConfigModelSet(sendCtrlUsrFaxRaw),
                    SendCtrlUsrEmail = manageUser.UserConfigModelSet(sendCtrlUsrEmail),
                    SendCtrlUsrAttachEmail = manageUser.UserConfigModelSet(sendCtrlUsrAttachEmail),
                    SendCtrlUsrAttachSizeEmail = usrFwdAttachSizeList.BuildConfigType(),
                    SendCtrlUsrAttachSizeEmail_Selected = manageUser.UserConfigModelSet(sendCtrlUsrAttachSizeEmail),
                    SendCtrlUsrHttp = manageUser.UserConfigModelSet(sendCtrlUsrHttp),
                    SendCtrlUsrFtp = manageUser.UserConfigModelSet(sendCtrlUsrFtp),
                    SendCtrlUsrFile = manageUser.UserConfigModelSet(sendCtrlUsrFile),
                    SendCtrlUsrPrinter = manageUser.UserConfigModelSet(sendCtrlUsrPrinter),
                    FwdCtrlUsrOn = manageUser.UserConfigModelSet(fwdCtrlUsrOn),
                    DocCtrlUsrUploadAllow = manageUser.UserConfigModelSet(docCtrlUsrUploadAllow),
                    DocCtrlUsrUploadQuota = usrFwdAttachSizeList.BuildConfigType(),
                    DocCtrlUsrUploadQuota_Selected = manageUser.UserConfigModelSet(docCtrlUsrUploadQuota),
                };
                // All lookups above search the same in-memory list, so GetUserConfigList is called
                // once per request however many keys are added.
                return model;
            }

            /// <summary>
            /// Joins folder and name with a backslash and appends .xml, e.g. "C:\Cfg" and "Size"
            /// give "C:\Cfg\Size.xml". A folder that already ends in a backslash gives a doubled
            /// separator.
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                string mapPath = $@"{defaultPath}\{name}.xml";
                return XmlFile.Load<XmlItems>(mapPath);
            }
        }

        /// <summary>
        /// Request for one user's outgoing mail settings; UserID must be text that Convert.ToInt64
        /// accepts, or null, which becomes 0.
        /// </summary>
        public class SMTPQuery : IRequest<SMTPModel>
        {
            public string UserID { get; set; }
            public string XmlDefaultFilePath { get; set; }

        }
        /// <summary>
        /// Holds the seven outgoing mail settings, one per EMAIL.SEND key, each as returned by
        /// UserConfigModelSet.
        /// </summary>
        public class SMTPModel : IRequest
        {
            public UserConfig EmailSendServer { get; set; }
            public UserConfig EmailSendPort { get; set; }
            public UserConfig EmailSendDefaultCredential { get; set; }
            public UserConfig EmailSendAuthUsn { get; set; }
            public UserConfig EmailSendAuthPwd { get; set; }
            public UserConfig EmailSendSSL { get; set; }
            public UserConfig EmailSendTimeout { get; set; }
        }
        /// <summary>
        /// Reads outgoing mail settings from the same per-user config list that the permission
        /// handler uses.
        /// </summary>
        public class SMTPHandler : IRequestHandler<SMTPQuery, SMTPModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            public SMTPHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }
            /// <summary>
            /// Fetches the config list once and finds the seven EMAIL.SEND keys by upper-cased ID.
            /// Each result goes to UserConfigModelSet, and null goes in for a key the user has no
            /// row for.
            /// </summary>
            public async Task<SMTPModel> Handle(SMTPQuery request, CancellationToken cancellationToken)
            {
                // Same conversion rule as the permission handler: null gives 0 and non-numeric
                // text throws FormatException.
                Int64 userId = Convert.ToInt64(request.UserID);
                List<UserConfig> usrConfigList = _objRetrieval.GetUserConfigList(Convert.ToInt64(userId));
                UserConfig emailSendServer = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SERVER"));
                UserConfig emailSendPort = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.PORT"));
                // The key must match in full, ".ON" suffix included, after upper-casing.
                UserConfig emailSendDefaultCredential = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DEFAULT.CREDENTIAL.ON"));
                UserConfig emailSendAuthUsn = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.USERNAME"));
                // The password row is passed through like the other settings; Handle does not
                // change any value itself.
                UserConfig emailSendAuthPwd = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.PWD"));
                UserConfig emailSendSSL = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SSL.ON"));
                UserConfig emailSendTimeout = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT"));
                ManageUser manageUser = new ManageUser();
                // Each property pairs with the lookup of the same name above, so adding a setting
                // needs a key lookup, a property and an initializer line.
                SMTPModel model = new SMTPModel
                {
                    EmailSendServer = manageUser.UserConfigModelSet(emailSendServer),
                    EmailSendPort = manageUser.UserConfigModelSet(emailSendPort),
                    EmailSendDefaultCredential = manageUser.UserConfigModelSet(emailSendDefaultCredential),
                    EmailSendAuthUsn = manageUser.UserConfigModelSet(emailSendAuthUsn),
                    EmailSendAuthPwd = manageUser.UserConfigModelSet(emailSendAuthPwd),
                    EmailSendSSL = manageUser.UserConfigModelSet(emailSendSSL),
                    EmailSendTimeout = manageUser.UserConfigModelSet(emailSendTimeout)
                };
                return model;
            }

            /// <summary>
            /// Same path building as the permission handler's copy: folder, backslash, name, then
            /// ".xml".
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                string mapPath = $@"{defaultPath}\{name}.xml";
                return XmlFile.Load<XmlItems>(mapPath);
            }
        }
        /// <summary>
        /// Request for one user's Exchange integration settings.
        /// </summary>
        public class ExchangeIntegrationQuery : IRequest<ExchangeIntegrationModel>
        {
            public string UserID { get; set; }
            public string XmlDefaultFilePath { get; set; }

        }
        /// <summary>
        /// Unlike the other models, this one carries plain strings taken from ConfigValue, plus a
        /// Visible flag that records whether the permission check passed.
        /// </summary>
        public class ExchangeIntegrationModel : IRequest
        {
            public Boolean Visible { get; set; }
            public string ExchangeIntegrationEnable { get; set; }
            public string ExchangeDomain { get; set; }
            public string ExchangeUsername { get; set; }
            public string ExchangePassword { get; set; }
        }
        /// <summary>
        /// Fills the Exchange settings only for users who hold the integration permission.
        /// </summary>
        public class ExchangeIntegrationHandler : IRequestHandler<ExchangeIntegrationQuery, ExchangeIntegrationModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            public ExchangeIntegrationHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
            }
            /// <summary>
            /// Reads the config list, then asks GetUserPermission whether the user holds
            /// USER.EXCHANGE.INTEGRATION.ENABLE. Only when it does are the four Exchange rows
            /// copied into the model.
            /// </summary>
            public async Task<ExchangeIntegrationModel> Handle(ExchangeIntegrationQuery request, CancellationToken cancellationToken)
            {
                Int64 userId = Convert.ToInt64(request.UserID);
                // The list is read before the permission check, whatever that check returns.
                List<UserConfig> usrConfigList = _objRetrieval.GetUserConfigList(userId);
                ExchangeIntegrationModel model = new ExchangeIntegrationModel();
                ManageUser manageUser = new ManageUser();
                // The permission is checked with the same key as the enable setting read below,
                // but through a separate call rather than from the list.
                var reslt = _objRetrieval.GetUserPermission(userId, "USER.EXCHANGE.INTEGRATION.ENABLE");
                // Comparing with true sends every other result to the else branch, where Visible
                // is false and all four strings stay null.
                if (reslt == true)
                {
                    model.Visible = true;
                    UserConfig Enable = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.EXCHANGE.INTEGRATION.ENABLE"));
                    UserConfig domain = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.EXCHANGE.DOMAIN"));
                    UserConfig username = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.EXCHANGE.USERNAME"));
                    UserConfig password = usrConfigList.Find(c => c.ConfigID.ToUpperInvariant().Equals("USER.EXCHANGE.PASSWORD"));
                    // All four settings are read only inside this branch; an ID with no stored
                    // row leaves its property null.
                    model.ExchangeIntegrationEnable = Enable?.ConfigValue;
                    model.ExchangeDomain = domain?.ConfigValue;
                    model.ExchangeUsername = username?.ConfigValue;
                    model.ExchangePassword = password?.ConfigValue;
                }
                else
                {
                    // Sets explicitly what a new Boolean property already holds by default.
                    model.Visible = false;
                }
                return model;
            }

            /// <summary>
            /// Same path building as the other handlers' copies of this helper.
            /// </summary>
            private XmlItems GetXmlByName(string defaultPath, string name)
            {
                string mapPath = $@"{defaultPath}\{name}.xml";
                return XmlFile.Load<XmlItems>(mapPath);
            }
        }

        /// <summary>
        /// Request carrying a user's identity and profile fields; DefaultHandler reads only UserId
        /// from it.
        /// </summary>
        public class DefaultQuery : IRequest<DefaultModel>
        {
            public string UserId { get; set; }
            public string DomainName { get; set; }
            public string UserName { get; set; }
            public string UserRole { get; set; }
            public string AuthenticationType { get; set; }
            public string Activate { get; set; }
            public string DisplayName { get; set; }
            public string FirstName { get; set; }
            public string MiddleName { get; set; }
            public string LastName { get; set; }

            public string AddressType { get; set; }
            public string Description { get; set; }
        }
        /// <summary>
        /// Holds two option sets, one for user roles and one for contact address types.
        /// </summary>
        public class DefaultModel : IRequest
        {
            public UserConfigModel UserRole { get; set; }
            public UserConfigModel AddressType { get; set; }
        }
        public class DefaultHandler : IRequestHandler<DefaultQuery, DefaultModel>
        {
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;

            /// <summary>
            /// Stores the injected services; Handle reads data through the static DataRetrieval
            /// class instead.
            /// </summary>
            public DefaultHandler(IGridRetrieval gridRetrieval, IAuthUserContext authUserContext, IObjRetrieval objRetrieval, IAdminManager adminManager)
            {
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
            }
            /// <summary>
            /// Asks DataRetrieval for both data sources in one call and converts each dictionary
            /// into an XmlItems wrapper. It then builds each model with UserConfigData, passing
            /// null as the first argument.
            /// </summary>
            public async Task<DefaultModel> Handle(DefaultQuery request, CancellationToken cancellationToken)
            {

                // Same conversion rule: null gives 0 and non-numeric text throws FormatException.
                Int64 userId = Convert.ToInt64(request.UserId);
                List<RetrieveTypes> userTypeRetrieve = new List<RetrieveTypes>();
                // idicList is read by position below, index 0 as roles and index 1 as address
                // types, matching the order of these Add calls.
                userTypeRetrieve.Add(RetrieveTypes.User_Role);
                userTypeRetrieve.Add(RetrieveTypes.User_Contact_Address_Type);
                // If the returned list has fewer than two entries, the indexing below throws
                // ArgumentOutOfRangeException.
                List<IDictionary> idicList = DataRetrieval.GetUserDataSources(userId, userTypeRetrieve);
                ManageUser manageUser = new ManageUser();
                // ConvertDataSourcesToXml turns one dictionary into XML items, so UserConfigData
                // can build both models from the same kind of input.
                XmlItems xmlUserRole = new XmlItems() { Items = manageUser.ConvertDataSourcesToXml(idicList[0]) };
                XmlItems xmlUserAddrType = new XmlItems() { Items = manageUser.ConvertDataSourcesToXml(idicList[1]) };
                return new DefaultModel()
                {
                    UserRole = manageUser.UserConfigData(null, xmlUserRole),
                    AddressType = manageUser.UserConfigData(null, xmlUserAddrType),
                };
            }
        }
        /// <summary>
        /// Request for the contact address type choices of one user.
        /// </summary>
        public class GetContactAddressTypeQuery : IRequest<GetContactAddressTypeModel>
        {
            public string UserID { get; set; }
        }
        /// <summary>
        /// Holds the choices as MVC SelectListItem entries together with a separate options string.
        /// </summary>
        public class GetContactAddressTypeModel : IRequest
        {
            public IEnumerable<SelectListItem> ContactAddrListItem { get; set; }
            public string options { get; set; }
        }
    }
}
