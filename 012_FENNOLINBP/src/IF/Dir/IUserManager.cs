/*
 * Declares the per-user operations of the business layer, on top of IDirManager. They cover
 * sending messages by several routes, acting on one message or a list of them, transaction
 * actions, and managing personal folders, address books, document folders, the user's own profile
 * and uploaded preview documents. Each send method takes the same four inputs, a message plus
 * document, recipient and tracking-record lists, and adds its own trailing option. DelegatorID and
 * DelgProfileID can only be set, so a caller assigns them as state on the instance before making
 * the other calls.
 */
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using System.Collections.Generic;

namespace FENNOLIN.BP.IF.Dir
{
    public interface IUserManager : IDirManager
    {
        /// <summary>
        /// Write-only: no getter is declared, so a caller cannot read the value back through this
        /// interface, and the same holds for DelgProfileID.
        /// </summary>
        long DelegatorID { set; }
        int DelgProfileID { set; }

        //Message
        OBMsgCreated SendPDMessage(OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList);
        /// <summary>
        /// byPassRender is the only argument that SendPDMessage does not take.
        /// </summary>
        OBMsgCreated SendSDKMessage(OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList, bool byPassRender);
        /// <summary>
        /// tag defaults to an empty string, so callers that have no tag can leave it out.
        /// </summary>
        OBMsgCreated SendGatewayMessage(OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList, string tag="");
        /// <summary>
        /// The extra SendType argument is what sets this route apart from the other send methods.
        /// </summary>
        OBMsgCreated SendWebMessage(OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList, SendType sendType);
        /// <summary>
        /// Returns void, unlike the Send methods, so no OBMsgCreated reaches the caller; sendAsOne
        /// is passed in as a plain flag.
        /// </summary>
        void BroadcastMessage(OBMessage msg, List<OBDocument> docList, List<OBRecipient> recpList, List<TrackRec> trackList, bool sendAsOne);
        /// <summary>
        /// The move, trash and read-state list methods take Owner entries, while the print and
        /// approval list methods take long IDs.
        /// </summary>
        void MoveMsgListToFolder(List<Owner> msgList, int folderID);
        void MoveMsgListToTrash(List<Owner> msgList);
        /// <summary>
        /// Returns the file as bytes to the caller, whereas PrintMsgListNetwork returns an int.
        /// </summary>
        byte[] PrintMsgListLocal(List<long> msgList, DownloadFileType fileType, bool skipBrokenPage);
        int PrintMsgListNetwork(List<long> msgList, int printerID, string pageSize, bool printBanner);
        void ApproveMsgList(List<long> approvalList);
        void DisapproveMsgList(List<long> approvalList);
        void MarkMsgListAsRead(List<Owner> msgList);
        void MarkMsgListAsUnread(List<Owner> msgList);
        void UpdateMessageSubject(long messageId, string subject);
        void DeleteMsgPermanently(Owner msg);
        void DeleteMsg(Owner msg);
        void ForwardMsgToUser(Owner msg, List<long> userList);
        /// <summary>
        /// deselectPages holds int page entries; the list-based print methods above take no such
        /// argument.
        /// </summary>
        byte[] PrintMsgLocal(long msgID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage);
        byte[] SaveMsgFile(long msgID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage);
        int PrintMsgNetwork(long msgID, int printerID, string pageSize, bool printBanner, List<int> deselectPages);
        /// <summary>
        /// Returns a list of strings, the only single-message action here that returns data.
        /// </summary>
        List<string> CancelMsg(Owner msg);
        void PauseMsg(Owner msg);
        void ResumeMsg(Owner msg);
        void RetryFailedMsg(Owner msg);
        void AssignMsg(Owner msg, List<long> userList);
        /// <summary>
        /// Takes an approval request ID and a reply text, while ApproveMsgList takes IDs only.
        /// </summary>
        void ApproveMsg(long appReqID, string reply);
        void DisapproveMsg(long appReqID, string reply);
        void SaveMsgTrackRec(long msgID, List<TrackRec> trackList);
        void MoveMsgToTrash(Owner msg);
        void MarkMsgAsRead(Owner msg);
        void MarkMsgAsUnread(Owner msg);
        void RetryMsgFailedNotify(Owner msg);

        //Transaction
        byte[] PrintXsactLocal(long xsactID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage);
        byte[] SaveXsactFile(long xsactID, DownloadFileType fileType, List<int> deselectPages, bool skipBrokenPage);
        int PrintXsactNetwork(long xsactID, int printerID, string pageSize, bool printBanner, List<int> deselectPages);
        List<string> CancelXsact(long xsactID);
        void PauseXsact(long xsactID);
        void ResumeXsact(long xsactID);
        void RetryFailedXsact(long xsactID);
        void RetryXsactFailedNotify(long xsactID);
        /// <summary>
        /// Takes the same single xsactID as RetryXsactFailedNotify.
        /// </summary>
        void RetryFailedNotify(long xsactID);

        //Personal Folder
        int CreatePersonalFolder(string folderName, int parentFolderID);
        void RenamePersonalFolder(int folderID, string folderName);
        void DeletePersonalFolder(int folderID);

        //Log Print / Save As
        void LogPrintLocal(long messageID);
        void LogSaveAsPDF(long messageID);
        void LogSaveAsTIFF(long messageID);

        //Address Book
        int CreateAddrBook(string addrBookName);
        void RenameAddrBook(int addrBookID, string addrBookName);
        void DeleteAddrBook(int addrBookID);
        /// <summary>
        /// Unlike the other address-book methods, this one takes a whole AddrBook entity rather
        /// than an ID and a name.
        /// </summary>
        void EditDomainAddrBook(AddrBook addrBook);
        /// <summary>
        /// A single visibilityId is passed for the whole contactList.
        /// </summary>
        void UpdateContactsVisibility(List<long> contactList, int visibilityId);   

        //Document Folder
        int CreateDocFolder(string folderName);
        void RenameDocFolder(int folderID, string folderName);
        void DeleteDocFolder(int folderID);

        //User
        void SaveUser(Contact userContact, List<ContactAddress> addrList);
        /// <summary>
        /// This overload adds choice and priEmailAddressID to the two arguments of the SaveUser
        /// above.
        /// </summary>
        void SaveUser(Contact userContact, List<ContactAddress> addrList, string choice, long priEmailAddressID);
        void SaveNewPassword(string currentPwd, string newPwd);

        // Doc Preview
        string UploadPDDoc(byte[] fileBytes, string fileName, string extFilePath = "");
        /// <summary>
        /// Takes the same optional extFilePath as UploadPDDoc and reports a bool.
        /// </summary>
        bool DeletePDDOc(string extFilePath = "");

        //non user common
        void SetUserMFPSyncID(string username, string mfpSyncID);

        //Message Split
        int SplitDocument(SplitMessageRequest request);
    }
}
