/*
 * Handles the life of fax and other messages. Inbound faxes are stored, recorded and routed to
 * user inboxes. Outbound sends are checked, split into one transact per recipient and queued for
 * rendering. Render, transmit and notification results then feed back into further transmissions
 * and notifications. Each instance keeps the acting user, culture, connection string and message
 * provider, plus flow state (current message id, delegation flags, pending inbound route), so
 * calls on one instance affect each other. Inbound routing runs either at the end of
 * ReceiveMessage or, when domain OCR is on, from the OCR callback after text extraction.
 */
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.BL.UT.Enums;
using FENNOLIN.BL.UT.Merge;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.Msg;
using FENNOLIN.DL.DC;
using FENNOLIN.DocumentFactory;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Msg;
using FENNOLIN;
using FENNOLIN.Img.Util;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using FENNOLIN.Secure;

using log4net;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace FENNOLIN.BP
{
    /// <summary>
    /// Most public methods open their own providers for each call. The fields below carry data
    /// between the steps of one inbound or outbound flow, so a single instance should not run two
    /// flows at once.
    /// </summary>
    public class MsgManager : IF.Msg.IMsgManager
    {
        #region Members
        /// <summary>
        /// _UserID is the acting user. _MessageID is the message the current flow works on.
        /// GetMsgOwnerObj, GetMessageDocObj and DeleteMessage read it, so it must be set before
        /// they run. _DelegatorID replaces _UserID as owner of sent data whenever _IsDelegated is
        /// true.
        /// </summary>
        long _UserID, _MessageID, _DelegatorID;
        /// <summary>
        /// _Culture is passed to every provider and becomes the token culture in
        /// CreateTemplateComponents, where an invalid culture name makes new CultureInfo throw.
        /// </summary>
        string _Culture = "en-US", _IPAddress = string.Empty, _ErrorInfo = string.Empty;
        FENNOLIN.Entity.Dir.User _User = null;
        int _ErrorCode;
        IMessageBL _MsgBL = null;
        /// <summary>
        /// _IsOutbound starts true and only ReceiveMessage sets it false; OCRCallback runs inbound
        /// routing only while it is false. _IsDelegated is set by SendMessage and then steers which
        /// user id the outbound helpers use.
        /// </summary>
        bool _IsOutbound = true, _IsDelegated;
        /// <summary>
        /// Holds the inbound transact, barcodes, pre-assigned users, transmit record and arrival
        /// time, so DoInboundRoute can run later from the OCR callback thread. ReceiveMessage must
        /// fill it before calling DelegateOCRMsg.
        /// </summary>
        InboundRoute _IB = null;

        DbConnectionString _ConnStr;

        /// <summary>
        /// Static, so every instance writes to the same logger, named after the Xporter type rather
        /// than this class.
        /// </summary>
        private static ILog log = LogManager.GetLogger(typeof(Msg.Xporter));

        /// <summary>
        /// Matches DoMsgOCR so it can be started with BeginInvoke. The returned collection maps
        /// page numbers to extracted text and is handed to inbound routing as OCR input.
        /// </summary>
        public delegate NameValueCollection MsgOCR(long domainID, long documentID, int storageID, string finalTifPath, byte[] tifFile);

        #endregion Members

        #region Constructors

        /// <summary>
        /// Reads the user's CULTURE.LANGUAGE setting before building the message provider, so the
        /// provider gets that culture rather than the en-US default.
        /// </summary>
        public MsgManager(long userID, FENNOLIN.Entity.Dir.User user, string ipAddress, DbConnectionString connStr)
        {
            _User = user;
            _UserID = userID;
            _ConnStr = connStr;
            _Culture = Retrieval.GetConfigValue(userID, "CULTURE.LANGUAGE", _ConnStr);
            _IPAddress = ipAddress;
            _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
        }

        /// <summary>
        /// Same setup as the first constructor, but the caller supplies the culture, so no
        /// configuration lookup is made.
        /// </summary>
        public MsgManager(long userID, FENNOLIN.Entity.Dir.User user, string culture, string ipAddress, DbConnectionString connStr)
        {
            _User = user;
            _ConnStr = connStr;
            _UserID = userID;
            _Culture = culture;
            _IPAddress = ipAddress;
            _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
        }

        /// <summary>
        /// Leaves the user, _MsgBL and _UserID unset and _Culture at en-US. ReceiveMessage,
        /// UpdateWFRendering, both public UpdateOBResult overloads and SplitDocument create _MsgBL
        /// themselves, so those work with this constructor.
        /// </summary>
        public MsgManager(string ipAddress, DbConnectionString connStr)
        {
            _IPAddress = ipAddress;
            _ConnStr = connStr;
        }

        #endregion Constructors

        #region Inbound

        /// <summary>
        /// Records one received fax in this order: message, barcodes, inbound transact, stored TIF,
        /// render row, transmit row, then owner rows for the users in intUserList. A non-zero
        /// prevMsgID marks a follow-up of an earlier message; its subject is copied, and
        /// DoInboundRoute skips rule routing for it. Failures in the main block are logged and
        /// rethrown, wrapped as MSG_GENERIC_IB unless already a GARTEVIOException.
        /// </summary>
        public void ReceiveMessage(FaxJobIn job, byte[] fileBytes, string serverIP, string agentID, int addrTypeID, long prevMsgID, List<long> intUserList)
        {
            log.Debug("[ReceiveMessage]Begin");
            // Puts this instance in inbound mode, so OCRCallback will route the message once text
            // extraction finishes.
            _IsOutbound = false;
            _UserID = 2006;
            Int64.TryParse(Retrieval.GetConfigValue(0, "FAX.RECV.UNASSIGNED.USER", _ConnStr), out _UserID);
            Transact xsact = null;
            Transmit xmit = null;
            bool isDelegated = false;

            // Barcodes are parsed before the try block, so malformed barcode XML escapes as the
            // raw exception instead of being logged and wrapped as MSG_GENERIC_IB.
            List<FENNOLIN.Entity.Msg.BarCode> bcList = GetBarCodeListObj(job.BarcodeCount, job.BarcodeXML);

            _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, log);

            try
            {
                log.DebugFormat("ReceiveMsgProgress: CalledNo[{0}] - CallingNo[{1}] - CSID[{2}] - RoutingInfo[{3}]", job.CalledNumber, job.CallingNumber, job.RemoteId, job.RoutingInfo);
                FENNOLIN.Entity.Msg.Message msg = GetIBMessageObj(job);
                // CreateInbound returns the stored message. Its MessageID and StorageID drive
                // every later step, and _MessageID is set from it next, so GetMsgOwnerObj stamps
                // owners with this message.
                msg = _MsgBL.CreateInbound(msg);

                _MessageID = msg.MessageID;
                log.DebugFormat("ReceiveMsgProgress: MessageID: {0}", msg.MessageID);

                if (bcList.Count > 0)
                {
                    // GetBarCodeListObj builds barcodes without a message, so each one is given
                    // the new message id before it is saved.
                    foreach (FENNOLIN.Entity.Msg.BarCode bc in bcList)
                    {
                        bc.MessageID = msg.MessageID;
                        _MsgBL.CreateBarCode(bc);
                    }
                }

                log.DebugFormat("ReceiveMsgProgress: Barcode record progress [{0}]", bcList.Count);

                // The transact draws a fresh document id. The stored file name and the render row
                // both derive from it, so it must exist before storage is touched.
                xsact = GetIBXsactObj(msg.MessageID, job, prevMsgID, addrTypeID);
                _MsgBL.CreateIBXsact(xsact);

                // For a follow-up fax the earlier message's subject is copied onto the new message
                // instead of leaving it blank.
                if (0 != prevMsgID)
                {
                    _MsgBL.UpdateMessageSubject(msg.MessageID, _MsgBL.GetMessageSubject(prevMsgID));
                }

                log.DebugFormat("ReceiveMsgProgress: Create Xsact Progress: XsactID[{0}]", xsact.TransactID);

                // The stored name is the document id plus .tif; for example, document id 4711
                // gives 4711.tif.
                string fileName = string.Format("{0}.tif", xsact.DocumentID.ToString());
                Storage store = GetIBStorageObj(fileName, msg.StorageID.Value);

                // opSize starts as the received byte count and becomes the stored image's size
                // once its metadata can be read. pageCount always comes from the fax job, never
                // from the image.
                int opSize = fileBytes.Length, pageCount = job.PagesReceived, sid = 0;

                string path = string.Empty;
                log.DebugFormat("ReceiveMsgProgress: DocumentID: {0}; fileSize: {1}; pgCount{2}", xsact.DocumentID, opSize, pageCount);
                // A missing storage or a failed upload is only logged. The render row is still
                // created, with an empty path and storage id 0 when no storage was found.
                if (null != store)
                {
                    path = store.FilePathWithDocStore;
                    sid = store.DocStorage.StorageID;

                    try
                    {
                        log.DebugFormat("ReceiveMsgProgress UploadDoc: {0}", store.ExtendedFilePathWithDocStore);

                        DocHelper.UploadDoc(store.ExtendedFilePathWithDocStore, fileBytes, msg.MessageID, msg.SenderName);

                        ImageMetaInfo imageInfo;

                        imageInfo = DocHelper.GetImageInfo(store.ExtendedFilePathWithDocStore);

                        if (null != imageInfo)
                        {
                            opSize = imageInfo.FileSize;
                            log.DebugFormat("ReceiveMsgProgress Image fileSize: {0}", opSize);
                        }
                        else
                        {
                            LoggerManager.LogError(_ConnStr, new System.Exception(string.Format("Inbound file not found after upload![{0}]", msg.MessageID.ToString())), ErrorGroup.Message, ErrorLevel.Exception);
                        }
                    }
                    catch (System.Exception e)
                    {
                        LoggerManager.LogError(_ConnStr, new System.Exception(string.Format("Inbound file not found![{0}] {1}", msg.MessageID.ToString(), e.Message)), ErrorGroup.Message, ErrorLevel.Exception);
                    }
                }
                else
                {
                    LoggerManager.LogError(_ConnStr, new System.Exception(string.Format("Inbound storage not found![{0}]", msg.StorageID.ToString())), ErrorGroup.Message, ErrorLevel.Exception);
                }

                IRenderBL renderBL = ProviderBL.CreateRenderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                // The render row records size, pages, stored path and storage id against the
                // document id, which later retrieval of the inbound image uses.
                FENNOLIN.Entity.Msg.Render render = GetIBRenderObj(xsact.DocumentID.Value, opSize, pageCount, path, sid);
                renderBL.CreateIB(render);

                xmit = GetIBXmitObj(xsact, job, serverIP, agentID);
                _MsgBL.CreateIBXmit(xmit);

                User user = Retrieval.GetUserByID(_UserID, _ConnStr);

                // The route state is stored before OCR is delegated, because OCRCallback may read
                // _IB on a pool thread as soon as BeginInvoke returns.
                _IB = new InboundRoute()
                {
                    PrevMsgID = prevMsgID,
                    Xsact = xsact,
                    BCList = bcList,
                    IntUserList = intUserList,
                    Xmit = xmit,
                    DateIn = job.DateIn
                };
                // Returns true when the domain's OCR setting is on. In that case routing is left
                // to OCRCallback and the call at the end of this method is skipped.
                isDelegated = DelegateOCRMsg(user.DomainID, xsact.DocumentID.Value, 0, string.Empty, fileBytes);

                // Each pre-assigned user gets an inbox owner row. The row goes to the failed area
                // when the calling number is on that user's inbound blacklist. Only users not
                // blacklisted get an inbound shadow record with NotifyType N, which later turns
                // into their notification.
                if (intUserList.Count > 0)
                {
                    Transact aftNotifyXsact = xsact;
                    aftNotifyXsact.AdditionalInfo["NotifyType"] = "N";

                    foreach (long id in intUserList)
                    {
                        Owner msgOwner = GetMsgOwnerObj(id, (int)GrantOwnerType.Assigned, (int)MessageFolder.usr_INBOX, _UserID);

                        if (MsgHelper.IsBlackListed(id, job.CallingNumber, _ConnStr, (int)BlackListType.Inbound))
                        {
                            msgOwner.FolderID = (int)SystemFolder.FailedArea;
                        }

                        _MsgBL.CreateOwner(msgOwner);

                        aftNotifyXsact.NotifyUserID = id;

                        if (msgOwner.FolderID != (int)SystemFolder.FailedArea)
                        {
                            _MsgBL.CreateIBShadow(aftNotifyXsact);
                        }
                    }
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
                throw new GARTEVIOException(RetCode.MSG_GENERIC_IB, "Failed to receive message!", ex);
            }

            // Runs after the try block. DoInboundRoute logs its own errors and never rethrows, so
            // a routing failure does not fail the receive.
            if (!isDelegated)
            {
                DoInboundRoute(new NameValueCollection());
            }

            log.Debug("[ReceiveMessage]End");
        }

        /// <summary>
        /// Gives destID ownership of the current message unless destID is already in intUserList,
        /// which ReceiveMessage handled. A partial transmission is refused for users whose
        /// FAX.RECV.ALLOW.PARTIAL setting is 0, and the refusal is logged as an action-trail entry.
        /// A blacklisted sender puts the owner row in the failed area and suppresses the
        /// notification shadow.
        /// </summary>
        private void CreateMsgOwnership(Transact xsact, List<long> intUserList, long destID, int xmitStatus)
        {
            log.DebugFormat("[CreateMsgOwnership]Begin");
            // hasExist stays true unless destID appears in the list. For example, destID 12 with
            // list [5, 12] gives false, so no second owner row is made.
            bool hasExist = true;

            if (intUserList.Count > 0)
            {
                foreach (long int_user in intUserList)
                {
                    if (destID == int_user)
                    {
                        hasExist = false;
                        break;
                    }
                }
            }

            if (hasExist)
            {
                bool addOwner = true;

                // The setting is trimmed before comparing with 0, so a padded " 0 " also refuses
                // partial faxes; any other value allows them.
                if (xmitStatus == (int)TransmitStatus.Partial && Retrieval.GetConfigValue(destID, "FAX.RECV.ALLOW.PARTIAL", _ConnStr).Trim().Equals("0"))
                {
                    addOwner = false;
                }
                if (addOwner)
                {
                    Transact aftNotifyXsact = xsact;
                    aftNotifyXsact.AdditionalInfo["NotifyType"] = "N";
                    Owner msgOwner = GetMsgOwnerObj(destID, (int)GrantOwnerType.Assigned, (int)MessageFolder.usr_INBOX, _UserID);

                    // The blacklist is matched against the transact's DisplayAddr, which
                    // GetIBXsactObj filled with the calling number.
                    if (MsgHelper.IsBlackListed(destID, xsact.DisplayAddr, _ConnStr, (int)BlackListType.Inbound))
                    {
                        msgOwner.FolderID = (int)SystemFolder.FailedArea;
                    }
                    _MsgBL.CreateOwner(msgOwner);
                    aftNotifyXsact.NotifyUserID = destID;

                    if (msgOwner.FolderID != (int)SystemFolder.FailedArea)
                    {
                        _MsgBL.CreateIBShadow(aftNotifyXsact);
                    }
                }
                else
                {
                    LoggerManager.LogActionTrail(_ConnStr, (int)FENNOLIN.Log.ActionType.DIREDIRECTION_ERROR_FAILEDPARTIAL, destID, string.Empty, _MessageID.ToString(), _IPAddress);
                }
            }
            log.DebugFormat("[CreateMsgOwnership]End");
        }

        /// <summary>
        /// Maps the fax job to a transmit row. InFaxResult, compared with OK ignoring case, decides
        /// Complete or Failed. For example, "ok" gives Complete with error 0 and empty info, while
        /// "BUSY" gives Failed, OutboundError.Failure and info BUSY. A blank agent id becomes 0,
        /// and a non-numeric one throws. Connect time fills both call and transmit duration.
        /// </summary>
        private Transmit GetIBXmitObj(Transact xsact, FaxJobIn job, string serverIP, string agentID)
        {
            return new Transmit()
            {
                TransactID = xsact.TransactID,
                CalledNumber = job.CalledNumber,
                CallingNumber = job.CallingNumber,
                PageCountInit = job.PagesReceived,
                PortNo = job.Channel,
                ServerIP = serverIP,
                AgentID = String.IsNullOrWhiteSpace(agentID) ? 0 : Convert.ToInt32(agentID),
                TransmitSpeed = job.ConnectSpeed,
                CallDuration = job.ConnectTime,
                TransmitDuration = job.ConnectTime,
                RemoteCSID = job.RemoteId,
                RoutingInfo = job.RoutingInfo,
                TransmitStatus = job.InFaxResult.ToUpperInvariant().Equals("OK") ? (int)TransmitStatus.Complete : (int)TransmitStatus.Failed,
                CompressionMode = job.FaxEncoding,
                ErrorID = job.InFaxResult.ToUpperInvariant().Equals("OK") ? 0 : (int)OutboundError.Failure,
                ErrorInfo = job.InFaxResult.ToUpperInvariant().Equals("OK") ? string.Empty : job.InFaxResult,
                CrDate = job.DateIn
            };
        }

        private FENNOLIN.Entity.Msg.Render GetIBRenderObj(long docID, int fileSize, int pgCount, string fullPath, int storageID)
        {
            return new FENNOLIN.Entity.Msg.Render()
            {
                SourceID = docID,
                OpSizeBytes = fileSize,
                PageCount = pgCount,
                FullPath = fullPath,
                StorageID = storageID
            };
        }

        private FENNOLIN.BL.UT.Doc.Storage GetIBStorageObj(string fileName, int storageID)
        {
            return new FENNOLIN.BL.UT.Doc.Storage(Retrieval.GetDocStore(storageID, _ConnStr), fileName, true);
        }

        /// <summary>
        /// Stores the previous message id as text in AdditionalInfo, "0" for a first message, and
        /// draws the document id that names the stored TIF.
        /// </summary>
        private Transact GetIBXsactObj(long msgID, FaxJobIn job, long prevMsgID, int addrTypeID)
        {
            Transact xsact = new Transact();
            xsact.MessageID = msgID;
            xsact.DisplayAddr = job.CallingNumber;
            xsact.AddressTypeID = addrTypeID;
            xsact.DocumentID = UserHelper.GetDocumentID(_ConnStr);
            xsact.CrDate = job.DateIn;
            xsact.AdditionalInfo = new NameValueCollection();
            xsact.AdditionalInfo.Add("PrevMsgID", prevMsgID.ToString());

            return xsact;
        }

        /// <summary>
        /// Reads every barcode element below the root. Each needs a type attribute. A child named
        /// VALUE (any case, trimmed) sets the value; every other child is read as the page number,
        /// so a non-numeric extra child throws. A bcCount of 0 or less returns an empty list
        /// whatever the XML holds. Example: &lt;r&gt;&lt;barcode
        /// type="QR"&gt;&lt;value&gt;A1&lt;/value&gt;&lt;page&gt;2&lt;/page&gt;&lt;/barcode&gt;&lt;/r&gt;
        /// gives one barcode QR, A1, page 2.
        /// </summary>
        private List<FENNOLIN.Entity.Msg.BarCode> GetBarCodeListObj(int bcCount, string xmlString)
        {
            List<FENNOLIN.Entity.Msg.BarCode> bcList = new List<FENNOLIN.Entity.Msg.BarCode>();

            if (bcCount > 0)
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external entities and DTD references in the incoming XML are
                // not fetched while loading.
                doc.XmlResolver = null;

                try
                {
                    doc.LoadXml(xmlString);

                    IEnumerator etr = doc.DocumentElement.GetElementsByTagName("barcode").GetEnumerator();

                    while (etr.MoveNext())
                    {
                        FENNOLIN.Entity.Msg.BarCode bc = new FENNOLIN.Entity.Msg.BarCode();

                        XmlNode bcNode = (XmlNode)etr.Current;

                        bc.BarCodeType = bcNode.Attributes["type"].Value;

                        foreach (XmlNode node in bcNode.ChildNodes)
                        {
                            if (node.Name.Trim().ToUpperInvariant().Equals("VALUE"))
                            {
                                bc.BarCodeValue = node.InnerText;
                            }
                            else
                            {
                                bc.AppearInPage = Convert.ToInt32(node.InnerText);
                            }
                        }

                        bcList.Add(bc);
                    }
                }
                catch (System.Exception)
                {
                    throw;
                }
            }

            return bcList;
        }

        /// <summary>
        /// The message starts with only arrival date, exchange reference, and the remote CSID and
        /// calling number in AdditionalInfo; CreateInbound fills the rest.
        /// </summary>
        private FENNOLIN.Entity.Msg.Message GetIBMessageObj(FaxJobIn job)
        {
            FENNOLIN.Entity.Msg.Message msg = new FENNOLIN.Entity.Msg.Message();
            msg.CrDate = job.DateIn;
            msg.ExchRefCode = job.ReferredID;
            msg.AdditionalInfo = new NameValueCollection();
            msg.AdditionalInfo.Add("RemoteCSID", job.RemoteId);
            msg.AdditionalInfo.Add("CallingNumber", job.CallingNumber);

            return msg;
        }

        /// <summary>
        /// Turns _IB into owners and notifications. For a first message (PrevMsgID 0) the Router's
        /// inbound rules, given barcodes, arrival time and any OCR text, name user or group
        /// destinations, and groups expand to active members. With no rule match and no
        /// pre-assigned users, the configured unassigned user gets the message. Notification
        /// transacts are then created in sequence. Errors are logged and never rethrown, so neither
        /// ReceiveMessage nor the OCR thread sees them.
        /// </summary>
        private void DoInboundRoute(NameValueCollection ocrResult)
        {
            try
            {
                log.Debug("[InboundRoute]Begin");
                List<Transact> aftNotifyList;

                if (_IB.PrevMsgID == 0)
                {
                    Router router = new Router(_UserID, _Culture, _ConnStr);
                    List<IBRoute> routeList = router.GetIBRouteList(_IB.Xsact, _IB.BCList, false, _IB.DateIn, ocrResult);

                    if (routeList.Count > 0)
                    {
                        log.DebugFormat("[InboundRoute]Total: {0}", routeList.Count);

                        foreach (IBRoute route in routeList)
                        {
                            // DestExprID is converted to a number for both user and group
                            // destinations. A non-numeric value throws, the catch below logs it,
                            // and the remaining routes are not processed.
                            long destID = Convert.ToInt64(route.DestExprID);

                            if (route.DestTypeID == (int)DestinationType.User)
                            {
                                CreateMsgOwnership(_IB.Xsact, _IB.IntUserList, destID, _IB.Xmit.TransmitStatus);
                            }
                            else
                            {
                                foreach (UserGroupEntry user in ProviderBL.CreateUsrRetrProvider(_ConnStr).GetActiveUserListByGroup(destID))
                                {
                                    CreateMsgOwnership(_IB.Xsact, _IB.IntUserList, user.UserID, _IB.Xmit.TransmitStatus);
                                }
                            }
                        }
                    }
                    // In case of no match, send to unassigned clerk
                    else if (_IB.IntUserList.Count == 0)
                    {
                        // Convert.ToInt64 throws on an empty or non-numeric setting. The throw is
                        // caught below, so no owner is created and no notifications are built.
                        long userID = Convert.ToInt64(Retrieval.GetConfigValue(0, "FAX.RECV.UNASSIGNED.USER", _ConnStr));
                        CreateMsgOwnership(_IB.Xsact, _IB.IntUserList, userID, _IB.Xmit.TransmitStatus);
                    }
                }

                log.DebugFormat("[InboundRoute]Create IBNotify Begin");
                IMsgRetrieval msgRetrBL = ProviderBL.CreateMsgRetrProvider(_ConnStr);

                log.Debug("[InboundRoute]GetIBNotifyList Begin");
                // Notifications are looked up by the inbound transact and its transmit status, so
                // a complete and a failed fax can trigger different notification lists.
                aftNotifyList = msgRetrBL.GetIBNotifyList(_IB.Xsact.TransactID, _IB.Xmit.TransmitStatus);
                log.Debug("[InboundRoute]GetIBNotifyList Begin");

                // Each notification takes the inbound TransactID and a 1-based sequence; three
                // entries get Seq 1, 2 and 3. CreateNotification uses Seq as the render job index
                // for fax notifications.
                if (aftNotifyList.Count > 0)
                {
                    int seq = 1;
                    foreach (Transact notifyXsact in aftNotifyList)
                    {
                        notifyXsact.TransactID = _IB.Xsact.TransactID;
                        notifyXsact.Seq = seq;

                        CreateNotification(notifyXsact);
                        seq++;
                    }

                }

                log.DebugFormat("[InboundRoute]Create IBNotify End");
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
            }
            log.Debug("[InboundRoute]End");
        }
        #endregion

        #region Outbound

        /// <summary>
        /// Creates one outbound message with its documents, one or more transacts per recipient,
        /// one render job and, when required, approval rows. The order is fixed. The message row
        /// comes first so _MessageID exists; documents next, since their paths need _MessageID;
        /// transacts last, since they need the merge flag the documents set. Any failure purges
        /// what was created through DeleteMessage and rethrows, wrapped as MSG_SND_GENERIC unless
        /// already a GARTEVIOException.
        /// </summary>
        internal OBMsgCreated SendMessage(bool isDelegated, long delegatorID, OBMessage ob, List<OBDocument> obDocList, List<OBRecipient> recpList, List<TrackRec> trackList, SendType sendType, SendFromType sendFrmType, bool byPassRender, int delgProfileID, string tagName = "")
        {
            OBMsgCreated sent = null;
            // This extra provider is used only to set the local CSID of internal-user transacts.
            // Everything else goes through _MsgBL, which this method does not create.
            IMessageBL msgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            try
            {
                // Cleared so that a failure before the message is created purges nothing that an
                // earlier send on this manager created.
                _MessageID = 0;
                log.DebugFormat("[SendMsg]UserID:{0}; IsDelegated:{1}; SendType: {2}; SendFrmType: {3}", _UserID, isDelegated ? delegatorID : 0, sendType, sendFrmType);

                if (recpList.Count == 0)
                    throw new GARTEVIOException(RetCode.MSG_DOMAIN_NORECIPIENT, "No recipient(s) added!");
                if (obDocList.Count == 0)
                    throw new GARTEVIOException(RetCode.MSG_DOMAIN_NODOCUMENT, "No document(s) added!");

                _IsDelegated = isDelegated;
                _DelegatorID = delegatorID;

                // Permissions are taken from the delegator when sending on someone's behalf.
                // Without the master send permission nothing is created.
                SendPermission sendPerm = new SendPermission(_IsDelegated ? _DelegatorID : _UserID, sendType, _ConnStr);
                if (!sendPerm.On)
                    throw new GARTEVIOException(RetCode.MSG_SNDPRM_NOPERMSSTOSEND, "User has no permission to send!");

                // Each flag is false whenever its permission is off. With the permission on,
                // UseDefaultNotify keeps the permission value; otherwise the message's own choice
                // applies. Example: MSS permission on, UseDefaultNotify false, NotifySendSuccess
                // false gives mss false.
                bool mss = ob.UseDefaultNotify ? sendPerm.MSS : sendPerm.MSS ? ob.NotifySendSuccess : sendPerm.MSS;
                bool msf = ob.UseDefaultNotify ? sendPerm.MSF : sendPerm.MSF ? ob.NotifySendFailed : sendPerm.MSF;
                bool msb = ob.UseDefaultNotify ? sendPerm.MSB : sendPerm.MSB ? ob.NotifySendBatch : sendPerm.MSB;

                // Batch notification overrides per-send notifications, so success and failure
                // flags are cleared whenever msb is on.
                if (msb)
                {
                    mss = false;
                    msf = false;
                }

                FENNOLIN.Entity.Msg.Message msg = GetOBMessageObj(ob, sendType);
                msg.TagName = tagName;
                // The schedule text is parsed in the user's culture. When present, it is treated
                // as local time in the user's CULTURE.TIME.ZONE and converted to UTC.
                // FindSystemTimeZoneById throws for an unknown zone id.
                msg.ScheduleDate = DataManipulate.ConvertDate(ob.ScheduleDate, UserHelper.GetUserCulture(_UserID, _ConnStr));
                if (!String.IsNullOrWhiteSpace(ob.ScheduleDate))
                {
                    msg.ScheduleDate = TimeZoneInfo.ConvertTimeToUtc(msg.ScheduleDate, TimeZoneInfo.FindSystemTimeZoneById(Retrieval.GetConfigValue(_UserID, "CULTURE.TIME.ZONE", _ConnStr)));
                }

                // Precedence is preview hold, then approval, then schedule, else Opened; a
                // scheduled message that needs approval gets ReadyForApproval. Every transact
                // starts with this status unless CreateOBXsact marks a permission or blacklist
                // failure.
                int xsactStatus = (int)XsactStatus.Opened;
                if (ob.HoldPreview)
                {
                    xsactStatus = (int)XsactStatus.PreviewHold;
                }
                else if (sendPerm.Approval)
                {
                    xsactStatus = (int)XsactStatus.ReadyForApproval;
                }
                else if (!String.IsNullOrWhiteSpace(ob.ScheduleDate))
                {
                    xsactStatus = (int)XsactStatus.Scheduled;
                }
                msg.AdditionalInfo = new NameValueCollection();
                msg.AdditionalInfo.Add("OverallStatus", xsactStatus.ToString());

                msg = _MsgBL.CreateOutbound(msg);
                _MessageID = msg.MessageID;

                // Tracking records are tied to the new message and to the sending user, or the
                // delegator when delegated.
                foreach (TrackRec trackRec in trackList)
                {
                    trackRec.UserID = _IsDelegated ? _DelegatorID : _UserID;
                    trackRec.MessageID = msg.MessageID;
                    _MsgBL.CreateTrackRec(trackRec);
                }

                List<MessageDoc> msgDocList = new List<MessageDoc>();
                List<RenderDoc> renderDocList = new List<RenderDoc>();

                int docCount = 0;
                bool hasPageCountToken = false;

                // Documents are saved in list order. docCount counts only merge documents, so the
                // first merge document gets 1 in its render Properties even when it is third in
                // the list.
                foreach (OBDocument ob_doc in obDocList)
                {
                    MessageDoc msgDoc = GetMessageDocObj(ob_doc, ob.SourceMessageID);
                    _MsgBL.CreateMsgDoc(msgDoc);

                    // Ad-hoc attachment bytes are uploaded to the input path GetMessageDocObj
                    // built inside the message's folder.
                    if (msgDoc.IsAdHocAttach)
                    {
                        DocHelper.UploadDoc(msgDoc.InputPath, msgDoc.FileBytes, msg.MessageID, msg.SenderName);
                    }

                    if (msgDoc.IsMerge)
                    {
                        docCount++;
                        msg.WithMergeDoc = true;

                        //In case of having more than 1 document with token, should be enough to check 1st doc
                        if (msgDoc.HasPageCountToken)
                        {
                            hasPageCountToken = true;
                        }
                    }
                    msgDocList.Add(msgDoc);

                    // Render paths are encrypted with the message id as key, the same key
                    // CreateMsgRenderJob uses to decrypt. Merge documents get Properties such as
                    // "2||.docx||1" (merge index, extension, page-count token flag). Remove1stPage
                    // sets AdditionalProperties to "1".
                    renderDocList.Add(new RenderDoc()
                    {
                        Seq = msgDoc.Seq,
                        Path = InfoSecure.GARTEVIOEncrypt(msgDoc.InputPath, msg.MessageID.ToString()),
                        Properties = ob_doc.IsMerge ? string.Format("{0}||{1}||{2}", docCount.ToString(), msgDoc.FileExt, Convert.ToInt32(msgDoc.HasPageCountToken).ToString()) : string.Empty,
                        AdditionalProperties = ob_doc.Remove1stPage ? Convert.ToInt32(ob_doc.Remove1stPage).ToString() : string.Empty
                    });
                }

                long documentID = 0;
                List<RenderRecp> renderRecpList = new List<RenderRecp>();

                IABRetrieval abRetrBL = ProviderBL.CreateABRetrProvider(_ConnStr);
                for (int r = 0; r < recpList.Count; r++)
                {
                    // true means a new document id is drawn. Without merge documents only the
                    // first recipient draws one and the rest reuse it, so all share one rendered
                    // file. With merge documents every recipient draws its own, since each gets
                    // its own merged cover page. Example: three plain recipients give true, false,
                    // false.
                    bool useSameDocID = r == 0 && !msg.WithMergeDoc.Value ? true : msg.WithMergeDoc.Value;

                    Transact xsact = null;

                    // A single address makes one transact. Internal-user addresses also get the
                    // sender name as local CSID.
                    if (recpList[r].ContactTypeID == (int)RecipientType.Addr)
                    {
                        xsact = GetOBTransactObj(recpList[r]);
                        CreateOBXsact(xsact, xsactStatus, msg, sendPerm, ref documentID,
                            ref renderRecpList, recpList[r].NotifyList, useSameDocID, mss, msf, msb, msgDocList);

                        if (recpList[r].AddressType == (int)AddressType.internaluser)
                        {
                            msgBL.UpdateMsgTransactLocalCSID(xsact.TransactID, msg.SenderName);
                        }
                    }
                    else
                    {
                        // An internal group expands to its active members, one transact each, and
                        // an empty group aborts the whole send. The caller's recipient object is
                        // rewritten for each member, so afterwards it holds the last member's
                        // values. Each display address becomes Member[Group], for example
                        // Ann[Sales].
                        if (recpList[r].AddressType == (int)AddressType.internaluser)
                        {
                            List<UserGroupEntry> userList = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetActiveUserListByGroup(Convert.ToInt64(recpList[r].CanonicalAddr));

                            if (userList == null || userList.Count == 0)
                                throw new GARTEVIOException(RetCode.MSG_INVALID_GROUPMSTMEMBERS, string.Format("Recipient group '{0}' has no members.", recpList[r].Name));

                            // The group name is taken before the loop, because DisplayAddr is
                            // overwritten for every member inside it.
                            string groupName = recpList[r].DisplayAddr;

                            foreach (UserGroupEntry user in userList)
                            {
                                recpList[r].CanonicalAddr = user.UserID.ToString();
                                recpList[r].DisplayAddr = string.Format("{0}[{1}]", user.DisplayName, groupName);
                                recpList[r].Name = user.DisplayName;
                                recpList[r].CompanyName = Retrieval.GetConfigValue(user.UserID, "COMPANY.NAME", _ConnStr);

                                xsact = GetOBTransactObj(recpList[r]);

                                CreateOBXsact(xsact, xsactStatus, msg, sendPerm, ref documentID,
                                   ref renderRecpList, recpList[r].NotifyList, useSameDocID, mss, msf, msb, msgDocList);
                                msgBL.UpdateMsgTransactLocalCSID(xsact.TransactID, msg.SenderName);
                            }
                        }
                        else
                        {
                            // A contact group expands to its stored addresses, with one transact
                            // each; an empty group aborts the send like an empty internal group.
                            List<ContactAddress> msgAddrListByContGroup = Retrieval.GetMsgAddrListByContactGrp(recpList[r].ContactID, _ConnStr);

                            if (msgAddrListByContGroup == null || msgAddrListByContGroup.Count == 0)
                                throw new GARTEVIOException(RetCode.MSG_INVALID_GROUPMSTMEMBERS, string.Format("Recipient group '{0}' has no members.", recpList[r].Name));


                            long tempContactID = 0;
                            Contact contact = null;

                            for (int i = 0; i < msgAddrListByContGroup.Count; i++)
                            {
                                ContactAddress conctAddr = msgAddrListByContGroup[i];

                                // After the first address, a document id is drawn again only for
                                // merge messages, so plain members reuse the id already held in
                                // documentID.
                                if (i > 0)
                                    useSameDocID = msg.WithMergeDoc.Value;

                                // The contact is looked up only when the id changes from the
                                // previous address. Ids 5, 5, 7, 5 cause lookups at positions 0, 2
                                // and 3, so grouping by contact saves lookups.
                                if (conctAddr.ContactID != tempContactID)
                                {
                                    contact = abRetrBL.GetContactByID(conctAddr.ContactID);
                                    tempContactID = conctAddr.ContactID;
                                }

                                OBRecipient recp = new OBRecipient()
                                {
                                    AddressID = conctAddr.AddressID,
                                    AddressType = conctAddr.AddressTypeID,
                                    CanonicalAddr = conctAddr.CanonicalAddress,
                                    DisplayAddr = conctAddr.DisplayAddress,
                                    Name = conctAddr.DisplayName,
                                    CompanyName = conctAddr.CompanyName,
                                    IsRRSOn = contact.IsRRSOn.Value,
                                    IsRRFOn = contact.IsRRFOn.Value
                                };

                                // A blank notify address gives no notify entries, so CreateOBXsact
                                // writes one empty shadow row instead.
                                List<OBNotify> notifyList = String.IsNullOrWhiteSpace(conctAddr.NotifyAddress.Trim()) ? new List<OBNotify>() : BL.UT.Val.DataManipulate.GetNotifyAddrList(conctAddr.NotifyAddress.Trim());

                                xsact = GetOBTransactObj(recp);
                                CreateOBXsact(xsact, xsactStatus, msg, sendPerm, ref documentID,
                                    ref renderRecpList, notifyList, useSameDocID, mss, msf, msb, msgDocList);
                            }
                        }
                    }
                }

                // One render job covers every transact of the message. With byPassRender the first
                // document is copied straight to the output instead of being rendered.
                CreateMsgRenderJob(msg.MessageID, renderDocList, renderRecpList, msg.WithMergeDoc.Value, hasPageCountToken, byPassRender, 0, false);
                // Each approver id is a user or a group. A group gets one approval row per active
                // member, all from the sender, or the delegator when delegated. The request emails
                // go out later from UpdateRenderingStatus, once rendering closes.
                if (sendPerm.Approval)
                {
                    IApprovalBL approvalBL = ProviderBL.CreateApprovalProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                    foreach (string sendPermApprovalList in sendPerm.ApprovalList)
                    {
                        long user = Convert.ToInt64(sendPermApprovalList);

                        if (Retrieval.GetUserByID(user, _ConnStr).UserTypeID == (int)UserType.Group)
                        {
                            foreach (UserGroupEntry unitMember in ProviderBL.CreateUsrRetrProvider(_ConnStr).GetActiveUserListByGroup(user))
                            {
                                Approval approval = new Approval()
                                {
                                    FromUserID = _IsDelegated ? _DelegatorID : _UserID,
                                    AssignToUserID = unitMember.UserID,
                                    MessageID = msg.MessageID,
                                    Desc = ob.ApprovalDesc
                                };

                                approvalBL.Create(approval);
                            }
                        }
                        else
                        {
                            Approval approval = new Approval()
                            {
                                FromUserID = _IsDelegated ? _DelegatorID : _UserID,
                                AssignToUserID = user,
                                MessageID = msg.MessageID,
                                Desc = ob.ApprovalDesc
                            };

                            approvalBL.Create(approval);
                        }
                    }
                }
                if (_IsDelegated)
                {
                    MsgAction msgAction = new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
                    // Delegated sends record a history entry whose type tells forwarded and
                    // composed messages apart.
                    msgAction.CreateDelgHistory(_MessageID, sendType == SendType.Forward || sendType == SendType.ForwardReceive ? (int)FolderHist.SendDelegateMessageForward : (int)FolderHist.SendDelegateMessageComposed, "");
                }

                sent = new OBMsgCreated() { MessageID = msg.MessageID, MessageNo = msg.MessageNo, MID = msg.MID };

                // Forward and ForwardReceive sends flag the source message as forwarded for the
                // acting user; other send types leave it untouched.
                if (ob.SourceMessageID > 0)
                {
                    if (sendType == SendType.Forward || sendType == SendType.ForwardReceive)
                    {

                        //Update Source Message Flag
                        MsgAction msgAction = new MsgAction(_UserID,
                            _DelegatorID,
                            _IsDelegated,
                            _IPAddress,
                            _Culture,
                            _ConnStr);
                        msgAction.UpdateMsgOwner(ob.SourceMessageID, true, (int)FolderFlag.Forwarded);
                    }


                }

                LoggerManager.LogMessageHistory((int)FolderHist.MessageCreated, _UserID, _DelegatorID.ToString(), "MessageID: " + sent.MessageNo.ToString(), sent.MessageID, _ConnStr);
            }
            catch (GARTEVIOException ex)
            {
                DeleteMessage();
                LoggerManager.LogError(_ConnStr, new System.Exception(String.Format("Error: {0}, Sender Name : {1}", ex, ob.SenderName)), ErrorGroup.Message, ErrorLevel.Exception);
                throw;
            }
            catch (System.Exception ex)
            {
                DeleteMessage();
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
                throw new GARTEVIOException(RetCode.MSG_SND_GENERIC, "Failed to send message!", ex);
            }

            return sent;
        }
        /// <summary>
        /// Purges the message in _MessageID through the acting user's owner row, as the delegator
        /// when delegated. The purge provider returns one row per stored file with its path and
        /// login, and each file is deleted with those credentials. Errors are logged and swallowed,
        /// so SendMessage rethrows its own exception rather than a cleanup one.
        /// </summary>
        private void DeleteMessage()
        {
            try
            {
                Owner owner = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetOwnerByMsgAndUser(_MessageID, _UserID, false);

                if (owner != null)
                {
                    IPurgeBL purgeBL = ProviderBL.CreatePurgeProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                    IF.Msg.IPurger purger = ProviderBP.CreatePurger(_IPAddress, _ConnStr);

                    IEnumerable<dynamic> purgeResultList = purgeBL.ExePurgeByMsg(_IsDelegated ? _DelegatorID : _UserID, owner.UserMsgID, _MessageID, false, false);

                    if (purgeResultList.Any())
                    {
                        foreach (dynamic purgeResult in purgeResultList)
                        {
                            // Each dynamic row is read as a column dictionary. A missing
                            // xFilePath, xLoginName or xLoginPwd column throws, which ends the
                            // loop and is logged below.
                            IDictionary<string, object> cols = (IDictionary<string, object>)purgeResult;

                            string path = cols["xFilePath"].ToString().Trim();
                            string loginName = cols["xLoginName"].ToString().Trim();
                            string loginPwd = cols["xLoginPwd"].ToString().Trim();

                            purger.DeleteFile(path, loginName, loginPwd);
                        }
                    }
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Message, ErrorLevel.Exception);
            }
        }

        /// <summary>
        /// Stores one outbound transact. Permission and fax blacklist checks can downgrade its
        /// status to a failure, yet the transact is still created, so failures are recorded rather
        /// than thrown. It then fixes the document id, adds the render recipient, writes
        /// notification shadow rows and, for merge messages, merges cover pages for this transact.
        /// documentID and renderRecpList are shared across all calls within one SendMessage.
        /// </summary>
        private void CreateOBXsact(Transact xsact, int xsactStatus, FENNOLIN.Entity.Msg.Message msg, SendPermission sendPerm, ref long documentID, ref List<RenderRecp> renderRecpList, List<OBNotify> notifyList, bool useSameDocID, bool mss, bool msf, bool msb, List<MessageDoc> msgDocList)
        {
            xsact.MessageID = msg.MessageID;
            xsact.Status = xsactStatus;
            // Parsing numeric text yields an enum value even if no member has that number. Such a
            // value matches no case below and gets no permission check.
            AddressType addrType = (AddressType)Enum.Parse(typeof(AddressType), xsact.AddressTypeID.ToString());

            switch (addrType)
            {
                case AddressType.email:
                    if (!sendPerm.Email)
                        xsact.Status = (int)XsactStatus.FailedNoPermssion;
                    break;
                case AddressType.fax:
                case AddressType.faxraw:
                    // A raw fax keeps the trimmed address as given. A plain fax uses TelcoParser's
                    // cleansed form, and the blacklist check below uses whichever applies.
                    string cleansedFaxAddr = xsact.CanonicalAddr.Trim();

                    if (addrType == AddressType.fax)
                    {
                        TelcoParser fax = new TelcoParser(xsact.CanonicalAddr.Trim());
                        cleansedFaxAddr = fax.CleansedAddr.Trim();

                        if (sendPerm.Fax)
                        {
                            if (!sendPerm.FaxIntl)
                            {
                                string defCountryCode = Retrieval.GetConfigValue(_IsDelegated ? _DelegatorID : _UserID, "TELCO.DIAL.RULES.COUNTRY.CODE", _ConnStr);
                                // && binds tighter than ||. The transact fails if the parsed
                                // country code is non-empty and differs from the default, or if
                                // the cleansed address is non-empty and does not start with it.
                                // Example: default 44 with parsed code 1 fails. Default 44 with
                                // empty code and address 4420... passes.
                                if (!fax.CountryCode.Trim().Equals(defCountryCode) && !String.IsNullOrWhiteSpace(fax.CountryCode.Trim()) || !fax.CleansedAddr.Trim().StartsWith(defCountryCode) && !String.IsNullOrWhiteSpace(fax.CleansedAddr.Trim()))
                                    xsact.Status = (int)XsactStatus.FailedNoPermssion;
                            }
                        }
                        else
                        {
                            xsact.Status = (int)XsactStatus.FailedNoPermssion;
                        }
                    }
                    else if (!sendPerm.RawFax && addrType == AddressType.faxraw)
                        xsact.Status = (int)XsactStatus.FailedNoPermssion;

                    // The blacklist is checked only when the permission checks passed, so a
                    // transact carries at most one failure reason.
                    if (xsact.Status != (int)XsactStatus.FailedNoPermssion && MsgHelper.IsBlackListed(_IsDelegated ? _DelegatorID : _UserID, cleansedFaxAddr, _ConnStr, (int)BlackListType.Fax))
                    {
                        xsact.Status = (int)XsactStatus.FailedBlackList;
                    }
                    break;
                case AddressType.http:
                    if (!sendPerm.Http)
                        xsact.Status = (int)XsactStatus.FailedNoPermssion;
                    break;
                case AddressType.ftp:
                    if (!sendPerm.Ftp)
                        xsact.Status = (int)XsactStatus.FailedNoPermssion;
                    break;
                case AddressType.file:
                    if (!sendPerm.File)
                        xsact.Status = (int)XsactStatus.FailedNoPermssion;
                    break;
                case AddressType.printer:
                    if (!sendPerm.Printer)
                        xsact.Status = (int)XsactStatus.FailedNoPermssion;
                    break;
            }

            // When false, the id drawn for an earlier recipient is reused through the ref
            // parameter, so several transacts point at one document.
            if (useSameDocID)
                documentID = UserHelper.GetDocumentID(_ConnStr);

            xsact.DocumentID = documentID;

            xsact = _MsgBL.CreateOBXsact(xsact);
            // The render recipient pairs the saved TransactID with the document id, which the
            // renderer uses as that recipient's output file name.
            renderRecpList.Add(new RenderRecp(xsact.TransactID.ToString(), documentID.ToString()));

            // The flags are written as "1" or "0" after the transact is saved and before the
            // shadow rows are written, so the shadow rows carry them.
            xsact.AdditionalInfo["MSF"] = Convert.ToInt32(msf).ToString();
            xsact.AdditionalInfo["MSS"] = Convert.ToInt32(mss).ToString();
            xsact.AdditionalInfo["MSB"] = Convert.ToInt32(msb).ToString();

            Transact aftNotifyXsact = xsact; //so the additionalInfo is retained

            // Each notify address gets one shadow row. With none, a single row with address type 0
            // and empty addresses is still written.
            if (notifyList.Count > 0)
            {

                foreach (OBNotify notify in notifyList)
                {
                    aftNotifyXsact.AddressTypeID = notify.AddressTypeID;
                    aftNotifyXsact.DisplayAddr = notify.DisplayAddress;
                    aftNotifyXsact.CanonicalAddr = notify.CanonicalAddress;

                    _MsgBL.CreateOBShadow(aftNotifyXsact);
                }
            }
            else
            {
                aftNotifyXsact.AddressTypeID = 0;
                aftNotifyXsact.DisplayAddr = string.Empty;
                aftNotifyXsact.CanonicalAddr = string.Empty;

                _MsgBL.CreateOBShadow(aftNotifyXsact);
            }


            // Each transact's merge documents get a cover-page merge through a parser bound to
            // this transact. The page-count token is held back for later replacement. The merge
            // type follows the extension: .html or .htm gives HTML, .txt TEXT, .pdf PDF, anything
            // else DOCX. mergeDocIndex counts merge documents only, from 1.
            if (msg.WithMergeDoc.Value)
            {
                FENNOLIN.BP.Msg.DataParser parser = new BP.Msg.DataParser(_User, xsact, false, new string[] { "$$MESSAGE.XSACT_PAGE_COUNT$$" }, _ConnStr);
                int mergeDocIndex = 1; //pdf, tiff, html, txt (assume only one each unless details change)

                foreach (MessageDoc msgDoc in msgDocList)
                {
                    if (msgDoc.IsMerge)
                    {
                        if (msgDoc.FileExt.ToUpperInvariant().Equals(".HTML") || msgDoc.FileExt.ToUpperInvariant().Equals(".HTM"))
                            parser.FileMergerType = FileMergeType.HTML;
                        else if (msgDoc.FileExt.ToUpperInvariant().Equals(".TXT"))
                            parser.FileMergerType = FileMergeType.TEXT;
                        else if (msgDoc.FileExt.ToUpperInvariant().Equals(".PDF"))
                            parser.FileMergerType = FileMergeType.PDF;
                        else
                            parser.FileMergerType = FileMergeType.DOCX;

                        DocHelper.MergeCoverPage(parser, msgDoc, mergeDocIndex, xsact.TransactID, _ConnStr);
                        mergeDocIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the render job. The output folder comes from the sender's 102.MESSAGE.OUTBOUND
        /// storage setting and is encrypted with the message id as key. For merge messages
        /// Properties holds the token flag and the page-count token, for example
        /// "1||$$MESSAGE.XSACT_PAGE_COUNT$$". A non-numeric storage setting throws.
        /// </summary>
        private RenderJob CreateRenderJobObj(long msgID, List<RenderDoc> docList, List<RenderRecp> recpList, bool hasMergeDoc, bool hasPageCountToken)
        {
            string renderProperties = string.Empty;

            if (hasMergeDoc)
            {
                renderProperties = string.Format("{0}||{1}", Convert.ToInt32(hasPageCountToken).ToString(), "$$MESSAGE.XSACT_PAGE_COUNT$$");
            }

            string recvDocStore = Retrieval.GetConfigValue(_IsDelegated ? _DelegatorID : _UserID, "102.MESSAGE.OUTBOUND", _ConnStr);

            FENNOLIN.BL.UT.Doc.Storage store = new FENNOLIN.BL.UT.Doc.Storage(Retrieval.GetDocStore(Convert.ToInt32(recvDocStore), _ConnStr), string.Empty, true);

            return new RenderJob()
            {
                Recipients = recpList,
                InputFiles = docList,
                OutputFile = InfoSecure.GARTEVIOEncrypt(store.ExtendedFolderPath, msgID.ToString()),
                SID = recvDocStore,
                Properties = renderProperties
            };
        }

        /// <summary>
        /// RecvType To maps to To, CC to Cc and anything else to Bcc. The read-receipt flags RRS
        /// and RRF are stored as 1 or 0. Fax and raw fax transacts copy the canonical address into
        /// FaxDialString; other types leave it empty.
        /// </summary>
        private Transact GetOBTransactObj(OBRecipient recp)
        {
            NameValueCollection additionalInfo = new NameValueCollection();

            additionalInfo.Add("RRS", Convert.ToInt32(recp.IsRRSOn).ToString());
            additionalInfo.Add("RRF", Convert.ToInt32(recp.IsRRFOn).ToString());

            return new Transact()
            {
                UserID = _IsDelegated ? _DelegatorID : _UserID,
                TransactAsTypeID = recp.RecvType == RecvType.To ? ((int)TransactAsType.To).ToString() : recp.RecvType == RecvType.CC ? ((int)TransactAsType.Cc).ToString() : ((int)TransactAsType.Bcc).ToString(),
                RecpName = recp.Name,
                RecpCompName = recp.CompanyName,
                DisplayAddr = recp.DisplayAddr,
                CanonicalAddr = recp.CanonicalAddr,
                IncludeRawDoc = recp.IncludeRawDoc,
                AddressTypeID = recp.AddressType,
                FaxDialString = (recp.AddressType == (int)AddressType.fax || recp.AddressType == (int)AddressType.faxraw) ? recp.CanonicalAddr : string.Empty,
                AdditionalInfo = additionalInfo
            };
        }

        private bool HasMergeDoc(List<OBDocument> docList)
        {
            bool hasMergeDoc = false;

            foreach (OBDocument doc in docList)
            {
                if (doc.IsMerge)
                {
                    hasMergeDoc = true;
                    break;
                }
            }

            return hasMergeDoc;
        }

        /// <summary>
        /// Notes longer than 1000 characters go whole into OverflowNote and Note is left empty;
        /// exactly 1000 characters stay in Note. Only ForwardReceive keeps the source message id
        /// here; plain forwards leave it 0, though SendMessage still flags their source as
        /// forwarded.
        /// </summary>
        private FENNOLIN.Entity.Msg.Message GetOBMessageObj(OBMessage ob, SendType sendType)
        {
            return new FENNOLIN.Entity.Msg.Message()
            {
                SenderName = ob.SenderName,
                SenderCompName = ob.SenderCompName,
                Subject = ob.Subject,
                Note = ob.Notes.Length > 1000 ? string.Empty : ob.Notes, //1000 - notes column size
                OverflowNote = ob.Notes.Length > 1000 ? ob.Notes : string.Empty, //1000 - notes column size
                Priority = ob.Priority,
                BillingCode = ob.BillingCode,

                UserID = _IsDelegated ? _DelegatorID : _UserID,
                SourceMessageID = sendType == SendType.ForwardReceive ? ob.SourceMessageID : 0, //to sort out forwarded and simple composed
            };
        }

        /// <summary>
        /// Builds one message document with a fresh document id. Attachments take the sender's
        /// attachment storage and get bytes from the source file or from selected pages of the
        /// source message. Other types copy path, storage, extension and name from the stored
        /// server document. The storage path is then rebuilt as documentId plus extension, with
        /// attachments placed in a folder named after _MessageID, so SendMessage must set
        /// _MessageID first.
        /// </summary>
        private MessageDoc GetMessageDocObj(OBDocument ob, long sourceMsgID)
        {
            long documentID = UserHelper.GetDocumentID(_ConnStr);
            string filePath = string.Empty, fileExt, fileName;
            int storageID = 0;

            fileExt = Path.GetExtension(ob.FileName);
            fileName = Path.GetFileNameWithoutExtension(ob.FileName);

            // Double extensions are kept for encrypted files: report.pdf.enc gives extension
            // .pdf.enc and name report.
            if (fileExt.ToLowerInvariant().Equals(".enc"))
            {
                fileExt = String.Format("{0}.enc", Path.GetExtension(fileName));
                fileName = Path.GetFileNameWithoutExtension(fileName);
            }

            if (ob.DocType == DocTypes.Attachment)
            {
                // A non-numeric 105.MESSAGE.ATTACHMENT setting throws here, which aborts the send.
                storageID = Convert.ToInt32(Retrieval.GetConfigValue(_IsDelegated ? _DelegatorID : _UserID, "105.MESSAGE.ATTACHMENT", _ConnStr));

                //store binary of attachement doc
                if (ob.FileBytes == null)
                {
                    // With no deselected pages the whole file is read from the source storage.
                    // Otherwise the source message's TIF is rebuilt from the page list. If the
                    // file cannot be read, FileBytes stays null.
                    if (ob.DeselectedPages.Count == 0)
                    {
                        DocStore docStore = Retrieval.GetDocStore(ob.StorageID, _ConnStr);

                        using (FileManager fileMgr = new FileManager(docStore.LoginName, docStore.LoginPwd))
                        {
                            FENNOLIN.Network.IO.FileMetaInfo f = new FENNOLIN.Network.IO.FileMetaInfo();
                            if (fileMgr.GetFileInfo(ob.AttachSourcePath, out f))
                            {
                                ob.FileBytes = f.FileBytes;
                            }
                        }
                    }
                    else
                    {

                        ob.FileBytes = MsgBytes.GetMsgFileInBytes(sourceMsgID, _UserID, true, DownloadFileType.TIF, ob.DeselectedPages, true, false, _ConnStr, false);
                    }
                }
            }
            else
            {
                // If the server document is not found, storageID stays 0, so no storage path is
                // built and the input path is made from an empty file path.
                Document doc = ProviderBL.CreateDocRetrProvider(_ConnStr).GetDocByID(ob.DocumentID);
                if (doc != null)
                {
                    filePath = doc.UploadPath;
                    storageID = doc.StorageID.Value;
                    fileExt = doc.DocFileExt;
                    fileName = doc.DocumentID.ToString();
                }
            }

            DocStore msgDocStore = null;
            string attachSourcePath = filePath;

            // Only message documents and attachments are rebased onto the new document id. The
            // storage file name becomes, for example, 9001.pdf for document id 9001.
            if (storageID > 0)
            {
                if (ob.DocType == DocTypes.MessageDoc || ob.DocType == DocTypes.Attachment)
                {
                    msgDocStore = Retrieval.GetDocStore(storageID, _ConnStr);

                    FENNOLIN.BL.UT.Doc.Storage store = new FENNOLIN.BL.UT.Doc.Storage(msgDocStore, string.Format("{0}{1}", documentID.ToString(), fileExt), true);

                    if (ob.DocType == DocTypes.Attachment)
                    {
                        // Attachments live in a per-message folder, and their full path with
                        // document store becomes the attach source that the upload in SendMessage
                        // writes to.
                        store.IncludeFolder = _MessageID.ToString(); //including folder path

                        attachSourcePath = store.FilePathWithDocStore;
                    }

                    filePath = store.FilePath;
                }
            }

            // Message documents are scanned for the page-count token in storage; merge attachments
            // are scanned in memory; everything else reports no token.
            bool hasPageCountToken = ob.DocType == DocTypes.MessageDoc ? MsgHelper.CheckPageCountToken(msgDocStore, attachSourcePath, _ConnStr) :
                                                ob.DocType == DocTypes.Attachment && ob.IsMerge ? MsgHelper.CheckPageCountToken(ob.FileBytes) : false;

            string inputPath = MsgHelper.GetInputPath(_IsDelegated ? _DelegatorID : _UserID, ob.DocType, filePath, storageID, _MessageID, false, _ConnStr);

            return new MessageDoc()
            {
                MessageID = _MessageID,
                DocumentID = documentID,
                IsAdHocAttach = ob.DocType == DocTypes.Attachment,
                FileName = fileName,
                FileExt = fileExt,
                IsMerge = ob.IsMerge,
                IsOutbound = true,
                ServerDocID = ob.DocumentID,
                StorageID = storageID,
                Seq = ob.Sequence,
                AttachSourcePath = attachSourcePath,
                FileBytes = ob.FileBytes,
                HasPageCountToken = hasPageCountToken,

                InputPath = inputPath
            };
        }

        /// <summary>
        /// Sends either one message to all recipients or one message per recipient. Per-recipient
        /// sends use the recipient's own track list when it has entries, else the shared one. A
        /// failure stops the loop, and messages already sent remain. Both paths pass
        /// SendType.Normal, SendFromType.Web, no render bypass, and tag WEB.
        /// </summary>
        internal void BroadcastMessage(bool isDelegated, long delegatorID, OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList, bool sendAsOne, int delgProfileID)
        {
            try
            {
                if (sendAsOne)
                {
                    SendMessage(isDelegated, delegatorID, msg, docList, recpList, trackList, SendType.Normal, SendFromType.Web, false, delgProfileID, "WEB");
                }
                else
                {
                    foreach (OBRecipient recp in recpList)
                    {
                        List<OBRecipient> singleRecpList = new List<OBRecipient>();
                        singleRecpList.Add(recp);

                        SendMessage(isDelegated, delegatorID, msg, docList, singleRecpList, recp.TrackRecList.Count > 0 ? recp.TrackRecList : trackList, SendType.Normal, SendFromType.Web, false, delgProfileID, "WEB");
                    }
                }
            }
            catch (GARTEVIOException ex)
            {
                // Generic send errors become the broadcast error code; other GARTEVIO errors,
                // empty-group errors among them, pass through unchanged.
                if (ex.ErrorCode == RetCode.MSG_SND_GENERIC)
                    throw new GARTEVIOException(RetCode.MSG_SND_GENERIC_BROADCAST, "Failed to send broadcast message(s)!", ex.ExceptionObj);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(RetCode.MSG_SND_GENERIC_BROADCAST, "Failed to send broadcast message(s)!", ex);
            }
        }

        /// <summary>
        /// Every owner row is stamped with _MessageID, so the current message must be set before
        /// this is called.
        /// </summary>
        private Owner GetMsgOwnerObj(long userID, int grantOwnerType, int folderID, long grantByUserID)
        {
            return new Owner()
            {
                UserID = userID,
                MessageID = _MessageID,
                GrantOwnerType = grantOwnerType,
                FolderID = folderID,
                GrantByUserID = grantByUserID
            };
        }

        /// <summary>
        /// Builds a new transmit row. CrType records why it was made (SEND, RE-SEND or RE-ATTEMPT
        /// in this class), and ServerType comes from the outbound route.
        /// </summary>
        private Transmit GetOBXmitObj(long xsactID, int startPageNo, int portNo, string boardID, string serverIP, int agentID, string crType, string serverType)
        {
            NameValueCollection additionalInfo = new NameValueCollection();
            additionalInfo["CrType"] = crType;
            additionalInfo["ServerType"] = serverType;

            return new Transmit()
            {
                TransactID = xsactID,
                StartPageNo = startPageNo,
                PortNo = portNo,
                BoardID = boardID,
                ServerIP = serverIP,
                AgentID = agentID,
                AdditionalInfo = additionalInfo
            };
        }

        /// <summary>
        /// Maps a finished job onto an existing transmit row by TransmitID. Connect time fills both
        /// durations, and called and calling numbers are cleared.
        /// </summary>
        private Transmit GetOBXmitObj(JobSent job)
        {
            return new Transmit()
            {
                TransmitID = job.TransmitID,
                PageCountSent = job.PagesDelivered,
                TransmitStatus = job.Status,
                TransmitSpeed = job.ConnectSpeed,
                CallDuration = job.ConnectTime,
                TransmitDuration = job.ConnectTime,
                CalledNumber = string.Empty,
                CallingNumber = string.Empty,
                RemoteCSID = job.RemoteID,
                CompressionMode = job.FaxEncoding,
                ErrorID = job.ErrorID,
                ErrorInfo = job.ErrorInfo,
                CompleteDate = job.CompletedDate
            };
        }

        /// <summary>
        /// Fax and raw fax transacts are routed to a port, board, server and agent first; the
        /// router may update the transact through the ref argument. With createXmit false nothing
        /// is saved and 0 is returned. Otherwise the id of the new transmit row is returned, and
        /// callers treat 0 as failure.
        /// </summary>
        private long CreateOBTransmission(Transact xsact, string xmitCrType, int startPageNo, bool createXmit)
        {
            long xmitID = 0;
            OBRoute route = null;

            if (xsact.AddressTypeID == (int)AddressType.fax || xsact.AddressTypeID == (int)AddressType.faxraw)
            {
                Router router = new Router(xsact.UserID, _Culture, _ConnStr);
                route = router.DoOBRouting(ref xsact, _MsgBL, 0);
            }

            if (createXmit)
            {
                // Non-fax transacts have no route, so port and agent become -1 and board, server
                // and server type stay empty.
                int portNo = route == null ? -1 : Convert.ToInt32(route.PortID);
                string boardID = route == null ? string.Empty : route.BoardID;
                string serverIP = route == null ? string.Empty : route.ServerIP;
                int agentID = route == null ? -1 : Convert.ToInt32(route.AgentID);
                string serverType = route == null ? string.Empty : route.ServerType.ToString();

                Transmit xmit = GetOBXmitObj(xsact.TransactID, startPageNo, portNo, boardID, serverIP, agentID, xmitCrType, serverType);
                xmitID = _MsgBL.CreateOBXmit(xmit);
            }

            return xmitID;
        }

        /// <summary>
        /// Writes the render job XML to the sender's 104.RENDER.XML.FILE.STORAGE store and
        /// registers a render row for the message, or for a notification when isNotify is set.
        /// index tells several notification jobs of one source apart.
        /// </summary>
        private void CreateMsgRenderJob(long msgID, List<RenderDoc> docList, List<RenderRecp> renderRecpList, bool withMergeDoc, bool hasPageCountToken, bool byPassRender, int index, bool isNotify)
        {
            RenderJob renderJob = CreateRenderJobObj(msgID, docList, renderRecpList, withMergeDoc, hasPageCountToken);

            int renderXMLFileStore = Convert.ToInt32(Retrieval.GetConfigValue(_IsDelegated ? _DelegatorID : _UserID, "104.RENDER.XML.FILE.STORAGE", _ConnStr));

            string xmlJobFilePath = MsgHelper.CreateXmlRenderJob(renderJob, renderXMLFileStore, msgID, index, _ConnStr);

            RenderDocJob docJob = new RenderDocJob()
            {
                SourceID = msgID,
                SourceTypeID = isNotify ? (int)RenderSourceType.Notify : (int)RenderSourceType.Message,
                XmlJobFilePath = xmlJobFilePath,
                OutputFileType = "tif",
                StorageID = renderXMLFileStore
            };

            //bypass V4 render engine (duplicate to V6 perform e2e operation)
            int opSize = 0, pageCount = 0;
            string transmitDocFinalPath = string.Empty;
            int sID = 0;
            long msgTransmitID = 0;

            // The bypass path copies the first input file unrendered to the first recipient's
            // output TIF and measures it. A read or write failure throws with the file manager's
            // error text.
            if (byPassRender)
            {
                sID = Convert.ToInt32(renderJob.SID);

                ExtPathParser outputParser = new ExtPathParser(InfoSecure.GARTEVIODecrypt(renderJob.OutputFile, msgID.ToString()));

                // A slash is added only when the folder lacks one: folder out/77 and output name
                // 4711 give out/77/4711.tif.
                transmitDocFinalPath = string.Format("{0}{1}{2}.tif",
                    outputParser.FilePath,
                    (outputParser.FilePath.EndsWith("/") ? "" : "/"),
                    renderRecpList[0].OutputFileName);

                ExtPathParser inputParser = new ExtPathParser(InfoSecure.GARTEVIODecrypt(renderJob.InputFiles[0].Path, msgID.ToString()));
                using (FileManager fileMgr = new FileManager(inputParser.LoginName, inputParser.LoginDomain, inputParser.LoginPwd))
                {
                    FileMetaInfo finfo = null;
                    if (fileMgr.GetFileInfo(inputParser.FilePath, out finfo))
                    {
                        opSize = finfo.FileSize;

                        // Page count is read only from .tif inputs; other inputs report 0 pages.
                        if (Path.GetExtension(inputParser.FilePath).ToLowerInvariant().Equals(".tif"))
                        {
                            pageCount = FENNOLIN.Img.Util.ImgConvert.GetFrameCount(finfo.FileBytes);
                        }

                        using (FileManager fileMgrOp = new FileManager(outputParser.LoginName, outputParser.LoginDomain, outputParser.LoginPwd))
                        {
                            if (!fileMgrOp.DropFile(transmitDocFinalPath, finfo.FileBytes))
                            {
                                throw new System.Exception(fileMgrOp.Error);
                            }
                        }
                    }
                    else
                    {
                        throw new System.Exception(fileMgr.Error);
                    }
                }
            }

            // Without the bypass, size, page count, path and storage id stay at 0 or empty, and
            // the render engine supplies them later.
            MsgHelper.CreateRenderJob(_IsDelegated ? _DelegatorID : _UserID, _IPAddress, docJob, byPassRender, opSize, pageCount, transmitDocFinalPath, sID, msgTransmitID, _ConnStr);
        }

        /// <summary>
        /// Creates one notification transact from its template. Mobile and phone types are skipped.
        /// Fax notifications need template components and are built as a small render job: an
        /// optional merged cover page, then optionally the original message image, sent to the
        /// user's profile address or to the template's fixed recipient. Missing components,
        /// documents or addresses record a failed notification instead of throwing. Other types get
        /// their components and a transmission at once.
        /// </summary>
        private void CreateNotification(Transact notifyXsact)
        {
            log.DebugFormat("[CreateNotification] TemplateID: {0}; AddressTypeID: {1}", notifyXsact.TemplateID, notifyXsact.AddressTypeID);

            if (notifyXsact.AddressTypeID == (int)AddressType.mobile || notifyXsact.AddressTypeID == (int)AddressType.phone)
            {
                log.DebugFormat("[CreateNotification] Skipping notification for AddressTypeID: {0} (MOBILE/PHONE not supported)", notifyXsact.AddressTypeID);
                return;
            }

            List<RawComponent> compList = Retrieval.GetRawComponentList(notifyXsact.TemplateID.Value, notifyXsact.AddressTypeID, _ConnStr);

            if (notifyXsact.AddressTypeID == (int)AddressType.fax || notifyXsact.AddressTypeID == (int)AddressType.faxraw)
            {
                // The notify transact is saved first, and its components are merged in place in
                // compList, so the lookups below read merged values.
                long notifyXsactID = CreateNotifyXsact(notifyXsact, ref compList);

                if (compList.Count == 0)
                {
                    //note that the message subject might be empty in validateTemplateMsg in admin job resubmit must not create transmit for no template message
                    string error = "Fax Error: No template is setup!";

                    UpdateFailedFaxNotify(notifyXsact, error, false);//must not create transmit for no template message
                    log.ErrorFormat("[Notification] No delivery template is setup! ({0} - {1})", notifyXsact.TransactID, notifyXsact.AddressTypeID);
                }
                else
                {
                    log.DebugFormat("[CreateNotification] notifyXsactID: {0}", notifyXsactID);
                    // Convert.ToBoolean on text accepts only True or False, in any case. A stored
                    // 1 or 0 here throws, unlike faxUserProfile, which is parsed as a number
                    // first.
                    bool imageFileName = Convert.ToBoolean(Helper.Helper.LookupComponent(compList, "faxImageFileName").Data.Trim());

                    string subject = Helper.Helper.LookupComponent(compList, "faxSubject").Data.Trim();
                    string coverPage = Helper.Helper.LookupComponent(compList, "faxCoverPage").Data.Trim();
                    string note = Helper.Helper.LookupComponent(compList, "faxNote").Data.Trim();
                    string header = Helper.Helper.LookupComponent(compList, "faxHeader").Data.Trim();

                    int isRaw = Convert.ToInt32(Helper.Helper.LookupComponent(compList, "faxIsRaw").Data.Trim());
                    bool userProfile = Convert.ToBoolean(int.Parse(Helper.Helper.LookupComponent(compList, "faxUserProfile").Data.Trim()));
                    string recipient = Helper.Helper.LookupComponent(compList, "faxRecipient").Data.Trim();

                    //static notification
                    if (userProfile || !String.IsNullOrWhiteSpace(recipient))
                    {
                        log.DebugFormat("[CreateNotification] createFax");
                        if (!userProfile)
                        {
                            notifyXsact.AddressTypeID = isRaw;

                            string canoAddr = recipient, displayAddr = recipient;

                            // Only a plain fax recipient is parsed into canonical and display
                            // forms; a raw one is used exactly as written.
                            if (isRaw == (int)AddressType.fax)
                            {
                                TelcoParser fax = new TelcoParser(recipient);

                                canoAddr = fax.CanonicalAddr;
                                displayAddr = fax.DisplayAddr;
                            }

                            notifyXsact.CanonicalAddr = canoAddr;
                            notifyXsact.DisplayAddr = displayAddr;
                        }

                        List<RenderDoc> docList = new List<RenderDoc>();

                        bool hasPageCountToken = false, hasCoverPage = false, coverPageAdded = false;

                        if (!string.IsNullOrWhiteSpace(coverPage))
                        {
                            Document doc = ProviderBL.CreateDocRetrProvider(_ConnStr).GetDocByID(Convert.ToInt64(coverPage));

                            // A missing cover document is logged, and the notification continues
                            // without a cover page.
                            if (doc == null)
                            {
                                LoggerManager.LogError(_ConnStr, new System.Exception(String.Format("Cover page does not exist![{0}]", coverPage)), ErrorGroup.Notification, ErrorLevel.Exception);
                            }
                            else
                            {
                                hasCoverPage = true;

                                // _User is replaced by the notification's user and stays replaced
                                // for later calls on this instance.
                                _User = Retrieval.GetUserByID(notifyXsact.UserID, _ConnStr);
                                DataParser parser = new DataParser(_User, notifyXsact, true, new string[] { "$$MESSAGE.XSACT_PAGE_COUNT$$" }, _ConnStr);

                                NameValueCollection customTokens = new NameValueCollection();
                                customTokens.Add("$$MESSAGE.SUBJECT$$", subject);
                                customTokens.Add("$$MESSAGE.NOTE$$", note);
                                parser.ReplaceTokenList = customTokens;

                                DocStore docStorage = Retrieval.GetDocStore(doc.StorageID.Value, _ConnStr);

                                FENNOLIN.BL.UT.Doc.Storage store = new FENNOLIN.BL.UT.Doc.Storage(docStorage, doc.UploadPath, false);

                                // The two paths differ only in one flag passed to GetInputPath.
                                // The merged cover is written to the first and the render job
                                // reads the second.
                                string msgPath = MsgHelper.GetInputPath(_UserID, DocTypes.MessageDoc, String.Format("{0}_1{1}", notifyXsactID.ToString(), doc.DocFileExt), doc.StorageID.Value, 0, true, _ConnStr);
                                string renderPath = MsgHelper.GetInputPath(_UserID, DocTypes.MessageDoc, String.Format("{0}_1{1}", notifyXsactID.ToString(), doc.DocFileExt), doc.StorageID.Value, 0, false, _ConnStr);

                                hasPageCountToken = MsgHelper.CheckPageCountToken(docStorage, store.FilePath, _ConnStr);

                                try
                                {
                                    // A cover merge failure is logged only. The cover still goes
                                    // into the render list, so rendering uses whatever the path
                                    // holds.
                                    DocHelper.MergeCoverPage(parser, doc, msgPath, _ConnStr);
                                }
                                catch (System.Exception e)
                                {
                                    LoggerManager.LogError(_ConnStr, e, ErrorGroup.Notification, ErrorLevel.Exception);
                                }

                                docList.Add(new RenderDoc()
                                {
                                    Seq = 1,
                                    Properties = String.Format("1||{0}||{1}", doc.DocFileExt, Convert.ToInt32(hasPageCountToken).ToString()),
                                    Path = InfoSecure.GARTEVIOEncrypt(renderPath, notifyXsactID.ToString())
                                });

                                coverPageAdded = true;
                            }
                        }

                        // The original message image is added after the cover page, so its
                        // sequence is 2 when a cover exists and 1 otherwise.
                        if (imageFileName)
                        {
                            NameValueCollection locationSql = MsgHelper.GetPathStorage(notifyXsact.TransactID, false, _ConnStr);

                            if (locationSql.Count > 0)
                            {
                                int storageID = Convert.ToInt32(locationSql["xStorageID"].Trim());
                                string inputPath = MsgHelper.GetInputPath(_UserID, DocTypes.Image, locationSql["xPath"].Trim(), storageID, notifyXsact.MessageID, false, _ConnStr);

                                docList.Add(new RenderDoc()
                                {
                                    Seq = (coverPageAdded ? 2 : 1),
                                    Path = InfoSecure.GARTEVIOEncrypt(inputPath, notifyXsactID.ToString())
                                });
                            }
                        }

                        // A fresh document id names the notification's output file. The
                        // destination is set again and saved, so the transact row holds the final
                        // fax number.
                        if (docList.Count > 0)
                        {
                            notifyXsact.DocumentID = UserHelper.GetDocumentID(_ConnStr);

                            List<RenderRecp> renderRecpList = new List<RenderRecp>();
                            if (!userProfile)
                            {
                                if (!String.IsNullOrWhiteSpace(recipient))
                                {
                                    if (isRaw == (int)AddressType.fax)
                                    {
                                        TelcoParser fax = new TelcoParser(recipient);

                                        notifyXsact.DisplayAddr = fax.DisplayAddr;
                                        notifyXsact.CanonicalAddr = fax.CanonicalAddr;
                                    }
                                    else
                                    {
                                        notifyXsact.DisplayAddr = notifyXsact.CanonicalAddr = recipient;
                                    }

                                    notifyXsact.AddressTypeID = isRaw;
                                }
                            }

                            _MsgBL.UpdateNotify(notifyXsact); //save destination fax no

                            renderRecpList.Add(new RenderRecp() { ID = notifyXsact.TransactID.ToString(), OutputFileName = notifyXsact.DocumentID.ToString() });

                            // The notification transact id is both the render source and the
                            // encryption key of the paths above. Seq keeps several notifications
                            // of one message apart.
                            CreateMsgRenderJob(notifyXsactID, docList, renderRecpList, hasCoverPage, hasPageCountToken, false, notifyXsact.Seq.Value, true);
                        }
                        else
                        {
                            //note that the message subject might be empty in validateTemplateMsg in admin job resubmit must not create transmit for no template message
                            string error = "Fax Error: No document to be sent!";
                            UpdateFailedFaxNotify(notifyXsact, error, false);
                            log.ErrorFormat("[Notification] No document to be sent! ({0} - {1})", notifyXsact.TransactID, notifyXsact.AddressTypeID);
                        }
                    }
                    else
                    {
                        //note that the message subject might be empty in validateTemplateMsg in admin job resubmit must not create transmit for no template message
                        string error = "Fax Error: No Fax Address setup for non user profile in template!";
                        UpdateFailedFaxNotify(notifyXsact, error, false);
                        log.ErrorFormat("[Notification] No Fax Address setup for non user profile in template! ({0} - {1})", notifyXsact.TransactID, notifyXsact.AddressTypeID);
                    }
                }
            }
            else
            {
                // Non-fax notifications need no rendering: components are merged and a SEND
                // transmission starting at page 1 is created right away.
                CreateNotifyXsact(notifyXsact, ref compList);
                CreateOBTransmission(notifyXsact, "SEND", 1, true);
            }
        }

        /// <summary>
        /// Records a failed notification. Every call in this class passes createXmit false, so no
        /// transmit row is made and the schedule deletion and failed result use the id
        /// CreateOBTransmission returns.
        /// </summary>
        private void UpdateFailedFaxNotify(Transact notifyXsact, string error, bool createXmit)
        {
            long xmitID = CreateOBTransmission(notifyXsact, "SEND", 1, createXmit);
            _MsgBL.DeleteScheduleTable(xmitID);
            UpdateOBResult(xmitID, 0, (int)TransmitStatus.Failed, error, 0);
        }

        /// <summary>
        /// compList is passed by reference and its items receive merged data, which
        /// CreateNotification then reads.
        /// </summary>
        private long CreateNotifyXsact(Transact notifyXsact, ref List<RawComponent> compList)
        {
            long notifyXsactID = _MsgBL.CreateNotify(notifyXsact).TransactID;

            CreateTemplateComponents(notifyXsact, ref compList);

            return notifyXsactID;
        }

        /// <summary>
        /// Merges each raw template component with this transact's tokens and saves it as a
        /// component row. Tokens resolve against the domain, message, user, this transact and, when
        /// set, the parent transact. Dates use the user's time zone. A merge failure is logged and
        /// the raw data is saved unchanged, so one bad token never blocks the others.
        /// </summary>
        private void CreateTemplateComponents(Transact notifyXsact, ref List<RawComponent> compList)
        {
            if (compList.Count > 0)
            {
                IDictionary tokenCustom = new Hashtable();
                tokenCustom.Add(TokenSet.CONFIG, notifyXsact.DomainID);
                tokenCustom.Add(TokenSet.MESSAGE, notifyXsact.MessageID);
                tokenCustom.Add(TokenSet.USER, notifyXsact.UserID);
                tokenCustom.Add(TokenSet.XSACT_INTR, notifyXsact.TransactID);
                // The XSACT token points at the parent transact when there is one, so a
                // notification shows its parent message's details; the intr token keeps the
                // notification's own id.
                tokenCustom.Add(TokenSet.XSACT, notifyXsact.ParentTransactID > 0 ? notifyXsact.ParentTransactID : notifyXsact.TransactID);

                Token token = new Token("$$", tokenCustom, new CultureInfo(_Culture), TimeZoneInfo.FindSystemTimeZoneById(Retrieval.GetConfigValue(notifyXsact.UserID, "CULTURE.TIME.ZONE", _ConnStr)));

                foreach (RawComponent comp in compList)
                {
                    string data = comp.Data;

                    try
                    {
                        FormatTextType formatType = FormatTextType.Default;

                        //Parse raw xml without escape to avoid error
                        string[] includesXML = { "fileDocumentFileName", "fileReportFileName" };
                        if (notifyXsact.AddressTypeID == (int)AddressType.file && includesXML.Contains(comp.UsageRef))
                        {
                            formatType = FormatTextType.Default;
                        }

                        data = Merger.MergeInputs(comp.Data, token, FileMergeType.TEXT, _ConnStr, formatType);
                        // The merged text is written back into the list item, so callers of this
                        // method see merged values in compList.
                        comp.Data = data;
                    }
                    catch (System.Exception ex)
                    {
                        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TokenParser, ErrorLevel.Exception);
                    }

                    Component aftNotifyCpnt = new FENNOLIN.Entity.Msg.Component()
                    {
                        TransactID = notifyXsact.TransactID,
                        AddressTypeID = notifyXsact.AddressTypeID,
                        ComptSeq = comp.ComptSeq,
                        TemplateID = notifyXsact.TemplateID.Value,
                        UsageRef = comp.UsageRef,
                        FileExtension = comp.FileExtension,
                        Data = data
                    };

                    _MsgBL.CreateComponent(aftNotifyCpnt);
                }
            }
        }

        /// <summary>
        /// Picks the next render job; the empty job only carries pick criteria.
        /// </summary>
        public PickAndDropJob PickJob()
        {
            return PickAndDropJob(new RenderDocJob(), true);
        }

        /// <summary>
        /// Picks a job from rendering or drops a finished one back, and maps the provider's job
        /// into the agent's view. Returns null when the provider has none. Errors other than
        /// GARTEVIOException are wrapped with a pick or drop code.
        /// </summary>
        private PickAndDropJob PickAndDropJob(RenderDocJob job, bool isPick)
        {
            PickAndDropJob result = null;
            try
            {
                IRenderBL renderBL = ProviderBL.CreateRenderProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                RenderDocJob pAndDJob = null;

                if (isPick)
                {
                    pAndDJob = renderBL.PickJob(job);
                }
                else
                {
                    pAndDJob = renderBL.DropJob(job);
                }

                if (pAndDJob != null)
                {
                    result = new PickAndDropJob()
                    {
                        RenderJobID = pAndDJob.RenderJobID.ToString(),
                        IsError = !string.IsNullOrWhiteSpace(pAndDJob.ErrorInfo),
                        IsReRender = pAndDJob.IsReRender,
                        MessageID = pAndDJob.SourceID,
                        RenderDoc = pAndDJob.SourceTypeID == (int)RenderSourceType.Document,
                        UserID = pAndDJob.UserID
                    };

                    if (isPick)
                    {
                        // Only the exact text 204x196 maps to fine resolution; any other value
                        // maps to standard.
                        result.FaxReso = pAndDJob.OutputReso.Equals("204x196") ? RenderResolution.FINE : RenderResolution.STANDARD;
                        // Page type and output file type must match enum member names, otherwise
                        // Enum.Parse throws and the pick fails.
                        result.PageType = (RenderPaperSize)Enum.Parse(typeof(RenderPaperSize), pAndDJob.PageType);
                        result.RenderType = (RenderOutputType)Enum.Parse(typeof(RenderOutputType), pAndDJob.OutputFileType);
                        result.SkipBlank = pAndDJob.SkipBlank;

                        DocStore renderStore = Retrieval.GetDocStore(pAndDJob.StorageID, _ConnStr);
                        try
                        {
                            FENNOLIN.BL.UT.Doc.Storage opStore = new FENNOLIN.BL.UT.Doc.Storage(renderStore, pAndDJob.XmlJobFilePath, true);

                            // The job XML path is encrypted with the trimmed source id as key, so
                            // the agent must use the same id to decrypt it.
                            result.XmlJobFilePath = InfoSecure.GARTEVIOEncrypt(opStore.ExtendedFilePath, pAndDJob.SourceID.ToString().Trim());
                        }
                        catch (System.Exception ex)
                        {
                            LoggerManager.LogError(_ConnStr, ex, ErrorGroup.RenderingManager, ErrorLevel.Exception);
                            throw;
                        }
                    }
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // Unexpected errors are wrapped with a pick or drop code, and existing GARTEVIO
                // errors pass through unchanged.
                throw new GARTEVIOException(isPick ? RetCode.MSG_RENDER_GENERIC_PICK : RetCode.MSG_RENDER_GENERIC_DROP, isPick ? "Failed to pick job from rendering!" : "Failed to drop job to rendering!", ex);
            }

            return result;
        }

        /// <summary>
        /// Lists failed render jobs as rendering id and source id pairs, each ending in ||. Jobs
        /// (7, 100) and (8, 101) give 7&amp;&amp;100||8&amp;&amp;101||, and an empty list gives an
        /// empty string.
        /// </summary>
        public string GetFailedRender(long jobID)
        {
            string result = string.Empty;

            try
            {
                List<WFRenderJob> renderJobList = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetFailedRenderByJob(jobID);

                try
                {
                    StringBuilder render = new StringBuilder();

                    foreach (WFRenderJob renderJob in renderJobList)
                    {
                        render.AppendFormat("{0}&&{1}||", renderJob.RenderingID.ToString(), renderJob.SourceID.ToString());
                    }

                    result = render.ToString();
                }
                catch (System.Exception ex)
                {
                    LoggerManager.LogError(_ConnStr, ex, ErrorGroup.RenderingManager, ErrorLevel.Critical);
                    throw;
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(RetCode.MSG_RENDER_GENERIC_GET_FAILEDLIST, "Failed to retrieve list of rendering failed!", ex);
            }

            return result;
        }

        /// <summary>
        /// Drops the finished job. When a message render, not a document render, closed without
        /// error and has a user, approval requests for that message are sent. SendApprovalRequest
        /// reads _MessageID, so it is set first.
        /// </summary>
        public void UpdateRenderingStatus(RenderDocJob job)
        {
            PickAndDropJob result = PickAndDropJob(job, false);

            if (result != null && !result.IsError)
            {
                if (job.RenderStatus == (int)RenderStatus.Close && result.UserID > 0 && !result.RenderDoc)
                {
                    _MessageID = result.MessageID;

                    SendApprovalRequest(result.UserID);
                }
            }
        }

        /// <summary>
        /// Records a render result from the workflow, updating the row on a re-render and creating
        /// it otherwise. Document renders stop there. A closed message render creates transmissions
        /// for its transacts and starts OCR on the final TIF. Any other status sends failure
        /// notifications to the senders of the affected transacts.
        /// </summary>
        public void UpdateWFRendering(WFRenderJob job)
        {
            log.DebugFormat("[UpdateWFRendering]Start");
            try
            {
                log.DebugFormat("[UpdateWFRendering]JobId:" + job.JobID.ToString());
                _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, log);

                FENNOLIN.Entity.Msg.Render render = GetRenderObj(job);
                IRenderBL renderBL = FENNOLIN.BL.ProviderBL.CreateRenderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                if (job.IsReRender)
                {
                    log.DebugFormat("[UpdateWFRendering]RenderBL Update");
                    renderBL.Update(render);
                }
                else
                {
                    log.DebugFormat("[UpdateWFRendering]RenderBL Create");
                    renderBL.Create(render);
                }
                if (!job.RenderDoc)
                {
                    if (job.Status == (int)RenderStatus.Close)
                    {
                        log.DebugFormat("[UpdateWFRendering]UpdateWFTransmission");

                        long accountID = UpdateWFTransmission(job.XsactList);

                        log.DebugFormat("[UpdateWFRendering]DelegateOCRMsg");
                        // No bytes are passed, so DoMsgOCR reads the TIF from the job's storage
                        // and final path. _IsOutbound is still true here unless ReceiveMessage ran
                        // on this instance, so OCRCallback does no routing.
                        DelegateOCRMsg(accountID, job.SourceID, job.StorageID, job.FinalPath, null);
                    }

                    else
                    {
                        List<Transact> xsactList = MsgHelper.GetXsactListByEvoke(job.SourceID, EvokeType.RenderFailed, _ConnStr);

                        try
                        {
                            foreach (Transact xsact in xsactList)
                            {
                                log.DebugFormat("[UpdateWFRendering]CreateSenderNotification TransactID: " + xsact.TransactID.ToString());
                                CreateSenderNotification(xsact.TransactID, true);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Notification, ErrorLevel.Exception);
                            throw;
                        }
                    }
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(RetCode.MSG_WF_RENDER_GENERIC, "Failed to update wf rendering!", ex);
            }
            log.DebugFormat("[UpdateWFRendering]End");
        }

        /// <summary>
        /// Creates the first transmission for each rendered transact. Failed transacts trigger the
        /// sender's failure notification instead. Transacts awaiting approval, aborted, held for
        /// preview or no longer found are skipped. Delivery templates are merged before each
        /// transmission, so a template error ends the loop and is rethrown.
        /// </summary>
        private long UpdateWFTransmission(List<long> xsactList)
        {
            log.DebugFormat("[UpdateWFTransmission]Start");

            long domainID = -1;

            try
            {
                foreach (long xsactID in xsactList)
                {
                    log.DebugFormat("[UpdateWFTransmission]xsactID: " + xsactID.ToString());
                    Transact xsact = MsgHelper.GetXsactByID(xsactID, _ConnStr);

                    if (xsact != null)
                    {
                        // The domain returned is that of the last transact found in the list.
                        domainID = xsact.DomainID;

                        log.DebugFormat("[UpdateWFTransmission]xsactID: " + domainID.ToString());

                        log.DebugFormat("[UpdateWFTransmission]Status: " + xsact.Status.ToString());
                        // All three failure states, whether permission, blacklist or plain
                        // failure, get the same failure notification and no transmission.
                        if ((xsact.Status == (int)XsactStatus.FailedNoPermssion) || (xsact.Status == (int)XsactStatus.FailedBlackList) || (xsact.Status == (int)XsactStatus.Failed))
                        {
                            log.DebugFormat("[UpdateWFTransmission]CreateSenderNotification TransactID: " + xsact.TransactID.ToString());
                            CreateSenderNotification(xsact.TransactID, true);
                            continue;
                        }
                        else if (xsact.Status == (int)XsactStatus.ReadyForApproval)
                            continue;
                        else if (xsact.Status == (int)XsactStatus.Aborted)
                            continue;
                        else if (xsact.Status == (int)XsactStatus.PreviewHold)
                            continue;
                    }
                    // A transact that is no longer found is skipped.
                    else
                        continue;
                    log.DebugFormat("[UpdateWFTransmission]AssignDeliveryTemplates");

                    // Throws when a non-printer transact has no template components, so the
                    // transmission below is not created.
                    AssignDeliveryTemplates(xsact);
                    log.DebugFormat("[UpdateWFTransmission]AssignDeliveryTemplates");

                    CreateOBTransmission(xsact, "SEND", 1, true);
                }
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgWatcher, ErrorLevel.Exception);
                throw;
            }
            log.DebugFormat("[UpdateWFTransmission]End");

            return domainID;
        }

        /// <summary>
        /// Sends notifications for one transact's outcome. Failure selects InternalError entries
        /// whose definition code is MSF, and success selects OK entries with code MSS, compared
        /// ignoring case. Entries with other codes are ignored.
        /// </summary>
        private void CreateSenderNotification(long xsactID, bool sendFailed)
        {
            log.DebugFormat("[CreateSenderNotification] TransactId: {0}; sendFailed: {1}", xsactID, sendFailed);

            IMsgRetrieval msgRetrBL = ProviderBL.CreateMsgRetrProvider(_ConnStr);

            int result = sendFailed ? (int)NotifyResult.InternalError : (int)NotifyResult.OK;

            foreach (Transact aftNotifyXsact
                in msgRetrBL.GetOBNotifyList(xsactID, result))
            {
                if (result == (int)NotifyResult.InternalError && aftNotifyXsact.NotifyDefCode.ToUpperInvariant().Equals("MSF"))
                {
                    CreateNotification(aftNotifyXsact);
                }
                else if (result == (int)NotifyResult.OK && aftNotifyXsact.NotifyDefCode.ToUpperInvariant().Equals("MSS"))
                {
                    CreateNotification(aftNotifyXsact);
                }
            }
        }

        private FENNOLIN.Entity.Msg.Render GetRenderObj(WFRenderJob job)
        {
            return new FENNOLIN.Entity.Msg.Render()
            {
                RenderJobID = job.JobID,
                OpSizeBytes = job.FileSize,
                PageCount = job.PageCount,
                FullPath = job.FinalPath,
                StorageID = job.StorageID,
                RenderStatus = job.Status,
                ErrorInfo = job.ErrorInfo,
                SourceID = job.SourceID,
                RenderingID = job.RenderingID
            };
        }

        /// <summary>
        /// Marks the message's approvals as requested, then emails each assignee. The list is a
        /// semicolon string where empty parts are dropped, so "12;34;" sends two emails. Nothing is
        /// sent when the update changes no rows.
        /// </summary>
        private void SendApprovalRequest(long userID)
        {
            try
            {
                IApprovalBL approvalBL = ProviderBL.CreateApprovalProvider(userID, _IPAddress, _Culture, _ConnStr);

                if (approvalBL.Update(_MessageID) > 0)
                {
                    string assignUserIDs = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetApprovalReqList(_MessageID);

                    foreach (string assignUserID in assignUserIDs.Split(new Char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        new Xporter(_ConnStr)
                            .SendAdhocEmail(userID, Convert.ToInt64(assignUserID), AdhocType.APPROVALREQUEST, _MessageID, true);
                    }
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(RetCode.MSG_SND_APPROVALREQ, "Failed to send approval request!", ex);
            }
        }


        public void UpdateOBResult(FaxJobOut jobOut)
        {
            try
            {
                // TAG must carry the numeric transmit id, or Convert.ToInt64 throws. Only
                // OutFaxResult OK, trimmed and in any case, counts as complete, and the raw result
                // text becomes the error info otherwise.
                JobSent job = new JobSent()
                {
                    CompletedDate = jobOut.DateOut,
                    ConnectSpeed = jobOut.ConnectSpeed,
                    ConnectTime = jobOut.ConnectTime,
                    FaxEncoding = jobOut.FaxEncoding,
                    PagesDelivered = jobOut.PagesDelivered,
                    RemoteID = jobOut.RemoteId,
                    Status = jobOut.OutFaxResult.ToUpperInvariant().Trim().Equals("OK") ? (int)TransmitStatus.Complete : (int)TransmitStatus.Failed,
                    TransmitID = Convert.ToInt64(jobOut.TAG),
                    ErrorID = jobOut.ExtendedResult,
                    ErrorInfo = jobOut.OutFaxResult.ToUpperInvariant().Trim().Equals("OK") ? string.Empty : jobOut.OutFaxResult
                };

                _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, log);

                UpdateOBResult(job);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgWatcher, ErrorLevel.Exception);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgWatcher, ErrorLevel.Exception);
                throw new GARTEVIOException(RetCode.MSG_SND_GENERIC_UPDATE_JOB_OUT, "Failed to update outbound result returned by fax agent!", ex);
            }
        }

        /// <summary>
        /// Used for non-fax address types and for failed notifications. The error id is always 0,
        /// and transmit time fills both durations.
        /// </summary>
        public void UpdateOBResult(long xmitID, int pagesDelivered, int xmitStatus, string errorInfo, int transmitTime)
        {
            try
            {
                _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, log);
                JobSent job = new JobSent()
                {
                    TransmitID = xmitID,
                    PagesDelivered = pagesDelivered,
                    Status = xmitStatus,
                    ErrorID = 0,
                    ErrorInfo = errorInfo,
                    ConnectTime = transmitTime
                };

                UpdateOBResult(job);
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgWatcher, ErrorLevel.Exception);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgWatcher, ErrorLevel.Exception);
                throw new GARTEVIOException(RetCode.MSG_SND_GENERIC_UPDATE_OTHER, "Failed to update outbound result returned by other address types!", ex);
            }
        }

        /// <summary>
        /// A ChannelUnavailable result, in any case, requeues and reschedules the job through the
        /// admin manager instead of recording a result. Otherwise the result is saved, and the
        /// provider's answer decides whether to create the next transmission attempt or to fire the
        /// notifications for the final status.
        /// </summary>
        private void UpdateOBResult(JobSent job)
        {
            if (job.ErrorInfo.Equals("ChannelUnavailable", StringComparison.InvariantCultureIgnoreCase))
            {
                IF.Dir.IAdminManager adminMgr = ProviderBP.CreateAdminManager(2001, _IPAddress);
                adminMgr.ResetQMessage(new List<long>() { job.TransmitID }, (int)ResumeType.JOB_ID, true);
                adminMgr.ResetSchMessage(new List<long>() { job.TransmitID }, (int)ResumeType.JOB_ID);
            }
            else
            {
                Transmit transmit = GetOBXmitObj(job);
                transmit = _MsgBL.UpdateOBXmit(transmit);

                if (transmit.ContinueCrXmit)
                {
                    List<Transact> xsactList = MsgHelper.GetXsactListByEvoke(transmit.TransactID, EvokeType.CreateNextXmit, _ConnStr);

                    // A further attempt is made only when exactly one transact comes back. It
                    // restarts at the page the provider gives and is marked RE-ATTEMPT.
                    if (xsactList.Count == 1)
                    {
                        Transact xsact = xsactList[0];
                        CreateOBTransmission(xsact, "RE-ATTEMPT", transmit.StartPageNo, true);
                    }
                }
                else if (transmit.ContinueNotify)
                {
                    List<Transact> aftNotifyList = MsgHelper.GetOBNotifyList(transmit.TransactID, transmit.TransmitStatus, _ConnStr);

                    if (aftNotifyList.Count > 0)
                    {
                        foreach (Transact aftNotifyXsact in aftNotifyList)
                        {
                            CreateNotification(aftNotifyXsact);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restarts delivery for a message, or for one transact when isMsg is false and the type is
        /// not RetryNotify. The message type selects which transacts to fetch, the transmit reason
        /// is SEND only for Send and RE-SEND otherwise, and matching transacts are re-rendered.
        /// Exceptions pass through unchanged.
        /// </summary>
        internal void ContinueTransmission(long id, bool isMsg, MsgTypes msgType, bool inclCompl)
        {
            try
            {
                string xmitCrType = msgType == MsgTypes.Send ? "SEND" : "RE-SEND";

                if (isMsg || msgType == MsgTypes.RetryNotify)
                {
                    EvokeType evoke = EvokeType.Normal;

                    switch (msgType)
                    {
                        case MsgTypes.ResendNotify:
                            evoke = EvokeType.ResendAllNotifyByMsg;
                            break;
                        case MsgTypes.Retry:
                            evoke = EvokeType.Retry;
                            break;
                        case MsgTypes.Resend:
                            evoke = EvokeType.Resend;
                            break;
                        case MsgTypes.Send:
                            evoke = EvokeType.Normal;
                            break;
                        default:
                            // Any type not listed, RetryNotify among them, retries notifications
                            // by message or by transact depending on isMsg.
                            evoke = isMsg ? EvokeType.RetryNotifyByMsg : EvokeType.RetryNotifyByXsact;
                            break;
                    }

                    List<Transact> xsactList = MsgHelper.GetXsactListByEvoke(id, evoke, _ConnStr);

                    if (xsactList.Count > 0)
                    {
                        if (msgType == MsgTypes.ResendNotify)
                        {
                            // ResendNotify keeps one transact per message, status, recipient name,
                            // address type and display address, in first-seen order, so duplicate
                            // notifications are not resent.
                            xsactList = xsactList.GroupBy(
                                x => new { x.MessageID, x.Status, x.RecpName, x.AddressTypeID, x.DisplayAddr })
                                .Select(y => y.FirstOrDefault())
                                .ToList();
                        }

                        // The private overload returns true only for route-failed transacts. Only
                        // then is anything re-rendered: each transact itself for RetryNotify,
                        // otherwise the message id once.
                        bool createdXmit = false;
                        foreach (Transact xsact in xsactList)
                        {
                            if (ContinueTransmission(xsact, id, msgType, inclCompl, xmitCrType))
                            {
                                createdXmit = true;

                                if (msgType == MsgTypes.RetryNotify)
                                {
                                    RerenderJob(xsact.TransactID);
                                }
                            }
                        }

                        if (createdXmit && msgType != MsgTypes.RetryNotify)
                        {
                            RerenderJob(id);
                        }
                    }
                }
                else
                {
                    Transact xsact = MsgHelper.GetXsactByID(id, _ConnStr);

                    if (ContinueTransmission(xsact, id, msgType, inclCompl, xmitCrType))
                    {
                        // Notification retries re-render the transact id itself; other types
                        // re-render the transact's message. A null transact returns false, so no
                        // re-render is attempted.
                        RerenderJob(msgType == MsgTypes.RetryNotify || msgType == MsgTypes.RetryXsactNotify ? id : xsact.MessageID);
                    }
                }
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Decides what to do with one transact. A null transact sends a failure notification. A
        /// completed transact resent for notifications gets its notification again. Completed
        /// transacts are otherwise skipped unless inclCompl. Aborted and failed ones are left
        /// alone. Route-failed ones only return true, for re-rendering. Permission and blacklist
        /// failures are checked again, and any that still apply notify the sender instead of
        /// retrying. The rest get templates and a new transmission.
        /// </summary>
        private bool ContinueTransmission(Transact xsact, long xsactID, MsgTypes msgType, bool inclCompl, string xmitCrType)
        {
            bool retVal = false;

            try
            {
                if (xsact == null)
                {
                    CreateSenderNotification(xsactID, true);
                }
                else
                {
                    if (xsact.Status == (int)XsactStatus.Completed && msgType == MsgTypes.ResendNotify)
                    {
                        Transact aftNotifyXsact = MsgHelper.GetXsactByID(xsact.TransactID, _ConnStr);
                        CreateNotification(aftNotifyXsact);
                    }
                    else if (inclCompl || (!inclCompl && xsact.Status != (int)XsactStatus.Completed))
                    {
                        if (xsact.Status != (int)XsactStatus.Aborted && xsact.Status != (int)XsactStatus.Failed)
                        {
                            if (xsact.Status == (int)XsactStatus.RouteFailed)
                            {
                                retVal = true;
                            }
                            else
                            {
                                if (xsact.Status == (int)XsactStatus.FailedNoPermssion)
                                {
                                    // Permissions are checked again for the acting user, as a
                                    // normal send for Send and as a resend otherwise. Only the
                                    // address type's own permission is checked; the international
                                    // fax rule is not applied again.
                                    SendPermission sendPerm = new SendPermission(_UserID, msgType == MsgTypes.Send ? SendType.Normal : SendType.Resend, _ConnStr);

                                    if (!sendPerm.On)
                                    {
                                        CreateSenderNotification(xsact.TransactID, true);
                                        return retVal;
                                    }
                                    else
                                    {
                                        switch (xsact.AddressTypeID)
                                        {
                                            case (int)AddressType.email:
                                                if (!sendPerm.Email)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                            case (int)AddressType.fax:
                                                if (!sendPerm.Fax)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                            case (int)AddressType.http:
                                                if (!sendPerm.Http)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                            case (int)AddressType.ftp:
                                                if (!sendPerm.Ftp)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                            case (int)AddressType.file:
                                                if (!sendPerm.File)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                            case (int)AddressType.printer:
                                                if (!sendPerm.Printer)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                            case (int)AddressType.faxraw:
                                                if (!sendPerm.RawFax)
                                                {
                                                    CreateSenderNotification(xsact.TransactID, true);
                                                    return retVal;
                                                }
                                                break;
                                        }
                                    }
                                }
                                else if (xsact.Status == (int)XsactStatus.FailedBlackList)
                                {
                                    // The stored cleansed fax address is checked against the
                                    // current blacklist, so a number removed from it can now be
                                    // retried.
                                    if (MsgHelper.IsBlackListed(_UserID, xsact.FaxCleansedAddr, _ConnStr, (int)BlackListType.Fax))
                                    {
                                        CreateSenderNotification(xsact.TransactID, true);
                                        return retVal;
                                    }
                                }

                                AssignDeliveryTemplates(xsact);
                                // A zero id means no transmit row was created, and the sender gets
                                // a failure notification.
                                if (CreateOBTransmission(xsact, xmitCrType, 1, true) == 0)
                                {
                                    CreateSenderNotification(xsact.TransactID, true);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MsgWatcher, ErrorLevel.Exception);
                throw;
            }

            return retVal;
        }

        private void RerenderJob(long sourceID)
        {
            ProviderBL.CreateRenderProvider(_UserID, _IPAddress, _Culture, _ConnStr).ReRenderJob(sourceID);
        }

        /// <summary>
        /// Merges and saves the transact's delivery template components. With none found, the
        /// transact is ended as failed, keeping its status unless it is missing or Processing, in
        /// which case Opened is used. It then throws for address types numbered below printer,
        /// while printer and higher types return quietly.
        /// </summary>
        private void AssignDeliveryTemplates(FENNOLIN.Entity.Msg.Transact xsact)
        {
            log.DebugFormat("[AssignDeliveryTemplates]TemplateID :{0}; AddressTypeID: {1}", xsact.TemplateID, xsact.AddressTypeID);

            List<RawComponent> compList = Retrieval.GetRawComponentList(xsact.TemplateID.Value, xsact.AddressTypeID, _ConnStr);

            if (compList.Count > 0)
            {
                log.DebugFormat("[AssignDeliveryTemplates]CreateTemplateComponents");
                CreateTemplateComponents(xsact, ref compList);
            }
            else
            {
                log.DebugFormat("[AssignDeliveryTemplates]NoTemplateComponents");

                int status = (int)XsactStatus.Opened;

                if (xsact.Status.HasValue)
                {
                    if (xsact.Status != (int)XsactStatus.Processing)
                    {
                        status = xsact.Status.Value;
                    }
                }

                _MsgBL.UpdateMsgOnFatal(xsact.TransactID, (int)EndStatus.Failed, xsact.CrDate, status);

                // This compares the enum's numeric values, so any address type numbered at or
                // above printer ends without an exception.
                if (xsact.AddressTypeID >= (int)AddressType.printer)
                    return;

                throw new System.Exception(String.Format("No delivery template[{0}] components found for message {1}", xsact.TemplateID, xsact.MessageID));
            }
        }

        /// <summary>
        /// Notifies about an assigned or forwarded message. A group target notifies each entry in
        /// its member list, and a user target is notified directly.
        /// </summary>
        public void SendAFNotify(long notifyUserID, long msgID, bool assign)
        {
            User user = Retrieval.GetUserByID(notifyUserID, _ConnStr);

            if (user.UserTypeID == (int)UserType.Group)
            {
                foreach (UserGroupEntry member in user.GroupEntryList)
                {
                    SendAFNotifyHelper(member.UserID, msgID, assign);
                }
            }
            else
            {
                SendAFNotifyHelper(notifyUserID, msgID, assign);
            }
        }

        private void SendAFNotifyHelper(long notifyUserID, long msgID, bool assign)
        {
            NameValueCollection additionalInfo = new NameValueCollection();
            additionalInfo.Add("NotifyType", assign ? "A" : "F");

            // TransactID carries the assigned or forwarded notify definition code, not a real
            // transact id; the shadow row and the notification lookup below are both keyed on that
            // code.
            Transact aftNotifyXsact = new Transact()
            {
                MessageID = msgID,
                NotifyUserID = notifyUserID,
                TransactID = assign ? (int)NotifyDefCode.MessageAssigned : (int)NotifyDefCode.MessageForwarded,
                AdditionalInfo = additionalInfo,
                NotifyByUserID = _UserID
            };

            ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr).CreateIBShadow(aftNotifyXsact);
            List<Transact> aftNotifyList = MsgHelper.GetAFNotifyList(msgID, aftNotifyXsact.TransactID, _ConnStr);

            foreach (Transact notifyXsact in aftNotifyList)
            {
                CreateNotification(notifyXsact);
            }
        }

        public IEnumerable<dynamic> Schedule()
        {
            return ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, log).Schedule();
        }

        /// <summary>
        /// Each queue getter builds a fresh provider and returns the next queued job for one
        /// address type. The email queue is opened with user id 2001, and the other queues with 0.
        /// </summary>
        public QJob GetEmailQueue()
        {
            return ProviderBL.CreateMsgProvider(2001, _IPAddress, _ConnStr, log).GetMsgQueue((int)AddressType.email);
        }

        public QJob GetHttpQueue()
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetMsgQueue((int)AddressType.http);
        }

        public QJob GetFtpQueue()
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetMsgQueue((int)AddressType.ftp);
        }

        public QJob GetFileQueue()
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetMsgQueue((int)AddressType.file);
        }

        public QJob GetPrintQueue()
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetMsgQueue((int)AddressType.printer);
        }

        public QJob GetInternalQueue()
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetMsgQueue((int)AddressType.internaluser);
        }

        public List<int> GetUnprocessedQueue()
        {
            return ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).GetUnprocessedQueue();
        }

        public void UpdateUnprocessedQueue(List<int> jobIds)
        {
            ProviderBL.CreateMsgProvider(0, _IPAddress, _ConnStr, log).UpdateUnprocessedQueue(jobIds);
        }

        /// <summary>
        /// Starts OCR on a pool thread when the domain's DOMAIN.OCR.ALLOW setting is a non-zero
        /// number, and returns whether it did. A non-numeric setting makes Int32.Parse throw.
        /// Returning true tells ReceiveMessage that routing will happen in OCRCallback.
        /// </summary>
        public bool DelegateOCRMsg(long domainID, long docID, int storageID, string finalPath, byte[] fileBytes)
        {
            bool delegatedStatus = false;

            if (Convert.ToBoolean(Int32.Parse(Retrieval.GetConfigValue(domainID, "DOMAIN.OCR.ALLOW", _ConnStr))))
            {
                delegatedStatus = true;

                MsgOCR ocr = new MsgOCR(this.DoMsgOCR);

                // BeginInvoke returns at once. OCRCallback runs on completion with the same
                // instance, so any instance state it reads must already be set.
                ocr.BeginInvoke(domainID, docID, storageID, finalPath, fileBytes, new AsyncCallback(OCRCallback), null);
            }

            return delegatedStatus;
        }

        private void OCRCallback(IAsyncResult result)
        {
            if (!_IsOutbound)
            {
                // EndInvoke returns DoMsgOCR's page texts, which become extra input for the
                // inbound routing rules.
                NameValueCollection ocrResult = ((MsgOCR)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate).EndInvoke(result);

                DoInboundRoute(ocrResult);
            }
        }

        /// <summary>
        /// Extracts text page by page and saves each page's text against the document. The
        /// collection keys must be page numbers. A failed page save is logged and skipped, and any
        /// other failure is logged while whatever was collected is returned, possibly empty.
        /// </summary>
        private NameValueCollection DoOCR(long documentID, byte[] inputFile, string ocrLang)
        {
            NameValueCollection dataList = new NameValueCollection();

            try
            {
                IMessageBL msgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                FENNOLIN.Network.IO.AppServer server = new AppServer();

                // An empty language defaults to eng. The data folder is the server path plus
                // Common, with a separator added only when missing: D:\srv gives D:\srv\Common\.
                OCR textExtract = new OCR()
                {
                    language = string.IsNullOrWhiteSpace(ocrLang) ? "eng" : ocrLang,
                    ServerPath = string.Format(@"{0}{1}Common\",
                        server.ServerPath,
                        server.ServerPath.Trim().EndsWith(@"\") ? "" : @"\")
                };

                dataList = textExtract.doOCR(inputFile);

                if (dataList.Count > 0)
                {
                    for (int i = 0; i < dataList.Count; i++)
                    {
                        int pageNo = Convert.ToInt32(dataList.GetKey(i).Trim());
                        string textData = dataList.Get(i).Trim();

                        try
                        {
                            msgBL.CreateMsgContent(documentID, pageNo, textData);
                        }
                        catch (System.Exception ex)
                        {
                            LoggerManager.LogError(_ConnStr, ex, ErrorGroup.OCR, ErrorLevel.Normal);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.OCR, ErrorLevel.Major);
            }

            return dataList;
        }

        #endregion

        #region delegation

        /// <summary>
        /// Uses the given TIF bytes or, when null, reads the file at finalTifPath in the given
        /// storage. When neither yields bytes, it logs "No image found!" and returns an empty
        /// collection, so routing still runs without OCR text.
        /// </summary>
        private NameValueCollection DoMsgOCR(long domainID, long documentID, int storageID, string finalTifPath, byte[] tifFile)
        {
            NameValueCollection dataList = new NameValueCollection();

            byte[] file = tifFile;

            if (file == null)
            {
                IDocRetrieval docRetrBL = ProviderBL.CreateDocRetrProvider(_ConnStr);
                DocStore storage = docRetrBL.GetDocStoreByID(storageID);
                string filePath = new FENNOLIN.BL.UT.Doc.Storage(storage, finalTifPath, true).ExtendedFilePath;

                FileMetaInfo fileInfo = DocHelper.GetFileInfo(filePath);

                if (fileInfo != null)
                    file = fileInfo.FileBytes;

            }

            if (file == null)
            {
                LoggerManager.LogError(_ConnStr, new System.Exception("No image found!"), ErrorGroup.OCR, ErrorLevel.Exception);
            }
            else
            {
                dataList = DoOCR(documentID, file, Retrieval.GetConfigValue(domainID, "DOMAIN.OCR.LANGUAGE", _ConnStr));
            }

            return dataList;
        }

        #endregion

        #region message form actions

        /// <summary>
        /// Stores an annotated image of a message and points its render row at the new file. Null
        /// fileBytes does nothing beyond the storage check. A missing storage or render row, or an
        /// empty uploaded name, throws. Every error is logged in the message form group and
        /// rethrown.
        /// </summary>
        public void SaveAnnotatedFile(long msgId, byte[] fileBytes, long userID, long delegatorID)
        {
            IRenderBL renderBL = ProviderBL.CreateRenderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            bool isMessage = true;
            string annotatedFileName = string.Empty;

            try
            {
                FENNOLIN.BL.UT.Doc.Storage store = Retrieval.GetMsgStorage(msgId, isMessage, _ConnStr);

                if (store == null)
                    throw new System.Exception(string.Format("Storage not found for {0} ID [{1}]", isMessage ? "Message" : "Transaction", msgId.ToString()));

                if (fileBytes != null)
                {
                    try
                    {
                        annotatedFileName = DocHelper.UploadAnnotationDoc(store.ExtendedFilePathWithDocStore, fileBytes);
                    }
                    catch (System.Exception exc)
                    {
                        LoggerManager.LogError(_ConnStr, exc, ErrorGroup.FileService, ErrorLevel.Verbose);
                        throw new GARTEVIOException(RetCode.DOC_UPLOAD_FAILED, "Failed to upload document to server!", exc);
                    }

                    FENNOLIN.Entity.Msg.Render render = renderBL.FindRenderByMessageId(msgId);

                    if (render != null && !string.IsNullOrEmpty(annotatedFileName))
                    {
                        // Only the last backslash-separated part of the render path is replaced.
                        // For example, store\77\4711.tif with uploaded name NEW.tif gives
                        // store\77\NEW.tif.
                        string[] pathParts = render.FullPath.Split(new string[] { "\\" }, StringSplitOptions.None);
                        pathParts[pathParts.Length - 1] = annotatedFileName;
                        string newFullPath = string.Join("\\", pathParts);

                        renderBL.UpdateOpFileNameRenderTable(render.RenderingID, annotatedFileName, newFullPath);
                    }
                    else
                    {
                        throw new System.Exception("Render data not found!");
                    }

                    LoggerManager.LogMessageHistory((int)FolderHist.MessageAnnotated, userID, delegatorID > 0 ? delegatorID.ToString() : "", "", msgId, _ConnStr);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MessageForm, ErrorLevel.Major);
                throw;
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.MessageForm, ErrorLevel.Major);
                throw;
            }
        }
        #endregion message form actions

        #region message form actions - plb

        /// <summary>
        /// Splits a fax into new messages, one for each page set in the request. Each set's TIF
        /// pages are fetched, a split message and its dependency are created, the file is uploaded
        /// to the output storage under the new document id, and the split document row and a
        /// history entry are saved. Returns the number of messages created, which is also logged
        /// against the source message.
        /// </summary>
        public int SplitDocument(SplitMessageRequest request)
        {
            var pagesSplit = 0;

            try
            {
                // Instances made with the IP-only constructor have no message provider yet, so one
                // is made here.
                if (_MsgBL == null)
                {
                    _MsgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                }


                foreach (int[] splitPages in request.SplitPages)
                {
                    int pageCount;
                    // The page set picks which pages go into this split, and pageCount receives
                    // the resulting page count. No bytes ends the split with
                    // FileNotFoundException.
                    byte[] fileBytes = MsgBytes.GetMsgFileInBytes(request.MessgeId, _UserID, true, DownloadFileType.TIF, splitPages.ToList(), true, false, out pageCount, _ConnStr);
                    if (fileBytes == null)
                        throw new System.IO.FileNotFoundException("Fax not found");

                    SplitMessage splitMsg = new SplitMessage()
                    {
                        MessgeId = request.MessgeId,
                        MID = Guid.NewGuid().ToString("N")
                    };
                    splitMsg = _MsgBL.CreateSplitMessage(splitMsg);

                    SplitMessageDependency dependency = new SplitMessageDependency()
                    {
                        MessageId = request.MessgeId,
                        MsgTransactId = splitMsg.OutputTransactId,
                        NewMessageId = splitMsg.OutputMessageId,
                        UserMsgId = request.UserMessageId
                    };
                    dependency = _MsgBL.CreateSplitMessageDependency(dependency);

                    DocStore outputStore = Retrieval.GetDocStore(splitMsg.OutputStorageId, _ConnStr);
                    FENNOLIN.BL.UT.Doc.Storage msgStore = Retrieval.GetMsgStorage(request.MessgeId, true, _ConnStr);

                    // The extension is taken from the source message's stored file, so the split
                    // copy keeps the same file type.
                    string extension = System.IO.Path.GetExtension(new ExtPathParser(msgStore.ExtendedFilePath).FilePath);
                    string fileName = Guid.NewGuid().ToString("N");

                    msgStore = new FENNOLIN.BL.UT.Doc.Storage(outputStore, $@"{dependency.OutputDocumentId.ToString()}{extension}", true)
                    {
                        IncludeFolder = _MessageID.ToString() //including folder path
                    };

                    DocHelper.UploadDoc(msgStore.ExtendedFilePathWithDocStore, fileBytes, request.MessgeId, string.Empty);

                    SplitMessageDocs splitDoc = new SplitMessageDocs()
                    {
                        MessageId = splitMsg.MessgeId,
                        DocumentId = splitMsg.OutputDocumentId,
                        TransactId = splitMsg.OutputTransactId,
                        NewDocumentId = dependency.OutputDocumentId,
                        NewMessageId = splitMsg.OutputMessageId,
                        NewTransactId = dependency.OutputMsgTransactId,
                        FileSize = fileBytes.Length,
                        FileName = fileName,
                        FileExt = extension,
                        StorageId = splitMsg.OutputStorageId,
                        AttachSourcePath = msgStore.ExtendedFilePathWithDocStore,
                        PageCount = pageCount,
                        FinalPath = System.IO.Path.Combine(msgStore.FolderPath, msgStore.FilePath),
                        AddrType = dependency.OutputAddrType,
                        NewMsgTransmitID = dependency.OutputNewMsgTransmitId
                    };
                    _MsgBL.CreateSplitMessageDoc(splitDoc);

                    LoggerManager.LogMessageHistory((int)FolderHist.SplitMessage, _UserID, request.DelegatorId != 0 ? request.DelegatorId.ToString() : "", $"Split message from {request.MessgeId}", splitMsg.OutputMessageId, _ConnStr);
                    pagesSplit++;
                }
            }
            catch (GARTEVIOException e)
            {
                // Other GARTEVIO errors end the loop without rethrowing, and the count so far is
                // still logged and returned.
                if (e.ErrorCode == RetCode.MSG_SND_GENERIC)
                    throw new GARTEVIOException(0, "Error on splitting", e.ExceptionObj);
            }
            catch
            {
                throw;
            }

            LoggerManager.LogMessageHistory((int)FolderHist.SplitMessage, _UserID, request.DelegatorId != 0 ? request.DelegatorId.ToString() : "", $"Split to {pagesSplit} new message(s)", request.MessgeId, _ConnStr);
            return pagesSplit;
        }

        #endregion

        /// <summary>
        /// Returns the source message's TIF built from the given page list, or null when the list
        /// is empty.
        /// </summary>
        public byte[] GetMessageFileByte(long sourceMsgID, List<int> DeselectedPages)
        {
            byte[] bytes = null;

            if (DeselectedPages.Count > 0)
            {

                bytes = MsgBytes.GetMsgFileInBytes(sourceMsgID, _UserID, true, DownloadFileType.TIF, DeselectedPages, true, false, _ConnStr, false);

            }

            return bytes;
        }

        /// <summary>
        /// Reads a message's whole TIF and uploads it to the given storage, named after documentId
        /// plus the source file's extension. Returns a new 32-digit GUID string, and throws
        /// FileNotFoundException when the message file cannot be read.
        /// </summary>
        public string MigrateMessageFile(int outputStorageId, long messageId, long documentId)
        {
            byte[] fileBytes = MsgBytes.GetMsgFileInBytes(messageId, _UserID, true, DownloadFileType.TIF, new List<int>(), true, false, out var pageCount, _ConnStr);
            if (fileBytes == null)
                throw new System.IO.FileNotFoundException("Fax not found");
            var store = Retrieval.GetDocStore(outputStorageId, _ConnStr);

            var transferredMsgStore = Retrieval.GetMsgStorage(messageId, true, _ConnStr);

            string extension = System.IO.Path.GetExtension(new ExtPathParser(transferredMsgStore.ExtendedFilePath).FilePath);
            var fileName = Guid.NewGuid().ToString("N");

            var outgoingStore = new FENNOLIN.BL.UT.Doc.Storage(store, $@"{documentId.ToString()}{extension}", true)
            {
                IncludeFolder = _MessageID.ToString() //including folder path
            };

            DocHelper.UploadDoc(outgoingStore.ExtendedFilePathWithDocStore, fileBytes, messageId, string.Empty);
            return fileName;
        }

        /// <summary>
        /// Route state kept between ReceiveMessage and DoInboundRoute. The defaults only avoid
        /// nulls; ReceiveMessage replaces every property except FileBytes.
        /// </summary>
        private class InboundRoute
        {
            public long PrevMsgID { get; set; }

            public Transact Xsact { get; set; } = new Transact();

            public List<FENNOLIN.Entity.Msg.BarCode> BCList { get; set; } = new List<FENNOLIN.Entity.Msg.BarCode>();

            public List<long> IntUserList { get; set; } = new List<long>();

            public Transmit Xmit { get; set; } = new Transmit();

            public DateTime DateIn { get; set; } = DateTime.UtcNow;

            public byte[] FileBytes { get; set; }
        }
    }
}
