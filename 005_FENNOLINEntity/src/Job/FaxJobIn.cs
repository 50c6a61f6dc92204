using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// This is the data structure for incoming faxjob
    /// </summary>
    [DataContract]
    [NotMapped]
    public class FaxJobIn
    {
        #region Constructor
        /// <summary>
        /// The DataContract serializer does not call constructors, so the empty-string field
        /// defaults below hold only for objects built in code.
        /// </summary>
        public FaxJobIn()
        { }
        #endregion
        #region Private Members
        /// <summary>
        /// The string fields start empty, not null, so callers can read them without a null check.
        /// </summary>
        private string calledNumber = string.Empty;
        private string callingNumber = string.Empty;
        private int channel;
        private int connectSpeed;
        private int connectTime;
        private DateTime dateIN;
        private string encoding = string.Empty;
        private string faxResult = string.Empty;
        private int pageReceived;
        private string receiveFile = string.Empty;
        private string remoteID = string.Empty;
        private string routingInfo = string.Empty;
        /// <summary>
        /// The backing field is named scanResult but is exposed as BarcodeCount. Only the property
        /// name appears on the wire.
        /// </summary>
        private int scanResult;
        private string bcResultFile = string.Empty;
        private string bcXML = string.Empty;
        private string referrID = string.Empty;
        #endregion

        #region Properties

        /// <summary>
        /// The in fax's called number.
        /// </summary>
        [DataMember]
        public string CalledNumber
        {
            get { return calledNumber; }
            set { calledNumber = value; }
        }

        /// <summary>
        /// The sender's called number received during incoming fax.
        /// </summary>
        [DataMember]
        public string CallingNumber
        {
            get { return callingNumber; }
            set { callingNumber = value; }
        }

        /// <summary>
        /// The fax port on the fax server.
        /// </summary>
        [DataMember]
        public int Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// Connection time for the in fax transaction.
        /// </summary>
        [DataMember]
        public int ConnectTime
        {
            get { return connectTime; }
            set { connectTime = value; }
        }

        /// <summary>
        /// The in fax's file encoding.
        /// </summary>
        [DataMember]
        public string FaxEncoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        /// <summary>
        /// Defines the connection speed of the in fax transaction.
        /// </summary>
        [DataMember]
        public int ConnectSpeed
        {
            get { return connectSpeed; }
            set { connectSpeed = value; }
        }

        /// <summary>
        /// Count of fax pages received.
        /// </summary>
        [DataMember]
        public int PagesReceived
        {
            get { return pageReceived; }
            set { pageReceived = value; }
        }

        /// <summary>
        /// The fax result of the incoming fax.
        /// There are three values could be assigned. OK, Cancel, and Fail, besides what the fax server 
        /// returned, we will append ProcessFail at the end of whatever return value. 
        /// </summary>
        [DataMember]
        public string InFaxResult
        {
            get { return faxResult; }
            set { faxResult = value; }
        }

        /// <summary>
        /// The fax file that's recieved.
        /// </summary>
        [DataMember]
        public string ReceiveFile
        {
            get { return receiveFile; }
            set { receiveFile = value; }
        }

        /// <summary>
        /// Remote CSID recieved from the incoming fax.
        /// </summary>
        [DataMember]
        public string RemoteId
        {
            get { return remoteID; }
            set { remoteID = value; }
        }

        /// <summary>
        /// The routing information for the incoming fax.
        /// </summary>
        [DataMember]
        public string RoutingInfo
        {
            get { return routingInfo; }
            set { routingInfo = value; }
        }

        /// <summary>
        /// Defines the status of the incoming fax transaction's barcode.
        /// </summary>
        [DataMember]
        public int BarcodeCount
        {
            get { return scanResult; }
            set { scanResult = value; }
        }

        /// <summary>
        /// Defines the bar code result file name and path.
        /// </summary>
        [DataMember]
        public string BarcodeResultFile
        {
            get { return bcResultFile; }
            set { bcResultFile = value; }
        }

        /// <summary>
        /// Defines the bar code xml data
        /// </summary>
        [DataMember]
        public string BarcodeXML
        {
            get { return bcXML; }
            set { bcXML = value; }
        }

        /// <summary>
        /// Defines the date that the fax has been received.
        /// </summary>
        [DataMember]
        public DateTime DateIn
        {
            get { return dateIN; }
            set { dateIN = value; }
        }

        /// <summary>
        /// Defines the referred ID of the incoming fax. This is the high dial in ID. DLL assigns it.
        /// </summary>
        [DataMember]
        public string ReferredID { get { return referrID; } set { referrID = value; } }

        #endregion

        #region Private Methods

        /// <summary>
        /// Filter out the invalid unicode character and display invalid character replacement for CSID name
        /// </summary>
        /// <param name="csid">CSID before filtering</param>
        /// <returns>CSID after filtering</returns>
        private string FilterCSID(string csid)
        {
            // The string is trimmed first, and ampersand is escaped before the other characters.
            // Otherwise the ampersands in entities added later would be escaped again. For
            // example, A&B<C becomes A&amp;B&lt;C.
            string cleansedCSID = csid.Trim().Replace("&", "&amp;")
                                            .Replace("<", "&lt;")
                                            .Replace(">", "&gt;")
                                            .Replace("\"", "&quot;")
                                            .Replace("'", "&apos;")
                                            .Replace(((char)0x000F).ToString(), "")
                                            .Replace("H" + ((char)0x001F).ToString(), "H")
                                            .Replace(((char)0x000B).ToString(), "")
                                            .Replace(((char)0x0001).ToString(), "")
                                            .Replace(((char)0x0014).ToString(), "")
                                            .Replace(((char)0x0010).ToString(), "")
                                            .Replace(((char)0x0003).ToString(), "")
                                            .Replace(((char)0x0007).ToString(), "")
                                            .Replace(((char)0x0004).ToString(), "")
                                            .Replace(((char)0x0010).ToString(), "");
            // This builds a negated character class. Tab, line feed, carriage return and the
            // printable ranges survive, and any other character matched by the class is removed.
            string invalidXmlChars = @"[^" +
              @"\x09" +
              @"\x0A" +
              @"\x0D" +
              @"\x20-\xD7FF" +
              @"\xE000-\xFFFD" +
              @"\x10000-x10FFFF" +
            "]";

            // Entities added by the escape step above use only printable characters, so the regex
            // leaves them intact.
            return Regex.Replace(cleansedCSID, invalidXmlChars, "");
        }
        #endregion
    }
}
