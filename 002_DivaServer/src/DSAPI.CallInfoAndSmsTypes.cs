using System;
using System.Runtime.InteropServices;

namespace DivaServer
{
    public sealed partial class DSAPI
    {
        /// <summary>
        /// Mirrors a native structure. Field order, field types and Pack = 4 must stay as they are,
        /// or the native side reads every later field at the wrong offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct BinaryData
        {
            /// <summary>
            /// A single byte, so the length can be at most 255, the same as the capacity of Data.
            /// </summary>
            public byte nDataLength;
            /// <summary>
            /// Marshaled inline as exactly 255 bytes. Allocate the managed array with 255 elements,
            /// because a shorter array makes marshaling throw ArgumentException.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] Data;
        };

        /// <summary>
        /// Native call record. Fields are matched by position, so do not insert, remove or reorder
        /// any of them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct CallInfo
        {
            public UInt32 Size;
        	public UInt32 LineDevice;
        	public CallState CallState;
        	public ListenType Service;
            public CallType CallType;
        	/// <summary>
        	/// A bool field marshals by default as a 4-byte Win32 BOOL, so each bool here takes
        	/// four bytes in the native layout, not one.
        	/// </summary>
        	public bool bDataTransferPossible;
            /// <summary>
            /// An inline buffer of 128 characters that includes the terminator. At most 127
            /// characters come through, and longer strings are cut. With the default ANSI charset
            /// each character is one byte.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String CallingNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String CalledNumber;

            public UInt32 RxSpeed;
            public UInt32 TxSpeed;
        	public UInt32 Compression;
        	public DisconnectReason DisconnectReason;
            public UInt32 dwISDNCause;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String RemoteFaxId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String LocalFaxId;
            public UInt32 dwFaxPages;
        	public bool bPollingActive;
        	public FaxResolution PageResolution;
        	public bool bMRActive;							
        	public bool bMMRActive;							
            public bool bECMActive;
            public bool bEchoCancellerActive;
            public UInt32 dwRedirectReason;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String RedirectedNumber;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public String RedirectingNumber;
            public SignalledCallType SignalledCallType;
            public UInt32 AssignedBChannel;
        };

        /// <summary>
        /// Codes are passed to the native side as raw numbers, and they are not consecutive. For
        /// example, there is no 0x0B and no 0xD8, so neither member order nor arithmetic on a code
        /// yields a valid format.
        /// </summary>
        public enum AudioFormat : uint
        {
            ALaw8K8BitMono = 0x00000000, 
            ULaw8K8BitMono = 0x00000001,
            PCM_8K8BitMono = 0x00000002,
            PCM_8K16BitMono = 0x00000003,

            GSM_610 = 0x0000000A,
            G723_6_4 = 0x0000000C,
            G723_5_3 = 0x0000000D,
			
            Raw_aLaw8K8BitMono = 0x00000064,
            Raw_uLaw8K8BitMono = 0x00000065,
            Raw_PCM_8K8BitMono = 0x00000066,
            Raw_PCM_8K16BitMono = 0x00000067,
            Raw_ADPCM_8K4BitMono = 0x00000068,
            Raw_ADPCM_6K4BitMono = 0x00000069,

            Raw_GSM_610 = 0x000000C8,
            Raw_G726 = 0x000000C9,
            Raw_G729 = 0x000000CA,
            Raw_ILBC = 0x000000CB,
            Raw_AMR_4_75 = 0x000000CC,
            Raw_AMR_5_15 = 0x000000CD,
            Raw_AMR_5_9 = 0x000000CE,
            Raw_AMR_6_7 = 0x000000CF,
            Raw_AMR_7_4 = 0x000000D0,
            Raw_AMR_7_95 = 0x000000D1,
            Raw_AMR_10_2 = 0x000000D2,
            Raw_AMR_12_2 = 0x000000D3,
            Raw_G723_6_4 = 0x000000D4,
            Raw_G723_5_3 = 0x000000D5,
            Raw_G722 = 0x000000D6,
            Raw_PCM_16K16Bit = 0x000000D7,
            Raw_PCM_32K16Bit = 0x000000D9,
            Raw_PCM_48K16Bit = 0x000000DA,
        };

        /// <summary>
        /// No member has the value 0, so a zero-initialised field holds a mode that has no name.
        /// </summary>
        public enum AutoDetectMode : uint
        {
            AutoDetectAuto      = 0x00000001,
		    AutoDetectDigital   = 0x00000002
        };

        /// <summary>
        /// The two bits are 0x01 and 0x10, which are not adjacent. Receive and send together give
        /// 0x11.
        /// </summary>
        [Flags]
        public enum APMode : uint
        {
		    AudioReceive	= 0x00000001,
		    AudioSend	= 0x00000010
        };

        /// <summary>
        /// Codes start at 1, so 0 names no reason.
        /// </summary>
        public enum ActiveDiscReason : uint
        {
            Busy = 0x01	    /* allowed destroy reason values .  */,
            Reject = 0x02,	/* these need not be the same as    */
            NoAnswer = 0x03,	/* the DSS1 cause values.      	    */
            NumberUnknown = 0x04,
            InvalidNumber = 0x05,
            NumberChanged = 0x06,
            UnallocatedNumber = 0x07,
            OutOfOrder = 0x08,
        };

        public enum BChannel : uint
        {
            /// <summary>
            /// All 32 bits are set (UInt32.MaxValue), so this value cannot be mistaken for channel
            /// 0.
            /// </summary>
            NotAssigned = 0xffffffff,
        };

        public sealed partial class SMS1
        {
            /// <summary>
            /// Takes 2 + 1 + 1 = 4 bytes, with no padding.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct ConcatSM
            {
	            /// <summary>
	            /// 16 bits wide, so the same field can carry a reference for either concatenation
	            /// form chosen in UDHUsed.
	            /// </summary>
	            public UInt16 concatenated_sm_ref_number;
	            public byte max_no_sm_in_concat_sm;
	            public byte sequence_no_current_sm;
            }

            /// <summary>
            /// Values here are implicit (0, 1, 2), so reordering or inserting members changes the
            /// numbers the native side receives. The same holds for DCSMWI and DCSMWIType.
            /// </summary>
            public enum DCSAlphabet : int
            {
                SEVEN_BIT_DEFAULT,
                EIGHT_BIT_USER_DATA,
                SIXTEEN_BIT_UCS2
            }

            public enum DCSMWI : int
            {
                NOT_USED,
                DISCARD_MESSAGE,
                STORE_MESSAGE
            }

            public enum DCSMWIType : int
            {
                VOICE,
                FAX,
                EMAIL,
                OTHER
            }

            /// <summary>
            /// Six 4-byte fields (each bool is a 4-byte BOOL), giving 24 bytes in total.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct DecodedDCS
            {
                public DCSMWI mwi;          // ... use message waiting indication?
                public bool mwi_active;        // ... activate/deactivate?
                public DCSMWIType mwi_type;       // ... for which kind of message?
                public DCSAlphabet alphabet;       // ... which alphabet? (7/8/16 Bit)
                public bool compressed;        // ... compression on/off?
                public DCSClass dcs_class;        // ... which msg class (0-3)?
            }

            /// <summary>
            /// Flag bits. NONE means no concatenation header, and a value of 3 would set both forms
            /// at once.
            /// </summary>
            [Flags]
            public enum UDHUsed : uint
            {
                NONE = 0,
                EIGHT_BIT_CONCAT_SM = 1,
                SIXTEEN_BIT_CONCAT_SM = 2
            }

            /// <summary>
            /// Takes 4 + 4 + 4 + 184 = 196 bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct UserData
            {
	            public UDHUsed udh_used;                    // which UDH parameters ...
	            public ConcatSM concat_sm;// ... 8/16 bit concatenation
	            public UInt32 data_length;                   // number of bytes ...
	            /// <summary>
	            /// A fixed 184-byte inline field. data_length says how many of these bytes count
	            /// and has to stay within 184. The array must also have 184 elements for marshaling
	            /// to succeed.
	            /// </summary>
	            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 184)]
	            public byte[] data;                           // ... in the user data field
            }

            /// <summary>
            /// Pack = 4 inserts three padding bytes after raw_dcs, so decoded_dcs starts at offset
            /// 8: 4 for the BOOL, 1 for raw_dcs, then 3 of padding.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct TX_DCS
            {
                public bool use_raw_dcs;                    // use raw 8-Bit (page 65)?
                public byte raw_dcs;                      // if yes: here's the DCS
                public DecodedDCS decoded_dcs;// if no: decoded DCS parameters
            };

            public enum ValidityPeriodFormat : int
            {
                UNUSED		= 0,
	            ENHANCED	= 1,
	            RELATIVE	= 2,
	            ABSOLUTE	= 3
            }

            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct ValidityPeriod
            {
                public ValidityPeriodFormat format;
                public UInt32 relative;
                public Time absolute;
            }

            /// <summary>
            /// Only 0 and values from 0x80 to 0xFF are named. SUCESS is spelled as the member name
            /// callers must use.
            /// </summary>
            public enum FailureCause : uint
            {
                SUCESS				= 0x00,      //  Operation succeeded
                TELE_INTER_NOT_SUP	= 0x80,      // Telematic interworking not supported
                SM_TYP_0_NOT_SUP	= 0x81,      // Short message type 0 not supported
                CANT_REPLACE_SM		= 0x82,      // Cannot replace short message
                UNSPEC_TP_PID_ER	= 0x8F,      // Unspecified TP-PID error
                DCS_NOT_SUP			= 0x90,      // Data coding scheme (alphabet) not supported
                MSG_CLASS_NOT_SUP	= 0x91,      // Message class not supported
                UNSPEC_TP_DCS_ER	= 0x9F,      // Unspecified TP-DCS error
                CMD_CANT_BE_ACT		= 0xA0,      // Command cannot be actioned
                CMD_NOT_SUP			= 0xA1,      // Command unspported
                UNSPEC_TP_CMd_ER	= 0xAF,      // Unspecified TP-COMMAND error
                TPDU_NOT_SUP		= 0xB0,      // TPDU not supported
                INV_DEST_NUMBER		= 0xB3,      // Invalid destination number
                INV_DN_NUMBER_FMT	= 0xB4,      // Invalid destination number format
                SC_BUSY				= 0xC0,      // SC busy
                NO_SC_SUBSCRIP		= 0xC1,      // No SC subscription
                SC_SYS_FAILURE		= 0xC2,      // SC system failure
                INV_SME_ADD			= 0xC3,      // Invalid SME address
                DEST_SME_BARRED		= 0xC4,      // Destination SME barred
                SM_REJEC_DUP_SM		= 0xC5,      // SM Rejected - duplicated SM
                TP_VPF_NOT_SUP		= 0xC6,      // TP-VPF not supported
                TP_VP_NOT_SUP		= 0xC7,      // TP-VP not supported
                SIM_SMS_STOR_FULL	= 0xD0,      // SIM SMS storage full
                NO_SMS_STOR_CAP_SIM	= 0xD1,      // No SMS storage capability in SIM
                ERROR_IN_MS			= 0xD2,      // Error in MS
                MEM_CAP_EXCEED		= 0xD3,      // Memory capacity exceeded
                SIM_APP_TLKIT_BUSY	= 0xD4,      // SIM Application toolkit busy
                SIM_DATA_DOWN_ER	= 0xD5,      // SIM data download error
                UNKNOWN_SM_TE		= 0xE0,      // Unknown short message type (TE)
                UDHI_NOT_SUP		= 0xE1,      // UDHI not supported
                SM_SC_PROBLEMS		= 0xF0,      // SM-SC problems
                CANT_CONNECT_SC		= 0xFD,      // Can not connect to SC
                CANT_SEND_SM		= 0xFE,      // Can not send SM
                UNSPEC_ER_CAUSE		= 0xFF       // Unspecified error cause
            }

            /// <summary>
            /// The group is encoded in bits 0x60: 0x00 completed, 0x20 temporary and still trying,
            /// 0x40 permanent, and 0x60 temporary with no further attempts. For example, 0x46 &amp;
            /// 0x60 = 0x40, which is a permanent error.
            /// </summary>
            public enum Status : uint
            {
                SM_RECEIVED			= 0x00,		// Short message received by SME
	            SM_FORWARDED		= 0x01,   	// Short message forwarded by SC to SME
	            SM_REPLACED			= 0x02,		// SM replaced by SC

	            TT_CONGESTION		= 0x20,		// Temporary error, SC - still trying
                TT_SME_BUSY			= 0x21,		// Temporary error, SC - still trying
	            TT_NO_RESPONSE_FROM_SME	= 0x22,	// Temporary error, SC - still trying
	            TT_SERVICE_REJECTED		= 0x23,	// Temporary error, SC - still trying
	            TT_QUAL_OF_SERV_NOT_AVAIL = 0x24,	// Temporary error, SC - still trying
	            TT_ERROR_IN_SME		= 0x25,		// Temporary error, SC - still trying

	            PE_REMOTE_PROC_ERROR		= 0x40,	// Permanent error, SC - not making any more transfer attempts
                PE_INCOMPAT_DESTINATION		= 0x41,	// Permanent error, SC - not making any more transfer attempts
	            PE_CONNECT_REJECTED_BY_SME	= 0x42,	// Permanent error, SC - not making any more transfer attempts
                PE_NOT_OBTAINABLE			= 0x43,	// Permanent error, SC - not making any more transfer attempts
	            PE_QUAL_OF_SERV_NOT_AVAIL	= 0x44,	// Permanent error, SC - not making any more transfer attempts
	            PE_NO_INTERWORK_AVAIL		= 0x45,	// Permanent error, SC - not making any more transfer attempts
	            PE_SM_VALID_PERIOD_EXPIRED	= 0x46,	// Permanent error, SC - not making any more transfer attempts
	            PE_SM_DEL_BY_ORIG_SME		= 0x47,	// Permanent error, SC - not making any more transfer attempts
	            PE_SM_DEL_BY_SC_ADMIN		= 0x48,	// Permanent error, SC - not making any more transfer attempts
	            PE_SM_DOES_NOT_EXIST		= 0x49,	// Permanent error, SC - not making any more transfer attempts

	            TN_CONGESTION		= 0x60,	// Temporary error, SC - not making any more transfer attempts
	            TN_SME_BUSY			= 0x61,	// Temporary error, SC - not making any more transfer attempts
	            TN_NO_RESP_FROM_SME	= 0x62,	// Temporary error, SC - not making any more transfer attempts
	            TN_SERV_REJECTED	= 0x63,	// Temporary error, SC - not making any more transfer attempts
	            TN_QUAL_OF_SERV_NOT_AVAIL	= 0x64,	// Temporary error, SC - not making any more transfer attempts
                TN_ERROR_IN_SME		= 0x65	// Temporary error, SC - not making any more transfer attempts
            }

            public enum AppType : uint
            {
                RESERVED    = 0x00,
                CLIENT      = 0x01,
                SC          = 0x02
            }

            /// <summary>
            /// Codes are grouped by range: 0x01 to 0x03 for driver setup, 0x10 general, 0x2x layer
            /// 2, 0x40 to 0x41 layer 3, 0x5x layer 3 receive, and 0x7x layer 3 transmit.
            /// </summary>
            public enum Error : uint
            {
                SUCCESS						= 0x00,    //     Operation succeeded

	            UT_THREAD_CREATE_FAIL		= 0x01,    // Driver threads not spawned during intialisation
                UT_INV_NO_EVENTS			= 0x02,    // Driver events not created during initialisation
                UT_INIT_FAIL				= 0x03,    // Driver initialization failure

                GEN_INV_CALL_HANDLE			= 0x10,    // Invalid close call data structure
                L2_NOT_RUNNING				= 0x20,    // Layer 2 not running
                L2_OUTPUT_OVERFLOW			= 0x21,    // Layer2 output buffer overflow
                L2_L3_INV_MSG_TYPE			= 0x22,    // Layer 2 passed invalid indication to Layer 3
                L2_CANT_CREATE_CALL			= 0x23,    // Layer 2 cannot create a new Layer 2 logical call
                L2_FRAME_RX_L1_TOO_BIG		= 0x24,    // Layer 2 recived a frame greater than supported maximum
                                                       // length (260 bytes) from Layer 1
                
                L3_NOT_RUNNING				= 0x40,    // Layer 3 not running
                L3_CANT_CREATE_CALL			= 0x41,    // Layer 3 cannot create new Layer 3 logical call

                L3_RX_MESSAGE_OVERRUN		= 0x50,    // Layer 3 recived more data than indicated in L2_INFORM (abort call)
                L3_RX_TP_VPF_NOT_SUPPORT	= 0x51,    // TP VPF not supported
                L3_RX_UNSUP_TYPE_NUMBER		= 0x52,    // Type of address unsupported
                L3_RX_INV_TYPE_ADD			= 0x53,    // Type of address field invalid
                L3_RX_INV_ADD_LENGTH		= 0x54,    // Length of address field greater than permitted length
                                                       // (269 bytes)
                L3_RX_L2_MISS_OCTETS		= 0x55,    // L2 informed L3 of lost frames
                L3_RX_PDU_TOO_BIG			= 0x56,    // PDU size greater than supported max. (245 bytes)
                L3_RX_INV_MTI				= 0x57,    // Invalid Message Type Indicator
                L3_RX_INV_USER_DATA_HEADER	= 0x58,    // UD-Header indicates wrong information length

                L3_TX_INV_TYPE_NUMBER		= 0x70,    // Type of address unsupported
                L3_TX_INV_DCS				= 0x71,    // Data Coding Scheme invalid
                L3_TX_L3_INV_APP_MSG_TYPE	= 0x72,    // Invalid internal Application MsgType passed to L3
                L3_TX_L3_INV_PDU_TYPE		= 0x73,    // Invalid internal PDU type passed to L3
                L3_TX_PDU_TOO_BIG			= 0x74     // TP PDU greater than maximum permitted (247 bytes)
            }

            /// <summary>
            /// NO_CLASS is 4, one past the four numbered classes 0 to 3.
            /// </summary>
            public enum DCSClass : uint
            {
                CLASS_0		= 0x00,	// No default bearer, display in User Agent software if possible
                CLASS_1		= 0x01,	// ME specific
                CLASS_2		= 0x02,	// SIM specific
                CLASS_3		= 0x03,	// TE specific
                NO_CLASS	= 0x04  // SME defined, SME assumes all responsibility
            }

            public enum PID : uint
            {
                DEFAULT			= 0x00,		// device type specific
	            IMPLICIT		= 0x20,		// Replaced by SME to pager
	            TELEX			= 0x21,		// Telex
                G3_TELEFAX		= 0x22,		// G3 Telefax
                G4_TELEFAX		= 0x23,		// G4 Telefax
                VOICE_PHONE		= 0x24,		// Voice telephone(i.e. SMS message waiting)
	            ERMES			= 0x25,		// ERMES
	            NAT_PAGE_SYS	= 0x26,		// National paging system (known to the SC)
	            VIDEOTEX		= 0x27,		// Videotex (T.100/T.101)
                TTEX_CAR_UNSPEC	= 0x28,		// Teletex, carrier unspecified
	            TTEX_PSPDN		= 0x29,		// Teletex, in PSPDN
	            TTEX_CSPDN		= 0x2A,		// Teletex, in CSPDN
	            TTEX_ANA_PSTN	= 0x2B,		// Teletex, in analog PSTN
	            TTEX_DIG_ISDN	= 0x2C,		// Teletex, in digital ISDN
                UCI				= 0x2D,		// UCI
	            MSG_HAND_FACIL	= 0x30,		// Message handling facility (known to the SC)
	            PUB_X400_MSG	= 0x31,		// Any public X.400-based message handling system
                INTERNET_EMAIL	= 0x32,		// Internet Electronic Mail
                GSM_MOB_STAT	= 0x3F,		// GSM Mobile station specific
	            SM_TYPE_0		= 0x40,		// "Short message type 0"
	            REPLACE_SM_TYPE_1	= 0x41,	// "Replace short message type 1"
	            REPLACE_SM_TYPE_2	= 0x42,	// "Replace short message type 2"
	            REPLACE_SM_TYPE_3	= 0x43,	// "Replace short message type 3"
	            REPLACE_SM_TYPE_4	= 0x44,	// "Replace short message type 4"
	            REPLACE_SM_TYPE_5	= 0x45,	// "Replace short message type 5"
	            REPLACE_SM_TYPE_6	= 0x46,	// "Replace short message type 6"
	            REPLACE_SM_TYPE_7	= 0x47,	// "Replace short message type 7"
	            RTN_CALL_MSG		= 0x5F,	// "Return Call Message"
	            ME_DATA_DOWN		= 0x7D,	// "ME Data download"
	            ME_DEPERSONAL_SM	= 0x7E,	// "ME Depersonalization short message"
	            SIM_DATA_DOWNLOAD	= 0x7F	// "SIM Data download"
            }

            /// <summary>
            /// Only UNUSED is given explicitly. The others count up from it, TIMEOUT_NO_SIGN_LIFE =
            /// 1 through UNSPEC = 7, so member order fixes the codes.
            /// </summary>
            public enum TLDataRejCause : uint
            {
                UNUSED				= 0,
	            TIMEOUT_NO_SIGN_LIFE,		// no activity on line for too long
	            TIMEOUT_NO_ACK,			// peer did not acknoledge in time
	            CHECKKSUM,					// user data checksum failure
	            LENGTH,					// user data length error
	            TYPE,						// user data type error
	            EXT_NOT_SUP,				// received message to us for not supported extension
	            UNSPEC					// unspecified error
            }

            public enum CommandType : uint
            {
                ENQUIRY_SUBMITTED_SM        = 0x00,
	            CANCEL_STAT_REP_REQUEST		= 0x01,
	            DELETE_SUBMITTED_SM			= 0x02,
	            ENABLE_STAT_REP_REQUEST		= 0x03
            }

            public enum SRQ : uint
            {
                SUBMIT      = 0x00,
	            COMMAND		= 0x01
            }

            /// <summary>
            /// app_h is pointer-sized, so this block is 4 + 4 + 6 × 4 = 32 bytes in a 32-bit
            /// process and 4 + 8 + 6 × 4 = 36 bytes in a 64-bit one. With Pack = 4, no padding is
            /// added before app_h in either case.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct Parameters
            {
	            public AppType sms1_app_type;
	            public IntPtr app_h;
	            public UInt32 max_number_calls;
	            public UInt32 max_number_l2_events;
	            public UInt32 max_number_l3_events;
	            public UInt32 t10_ms;
	            public UInt32 t5333_ms;
	            public UInt32 t11_ms;
            }

            /// <summary>
            /// Implemented by the application to receive incoming SMS PDUs, reports, rejections,
            /// release and data link errors.
            /// </summary>
            public interface MessageHandler
            {
                void OnCommand(RXCommandPDU pdu);
                void OnSubmit(RXSubmitPDU pdu);
                void OnDeliver(RXDeliverPDU pdu);
                void OnSubmitReport(RXReportPDU pdu, bool success);
                void OnDeliverReport(RXReportPDU pdu, bool success);
                void OnStatusReport(RXStatRepPDU pdu);
                void OnReleaseInd();
                void OnRejected(TLDataRejCause cause);
                void OnDataLinkError(TLDataRejCause cause);
            }

            /// <summary>
            /// Implicit values counting up from 0. The native side reads these numbers, so keep the
            /// member order.
            /// </summary>
            private enum AppMsgType : uint
            {
		        UNUSED			= 0,	/* not used                                  */
                SMS_IND,                /* the remote have sent us a short message.  */
                CM_REL_IND,             /* release indication; no more mesaages      */
                                        /* will arrive and all open handles must     */
		        SMS_REJ,		        /* The current message was rejected	     */
		        DL_ERROR,		        /* Datalink error --> Abort call	     */
		        TL_SMS_IND,		        /* Transport-Layer: PDU indication	     */
		        TL_EST_IND,		        /* Transport-Layer: Ready for messageing */
		        TL_SMS_REL		        /* Transport-Layer: PDU releases (PDU not valid any more) */
            }

            /// <summary>
            /// Implicit values run from DELIVER = 1 to NEG_DELIVER_REP = 8. Positive and negative
            /// reports are separate codes: 3 and 4 for submit, 7 and 8 for deliver.
            /// </summary>
            private enum PDUType : uint
            {
                NOT_USED = 0,   /* no pdu used                             */
                DELIVER,        /* SC->SME   : a message                   */
                STATUS_REPORT,  /* SC->SME   : the status of a message     */
                POS_SUBMIT_REP, /* SME->SC   : response to a submit        */
                NEG_SUBMIT_REP, /* SME->SC   : response to a submit        */
                SUBMIT,         /* SME->SC   : a message                   */
                COMMAND,        /* SME->SC   : a command                   */
                POS_DELIVER_REP,/* SME->SC   : Response to Deliver         */
                NEG_DELIVER_REP,/* SME->SC   : Response to Deliver         */
            }

            private partial class StatRepMsg
            {
                /// <summary>
                /// A status report always goes out as a transport-layer PDU indication of type
                /// STATUS_REPORT.
                /// </summary>
                public StatRepMsg(TXStatRepPDU pdu)
                {
                    MsgType = AppMsgType.TL_SMS_IND;
                    PduType = PDUType.STATUS_REPORT;
                    PDU = pdu;
                }
            }

            /// <summary>
            /// The marshaled block is padded out to 324 bytes. The two 4-byte header fields take 8,
            /// leaving 316 bytes for the PDU. Because this is a class, it reaches native code as a
            /// pointer to that block.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4, Size = 324)]
            private class ReportMsg
            {
                public AppMsgType MsgType;
                public PDUType PduType;
                [MarshalAs(UnmanagedType.Struct)]
                public TXReportPDU PDU;
                /// <summary>
                /// MsgType is always TL_SMS_IND. Only the PDU type varies, and it is taken from the
                /// caller.
                /// </summary>
                public ReportMsg(PDUType type, TXReportPDU pdu)
                {
                    MsgType = AppMsgType.TL_SMS_IND;
                    PduType = type;
                    PDU = pdu;
                }
            }

            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct Address
            {
                public NumberType type_number;
                public NumberId no_plan_id;
                /// <summary>
                /// An inline buffer of 21 characters including the terminator, so an address holds
                /// at most 20 characters and longer values are cut.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 21)]
                public String value;
            }
        }
    }
}
