/*
 * Declares the contract for directory-side writes: user configuration, contacts and contact
 * groups, delegation profiles and documents. It also covers bulk actions on message lists and
 * action logging. Message actions all take lists of FENNOLIN.Entity.Msg.Owner. The contract holds
 * no state and fixes no call order.
 */
using System.Collections.Generic;
using System.Data;
using System.Net.Mail;

namespace FENNOLIN.BP {
    public interface IDirManager {

        #region Cfg (User Configurations)

        void SaveUserConfigList(List<FENNOLIN.Entity.Cfg.UserConfig> configList);

        #endregion

        #region Dir (Address Books)

        /// <summary>
        /// Success comes back as the bool and any failure text through errorMsg, which every
        /// implementation must assign because it is an out parameter.
        /// </summary>
        bool TestExtConnection(FENNOLIN.Entity.Dir.AddrBook addrBook, out string errorMsg);
        DataTable ReadExtSource(FENNOLIN.Entity.Dir.AddrBook addrBook, string userName, string filter);
        int SaveDelgProfile(FENNOLIN.Entity.Dir.DelgProfile profile);
        void DeleteDelgProfile(int profileID);
        void DeleteDelgProfileList(List<int> profileList);
        void AssignDelegateeList(int profileID, long delegatorID, List<long> assignList);
        void UnassignDelegatee(long assignID);
        void ApplyToAllUserContact(long userId, string formatFile);
        long SaveContact(FENNOLIN.Entity.Dir.Contact contact, List<FENNOLIN.Entity.Dir.ContactAddress> addressList);
        /// <summary>
        /// Unlike SaveContact, which returns a long, this returns the ContactAddress.
        /// </summary>
        FENNOLIN.Entity.Dir.ContactAddress SaveGenericContact(FENNOLIN.Entity.Dir.Contact contact, List<FENNOLIN.Entity.Dir.ContactAddress> addressList);
        long SaveContactGrp(FENNOLIN.Entity.Dir.Contact group, List<FENNOLIN.Entity.Dir.ContactAddress> contactList);
        void DeleteContactList(System.Collections.Generic.List<long> contactList);
        void MoveContactList(System.Collections.Generic.List<long> contactList, int addrBookID);
        DataTable ImportContact(FENNOLIN.Entity.Uti.ImportContact import);
        /// <summary>
        /// command is a plain int, so its accepted values are whatever an implementation defines.
        /// </summary>
        void UpdateContactsVisibility(List<long> contactList, int command);
        #endregion

        #region Doc (Document)

        void SaveDocument(FENNOLIN.Entity.Doc.Document doc);
        void DeleteDocList(List<long> docList);
        void MoveDocList(List<long> docList, int folderID);

        #endregion

        #region Msg (Message)

        void DeleteMsgListPermanently(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void DeleteMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void ForwardMsgListToUser(List<FENNOLIN.Entity.Msg.Owner> msgList, List<long> userList);
        /// <summary>
        /// This method and ResetToRenderingMsgList return string lists, while the other message
        /// actions return nothing.
        /// </summary>
        List<string> CancelMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void PauseMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void ResumeMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void ResendMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void RetryFailedMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void AssignMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList, List<long> userList);

        void RetryMsgFailedNotifyList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        void ResendMsgAllNotifyList(List<FENNOLIN.Entity.Msg.Owner> msgList);

        List<string> ResetToRenderingMsgList(List<FENNOLIN.Entity.Msg.Owner> msgList);
        #endregion

        #region
        /// <summary>
        /// The source and user are passed as strings here, whereas the other members take numeric
        /// IDs.
        /// </summary>
        void LogAction(FENNOLIN.Entity.Log.LogType logType, string sourceID, string secUserID);
        #endregion

        /// <summary>
        /// Takes a username rather than a numeric user ID.
        /// </summary>
        void SetUserMFPSyncID(string username, string mfpSyncID);
    }
}
