using FENNOLIN.DL.DC;
namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// One recipient transaction of a message as the SDK reports it. Its columns are mapped by DbField as the callers of each query need them.
    /// </summary>
    public class TransactionDetails
    {
        [DbField("xMsgTransactID")]
        public string TransactionID { get; set; } = string.Empty;

        [DbField("xCrDate")]
        public string CreatedDate { get; set; } = string.Empty;

        [DbField("xMsgCompleteDate")]
        public string CompleteDate { get; set; } = string.Empty;

        [DbField("xTransmitErrID")]
        public string TransmitErrorID { get; set; } = string.Empty;

        [DbField("xTransmitErrInfo")]
        public string TransmitErrorInfo { get; set; } = string.Empty;

        /// <summary>Whether a notification of this transaction failed; not read from the row.</summary>
        public bool IsFailedNotification { get; set; }
    }
}
