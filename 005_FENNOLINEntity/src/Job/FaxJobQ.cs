using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;

namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// This is the data structure for outgoing fax information
    /// </summary>
    /// 
    [DataContract]
    [NotMapped]
    public class FaxJobQ
    {
        #region Private Members

        /// <summary>
        /// This class is the queued unit handed to a transmit port. Values are copied from user
        /// settings or the send API before queueing.
        /// </summary>
        private long transID;
        private int port;
        private int attemptNo;
        private string dialString = string.Empty;
        private string csid = string.Empty;
        private string resolution = string.Empty;
        private string callerid = string.Empty;
        private string filename = string.Empty;
        private string senderName = string.Empty;
        private string recpName = string.Empty;
        private string customHeaderStr = string.Empty;
        /// <summary>
        /// Page numbering starts at 1. A resumed job sets this to the page where the last attempt
        /// stopped, so earlier pages are not sent again.
        /// </summary>
        private int pageStartNo = 1;
        /// <summary>
        /// Auto resume is off by default, because bool defaults to false.
        /// </summary>
        private bool autoResume;
        /// <summary>
        /// The image bytes travel inside the serialized job. With XML serialization a large TIFF is
        /// written out as base64 text, making the payload much bigger than the file.
        /// </summary>
        private byte[] tif;
        private int timeZone;
        #endregion 

        #region Properties

        /// <summary>
        /// transmitID assigned by Xmit table
        /// </summary>
        [DataMember]
        public long TransmissionID
        {
            get { return transID; }
            set { transID = value; }
        }

        /// <summary>
        /// Transmit port number. for example, 1 means it uses FaxMaker -fax1. 
        /// </summary>
        [DataMember]
        public int PortNo
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// The attempt time this transmission is being from 1 to n. 
        /// For a new fax, we should assigned this value as 1. For a resume fax job, it will 
        /// get the value from the logic attempt number plus 1. It will use this number 
        /// to decide whether pauses a number between two round of dailing. 
        /// </summary>
        [DataMember]
        public int AttemptNo
        {
            get { return attemptNo; }
            set { attemptNo = value; }
        }

        /// <summary>
        /// Numbers to be dialled. We usually provide international number only. 
        /// But sometimes, it has the format 412-555-9876,94567. The 941234-5678 pause is 
        /// configured in the config file
        /// </summary>
        [DataMember]
        public string DialString
        {
            get { return dialString; }
            set { dialString = value; }
        }

        /// <summary>
        /// A local identify assigned to identify who sends out the fax. This is pulled 
        /// from user maintenance or 1-step send API LocalCSID parameter.
        /// </summary>
        [DataMember]
        public string CSID
        {
            get { return csid; }
            set { csid = value; }
        }

        /// <summary>
        /// Resolution of fax image will be transmitted. The value could be high or normal only. 
        /// This is pulled from user maintenance or 1-step send API Resolution parameter.
        /// </summary>
        [DataMember]
        public string FaxResolution
        {
            get { return resolution; }
            set { resolution = value; }
        }

        /// <summary>
        /// The tiff filename that will be transmitted. 
        /// </summary>
        [DataMember]
        public string FileName
        {
            get { return filename; }
            set { filename = value; }
        }

        /// <summary>
        /// TIFF carries the image content itself, while FileName names it. Either one can be set.
        /// </summary>
        [DataMember]
        public byte[] TIFF
        {
            get
            {
                return tif;
            }
            set
            {
                tif = value;
            }
        }

        /// <summary>
        /// Caller ID for boardfax, for virtualfax it is the same as CSID
        /// </summary>
        [DataMember]
        public string CallerID
        {
            get { return callerid; }
            set { callerid = value; }
        }

        /// <summary>
        /// A sender's name. This is pulled from user maintenance or API. This will be added to 
        /// MC file and console display in the future.
        /// </summary>
        [DataMember]
        public string SenderName
        {
            get { return senderName; }
            set { senderName = value; }
        }

        /// <summary>
        /// A recipient's name. This is pulled from user maintenance or API. This will be added to 
        /// MC file and console display in the future.
        /// </summary>
        [DataMember]
        public string RecipientName
        {
            get { return recpName; }
            set { recpName = value; }
        }

        /// <summary>
        /// Custom Fax Header Row to Override Default Settings
        /// </summary>
        [DataMember]
        public string CustomHeaderString
        {
            get { return customHeaderStr; }
            set { customHeaderStr = value; }
        }

        /// <summary>
        /// the start page no that the delivery will use to begin output. 
        /// default value is 1. If it is resumed fax, its value is the fax 
        /// page no we logically disconnect with the recpt. 
        /// </summary>
        [DataMember]
        public int PageStartNo
        {
            get { return pageStartNo; }
            set { pageStartNo = value; }
        }

        /// <summary>
        /// whether or not the transaction enables auto resume
        /// </summary>
        [DataMember]
        public bool IsAutoResumeOn
        {
            get { return autoResume; }
            set { autoResume = value; }
        }

        /// <summary>
        /// transmission time zone
        /// value is based on OutboundMessageRouter.TimeZone
        /// </summary>
        [DataMember]
        public int TimeZone
        {
            get { return timeZone; }
            set { timeZone = value; }
        }
        #endregion
    }
}
