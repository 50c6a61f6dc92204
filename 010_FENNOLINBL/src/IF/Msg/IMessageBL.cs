/*
 * Declares the write side of messages. This covers creating outbound and inbound messages with
 * their xsacts, transmits and shadows, along with owners, tracking records, notifications,
 * documents, actions, queue and schedule resets, and split messages. The two paths return
 * different shapes: outbound creation returns entities (Message, Transact, Transmit), while
 * inbound xsact and transmit creation return long IDs.
 */
using System;
using System.Collections.Generic;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Job;

namespace FENNOLIN.BL.IF.Msg
{
    public interface IMessageBL
    {

        Message CreateOutbound(Message obj);
        void CreateComponent(Component obj);
        Transact CreateOBXsact(Transact obj);
        long CreateOBXmit(Transmit obj);
        Transmit UpdateOBXmit(Transmit obj);
        void CreateOBShadow(Transact obj);
        void ResetPriority(long msgID, int priority);

        Message CreateInbound(Message obj);
        long CreateIBXsact(Transact obj);
        long CreateIBXmit(Transmit obj);
        void CreateIBShadow(Transact obj);
        void CreateOwner(Owner obj);
        void RemoveOwner(long userID, long msgID);
        void MarkRead(Owner obj);
        void MarkUnread(Owner obj);
        void CreateTrackRec(TrackRec obj);
        void UpdateTrackRec(TrackRec obj);
        Transact CreateNotify(Transact obj);
        void UpdateNotify(Transact obj);
        void CreateMsgDoc(MessageDoc obj);
        void CreateBarCode(BarCode obj);
        void UpdateDialString(Transact obj);
        void UpdateXmitStatus(Transmit obj);
        /// <summary>
        /// Takes a status ID, a creation time and a separate xsact WFR status, all keyed by the
        /// xsact ID.
        /// </summary>
        void UpdateMsgOnFatal(long xsactID, int statusID, DateTime createDT, int xsactWFRStatus);
        void UpdateMsgTransactLocalCSID(long xsactID, string localCSID);
        /// <summary>
        /// Returns a string, while ExeCancelMsgAction below returns rows and ExeXsactAction returns
        /// a plain object.
        /// </summary>
        string ExeMsgAction(int actionID, long msgID, long executeBy, long executeTo, long userMsgID);
        IEnumerable<object> ExeCancelMsgAction(long msgID, long executeBy, long userMsgID); 
        object ExeXsactAction(int actionID, long xsactID);
        void MoveMessage(long msgID, int folderID, string moveType, long userID, long userMsgID);
        /// <summary>
        /// The ResetQueue and ResetSchedule overloads differ by argument list. The long form names
        /// the dial string, agent, server IP, board ID and port; the short form gives only an
        /// address type ID.
        /// </summary>
        void ResetQueue(long xmitID, int resetType, string dialString, int agentID, string serverIP, string boardID, int portNo);
        void ResetQueue(long xmitID, int resetType, int addrTypeID);
        void ResetSchedule(long xmitID, int resetType, string dialString, int agentID, string serverIP, string boardID, int portNo);
        void ResetSchedule(long xmitID, int resetType, int addrTypeID);
        void UpdateMessageSubject(long msgId, string subject);

        #region Update Subject
        /// <summary>
        /// The only member in this region; the matching update is UpdateMessageSubject above.
        /// </summary>
        string GetMessageSubject(long msgID);
        #endregion

        #region Reset Documents message
        string ResetToRenderingMsgAction(long msgId);
        #endregion

        #region Schedule
        IEnumerable<object> Schedule();
        QJob GetMsgQueue(int addrTypeID);
        FJob GetFaxQueue(int agentID, string module, int port);
        /// <summary>
        /// Returns int job IDs, and UpdateUnprocessedQueue takes such a list back.
        /// </summary>
        List<int> GetUnprocessedQueue();
        void UpdateUnprocessedQueue(List<int> jobIds);
        #endregion
        void MarkAsDownloaded(long msgID);

        void CreateMsgContent(long docID, int pageNo, string content);

        /// <summary>
        /// updateType is a plain int.
        /// </summary>
        void UpdateOwner(Owner owner, int updateType);

        void DeleteScheduleTable(long xmitID);

        SplitMessage CreateSplitMessage(SplitMessage message);
        SplitMessageDependency CreateSplitMessageDependency(SplitMessageDependency message);
        void CreateSplitMessageDoc(SplitMessageDocs message);
    }
}
