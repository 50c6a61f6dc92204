/*
 * Declares the read side for messages: grid queries over user and domain mailboxes, lookups of a
 * message and everything hanging off it, approval queries, and checks of a user's access to a
 * message. IDs narrow step by step: a long message ID leads to xsact IDs (resolved to Transact by
 * GetXsactByID), and an xsact ID leads to transmits, which are fetched by xmit ID plus address
 * type ID. Paged grid methods share one shape: page number, page size, sort field and sort
 * direction go in, one page of rows comes back as IEnumerable<object>, and the total count comes
 * back through out itemCount.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Sdk;
using System.Collections.Specialized;

namespace FENNOLIN.BL.IF.Data
{
    public interface IMsgRetrieval
    {
        #region Grid
        IEnumerable<object> GetUserMsgDt(long userID, int folderID, string quickSearch, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        /// <summary>
        /// Unlike GetUserMsgDt it takes no folderID, so the quick search is not narrowed to a
        /// folder by any parameter.
        /// </summary>
        IEnumerable<object> GetUserSearchMsgDt(long userID, string quickSearch, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        /// <summary>
        /// Most text filters come paired with a fix flag (msgNo/fixMsgNo, subject/fixSubject and so
        /// on). fromDate, toDate, status, msgType, isFailed, isHeld and keywords have no such flag.
        /// isFailed, isHeld, isPrinted and isSave are strings, not bools. With this many adjacent
        /// strings and bools, swapping two arguments of the same type still compiles, so check
        /// positions when editing calls.
        /// </summary>
        IEnumerable<object> SearchUserMsgDt(long userID, string fromDate, string toDate, string msgNo, string msgId, string trackValue, string recpName, string faxAddr, string email, string localCSID, string subject, string status, string msgType, string isFailed, string isHeld, string routingInfo, string keywords, bool fixMsgNo, bool fixMsgId, bool fixSubject, bool fixTrackValue, bool fixRecpName, bool fixFaxAddr, bool fixEmail, bool fixLocalCSID, bool fixRoutingInfo, string isPrinted, string isSave, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount, CultureInfo ci);
        /// <summary>
        /// Takes the same filters as SearchUserMsgDt. In place of the single userID it starts with
        /// domainID, inclSubDomain and a userName/fixUserName pair.
        /// </summary>
        IEnumerable<object> SearchDomainMsgDt(long domainID, bool inclSubDomain, string userName, bool fixUserName, string fromDate, string toDate, string msgNo, string msgId, string trackValue, string recpName, string faxAddr, string email, string localCSID, string subject, string status, string msgType, string isFailed, string isHeld, string routingInfo, string keywords, bool fixMsgNo, bool fixMsgId, bool fixSubject, bool fixTrackValue, bool fixRecpName, bool fixFaxAddr, bool fixEmail, bool fixLocalCSID, bool fixRoutingInfo, string isPrinted, string isSave, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount, CultureInfo ci);
        #endregion
        #region Message
        OBMessage GetOBMessageByID(long msgID);
        Message GetMessageByXsact(long xsactID);
        /// <summary>
        /// GetMessageInfoByID and GetMsgDetailsByID have identical signatures and the same
        /// MsgDetails return type, so only the name tells them apart.
        /// </summary>
        MsgDetails GetMessageInfoByID(long msgID);
        MsgDetails GetMsgDetailsByID(long msgID);
        MessageDetails GetMessageDetailsByID(long msgID);
        /// <summary>
        /// This method and GetUserMsgByUserMsgId both return MessageDetails2. One is keyed by
        /// message plus user, the other by a single user message ID.
        /// </summary>
        MessageDetails2 GetMessageDetailsByMIDnUID(long msgID, long userID);
        MessageDetails2 GetUserMsgByUserMsgId(long userMsgId);
        string GetMessageStatusByID(long msgID);
        List<Component> GetComponentListByXsact(long xsactID);
        List<OBRecipient> GetRecpListByMsg(long msgID);
        Transact GetXsactByID(long xsactID);
        long GetXsactIDByMsgAndSeq(long msgID, int seq);
        /// <summary>
        /// The parent lookups take xsactID first and msgID second. GetAFNotifyList below takes them
        /// in the opposite order, and because both are long a swap compiles silently.
        /// </summary>
        List<Transact> GetNotifyListByParent(long xsactID, long msgID);
        IEnumerable<object> GetNotifyDtByParent(long xsactID, long msgID);
        bool IsFailedNotifyListByParent(long xsactID, long msgID);
        /// <summary>
        /// Pages with skip/take rather than pageNum/pageSize. CountNotifyDetailsListByParent takes
        /// the same two IDs and supplies the total.
        /// </summary>
        List<XsactDetails> GetNotifyDetailsListByParent(long xsactID, long msgID, int skip, int take);
        int CountNotifyDetailsListByParent(long xsactID, long msgID);
  		long Get1stXsactIDByMsg(long msgID);
        List<Transact> GetXsactListByEvoke(long evokeSourceID, int evokeType);
        List<Transact> GetIBNotifyList(long xsactID, int xmitStatus);
        List<Transact> GetOBNotifyList(long xsactID, int xmitStatus);
        List<Transact> GetAFNotifyList(long msgID, long xsactID);
        XsactDetails GetXsactDetailsByID(long xsactID);
        List<OBNotify> GetRecpNotifyList(long xsactID);
		List<TransactionDetails> GetXsactDetailsListByMsg(long msgID);
        /// <summary>
        /// Pages with skip/take, and CountXsactDetailsListByMsgPage gives the total for the same
        /// message.
        /// </summary>
        List<TransactionDetails> GetXsactDetailsListByMsgPage(long msgID, int skip, int take);
        int CountXsactDetailsListByMsgPage(long msgID);
        List<XsactDetails> GetXsactListByMsg(long msgID);
        string GetXsactFilePath(long xsactID);
        List<Transmit> GetXmitListByXsact(long xsactID);
        IEnumerable<object> GetXmitDtByXsact(long xsactID);
        Transmit GetXmitByIDAndAddrType(long xmitID, int addrTypeID);
        XmitDetails GetXmitDetailsByID(long xmitID, int addrTypeID);
        TransmissionDetails GetXmitDetailsByIDAndAddrType(long xmitID, int addrTypeID);
        IEnumerable<object> GetMsgHistory(long msgID);
        Owner GetOwnerByUserMsg(long userMsgID);
        /// <summary>
        /// forViewer's default of false is compiled into each caller, so changing it here does not
        /// affect callers that are not rebuilt.
        /// </summary>
        Owner GetOwnerByMsgAndUser(long msgID, long userID, bool forViewer = false);
        List<TrackRec> GetTrackRecListByMsg(long msgID);
        IEnumerable<object> GetTrackRecDtByMsg(long msgID);
        int GetCountTrackRec(long msgID);
        TrackRec GetTrackRecByID(long trackRecID);
        List<OBDocument> GetDocListByMsg(long msgID);
        List<BarCode> GetBarCodeListByMsg(long msgID);
        /// <summary>
        /// Differs from GetBarCodeListByMsg only in letter case, and returns the distinct Barcode
        /// type rather than BarCode.
        /// </summary>
        List<Barcode> GetBarcodeListByMsg(long msgID);
        IEnumerable<object> GetMessageInSchedule(int addrTypeID);
        IEnumerable<object> GetMessageInQueue(int addrTypeID);
        bool IsMsgAccessibleBy(long userID, long msgID);
        bool IsMsgOwnBy(long userID, long msgID);
        /// <summary>
        /// Takes msgID before userID, while the neighbouring access checks take userID first. Both
        /// are long, so swapped arguments still compile.
        /// </summary>
        bool IsMessageDeleted(long msgID, long userID);
        bool IsMessagePermitted(long userID, long msgID);
        /// <summary>
        /// NameValueCollection can hold several values under one key.
        /// </summary>
        NameValueCollection GetPathStorageByMsg(long msgID);
        NameValueCollection GetPathStorageByXsact(long xsactID);
        bool IsMsgConvertionFit(long msgID);
        IEnumerable<object> GetApprovalGrid(long userID, int appFilter, string quickSearch, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        Approval GetApprovalByID(long approvalReqID);
        NameValueCollection GetApprovalCountByApprover(long userID);
        int GetTotalApprovalCount(long userID);
        /// <summary>
        /// Takes the message ID as a string, while other message lookups here take a long.
        /// </summary>
        string GetApprovalReqID(string msgID);
        int GetMessageApprovalStatus(long messageId);
        List<WFRenderJob> GetFailedRenderByJob(long jobID);
        string[] GetMessageIDList(long userID, int folderID, int isRead, string startDate, string endDate, bool sortDesc, int maxResults, int downloadOption);
        /// <summary>
        /// Shares GetMessageIDList's filters and adds pageNum, but has no page size; maxResults is
        /// the only bound.
        /// </summary>
        IEnumerable<object> GetMessageList(long userID, int folderID, int isRead, string startDate, string endDate, bool sortDesc, int maxResults, int downloadOption, int pageNum);
        int GetNewMsgCount(long userID, int folderID);
        string GetMsgStatus(long msgID);
        string GetTokenValue(string tokenName, string delimiter, IDictionary tokenSetValues);
        List<KeyValuePair<string, string>> GetTokenList(string delimiter, IDictionary tokenSetValues);
        IEnumerable<object> GetMessageContent(long xsactID);
        string GetApprovalReqList(long messageID);
        /// <summary>
        /// Returns an int rather than a bool, unlike IsFailedNotifyListByParent.
        /// </summary>
        int IsNotifySuccess(long xsactID, long msgID);
        IEnumerable<object> GetReplyGrid(long userID, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount);
        string GetMessageIdByMid(string mid);
        #endregion
    }
}
