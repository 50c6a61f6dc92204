/*
 * Holds one document belonging to a message, keeping each value in a private backing field behind
 * a plain property. The class is marked NotMapped, so Entity Framework leaves it out of its model.
 * DbField attributes pair most properties with column names, including xMessageID, the same column
 * name as the key of Message. IsOutbound, InputPath, FileBytes and HasPageCountToken have no
 * column name attached here.
 */
namespace FENNOLIN.Entity.Msg
{
    using FENNOLIN.DL.DC;
    using System.ComponentModel.DataAnnotations.Schema;

    [NotMapped]
    public class MessageDoc
    {
        private long _MessageDocID;
        [DbField("xMsgDocID")]
        public long MessageDocID
        {
            get { return _MessageDocID; }
            set { _MessageDocID = value; }
        }

        private long _DocumentID;
        [DbField("xDocumentID")]
        public long DocumentID
        {
            get { return _DocumentID; }
            set { _DocumentID = value; }
        }

        private long _MessageID;
        [DbField("xMessageID")]
        public long MessageID
        {
            get { return _MessageID; }
            set { _MessageID = value; }
        }

        private int _Seq;
        [DbField("xSeq")]
        public int Seq 
        {
            get { return _Seq; }
            set { _Seq = value; }
        }

        private bool _IsMerge;
        [DbField("xIsMerge")]
        public bool IsMerge
        {
            get { return _IsMerge; }
            set { _IsMerge = value; }
        }

        /// <summary>
        /// String fields start as empty rather than null, so readers need no null check unless
        /// someone assigns null.
        /// </summary>
        private string _FileName = string.Empty;
        [DbField("xFileName")]
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }

        /// <summary>
        /// This defaults to true and has no DbField attribute, so a new document counts as outbound
        /// unless told otherwise.
        /// </summary>
        private bool _IsOutbound = true;
        public bool IsOutbound
        {
            get { return _IsOutbound; }
            set { _IsOutbound = value; }
        }

        private bool _IsAdHocAttach;
        [DbField("xIsAdhocAttach")]
        public bool IsAdHocAttach
        {
            get { return _IsAdHocAttach; }
            set { _IsAdHocAttach = value; }
        }

        private long _ServerDocID;
        [DbField("xServerDocID")]
        public long ServerDocID
        {
            get { return _ServerDocID; }
            set { _ServerDocID = value; }
        }

        private string _FileExt = string.Empty;
        [DbField("xFileNameExt")]
        public string FileExt
        {
            get { return _FileExt; }
            set { _FileExt = value; }
        }

        private int _PageCount;
        [DbField("xPageCount")]
        public int PageCount
        {
            get { return _PageCount; }
            set { _PageCount = value; }
        }

        private string _AttachSourcePath = string.Empty;
        [DbField("xAttachSourcePath")]
        public string AttachSourcePath
        {
            get { return _AttachSourcePath; }
            set { _AttachSourcePath = value; }
        }

        /// <summary>
        /// This is a plain int here, whereas Message.StorageID is nullable, so an unset value reads
        /// as 0 instead of null.
        /// </summary>
        private int _StorageID;
        [DbField("xStorageID")]
        public int StorageID
        {
            get { return _StorageID; }
            set { _StorageID = value; }
        }

        /// <summary>
        /// The backing field _InputPath is declared at the end of the class. Field initializers run
        /// before any constructor whatever their position, so this still returns an empty string on
        /// a new object.
        /// </summary>
        public string InputPath
        {
            get { return _InputPath; }
            set { _InputPath = value; }
        }

        /// <summary>
        /// This has no initializer, so the content is null until assigned.
        /// </summary>
        private byte[] _FileBytes;
        public byte[] FileBytes
        {
            get { return _FileBytes; }
            set { _FileBytes = value; }
        }

        private bool _HasPageCountToken;
        public bool HasPageCountToken
        {
            get { return _HasPageCountToken; }
            set { _HasPageCountToken = value; }
        }

        private string _InputPath = string.Empty;
    }
}
