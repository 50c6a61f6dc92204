/*
 * Gathers lookups for messages, transactions, mail relay settings, attachment permissions and
 * blacklists. It also has helpers that build storage paths, look for a page-count token in cover
 * pages and create render jobs. Most lookups go through three retrieval providers held in static
 * fields. Each provider is created by the first call that needs it, from that call's connection
 * string, and later calls reuse it whatever connection string they pass. Config lists are searched
 * by upper-cased key, and values are converted to integers or flags, with defaults where a blank
 * value is allowed.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.DL.DC;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using log4net;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace FENNOLIN.BP.Helper
{
    /// <summary>
    /// Provide mesage and transaction-related functions
    /// </summary>
    static class MsgHelper
    {
        /// <summary>
        /// Cached message retrieval provider shared by every message and transaction lookup below;
        /// it stays null until the first such call creates it.
        /// </summary>
        static IMsgRetrieval msgRetr = null;
        /// <summary>
        /// Cached domain retrieval provider, created on the first GetSmtpRelay call and reused
        /// afterwards.
        /// </summary>
        static IDmnRetrieval dmnRetr = null;
        /// <summary>
        /// Cached config retrieval provider, created on the first IsBlackListed call and reused
        /// afterwards.
        /// </summary>
        static ICfgRetrieval cfgRetr = null;
        private static ILog log = LogManager.GetLogger(typeof(MsgHelper));

        /// <summary>
        /// Get the details of a message including the transactions associated with
        /// </summary>
        /// <param name="msgID">ID of a message</param>
        /// <returns></returns>
        public static MsgDetails GetMessage(long msgID, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);
            return msgRetr.GetMessageInfoByID(msgID);
        }

        /// <summary>
        /// Get the details of a transaction including the source document
        /// </summary>
        /// <param name="xsactID">ID of a transaction</param>
        /// <returns></returns>
        public static Transact GetXsactByID(long xsactID, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);
            return msgRetr.GetXsactByID(xsactID);
        }

        /// <summary>
        /// Builds the mail relay settings for a domain from its config list. Every key read here
        /// must be in the list: Find returns null for a missing key, and reading ConfigValue then
        /// throws NullReferenceException. A blank port becomes 25 and a blank timeout becomes 100;
        /// for example, an empty EMAIL.SEND.PORT with EMAIL.SEND.TIMEOUT "30" gives Port 25 and
        /// TimeOut 30.
        /// </summary>
        public static SmtpRelay GetSmtpRelay(long domainID, DbConnectionString connStr)
        {
            if (dmnRetr == null)
                dmnRetr = ProviderBL.CreateDmnRetrProvider(connStr);
            List<DomainConfig> cfgList = dmnRetr.GetSmtpRelay(domainID);

            string strPort = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.PORT")).ConfigValue;
            string deliveryMethod = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DELIVERY.METHOD")).ConfigValue;

            // Flags are stored as integers. The default-credential value goes through
            // Convert.ToInt32 and then Convert.ToBoolean, so "0" gives false, any other integer
            // gives true, and a non-numeric value throws FormatException. The SSL value is kept as
            // the integer itself.
            SmtpRelay result = new SmtpRelay()
            {
                UserName = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.USERNAME")).ConfigValue,
                Password = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.PWD")).ConfigValue,
                UseDefaultCredential = Convert.ToBoolean(Convert.ToInt32(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DEFAULT.CREDENTIAL.ON")).ConfigValue)),
                PickupLocation = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.PICKUP.LOCATION")).ConfigValue,
                Port = string.IsNullOrWhiteSpace(strPort) ? 25 : Convert.ToInt32(strPort),
                IsSSLOn = Convert.ToInt32(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SSL.ON")).ConfigValue),
                Server = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SERVER")).ConfigValue,
                TimeOut = string.IsNullOrWhiteSpace(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT")).ConfigValue) ? 100 : Convert.ToInt32(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT")).ConfigValue)
            };

            return result;
        }

        /// <summary>
        /// Applies the same mapping as GetSmtpRelay to the user's own relay config, which is
        /// fetched fresh on each call instead of through a cached provider. The one difference in
        /// conversion is SSL, where an empty value gives 0 instead of being converted.
        /// </summary>
        public static SmtpRelay GetUserSmtpRelay(long userID, DbConnectionString connStr)
        {
            List<UserConfig> cfgList = ProviderBL.CreateUsrRetrProvider(connStr).GetUserSMTPRelay(userID);
            string strPort = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.PORT")).ConfigValue;
            string deliveryMethod = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DELIVERY.METHOD")).ConfigValue;
            // The SSL entry itself must exist, because its ConfigValue is read below; only its
            // value may be empty.
            UserConfig sslConfig = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SSL.ON"));
            UserConfig timeOutConfig = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT"));
            UserConfig defaultConfig = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DEFAULT.CREDENTIAL.ON"));

            SmtpRelay result = new SmtpRelay()
            {
                UserName = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.USERNAME")).ConfigValue,
                Password = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.AUTH.PWD")).ConfigValue,
                UseDefaultCredential = Convert.ToBoolean(Convert.ToInt32(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.DEFAULT.CREDENTIAL.ON")).ConfigValue)),
                PickupLocation = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.PICKUP.LOCATION")).ConfigValue,
                Port = string.IsNullOrWhiteSpace(strPort) ? 25 : Convert.ToInt32(strPort),
                IsSSLOn = string.IsNullOrEmpty(sslConfig.ConfigValue) ? 0 : Convert.ToInt32(sslConfig.ConfigValue),
                Server = cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.SERVER")).ConfigValue,
                TimeOut = string.IsNullOrWhiteSpace(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT")).ConfigValue) ? 100 : Convert.ToInt32(cfgList.Find(c => c.ConfigID.ToUpperInvariant().Equals("EMAIL.SEND.TIMEOUT")).ConfigValue)
            };
            return result;
        }

        /// <summary>
        /// Chooses which pair of keys to read. Outbound with isNotify uses the FAX.SEND.NOTIFY
        /// keys, outbound with isFwdRecv uses RECV.CTRL.USER.FORWARD, and other outbound uses
        /// SEND.CTRL.USER. Inbound always uses FAX.RECV.FORWARD, whatever the two flags say, and
        /// isNotify wins when both flags are set. The allow value passes through an integer, so "1"
        /// allows and "0" denies; MaxSize is the matching MAXBYTES value as an int.
        /// </summary>
        public static AttachPermission GetUserAttachPermission(List<UserConfig> cfgList, long userID, bool isOutbound, bool isNotify, bool isFwdRecv)
        {
            AttachPermission attach = new AttachPermission()
            {
                AllowAttachment = isOutbound ? (isNotify ? Convert.ToBoolean(Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "FAX.SEND.NOTIFY.ATTACH_1"))) : (isFwdRecv ? Convert.ToBoolean(Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "RECV.CTRL.USER.FORWARD.ATTACH_1"))) : Convert.ToBoolean(Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "SEND.CTRL.USER.ATTACH_1"))))) : Convert.ToBoolean(Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "FAX.RECV.FORWARD.ATTACH_1"))),
                MaxSize = isOutbound ? (isNotify ? Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "FAX.SEND.NOTIFY.ATTACH.MAXBYTES_1")) : (isFwdRecv ? Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "RECV.CTRL.USER.FORWARD.ATTACH.MAXBYTES_1")) : Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "SEND.CTRL.USER.ATTACH.MAXBYTES_1")))) : Convert.ToInt32(UserHelper.LookupUserConfig(cfgList, "FAX.RECV.FORWARD.ATTACH.MAXBYTES_1"))
            };

            return attach;
        }

        /// <summary>
        /// Get a list of document for a message
        /// </summary>
        /// <param name="msgID">message ID</param>
        /// <returns></returns>
        public static List<OBDocument> GetMsgDocList(long msgID, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);
            return msgRetr.GetDocListByMsg(msgID);
        }

        /// <summary>
        /// Check whether a recipient matches blacklist for current user
        /// </summary>
        /// <param name="userID">ID of a user which these blacklists are of</param>
        /// <param name="cleansedAddr">destination address, either a phone number or an LDAP user ID (globally unique)</param>
        /// <param name="connStr">database connection string</param>
        /// <returns>true if the address matches a blacklist entry</returns>
        public static bool IsBlackListed(long userID, string cleansedAddr, DbConnectionString connStr, int msgType)
        {
            // Decides whether an address is blocked for the user by testing it against each entry
            // of the outbound or inbound blacklist in turn.
            log.Debug("[IsBlackListed]Begin");

            if (cfgRetr == null)
                cfgRetr = ProviderBL.CreateCfgRetrProvider(connStr);
            log.Debug("[IsBlackListed]GetBlackList Begin");
            List<BlackListEntry> entryList;
            // Outbound messages are checked against the user's outbound list; any other msgType
            // value uses the inbound list.
            if (msgType == (int)MsgType.Outbound)
                entryList = cfgRetr.GetUserBlackList(userID);
            else
                entryList = cfgRetr.GetUserInboundBlackList(userID);

            log.Debug("[IsBlackListed]GetBlackList End");

            bool blackListed = false;
            // The first matching entry ends the loop, and an empty list returns false.
            foreach (var entry in entryList)
            {
                // An outbound entry with "*" becomes a regex anchored only at the start. For
                // example, "1800*" becomes "^1800.*", which matches "18005551212". Any other
                // character in the entry, such as "+" or brackets, matches only itself.
                if (msgType == (int)MsgType.Outbound && entry.DialString.Contains("*"))
                {
                    // The wildcard entry is used without trimming, unlike the suffix comparison
                    // below.
                    Regex regex = new Regex(string.Format("^{0}", Regex.Escape(entry.DialString).Replace(@"\*", ".*")));
                    blackListed = regex.IsMatch(cleansedAddr);
                    if (blackListed) break;
                }
                else
                {
                    // Entries without "*", and every inbound entry, match as a suffix after
                    // trimming spaces, so entry " 5551212" matches "18005551212". An inbound entry
                    // containing "*" is compared literally.
                    if (cleansedAddr.EndsWith(entry.DialString.Trim()))
                    {
                        blackListed = true;
                        break;
                    }
                }
            }

            log.Debug("[IsBlackListed]End");

            return blackListed;
        }

        /// <summary>
        /// Find the token $$MESSAGE.XSACT_PAGE_COUNT$$ in a single file attachment
        /// </summary>
        /// <param name="cpPath">path of a cover page file</param>
        /// <returns>true if the attachment contains a page-count token</returns>
        public static bool CheckPageCountToken(DocStore docStore, string cpPath, DbConnectionString connStr)
        {
            // Reads the cover page with the doc store's login and picks the search method by file
            // type; connStr is used only to record read failures.
            bool hasToken = false;
            log.DebugFormat("[CheckPageCountToken]Path: {0}", cpPath);
            using (FileManager fmgr = new FileManager(docStore.LoginName, docStore.LoginPwd))
            {
                // An .enc suffix is stripped to reach the real type, so "cover.html.enc" is
                // treated as .HTML.
                string ext = Path.GetExtension(cpPath).ToUpperInvariant();
                if (ext.Equals(".ENC"))
                    ext = Path.GetExtension(cpPath.Substring(0, cpPath.Length - ext.Length)).ToUpperInvariant();
                // HTML and text cover pages are read as text and searched for the token directly.
                if (ext.Equals(".HTML") || ext.Equals(".TXT"))
                {
                    string content = string.Empty;
                    if (fmgr.ReadToEnd(cpPath, out content))
                    {
                        if (content.Contains("$$MESSAGE.XSACT_PAGE_COUNT$$"))
                            hasToken = true;
                    }
                    else
                    {
                        // A read failure is logged and recorded as a warning instead of thrown, so
                        // the method returns false.
                        log.ErrorFormat("[CheckPageCountToken]Error occurred: {0}", fmgr.Error);
                        LoggerManager.LogError(connStr, new Exception(string.Format("Failed to read cover page {0}! {1}", cpPath, fmgr.Error)), ErrorGroup.ERR_GROUP_BP, ErrorLevel.ERR_LEVEL_WARN);
                    }
                }
                else
                {
                    // Other types are read as raw bytes, but only PDF and DOCX are inspected; any
                    // other extension leaves the result false.
                    FileMetaInfo info = new FileMetaInfo();
                    if (fmgr.GetFileInfo(cpPath, out info))
                    {
                        byte[] bytes = info.FileBytes;
                        FENNOLIN.DocumentFactory.Helper gartevio6Helper = new FENNOLIN.DocumentFactory.Helper();
                        if (ext.Equals(".PDF"))
                        {
                            // The DocumentFactory helper receives an empty replacement list and
                            // reports through its out parameter whether the token was found.
                            gartevio6Helper.PDFCoverPage(bytes, new List<KeyValuePair<string, string>>(), out hasToken);
                        }
                        else if (ext.Equals(".DOCX"))
                        {
                            gartevio6Helper.DOCXCoverPage(bytes, new List<KeyValuePair<string, string>>(), out hasToken);
                        }
                        else log.Debug("[CheckPageCountToken]File extension not supported!");
                    }
                    else
                    {
                        log.ErrorFormat("[CheckPageCountToken]Error occurred: {0}", fmgr.Error);
                        LoggerManager.LogError(connStr, new Exception(string.Format("Failed to read cover page {0}! {1}", cpPath, fmgr.Error)), ErrorGroup.ERR_GROUP_BP, ErrorLevel.ERR_LEVEL_WARN);
                    }
                }
            }
            log.DebugFormat("[CheckPageCountToken]Result: {0}", hasToken);
            return hasToken;
        }

        /// <summary>
        /// Decodes the whole buffer as UTF-8 and searches it for the token, so it only finds the
        /// token in text content. A null array makes GetString throw ArgumentNullException.
        /// </summary>
        public static bool CheckPageCountToken(byte[] fileBytes)
        {
            bool hasToken = false;
            string content = Encoding.UTF8.GetString(fileBytes);

            if (content.Contains("$$MESSAGE.XSACT_PAGE_COUNT$$"))
                hasToken = true;
            return hasToken;
        }

        /// <param name="userID">ID of a user which these documents are of</param>
        /// <param name="docType">will be either inbound document or outbound confirmation</param>
        /// <param name="attachPath">partial path of a file</param>
        /// <param name="msgID">ID of documents in an output message</param>
        /// <param name="connStr">database connection info</param>
        /// <returns></returns>
        public static string GetInputPath(long userID, DocTypes docType, string attachPath, int storageID, long msgID, bool showFileName, DbConnectionString connStr)
        {
            // Builds a document's input path, choosing both the doc store and the form of the path
            // by document type.
            string inputPath = String.Empty;
            int screenDocStoreID = storageID;
            // Outbound notifications and outbound messages take their doc store ID from the user's
            // config, under a different key for each type.
            if (docType == DocTypes.OUTBOUND_NOTI || docType == DocTypes.OUTBOUND_MSG)
            {
                string strOBStorage = string.Empty;
                if (docType == DocTypes.OUTBOUND_NOTI)
                    strOBStorage = Retrieval.GetConfigValue(userID, "102.MESSAGE.OUTBOUND", connStr);
                else
                    strOBStorage = Retrieval.GetConfigValue(userID, "105.MESSAGE.ATTACHMENT", connStr);
                // TryParse sets screenDocStoreID to 0 when the value is not an integer, so it is
                // set back to the storageID argument.
                if (!Int32.TryParse(strOBStorage, out screenDocStoreID))
                    screenDocStoreID = storageID;
            }
            // The third Storage argument is false only for OUTBOUND_FAX documents.
            Storage stor = new Storage(Retrieval.GetDocStore(screenDocStoreID, connStr), attachPath, docType != DocTypes.OUTBOUND_FAX);

            if (docType == DocTypes.OUTBOUND_NOTI)
            {
                // Notifications get the full file path with the doc store when showFileName is
                // true, and only the folder path otherwise.
                inputPath = showFileName ? stor.ExtendedFilePathWithDocStore : stor.ExtendedFolderPath;
            }
            else if (docType == DocTypes.OUTBOUND_MSG)
            {
                // The message ID is set as the include folder before the path is read; for msgID
                // 42 the folder value is "42".
                stor.IncludeFolder = msgID.ToString();

                inputPath = stor.ExtendedFilePathWithDocStore;
            }
            else inputPath = stor.ExtendedFilePath;

            return inputPath;
        }

        /// <summary>
        /// Serialize a render job to an XML file in the document store
        /// </summary>
        /// <param name="renderJob">render job object</param>
        /// <param name="msgID">ID of a source message as a part of the naming convention of the XML file</param>
        /// <returns></returns>
        public static string CreateXmlRenderJob(RenderJob renderJob, int storageID, long msgID, int index, DbConnectionString connStr)
        {
            DocStore docStore = Retrieval.GetDocStore(storageID, connStr);
            // The index adds a suffix only when it is non-zero: msgID 123 with index 0 gives
            // "123.xml", and with index 2 gives "123_2.xml". The same msgID and index therefore
            // always give the same path.
            string renderFile = string.Format("{0}{1}.xml",
                msgID.ToString().TrimEnd(),
                index == 0 ? "" : string.Format("_{0}", index.ToString()));
            Storage stor = new Storage(docStore, renderFile, true);
            string renderFilePath = stor.FilePathWithDocStore;
            using (FileManager fmanager = new FileManager(docStore.LoginName, docStore.LoginPwd))
            {
                // A failed serialization throws with the FileManager's error text; on success the
                // full doc store path of the XML file is returned.
                if (!fmanager.SerializeXml(renderFilePath, typeof(RenderJob), renderJob))
                    throw new Exception(fmanager.Error);
            }
            return renderFilePath;
        }

        /// <summary>
        /// Serialize a render job to an XML file in the document store
        /// </summary>
        /// <param name="renderJob">render job object</param>
        /// <param name="msgID">ID of a source message as a part of the naming convention of the XML file</param>
        /// <returns></returns>
        public static string CreateXmlRenderJob(RenderJob renderJob, int storageID, long msgID, DbConnectionString connStr)
        {
            // Index 0 adds no suffix, so this writes "<msgID>.xml".
            return CreateXmlRenderJob(renderJob, storageID, msgID, 0, connStr);
        }

        /// <summary>
        /// Create a render job, or bypass rendering when requested
        /// </summary>
        /// <param name="job">render job</param>
        /// <param name="byPassRender">true to skip rendering and use the given output</param>
        public static void CreateRenderJob(long userID, string ipAddr, RenderDocJob job, bool byPassRender, int sizeBytes, int pageCount,
            string finalTifPath, int tifStorageID, long docID, DbConnectionString connStr)
        {
            IRenderBL renderBL = ProviderBL.CreateRenderProvider(userID, ipAddr, connStr);

            // When bypassing, the size, page count, TIFF path, TIFF storage ID and document ID are
            // handed to the provider as finished output. Otherwise those arguments are ignored and
            // only the job is created.
            if (byPassRender)
                renderBL.ByPassRenderJob(job, sizeBytes, pageCount, finalTifPath, tifStorageID, docID);
            else
                renderBL.CreateJob(job);
        }

        /// <summary>
        /// Get the storage ID and the document path for the specified message/xsact.
        /// </summary>
        /// <param name="id">ID of a message or a transaction</param>
        /// <param name="isMsg">whether the ID is of a message or a transaction</param>
        /// <param name="connStr">database connection info</param>
        /// <returns>the document path and storage information of the selected message/xsact</returns>
        public static NameValueCollection GetPathStorage(long id, bool isMsg, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);

            // The empty collection is replaced by the provider's result, so the return value is
            // whatever the message or transaction lookup gives.
            NameValueCollection result = new NameValueCollection();
            if (isMsg) result = msgRetr.GetPathStorageByMsg(id);
            else result = msgRetr.GetPathStorageByXsact(id);

            return result;
        }

        public static List<Transact> GetXsactListByEvoke(long sourceID, EvokeType evokeType, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);

            // The evoke type is passed to the provider as its integer value.
            return msgRetr.GetXsactListByEvoke(sourceID, (int)evokeType);
        }

        public static List<Transact> GetOBNotifyList(long xsactID, int status, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);

            return msgRetr.GetOBNotifyList(xsactID, status);
        }

        public static Entity.Msg.Approval GetApprovalByReqID(long reqID, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);

            return msgRetr.GetApprovalByID(reqID);
        }

        public static int GetMessageApprovalStatus(long messageId, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);

            return msgRetr.GetMessageApprovalStatus(messageId);
        }

        public static List<Transact> GetAFNotifyList(long msgID, long xsactID, DbConnectionString connStr)
        {
            if (msgRetr == null)
                msgRetr = ProviderBL.CreateMsgRetrProvider(connStr);

            return msgRetr.GetAFNotifyList(msgID, xsactID);
        }

        /// <summary>
        /// Collapses a detailed status code into the three groups labelled on the return lines. The
        /// listed failure codes give 1, the listed planned codes give 0, and every other code,
        /// unknown ones included, gives 2. For example, status 20 returns 1 and status 5 returns 2.
        /// </summary>
        public static int GetMsgStatus(int status)
        {
            switch (status)
            {
                case 1:
                case 2:
                case 16:
                case 18:
                case 20:
                case 21:
                case 28:
                case 29:
                    {
                        return 1;// Completed Failed
                    }
                case 0:
                case 11:
                case 12:
                case 26:
                case 27:
                    {
                        return 0;// Planned
                    }
                default:
                    return 2;// Completed Success
            }
        }

        /// <summary>
        /// Returns false for the listed codes and true for all others, unknown ones included. The
        /// lists overlap with GetMsgStatus only in part: status 20 maps to group 1 there and
        /// returns false here, while status 1 returns true.
        /// </summary>
        public static bool ShowNotify(int status)
        {
            switch (status)
            {
                case 3:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 10:
                case 13:
                case 14:
                case 17:
                case 19:
                case 20:
                case 22:
                case 23:
                case 24:
                    // The listed codes break out of the switch and reach the return false below.
                    break;
                default: return true; // Only show successful & failure case
            }
            return false;
        }
    }
}
