/*
 * Declares message pipeline operations: receiving inbound fax jobs, picking and updating rendering
 * jobs, recording outbound results, scheduling, and handing out queued jobs for each delivery
 * type. It also covers the unprocessed queue, annotated files, document splitting and
 * page-filtered file bytes.
 */
using FENNOLIN.Entity.Job;
using FENNOLIN.Entity.Msg;
using System.Collections.Generic;

namespace FENNOLIN.BP.IF.Msg
{
    public interface IMsgManager
    {
        void ReceiveMessage(FaxJobIn job, byte[] fileBytes, string serverIP, string agentID, int addrTypeID, long prevMsgID, List<long> intUserList);
        PickAndDropJob PickJob();
        string GetFailedRender(long jobID);
        void UpdateWFRendering(WFRenderJob job);
        void UpdateRenderingStatus(RenderDocJob job);
        void UpdateOBResult(FaxJobOut jobOut);
        /// <summary>
        /// This overload takes the outbound result as separate fields instead of a FaxJobOut.
        /// </summary>
        void UpdateOBResult(long xmitID, int pagesDelivered, int xmitStatus, string errorInfo, int transmitTime);
        IEnumerable<object> Schedule();
        QJob GetEmailQueue();
        QJob GetHttpQueue();
        QJob GetFtpQueue();
        QJob GetFileQueue();
        QJob GetPrintQueue();
        QJob GetInternalQueue();
        /// <summary>
        /// Returns the int job IDs that UpdateUnprocessedQueue takes back.
        /// </summary>
        List<int> GetUnprocessedQueue();
        void UpdateUnprocessedQueue(List<int> jobIds);
        void SaveAnnotatedFile(long msgId, byte[] fileBytes, long userID, long delegatorID);
        int SplitDocument(SplitMessageRequest request);
        byte[] GetMessageFileByte(long sourceMsgID, List<int> DeselectedPages);
    }
}
