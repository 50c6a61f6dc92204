/*
 * Carries data for splitting a message, with no mapping attributes. SplitMessageRequest supplies
 * the source message, path, user message and delegator ids, plus the page arrays. SplitMessage,
 * SplitMessageDependency and SplitMessageDocs pair source ids with output or new ids for message,
 * transaction, document and storage.
 */
using System.Collections.Generic;

namespace FENNOLIN.Entity.Msg
{
    public class SplitMessage
    {
        public long MessgeId { get; set; }
        public string MID { get; set; }
        public string OutputAttachStoragePath { get; set; }
        public int OutputStorageId { get; set; }
        public string OutputMaskPath { get; set; }
        public long OutputMessageId { get; set; }
        public long OutputTransactId { get; set; }
        public long OutputDocumentId { get; set; }
    }
    public class SplitMessageDependency
    {
        public long MessageId { get; set; }
        public long MsgTransactId { get; set; }
        public long NewMessageId { get; set; }
        public long UserMsgId { get; set; }
        public long OutputMsgTransactId { get; set; }
        public long OutputDocumentId { get; set; }
        public int OutputAddrType { get; set; }
        public long OutputNewMsgTransmitId { get; set; }
    }
    /// <summary>
    /// Pairs each source id with a New id and adds file name, extension, page count, size, storage,
    /// address type, and source and final paths.
    /// </summary>
    public class SplitMessageDocs
    {
        public long MessageId { get; set; }
        public long DocumentId { get; set; }
        public long TransactId { get; set; }
        public long NewMessageId { get; set; }
        public long NewDocumentId { get; set; }
        public long NewTransactId { get; set; }
        public string FileName { get; set; }
        public string FileExt { get; set; }
        public int PageCount { get; set; }
        public int StorageId { get; set; }
        public string AttachSourcePath { get; set; }
        public string FinalPath { get; set; }
        public int FileSize { get; set; }
        public int AddrType { get; set; }
        public long NewMsgTransmitID { get; set; }
    }
    public class SplitMessageRequest
    {
        /// <summary>
        /// Each element is one int array; the type allows any number of arrays of any length,
        /// including empty ones.
        /// </summary>
        public IEnumerable<int[]> SplitPages { get; set; }
        public long MessgeId { get; set; }
        public string FullPath { get; set; }
        public long UserMessageId { get; set; }
        public long DelegatorId { get; set; }
        public long DelegatorProfileId { get; set; }
    }
}
