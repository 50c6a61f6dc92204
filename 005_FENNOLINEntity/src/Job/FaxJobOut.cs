using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// This data structure represents for the outgoing faxjob processing result
    /// </summary>
    [DataContract]
    [NotMapped]
    public class FaxJobOut
    {     
        #region Private Members

        /// <summary>
        /// The fields mirror what the fax server reports for one outbound attempt. Numeric results
        /// default to 0 until they are filled in.
        /// </summary>
        private int channel;
        private int connectSpeed;
        private int connectTime;
        private DateTime dateOut;
        private string encoding = string.Empty;
        private string faxResult = string.Empty;
        private int pagesDelivered;
        private string remoteID = string.Empty;
        /// <summary>
        /// TAG is typed as object. The DataContract serializer must know the runtime type placed
        /// here, or serializing this object fails.
        /// </summary>
        private object tag;
        /// <summary>
        /// This holds the raw extended result code as an int. The table below lists the codes by
        /// value.
        /// </summary>
        private int extendedResult;

        #endregion

        #region Properties
        /// <summary>
        /// File encoding.
        /// </summary>
        [DataMember]
        public string FaxEncoding
        {
            get { return encoding; }
            set { encoding = value; }
        }

        /// <summary>
        /// Fax port used with fax server port on successful transmission.
        /// </summary>
        [DataMember]
        public int Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        /// <summary>
        /// Connection speed on successful transmission.
        /// </summary>
        [DataMember]
        public int ConnectSpeed
        {
            get { return connectSpeed; }
            set { connectSpeed = value; }
        }

        /// <summary>
        /// Conection time of successful transmission.
        /// </summary>
        [DataMember]
        public int ConnectTime
        {
            get { return connectTime; }
            set { connectTime = value; }
        }

        /// <summary>
        /// page count of a successful outbound fax
        /// </summary>
        [DataMember]
        public int PagesDelivered
        {
            get { return pagesDelivered; }
            set { pagesDelivered = value; }
        }

        /// <summary>
        /// Fax transmission result.
        /// There are three values could be assigned. OK, Cancel, and Fail, besides what the fax server 
        /// returned, we will append ProcessFail at the end of whatever return value. 
        /// </summary>
        [DataMember]
        public string OutFaxResult
        {
            get { return faxResult; }
            set { faxResult = value; }
        }

        /// <summary>
        /// CSID received from remote on successful transmission. 
        /// </summary>
        [DataMember]
        public string RemoteId
        {
            get { return remoteID; }
            set { remoteID = value; }
        }

        /// <summary>
        /// A user customized information supplied while the fax is queued.
        /// </summary>
        [DataMember]
        public object TAG
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Fax transmission extended result.or on overflow (FM500UPC_XR_MEMORYFULL).
        /// Value	Code	Value 	Code		Value	Code		Value	Code
        /// 0x00	OK		0x02	BUSY		0x50	(NO RETRY)	0xB0	DCN RECEIVED
        /// 0x00	NO FAX	0x04	NO DIALTONE	0x51	(RETRY)		0xB1	INVALID MSGTX CONTROL CODE
        /// 0x00	WARNING	0x06	NO ANSWER	0xA0	KILLED		0xB2	NO RESPONSE TO 3 FTT FRAMES (1 SHIFT)
        /// 0x00	NO LINE	0x08	CALLED   	0xA1	NO RETRY HQ	0xB3	INVALID RESPONSE TO 3 FTC FRAMES (1 SHIFT)
        ///
        /// 0x10	FAX ID		0x12	NO DCS	0xB0	DCN RECEIVED	0xB4	NO RESPONSE TO 3 RTC FRAMES (1 SHIFT)
        /// 0x90	OS1		0x13	NO MPS	0xB1	INVALID MSGTX CONTROL CODE	0xB5	NO RESPONSE TO 3 RTN FRAMES (1 SHIFT)
        /// 0x92	OS3 		0x16	NO EOP	0xB2	NO RESPONSE TO 3 FTT FRAMES (1 SHIFT)	0xB6	PHASE 3 ERROR (PRIOR TO DOCUMENT TRANSFER)
        /// 0x15	NO EOM 0xB3	INVALID RESPONSE TO 3 FTC FRAMES (1 SHIFT)	0xB7	DOCUMENT NOT SENT
        /// 0xAE	NO EOM	0xB4	NO RESPONSE TO 3 RTC FRAMES (1 SHIFT)	0xB8	DCS ERROR
        /// 0x1E	POOR QUALITY	0xB5	NO RESPONSE TO 3 RTN FRAMES (1 SHIFT)	0xB9	UNEXPECTED MESSAGE ERROR
        /// (* NOTE) No available line						
        /// </summary>
        [DataMember]
        public int ExtendedResult
        {
            // Codes are compared as numbers, so the same value can stand for several outcomes in
            // the table.
            get { return extendedResult; }
            set { extendedResult = value; }
        }

        /// <summary>
        /// Defines the date that the fax has been sent.
        /// </summary>
        [DataMember]
        public DateTime DateOut
        {
            get { return dateOut; }
            set { dateOut = value; }
        }        
        #endregion
        #region Private Methods

        /// <summary>
        /// Filter out the invalid unicode character and display invalid character replacement for CSID name
        /// </summary>
        /// <param name="csid">CSID before filtering</param>
        /// <returns>CSID after filtering</returns>
        private string FilterCSID(string csid)
        {
            // Same filtering as in the inbound job: trim, escape ampersand first, then strip
            // control characters and anything outside the kept XML ranges.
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
            // This is a negated class. Only tab, line feed, carriage return and the listed
            // printable ranges are kept.
            string invalidXmlChars = @"[^" +
              @"\x09" +
              @"\x0A" +
              @"\x0D" +
              @"\x20-\xD7FF" +
              @"\xE000-\xFFFD" +
              @"\x10000-x10FFFF" +
            "]";

            return Regex.Replace(cleansedCSID, invalidXmlChars, "");
        }
        #endregion
    }
}
