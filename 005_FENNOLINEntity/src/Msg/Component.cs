/*
 * Represents one component of a message transaction, keyed by RecUID, with template, address type,
 * sequence number, usage reference, file extension and a string data payload. Each property wraps
 * a private field, and the three strings start empty rather than null.
 */
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;

namespace FENNOLIN.Entity.Msg
{
    public class Component
    {
        private long _RecUID;
        private long _TransactID;
        private long _TemplateID;
        private int _AddressTypeID;
        private int _ComptSeq;
        private string _UsageRef = string.Empty;
        private string _FileExtension = string.Empty;
        private string _Data = string.Empty;
        [DbField("xTemplateID")]
        public long TemplateID { get => _TemplateID; set => _TemplateID = value; }
        [DbField("xAddressTypeID")]
        public int AddressTypeID { get => _AddressTypeID; set => _AddressTypeID = value; }
        [DbField("xComptSeq")]
        public int ComptSeq { get => _ComptSeq; set => _ComptSeq = value; }
        [DbField("xUsageRef")]
        public string UsageRef { get => _UsageRef; set => _UsageRef = value; }
        [DbField("xFileExtension")]
        public string FileExtension { get => _FileExtension; set => _FileExtension = value; }
        [DbField("xData")]
        public string Data { get => _Data; set => _Data = value; }
                
        [Key]
        [DbField("xRecUID")]
        public long RecUID { get => _RecUID; set => _RecUID = value; }
        /// <summary>
        /// The DbField name here is xMsgTransactID, not xTransactID, so the property name and the
        /// column name differ.
        /// </summary>
        [DbField("xMsgTransactID")]
        public long TransactID { get => _TransactID; set => _TransactID = value; }
    }
}
