/*
 * The client integration calls resolve user, folder and domain names to IDs, check that the acting
 * user owns the message concerned, turn the SDK shapes (documents, recipients, address details,
 * configs) into entity objects, and pass them to the user, admin and message managers or the
 * business-layer retrievals. Every call acts for _UserID, which a constructor or AuthenticateUser
 * sets, so one of these must have run before any other call. The helper properties build a new
 * manager or provider on each access, so no state is carried between calls except _UserID. Sending
 * runs from the object-array SendMessage, through the parallel-array SendMessage or
 * DelegateMessage, into Send. Failures surface as GARTEVIOException with a code that names the
 * lookup that failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.IF;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.Msg;
using FENNOLIN.BP.Retr;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;
using UserConfig = FENNOLIN.Entity.Sdk.UserConfig;

namespace FENNOLIN.BP.Dir
{
    using AddressType = FENNOLIN.Entity.Sdk.AddressType;
    using BPAddressType = FENNOLIN.BP.AddressType;

    /// <summary>
    /// The client integration (public API) calls. Each acts for AuthenticatedUID and hands the
    /// work to the user, admin and message managers and the retrievals of the business layer.
    /// </summary>
    public class SDKManager : ISDKManager
    {
        /// <summary>
        /// Handed on to every manager and provider built here.
        /// </summary>
        private readonly string _IPAddress;
        private readonly DbConnectionString _ConnStr;
        /// <summary>
        /// Zero until set. With the two-argument constructor the calls act for user 0 until
        /// AuthenticateUser succeeds.
        /// </summary>
        private long _UserID;

        public SDKManager(string ipAddress, DbConnectionString connStr)
        {
            _IPAddress = ipAddress;
            _ConnStr = connStr;
        }

        /// <summary>
        /// Sets the acting user directly. This constructor checks no credentials.
        /// </summary>
        public SDKManager(long userID, string ipAddress, DbConnectionString connStr) : this(ipAddress, connStr)
        {
            _UserID = userID;
        }

        /// <summary>
        /// Throws LoginInvalid when the name and password do not validate, so this constructor
        /// never yields an instance with an unchecked user.
        /// </summary>
        public SDKManager(string username, string password, string ipAddress, DbConnectionString connStr) : this(ipAddress, connStr)
        {
            AuthenticateUser(username, password);
        }

        public long AuthenticatedUID { get { return _UserID; } }

        #region Helpers
        /// <summary>
        /// Each access builds a new manager bound to the current _UserID. A call that uses Usr
        /// twice works with two separate instances.
        /// </summary>
        private IUserManager Usr { get { return ProviderBP.CreateUserManager(_UserID, _IPAddress); } }

        /// <summary>
        /// Like Usr, this builds a new AdminManager for the current _UserID on each access.
        /// </summary>
        private AdminManager Adm { get { return new AdminManager(_UserID, _IPAddress, _ConnStr); } }

        private IMsgRetrieval MsgRetr { get { return ProviderBL.CreateMsgRetrProvider(_ConnStr); } }

        private IUsrRetrieval UsrRetr { get { return ProviderBL.CreateUsrRetrProvider(_ConnStr); } }

        /// <summary>
        /// The lookup returns an ID of 0 or below for an unknown name. Those IDs count as not
        /// found, and the error carries the name that was given.
        /// </summary>
        private long UserIDOf(string userName)
        {
            long userID = UsrRetr.GetUserIDByName(userName);
            if (userID <= 0)
                throw new GARTEVIOException(ErrorCodeRef.UsnNotFound, string.Format("User {0} not found!", userName));
            return userID;
        }

        /// <summary>
        /// The copy of the message that ownername (else the authenticated user) owns.
        /// </summary>
        private Owner OwnerOf(long msgID, string ownername = null)
        {
            // A null or blank ownername means the authenticated user's own copy.
            long userID = string.IsNullOrWhiteSpace(ownername) ? _UserID : UserIDOf(ownername);
            Owner owner = MsgRetr.GetOwnerByMsgAndUser(msgID, userID);
            // A null owner means that user holds no copy of the message. The throw also serves as
            // the access check: callers that ignore the returned owner call OwnerOf only for this
            // throw.
            if (owner == null)
                throw new GARTEVIOException(ErrorCodeRef.IsMsgAccessible, "Message not found!");
            return owner;
        }

        /// <summary>
        /// Folder ID by its name in the user's message folder tree; case is ignored.
        /// </summary>
        private int FolderIDOf(string folderName)
        {
            // If two folders differ only by case, the first one in tree order wins.
            var folder = new XmlRetrieval(_UserID).GetTreeViewDataList(XmlTypes.Message)
                .FirstOrDefault(f => string.Equals(f.Name, folderName, StringComparison.OrdinalIgnoreCase));
            if (folder == null)
                throw new GARTEVIOException(ErrorCodeRef.GetMsgFolders, string.Format("Folder {0} not found!", folderName));
            return (int)folder.ID;
        }

        /// <summary>
        /// Returns default(T) (null, false or 0) for a null array or an index past its end, so the
        /// trailing parallel arrays may be shorter than the one that sets the count. For example,
        /// with three names and recpRawFax = { true }, recipients 2 and 3 are not raw.
        /// </summary>
        private static T At<T>(T[] arr, int i) { return (arr == null || i >= arr.Length) ? default(T) : arr[i]; }

        private static string ToXml(object obj)
        {
            // A null object becomes the empty string, not an XML document.
            if (obj == null) return string.Empty;
            using (StringWriter writer = new StringWriter())
            {
                // Serializes by the runtime type, so a derived object is written with its own
                // members.
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        /// <summary>
        /// The SDK's address types as the address type IDs of the directory.
        /// </summary>
        internal static List<ContactAddress> ToAddressList(IEnumerable<AddressDetail> addressList, int preferAddrType)
        {
            // A null list yields an empty list. Sequence follows list order from 1. The canonical
            // address is the text as given, not parsed. Every address whose type ID equals
            // preferAddrType is marked primary, so two e-mails with the preferred type both become
            // primary.
            return (addressList ?? Enumerable.Empty<AddressDetail>()).Select((a, i) => new ContactAddress()
            {
                AddressID = a.AddressID,
                AddressTypeID = (int)a.AddrType,
                DisplayAddress = a.Address,
                CanonicalAddress = a.Address,
                IsPrimary = a.IsPrimary || (int)a.AddrType == preferAddrType,
                NOR = a.NotifyOnReceive,
                NOS = a.NotifyOnSend,
                Sequence = i + 1
            }).ToList();
        }
        #endregion

        public long AuthenticateUser(string userName, string password)
        {
            IUsrRetrieval usrRetr = UsrRetr;
            // A failed check throws before _UserID changes, so an earlier authenticated user stays
            // in place.
            if (!usrRetr.ValidateUser(userName, password))
                throw new GARTEVIOException(ErrorCodeRef.LoginInvalid, ErrorDescRef.LoginInvalid);
            // The ID is looked up only after validation succeeds. This method and the overloads
            // that take a name are the only places here that set _UserID.
            _UserID = usrRetr.GetUserIDByName(userName);
            return _UserID;
        }

        #region Messages
        public OBMsgCreated SendMessage(string senderName, string senderCompName, string subject, string note, string billingCode, int priority, string scheduleDate,
            bool isOnHold, bool mss, bool msf, bool msb, bool useDefaultNotify, bool useDefaultCP, MsgDocument[] documents, MsgRecipient[] recipients,
            MsgTracking[] trackings, string delegatorUsn, PresetAgent[] presetAgents, bool byPassRender)
        {
            // Null inputs become empty arrays, so the Select calls below never meet null and the
            // send goes ahead with no items of that kind.
            documents = documents ?? new MsgDocument[0];
            recipients = recipients ?? new MsgRecipient[0];
            trackings = trackings ?? new MsgTracking[0];
            presetAgents = presetAgents ?? new PresetAgent[0];
            // Splits each group of objects into parallel arrays that line up by index, the shape
            // Send reads.
            string[] trackLabel = trackings.Select(t => t.TrackLabel).ToArray(), trackValue = trackings.Select(t => t.TrackValue).ToArray();
            string[] recpName = recipients.Select(r => r.Name).ToArray(), recpComp = recipients.Select(r => r.CompName).ToArray(), recpAddr = recipients.Select(r => r.Address).ToArray(), recpNotify = recipients.Select(r => r.NotifyAddr).ToArray();
            bool[] recpRaw = recipients.Select(r => r.IsRawFax).ToArray(), recpRRF = recipients.Select(r => r.IsRRFOn).ToArray(), recpRRS = recipients.Select(r => r.IsRRSOn).ToArray();
            // A null path becomes "", which Send treats as no path given, so that document is then
            // fetched from bytes or looked up by name.
            string[] docName = documents.Select(d => d.Name).ToArray(), docPath = documents.Select(d => d.Path ?? string.Empty).ToArray();
            // Boxed to object to match the documentBytes parameter. Send casts each entry back
            // with "as byte[]".
            object[] docBytes = documents.Select(d => (object)d.Bytes).ToArray();
            bool[] docMerge = documents.Select(d => d.IsMerge).ToArray();
            int[] agentID = presetAgents.Select(p => p.AgentID).ToArray(), presetType = presetAgents.Select(p => p.PresetType).ToArray(), presetValue = presetAgents.Select(p => p.PresetValue).ToArray();

            // A blank delegatorUsn sends as the authenticated user. Otherwise the message is sent
            // as delegatorUsn and the authenticated user is recorded as the delegate.
            return string.IsNullOrWhiteSpace(delegatorUsn)
                ? SendMessage(senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, msb, useDefaultNotify, useDefaultCP,
                    trackLabel, trackValue, recpName, recpComp, recpAddr, recpRaw, recpNotify, recpRRF, recpRRS, docName, docPath, docBytes, docMerge, agentID, presetType, presetValue, byPassRender)
                : DelegateMessage(delegatorUsn, senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, msb, useDefaultNotify, useDefaultCP,
                    trackLabel, trackValue, recpName, recpComp, recpAddr, recpRaw, recpNotify, recpRRF, recpRRS, docName, docPath, docBytes, docMerge, agentID, presetType, presetValue, byPassRender);
        }

        public OBMsgCreated SendMessage(string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate, int priority,
            bool isOnHold, bool mss, bool msf, bool msb, bool useDefaultNotify, bool useDefaultCP, string[] trackLabel, string[] trackValue, string[] recpName,
            string[] recpCompName, string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName,
            string[] documentPath, object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender)
        {
            // A delegator ID of 0 means no delegate, because Send sets DelegatorID only when the
            // value is above 0.
            return Send(_UserID, 0, senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, msb, useDefaultNotify, useDefaultCP,
                trackLabel, trackValue, recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn, documentName, documentPath, documentBytes,
                documentIsMerge, agentID, presetType, presetValue, byPassRender);
        }

        /// <summary>
        /// Sent as userName, with the authenticated user recorded as the delegate.
        /// </summary>
        public OBMsgCreated DelegateMessage(string userName, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate,
            int priority, bool isOnHold, bool mss, bool msf, bool msb, bool useDefaultNotify, bool useDefaultCP, string[] trackLabel, string[] trackValue, string[] recpName,
            string[] recpCompName, string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName,
            string[] documentPath, object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender)
        {
            // UserIDOf throws for an unknown userName before anything is built or sent.
            return Send(UserIDOf(userName), _UserID, senderName, senderCompName, subject, note, billingCode, scheduleDate, priority, isOnHold, mss, msf, msb, useDefaultNotify,
                useDefaultCP, trackLabel, trackValue, recpName, recpCompName, recpAddress, recpRawFax, recpNotifyAddr, recpIsRRFOn, recpIsRRSOn, documentName, documentPath,
                documentBytes, documentIsMerge, agentID, presetType, presetValue, byPassRender);
        }

        /// <summary>
        /// Builds the message from the parallel arrays (items of a group line up by index) and
        /// sends it through UserManager.SendSDKMessage; the preset agents are then stored per
        /// recipient sequence.
        /// </summary>
        private OBMsgCreated Send(long userID, long delegatorID, string senderName, string senderCompName, string subject, string note, string billingCode, string scheduleDate,
            int priority, bool isOnHold, bool mss, bool msf, bool msb, bool useDefaultNotify, bool useDefaultCP, string[] trackLabel, string[] trackValue, string[] recpName,
            string[] recpCompName, string[] recpAddress, bool[] recpRawFax, string[] recpNotifyAddr, bool[] recpIsRRFOn, bool[] recpIsRRSOn, string[] documentName,
            string[] documentPath, object[] documentBytes, bool[] documentIsMerge, int[] agentID, int[] presetType, int[] presetValue, bool byPassRender)
        {
            // Null texts become empty strings, so the message never carries null in these fields.
            OBMessage msg = new OBMessage()
            {
                SenderName = senderName ?? string.Empty, SenderCompName = senderCompName ?? string.Empty, Subject = subject ?? string.Empty, Notes = note ?? string.Empty,
                BillingCode = billingCode ?? string.Empty, ScheduleDate = scheduleDate ?? string.Empty, Priority = priority, HoldPreview = isOnHold,
                UseDefaultNotify = useDefaultNotify, NotifySendSuccess = mss, NotifySendFailed = msf, NotifySendBatch = msb
            };

            List<TrackRec> trackList = new List<TrackRec>();
            // trackLabel sets the count. A label without a matching value gets "". Each track
            // record carries the sending user, which is the delegator's user when delegating.
            for (int i = 0; i < (trackLabel ?? new string[0]).Length; i++)
                trackList.Add(new TrackRec() { DisplayLabel = trackLabel[i], TrackValue = At(trackValue, i) ?? string.Empty, UserID = userID });

            List<OBRecipient> recpList = new List<OBRecipient>();
            // recpName sets the count. A recipient beyond the end of recpAddress gets a null
            // address and is skipped below.
            for (int i = 0; i < (recpName ?? new string[0]).Length; i++)
            {
                string address = (At(recpAddress, i) ?? string.Empty).Trim();
                // A blank address skips the recipient silently, with no error.
                if (string.IsNullOrWhiteSpace(address)) continue;
                bool isRaw = At(recpRawFax, i);
                // A raw fax number bypasses TelcoParser and is used verbatim as both display and
                // canonical address. Any other address goes through TelcoParser.
                FENNOLIN.BL.UT.Parser.AddrParser parser = isRaw ? null : new FENNOLIN.BL.UT.Parser.TelcoParser(address);
                OBRecipient recp = new OBRecipient()
                {
                    Name = (recpName[i] ?? string.Empty).Trim(), CompanyName = At(recpCompName, i) ?? string.Empty,
                    AddressType = (int)(isRaw ? BPAddressType.faxraw : BPAddressType.fax),
                    DisplayAddr = parser == null ? address : parser.DisplayAddr, CanonicalAddr = parser == null ? address : parser.CanonicalAddr,
                    IsRRFOn = At(recpIsRRFOn, i), IsRRSOn = At(recpIsRRSOn, i)
                };
                // The whole notify string is parsed as one e-mail address. It is not split on ';'
                // or ',' as DataManipulate.GetNotifyAddrList does, so each recipient gets at most
                // one notice address here.
                string notify = At(recpNotifyAddr, i);
                if (!string.IsNullOrWhiteSpace(notify))
                {
                    var eparser = new FENNOLIN.BL.UT.Parser.EmailParser(notify.Trim());
                    recp.NotifyList.Add(new OBNotify() { AddressTypeID = (int)BPAddressType.email, DisplayAddress = eparser.DisplayAddr, CanonicalAddress = eparser.CanonicalAddr });
                }
                recpList.Add(recp);
            }

            IDocRetrieval docRetr = ProviderBL.CreateDocRetrProvider(_ConnStr);
            List<OBDocument> docList = new List<OBDocument>();
            if (useDefaultCP)
            {
                // The setting holds a document ID. Empty means no cover page, and a non-numeric
                // value makes Convert.ToInt64 throw a FormatException.
                string cp = Retrieval.GetConfigValue(userID, "USER.DEFAULT.COVER.PAGE", _ConnStr);
                Document cover = string.IsNullOrEmpty(cp) ? null : docRetr.GetDocByID(Convert.ToInt64(cp));
                if (cover != null)
                    docList.Add(new OBDocument() { DocType = DocTypes.StandardDoc, DocumentID = cover.DocumentID, FileName = cover.FileName, IsMerge = true, Sequence = 1 });
            }
            for (int i = 0; i < (documentName ?? new string[0]).Length; i++)
            {
                string path = (At(documentPath, i) ?? string.Empty).Trim();
                byte[] bytes = At(documentBytes, i) as byte[];
                // With neither bytes nor a path, the name refers to a stored document.
                if (bytes == null && string.IsNullOrWhiteSpace(path))
                {
                    // The user's own document of that name is preferred. Failing that, any
                    // document of that name is taken. If neither exists, DocumentNotFound is
                    // thrown and nothing is sent.
                    Document doc = docRetr.GetDocByNameUser(documentName[i].Trim(), userID) ?? docRetr.GetDocByName(documentName[i].Trim());
                    if (doc == null)
                        throw new GARTEVIOException(ErrorCodeRef.DocumentNotFound, string.Format("Document {0} not found!", documentName[i]));
                    // A stored document keeps its own merge flag (null counts as false).
                    // documentIsMerge is ignored for it.
                    docList.Add(new OBDocument() { DocType = (DocTypes)doc.DocTypeID, DocumentID = doc.DocumentID, FileName = doc.FileName, IsMerge = doc.IsMerge ?? false, Sequence = docList.Count + 1 });
                }
                else
                {
                    // Bytes win over a path. With bytes the caller's name is the file name;
                    // otherwise the file is read from the path on this server and named after it,
                    // and File.ReadAllBytes throws if it cannot read the file.
                    docList.Add(new OBDocument()
                    {
                        DocType = DocTypes.Attachment, FileName = bytes != null ? documentName[i] : Path.GetFileName(path),
                        FileBytes = bytes ?? File.ReadAllBytes(path), IsMerge = At(documentIsMerge, i), Sequence = docList.Count + 1
                    });
                }
            }

            IUserManager usr = ProviderBP.CreateUserManager(userID, _IPAddress);
            // Set only for delegated sends, before the message goes out, so the manager records
            // the delegate.
            if (delegatorID > 0) usr.DelegatorID = delegatorID;
            OBMsgCreated created = usr.SendSDKMessage(msg, docList, recpList, trackList, byPassRender);

            // Agents are stored after the send because they need the new MessageID.
            var agentBL = ProviderBL.CreateAgentProvider(userID, _IPAddress, _ConnStr);
            for (int i = 0; i < (agentID ?? new int[0]).Length; i++)
                if (agentID[i] > 0)
                    agentBL.CreatePresetAgent(created.MessageID, i + 1, agentID[i], At(presetType, i), At(presetValue, i));
            return created;
        }

        public byte[] DownloadMessage(long id, bool isMsg, int deliveryNum, string downloadType, int startPageIndex, int[] excludedPageList, string ownername = null)
        {
            // The file is read as the owner's user when ownername is given.
            long userID = string.IsNullOrWhiteSpace(ownername) ? _UserID : UserIDOf(ownername);
            // Only a message ID is checked for ownership. With isMsg false the ID is used as
            // given.
            if (isMsg) OwnerOf(id, ownername);
            // A positive deliveryNum picks that delivery's transaction ID; for example,
            // deliveryNum 2 reads the second delivery. Otherwise the message ID itself is the
            // source.
            long sourceID = (isMsg && deliveryNum > 0) ? MsgRetr.GetXsactIDByMsgAndSeq(id, deliveryNum) : id;
            // Only "pdf", in any case and with blanks trimmed, gives PDF. Anything else, null
            // included, gives TIF.
            DownloadFileType fileType = "pdf".Equals((downloadType ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase) ? DownloadFileType.PDF : DownloadFileType.TIF;
            List<int> deselect = (excludedPageList ?? new int[0]).ToList();
            // Pages before startPageIndex are deselected as well. For example, startPageIndex 3
            // with excludedPageList { 5 } deselects pages 5, 1 and 2. A startPageIndex of 1 or
            // less adds nothing.
            for (int page = 1; page < startPageIndex; page++)
                if (!deselect.Contains(page)) deselect.Add(page);
            // The third argument is true only for a message read as a whole, not for a delivery or
            // a non-message ID.
            byte[] bytes = MsgBytes.GetMsgFileInBytes(sourceID, userID, isMsg && deliveryNum <= 0, fileType, deselect, true, false, _ConnStr);
            // The mark comes after the bytes are read, so a failed read leaves the message
            // unmarked.
            if (isMsg) ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, null).MarkAsDownloaded(id);
            return bytes;
        }

        public MessageDetails2 GetMessageDetail(long msgID, string ownername = null)
        {
            // Details are read for the owning user's copy, which is ownername's copy when one is
            // named.
            return MsgRetr.GetMessageDetailsByMIDnUID(msgID, OwnerOf(msgID, ownername).UserID);
        }

        public MessageDetails2 GetMessageDetailByUserMsgId(long userMsgId)
        {
            return MsgRetr.GetUserMsgByUserMsgId(userMsgId);
        }

        public string GetMessageDetails(long msgID)
        {
            OwnerOf(msgID);
            // Any message the user owns is returned serialized to XML. A null result gives "".
            return ToXml(MsgRetr.GetMsgDetailsByID(msgID));
        }

        public string GetMessageStatus(long msgID)
        {
            // OwnerOf throws for a message the user does not own, so the status is read only for
            // owned messages.
            OwnerOf(msgID);
            return MsgRetr.GetMessageStatusByID(msgID);
        }

        public bool IsMessageDeleted(long msgID)
        {
            return MsgRetr.IsMessageDeleted(msgID, _UserID);
        }

        /// <summary>
        /// The SDK's action codes: 1 delete (to trash), 2 retry failed, 3 cancel, 4 forward to
        /// usnList, 5 assign to usnList. Returns the names the action reports, ';' separated.
        /// </summary>
        public string PerformMsgAction(int actionID, long msgID, string[] usnList = null, string ownername = null)
        {
            // Every action runs on the copy owned by ownername, or by the authenticated user when
            // none is named.
            Owner owner = OwnerOf(msgID, ownername);
            // All names are resolved before any action runs, so one unknown name throws and
            // nothing is changed.
            List<long> userList = (usnList ?? new string[0]).Select(UserIDOf).ToList();
            // The manager acts as the owning user, not as the caller.
            IUserManager usr = ProviderBP.CreateUserManager(owner.UserID, _IPAddress);
            List<string> result = null;
            switch (actionID)
            {
                case 1: usr.MoveMsgToTrash(owner); break;
                case 2: usr.RetryFailedMsg(owner); break;
                case 3: result = usr.CancelMsg(owner); break;
                case 4: usr.ForwardMsgToUser(owner, userList); break;
                case 5: usr.AssignMsg(owner, userList); break;
                default: throw new GARTEVIOException(ErrorCodeRef.MsgActDel, string.Format("Unknown message action {0}!", actionID));
            }
            // Only cancel reports names. The other actions return "success", and a cancel that
            // reports an empty list returns "".
            return result == null ? "success" : string.Join(";", result);
        }

        public string[] GetMessageList(string folder, int isRead, string startDate, string endDate, bool sortDesc, int maxResults, int downloadOption)
        {
            // FolderIDOf throws for an unknown folder name before anything is queried.
            return MsgRetr.GetMessageIDList(_UserID, FolderIDOf(folder), isRead, startDate, endDate, sortDesc, maxResults, downloadOption);
        }

        public IEnumerable<object> GetMessageList(string folder, int isRead, string startDate, string endDate, bool sortDesc, int maxResults, int downloadOption, int pageNum)
        {
            return MsgRetr.GetMessageList(_UserID, FolderIDOf(folder), isRead, startDate, endDate, sortDesc, maxResults, downloadOption, pageNum);
        }

        /// <summary>
        /// markAsType: 1 downloaded, 2 read, 3 unread.
        /// </summary>
        public void MarkMessage(long msgID, int markAsType)
        {
            // The ownership check runs for every type. A markAsType other than 1, 2 or 3 then
            // changes nothing and raises no error.
            Owner owner = OwnerOf(msgID);
            switch (markAsType)
            {
                case 1: ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _ConnStr, null).MarkAsDownloaded(msgID); break;
                case 2: Usr.MarkMsgAsRead(owner); break;
                case 3: Usr.MarkMsgAsUnread(owner); break;
            }
        }

        /// <summary>
        /// Process signs 2 to 6 mean the owner has opened the message (as the message queries
        /// read them).
        /// </summary>
        public bool IsMessageRead(long msgID)
        {
            // A null sign counts as 1, unread. For example, sign 4 gives true and sign 7 gives
            // false.
            int sign = OwnerOf(msgID).ProcessSignID ?? 1;
            return sign >= 2 && sign <= 6;
        }

        /// <summary>
        /// One page (1-based) of a delivery (xsactSeq, 0 for the received message itself) as a
        /// PNG scaled to width (0 keeps the size).
        /// </summary>
        public byte[] GetMessageImage(long id, int xsactSeq, int page, int width)
        {
            OwnerOf(id);
            long sourceID = xsactSeq > 0 ? MsgRetr.GetXsactIDByMsgAndSeq(id, xsactSeq) : id;
            int pageCount;
            // The whole TIFF is fetched with no pages deselected, and one frame is picked from it
            // below.
            byte[] tiff = MsgBytes.GetMsgFileInBytes(sourceID, _UserID, xsactSeq <= 0, DownloadFileType.TIF, new List<int>(), true, false, out pageCount, _ConnStr);
            using (System.Drawing.Image img = System.Drawing.Image.FromStream(new MemoryStream(tiff)))
            {
                // The page is clamped to the frame range. Page 0 or below shows the first page,
                // and a page past the end shows the last.
                img.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, Math.Max(0, Math.Min(page - 1, img.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page) - 1)));
                // The height keeps the aspect ratio. For example, a 1000 by 1400 page at width 500
                // gives 500 by 700. The long product keeps large sizes from overflowing int.
                int w = width > 0 ? width : img.Width, h = width > 0 ? (int)((long)img.Height * width / img.Width) : img.Height;
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(img, w, h))
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }

        public bool ApproveMessage(long msgID, bool approve, string notes)
        {
            // The approval request is found by the message ID as text. An empty result returns
            // false and changes nothing.
            string reqID = MsgRetr.GetApprovalReqID(msgID.ToString());
            if (string.IsNullOrWhiteSpace(reqID)) return false;
            // A non-numeric request ID would make Convert.ToInt64 throw here.
            if (approve) Usr.ApproveMsg(Convert.ToInt64(reqID), notes ?? string.Empty);
            else Usr.DisapproveMsg(Convert.ToInt64(reqID), notes ?? string.Empty);
            return true;
        }

        public bool UpdateMessageSubject(long msgID, string subject)
        {
            // The ownership check throws for a foreign message before any change. The true result
            // means only that no exception occurred.
            OwnerOf(msgID);
            Usr.UpdateMessageSubject(msgID, subject);
            return true;
        }

        public string[] GetMsgFolders()
        {
            // Folder names come back in tree order, the same list FolderIDOf searches.
            return new XmlRetrieval(_UserID).GetTreeViewDataList(XmlTypes.Message).Select(f => f.Name).ToArray();
        }

        public MsgTracking[] GetTrackRecords(long msgID)
        {
            OwnerOf(msgID);
            // Maps each stored track record to the SDK shape, keeping its ID so that
            // UpdateTrackRecord can address it.
            return MsgRetr.GetTrackRecListByMsg(msgID).Select(t => new MsgTracking() { TrackID = t.TrackRecID, TrackLabel = t.DisplayLabel, TrackValue = t.TrackValue }).ToArray();
        }

        public void UpdateTrackRecord(long msgID, long trackID, string trackValue)
        {
            OwnerOf(msgID);
            // Only the value is replaced. The label and the other fields of the stored record are
            // saved back unchanged.
            TrackRec rec = MsgRetr.GetTrackRecByID(trackID);
            rec.TrackValue = trackValue;
            Usr.SaveMsgTrackRec(msgID, new List<TrackRec> { rec });
        }

        public void MoveMessage(long msgID, string folderName)
        {
            // C# evaluates arguments left to right, so an unknown message is reported before an
            // unknown folder.
            Usr.MoveMsgListToFolder(new List<Owner> { OwnerOf(msgID) }, FolderIDOf(folderName));
        }
        #endregion

        #region Address books and contacts
        public int CreateAddrBook(string addrBookName) { return Usr.CreateAddrBook(addrBookName); }

        public void UpdateAddrBook(int addrBookID, string addrBookName) { Usr.RenameAddrBook(addrBookID, addrBookName); }

        public void DeleteAddrBook(int addrBookID) { Usr.DeleteAddrBook(addrBookID); }

        /// <summary>
        /// Reads the address book list of the authenticated user.
        /// </summary>
        public string[] GetAddressBookList() { return new ObjRetrieval(_UserID).GetAddressBookList(); }

        public IEnumerable<object> GetUserAddrBookPagination(int maxResult, int page, string search)
        {
            return ProviderBL.CreateABRetrProvider(_ConnStr).GetUserAddrBookPagination(_UserID, maxResult, page, search);
        }

        public long CreateContact(int addrBookID, string displayName, string firstName, string middleName, string lastName, string compName, AddressType preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, List<AddressDetail> addressList, string format)
        {
            // Contact ID 0 marks a new contact, and the ID returned is the one that was saved.
            return SaveContact(0, addrBookID, displayName, firstName, middleName, lastName, compName, preferAddressType, visibility, description, notifyOnFailed, notifyOnSuccess, addressList);
        }

        public void UpdateContact(long contactID, int addrBookID, string displayName, string firstName, string middleName, string lastName, string compName, AddressType preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, List<AddressDetail> addressList, string format)
        {
            // The given contactID selects the record to overwrite, with the same mapping as for a
            // new contact.
            SaveContact(contactID, addrBookID, displayName, firstName, middleName, lastName, compName, preferAddressType, visibility, description, notifyOnFailed, notifyOnSuccess, addressList);
        }

        private long SaveContact(long contactID, int addrBookID, string displayName, string firstName, string middleName, string lastName, string compName, AddressType preferAddressType,
            int visibility, string description, bool notifyOnFailed, bool notifyOnSuccess, List<AddressDetail> addressList)
        {
            // The contact is always saved under the authenticated user.
            Contact contact = new Contact()
            {
                ContactID = contactID, AddrBookID = addrBookID, UserID = _UserID, DisplayName = displayName, FirstName = firstName, MiddleName = middleName, LastName = lastName,
                CompName = compName, PreferAddressTypeID = (int)preferAddressType, VisibilityID = visibility, Desc = description, IsRRFOn = notifyOnFailed, IsRRSOn = notifyOnSuccess
            };
            List<ContactAddress> addrList = ToAddressList(addressList, (int)preferAddressType);
            // Every address copies the contact's display name and company, so the address rows
            // match the contact.
            addrList.ForEach(a => { a.DisplayName = displayName; a.CompanyName = compName; });
            return Usr.SaveContact(contact, addrList);
        }

        public void MoveContact(List<long> contactList, int newAddrBookID) { Usr.MoveContactList(contactList, newAddrBookID); }

        public void DeleteContact(long contactID) { Usr.DeleteContactList(new List<long> { contactID }); }

        public Contact GetContact(long contactID) { return new ObjRetrieval(_UserID).GetContact(contactID); }

        public string[] GetContactList(int addrBookID)
        {
            // Each row is read as a name-to-value dictionary under the key "xDisplayName".
            // Convert.ToString turns a null value into "".
            return ProviderBL.CreateABRetrProvider(_ConnStr).GetContactDtByAddrBook(addrBookID)
                .Select(r => Convert.ToString(((IDictionary<string, object>)r)["xDisplayName"])).ToArray();
        }

        /// <summary>
        /// Serializes the contact found for this ID. A null contact gives "".
        /// </summary>
        public string GetContactDetails(long contactID) { return ToXml(GetContact(contactID)); }

        public IEnumerable<object> GetContactByAddrBookPagination(int addrBookID, int[] addrTypeID, bool isContactGroup, string search, int maxResult, int pageNum)
        {
            return ProviderBL.CreateABRetrProvider(_ConnStr).GetContactByAddrBookPagination(addrBookID, addrTypeID, isContactGroup, search, maxResult, pageNum);
        }

        public IEnumerable<ContactAddress> GetContactAddress(long contactID)
        {
            return ProviderBL.CreateABRetrProvider(_ConnStr).GetAddrListByContact(contactID);
        }

        public string[] GetCoverPageList()
        {
            // Keeps only the cover-page documents from the user's shared list and returns their
            // names.
            return new ObjRetrieval(_UserID).GetSharedDocList().Where(d => d.DocTypeID == (int)DocTypes.CoverPage).Select(d => d.DocName).ToArray();
        }
        #endregion

        #region Documents
        public IEnumerable<object> GetDocumentFolders_Pagination(int maxResult, int page, string search)
        {
            return ProviderBL.CreateDocRetrProvider(_ConnStr).GetDocumentFolders_Pagination(_UserID, maxResult, page, search);
        }

        public IEnumerable<object> GetDocuments_Pagination(int folderID, int maxResult, int page, string search)
        {
            return ProviderBL.CreateDocRetrProvider(_ConnStr).GetDocuments_Pagination(_UserID, folderID, maxResult, page, search);
        }

        public void SaveDocument(Document document) { Usr.SaveDocument(document); }

        public void DeleteDocument(long documentID, int folderID) { Usr.DeleteDocList(new List<long> { documentID }); }
        #endregion

        #region Users
        public long CreateUser(string domainName, string userName, string password, int roleID, bool isExternalAuth, bool isActive, string displayName, string firstName,
            string middleName, string lastName, string companyName, int preferAddrType, string email, string fax, string rawFax, bool NOR, bool NOS, string desc, string callerID,
            string csid, IIdentityCollaborator collaborator, Microsoft.AspNet.Identity.UserLoginInfo loginInfo = null, bool SentEmailConfirmation = true)
        {
            // Only non-blank addresses are added, in the order e-mail, fax, raw fax, so
            // ToAddressList numbers them 1 to 3 in that order. The notify flags are set only on
            // the e-mail address.
            List<AddressDetail> addresses = new List<AddressDetail>();
            if (!string.IsNullOrWhiteSpace(email)) addresses.Add(new AddressDetail() { Address = email, AddrType = AddressType.Email, NotifyOnReceive = NOR, NotifyOnSend = NOS });
            if (!string.IsNullOrWhiteSpace(fax)) addresses.Add(new AddressDetail() { Address = fax, AddrType = AddressType.Fax });
            if (!string.IsNullOrWhiteSpace(rawFax)) addresses.Add(new AddressDetail() { Address = rawFax, AddrType = AddressType.RawFax });
            return CreateUser(domainName, userName, password, roleID, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName, preferAddrType,
                desc, addresses.ToArray(), callerID, csid, collaborator, loginInfo, SentEmailConfirmation);
        }

        public long CreateUser(string domainName, string userName, string password, int roleID, bool isExternalAuth, bool isActive, string displayName, string firstName,
            string middleName, string lastName, string companyName, AddressType preferAddrType, string desc, AddressDetail[] addressList, string callerID, string csid,
            IIdentityCollaborator collaborator)
        {
            // This overload passes no login info and always asks for the e-mail confirmation.
            return CreateUser(domainName, userName, password, roleID, isExternalAuth, isActive, displayName, firstName, middleName, lastName, companyName, (int)preferAddrType,
                desc, addressList, callerID, csid, collaborator, null, true);
        }

        private long CreateUser(string domainName, string userName, string password, int roleID, bool isExternalAuth, bool isActive, string displayName, string firstName,
            string middleName, string lastName, string companyName, int preferAddrType, string desc, AddressDetail[] addressList, string callerID, string csid,
            IIdentityCollaborator collaborator, Microsoft.AspNet.Identity.UserLoginInfo loginInfo, bool sentEmailConfirmation)
        {
            // The domain name is resolved before the user is built, and the ID returned is used as
            // is.
            long domainID = ProviderBL.CreateDmnRetrProvider(_ConnStr).GetDomainIDByName(domainName);
            User user = new User()
            {
                DomainID = domainID, UserName = userName, PasswordX = password, RoleID = roleID, IsExternalAuth = isExternalAuth ? 1 : 0, IsUserActive = isActive ? 1 : 0,
                Name = displayName, Description = desc, UserLoginInfo = loginInfo, SentEmailConfirmation = sentEmailConfirmation,
                UserContact = new Contact() { DisplayName = displayName, FirstName = firstName, MiddleName = middleName, LastName = lastName, CompName = companyName, PreferAddressTypeID = preferAddrType }
            };
            List<FENNOLIN.Entity.Cfg.UserConfig> config = new List<FENNOLIN.Entity.Cfg.UserConfig>();
            // Each setting is written only when given, so blank values leave the defaults in
            // place.
            if (!string.IsNullOrWhiteSpace(callerID)) config.Add(new FENNOLIN.Entity.Cfg.UserConfig() { ConfigID = "FAX.SEND.LOCAL.CALLERID", ConfigValue = callerID });
            if (!string.IsNullOrWhiteSpace(csid)) config.Add(new FENNOLIN.Entity.Cfg.UserConfig() { ConfigID = "FAX.SEND.LOCAL.CSID", ConfigValue = csid });
            // The collaborator goes to AdminManager.SaveUser together with the user, the addresses
            // and the settings.
            return Adm.SaveUser(collaborator, user, ToAddressList(addressList, preferAddrType), config);
        }

        public void UpdateUser(long userID, bool isExternalAuth, bool isActive, string displayName, string firstName, string middleName, string lastName, string companyName,
            int preferAddrType, string email, string desc, AddressDetail[] addressList, UserConfig[] config, int role, IIdentityCollaborator colaborator)
        {
            // The stored user is loaded first, so fields this call does not set keep their stored
            // values.
            User user = Retrieval.GetUserByID(userID, _ConnStr);
            user.IsExternalAuth = isExternalAuth ? 1 : 0;
            user.IsUserActive = isActive ? 1 : 0;
            user.Name = displayName;
            user.Description = desc;
            // A role of 0 or below keeps the current role.
            if (role > 0) user.RoleID = role;
            // A user without a self contact keeps only the user-level changes above.
            if (user.UserContact != null)
            {
                user.UserContact.DisplayName = displayName; user.UserContact.FirstName = firstName; user.UserContact.MiddleName = middleName;
                user.UserContact.LastName = lastName; user.UserContact.CompName = companyName; user.UserContact.PreferAddressTypeID = preferAddrType;
            }
            // The address list and the settings are passed in full, converted by ToAddressList and
            // ToUserConfig.
            Adm.SaveUser(colaborator, user, ToAddressList(addressList, preferAddrType), ToUserConfig(userID, config));
        }

        private static List<FENNOLIN.Entity.Cfg.UserConfig> ToUserConfig(long userID, UserConfig[] config)
        {
            // The SDK's ConfigName becomes the config ID. A null array gives an empty list.
            return (config ?? new UserConfig[0]).Select(c => new FENNOLIN.Entity.Cfg.UserConfig() { UserID = userID, ConfigID = c.ConfigName, ConfigValue = c.ConfigValue }).ToList();
        }

        public void UpdateUserConfig(long userID, UserConfig[] config) { Adm.SaveUserConfig(ToUserConfig(userID, config)); }

        public void MoveUser(string user, string domainName)
        {
            // The user is resolved before the domain, and the move is made as a one-item list.
            Adm.MoveUserList(new List<long> { UserIDOf(user) }, ProviderBL.CreateDmnRetrProvider(_ConnStr).GetDomainIDByName(domainName));
        }

        public void DeleteUser(string user, IIdentityCollaborator collaborator)
        {
            // UserIDOf throws for an unknown name before anything is deleted.
            long userID = UserIDOf(user);
            Adm.DeleteUser(userID);
            // The identity is removed only after the user is deleted, so a failing DeleteUser
            // leaves the identity in place.
            collaborator.DeleteIdentity(userID);
        }

        public void SetUserActive(long userID, bool setToActive) { SetUserListActive(new[] { userID.ToString() }, setToActive); }

        public bool SetUserListActive(string[] userIDList, bool setToActive)
        {
            // Every ID is parsed before any change, so one non-numeric entry throws a
            // FormatException and no user is changed.
            List<long> list = (userIDList ?? new string[0]).Select(id => Convert.ToInt64(id)).ToList();
            if (setToActive) Adm.SetUserListToActive(list); else Adm.SetUserListToInactive(list);
            // The result is always true. Failures come as exceptions.
            return true;
        }

        public List<User> GetUserList(string domain)
        {
            return UsrRetr.GetUserListByDomain(ProviderBL.CreateDmnRetrProvider(_ConnStr).GetDomainIDByName(domain));
        }

        public UserDetails GetUserDetails(string user, IIdentityCollaborator identity)
        {
            long userID = UserIDOf(user);
            // An unknown name has already thrown in UserIDOf. A null details object is returned
            // without addresses.
            UserDetails details = UsrRetr.GetUserDetailsByID(userID);
            // The user's own addresses, from the self contact.
            if (details != null)
                details.Addresses = ProviderBL.CreateABRetrProvider(_ConnStr).GetSelfAddrListByUser(userID).Select(a => new AddressDetail()
                {
                    AddressID = a.AddressID, Address = a.DisplayAddress, AddrType = (FENNOLIN.Entity.Sdk.AddressType)a.AddressTypeID,
                    IsPrimary = a.IsPrimary ?? false, NotifyOnReceive = a.NOR ?? false, NotifyOnSend = a.NOS ?? false
                }).ToList();
            return details;
        }

        public Task<bool> UpdatePasswordAsync(string userId, string oldPassword, string newPassword, IIdentityCollaborator collaborator)
        {
            // Handled entirely by the collaborator. This method adds no check of its own.
            return collaborator.UpdatePasswordAsync(userId, oldPassword, newPassword);
        }

        public Task<bool> ResetUserListPwdAsync(string[] userIDList, string newPwd, IIdentityCollaborator collaborator)
        {
            // Handled entirely by the collaborator, which receives the ID list as given.
            return collaborator.ResetUsersPasswordAsync(userIDList, newPwd);
        }

        public IEnumerable<object> SearchUsersPagination(int pageNum, int pageSize, string orderByField, OrderBy orderByType, long domainID, bool inclSubDomain, string userName,
            string displayName, string firstName, string lastName, string preferAddr, string compName, YesNoOption isActive, YesNoOption isSync, YesNoOption isExtAuth, out int itemCount)
        {
            GridRetrieval grid = new GridRetrieval(_UserID);
            IEnumerable<object> rows = grid.SearchUserDt(pageNum, pageSize, orderByField, orderByType, domainID, inclSubDomain, userName, displayName, firstName, lastName,
                preferAddr, compName, isActive, isSync, isExtAuth);
            // ItemCount is read after the search, which fills it, so this assignment must stay
            // after SearchUserDt.
            itemCount = grid.ItemCount;
            return rows;
        }
        #endregion

        #region Inbound routes and domains
        /// <summary>
        /// Routes faxes that meet condition1 and/or (isAndOperator) condition2 to the user;
        /// conditionN picks the route token (an index into the inbound route types) and
        /// conditionExpN its pattern.
        /// </summary>
        public void CreateIBRouteRule(string forwardedUserName, int condition1, string conditionExp1, bool isAndOperator, int condition2, string conditionExp2, bool isActive, int priority)
        {
            // The tokens are the keys of the inbound route type list in list order, trimmed. A
            // condition is an index into this list, and one outside it throws.
            List<string> tokens = ProviderBL.CreateFaxRetrProvider(_ConnStr).GetIBRouteTypeList().Keys.Cast<object>().Select(k => k.ToString().Trim()).ToList();
            // For example, condition1 0 with "123" gives "<token 0> = 123". An OR with condition2
            // 1 and "abc" then gives "<token 0> = 123 OR <token 1> = abc".
            string routeBy = string.Format("{0} = {1}", tokens[condition1], conditionExp1);
            // The second condition is added only when conditionExp2 is not blank. condition2 and
            // isAndOperator are otherwise ignored.
            if (!string.IsNullOrWhiteSpace(conditionExp2))
                routeBy = string.Format("{0} {1} {2} = {3}", routeBy, isAndOperator ? "AND" : "OR", tokens[condition2], conditionExp2);
            // The route always points to an internal user, stored as the user ID in text form.
            Adm.SaveIBRoute(new IBRoute()
            {
                DestTypeID = (int)BPAddressType.internaluser, DestExprID = UserIDOf(forwardedUserName).ToString(), RouteByString = routeBy, IsActive = isActive, Priority = priority
            });
        }

        public Rules SearchIBRouteRules(string input)
        {
            Rules rules = new Rules();
            // A null filter becomes "".
            foreach (IBRoute route in ProviderBL.CreateFaxRetrProvider(_ConnStr).FilterIBRouteRuleList(input ?? string.Empty))
                rules.IBRouteRules.Add(new IBRouteRule()
                {
                    RouteID = route.IBRouteID, Priority = route.Priority, IsActive = route.IsActive, IsLoopBack = route.AllowLoopBack ?? false,
                    IsTimeBasedRouting = route.IsRestrict, RouteByString = route.RouteByString, ForwardAddress = route.DestExprValue ?? route.DestExprID
                });
            return rules;
        }

        public void DisabledIBRouteRule(int routeID) { SetIBRouteActive(routeID, false); }

        public void EnableIBRouteRule(int routeID) { SetIBRouteActive(routeID, true); }

        private void SetIBRouteActive(int routeID, bool isActive)
        {
            // Read, change and save, so the rule's other fields keep their stored values.
            IBRoute route = ProviderBL.CreateFaxRetrProvider(_ConnStr).GetInboundRouteByID(routeID);
            route.IsActive = isActive;
            Adm.SaveIBRoute(route);
        }

        public void DeleteIBRouteRule(int routeID) { Adm.DeleteIBRoute(routeID); }

        public string[] GetDomainList()
        {
            // Only domains under the authenticated user's reach are listed, by name.
            return ProviderBL.CreateDmnRetrProvider(_ConnStr).GetChildDomainListByUser(_UserID).Select(d => d.DomainName).ToArray();
        }

        public long SaveDomain(Domain domain) { return Adm.SaveDomain(domain); }

        /// <summary>
        /// The fax settings of the user, read from its configuration by the setting IDs.
        /// </summary>
        public UserFaxSetting GetUserFaxSetting(string user)
        {
            long userID = UserIDOf(user);
            List<FENNOLIN.Entity.Cfg.UserConfig> cfg = UsrRetr.GetFaxSetting(userID);
            // The setting IDs are matched case-insensitively, and a missing setting gives "".
            Func<string, string> v = id => { var c = cfg.Find(x => x.ConfigID.Equals(id, StringComparison.OrdinalIgnoreCase)); return c == null ? string.Empty : c.ConfigValue; };
            return new UserFaxSetting()
            {
                UserID = userID, CountryCode = v("FAX.SEND.COUNTRY.CODE"), AreaCode = v("FAX.SEND.AREA.CODE"), DialPrefix = v("FAX.SEND.DIAL.PREFIX"),
                DialPrefixRule = v("FAX.SEND.DIAL.PREFIX.RULE"), DialSuffix = v("FAX.SEND.DIAL.SUFFIX"), DialSuffixRule = v("FAX.SEND.DIAL.SUFFIX.RULE"),
                LocalCSID = v("FAX.SEND.LOCAL.CSID"), LocalCallerID = v("FAX.SEND.LOCAL.CALLERID"), Resolution = v("FAX.SEND.RESOLUTION"), FaxHeader = v("FAX.SEND.HEADER")
            };
        }

        public void SetUserMFPSyncID(string user, string mfpSyncID) { Usr.SetUserMFPSyncID(user, mfpSyncID); }

        public IEnumerable<object> GetMfpAddressBooks(IIdentityCollaborator identity, string user, string addressBookType, int pageNum, int pageSize, string search)
        {
            // The address books are read for the named user, and UserIDOf throws for an unknown
            // name.
            return ProviderBL.CreateABRetrProvider(_ConnStr).GetMfpAddressBooks(UserIDOf(user), addressBookType, pageNum, pageSize, search);
        }

        /// <summary>
        /// Only an address book the user can see (one of its MFP address books) is read.
        /// </summary>
        public IEnumerable<object> GetMfpContacts(IIdentityCollaborator identity, string user, int addrBookId, string addressType, int pageNum, int pageSize, string search)
        {
            var abRetr = ProviderBL.CreateABRetrProvider(_ConnStr);
            // An address book that is not among the user's MFP address books yields an empty
            // result rather than an error.
            if (!abRetr.GetMfpAddressBooks(UserIDOf(user), addrBookId).Any())
                return Enumerable.Empty<object>();
            return abRetr.GetMfpContacts(addrBookId, addressType, pageNum, pageSize, search);
        }
        #endregion
    }
}
