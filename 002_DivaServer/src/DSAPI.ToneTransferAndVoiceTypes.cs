using System;
using System.Runtime.InteropServices;

namespace DivaServer
{
	// Summary:
	//     DSAPI class encapsulates all Diva Server functions

	public sealed partial class DSAPI
	{
        /// <summary>
        /// Device configuration value. Returned with DsGetSysConfValue().
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct SysConfValue
        {
            /// <summary>
            /// All fields share offset 0, so the struct is four bytes and only the member matching
            /// the value that was queried holds meaning. Reading any other member reinterprets the
            /// same bytes.
            /// </summary>
            [FieldOffset(0)]
            public bool RASInstalled;//Returns whether RAS driver is installed 
            [FieldOffset(0)]
            public uint RASTotalChannels;//Returns number of channels supported 
            [FieldOffset(0)]
            public SysConfCallDirection RASCallDirection;//Returns call direction supported 
            [FieldOffset(0)]
            public bool TAPIInstalled;//Returns whether TAPI driver is installed 
            [FieldOffset(0)]
            public uint TAPITotalChannels;//Returns number of channels supported 
            [FieldOffset(0)]
            public SysConfCallDirection TAPICallDirection;//Returns call direction supported 
            [FieldOffset(0)]
            public bool CAPIInstalled;//Returns whether CAPI driver is installed 
            [FieldOffset(0)]
            public uint CAPITotalChannels;//Returns number of channels supported 
            [FieldOffset(0)]
            public SysConfCallDirection CAPICallDirection;//Returns call direction supported 
            [FieldOffset(0)]
            public bool DataModemInstalled;//Returns whether DataModem driver is installed 
            [FieldOffset(0)]
            public uint DataModemTotalChannels;//Returns number of channels supported 
            [FieldOffset(0)]
            public SysConfCallDirection DataModemCallDirection;//Returns call direction supported 
            [FieldOffset(0)]
            public bool FaxModemInstalled;//Returns whether FaxModem driver is installed 
            [FieldOffset(0)]
            public uint FaxModemTotalChannels;//Returns number of channels supported 
            [FieldOffset(0)]
            public SysConfCallDirection FaxModemCallDirection;//Returns call direction supported 
        }

        /// <summary>
        /// Termination digit selection codes. These codes are returned in LPDX_DISCONNECTINFO:Correlator on API_DISCONNECTED and 
        /// API_DISCONNECTRESPONSE events in combination with T_TERMINALREASON:TerminalDigitReason. On all other events the termination digit(s) 
        /// that caused Diva Server to disconnect is indicated by the appropriate T_TERMINALREASON fields.
        /// </summary>
		[Flags]
		public enum TerminationDigit : uint
		{
			/// <summary>
			/// This is a flags enum, so several digits combine by OR. For example, Star | Hash is
			/// 0xC000.
			/// </summary>
			None = 0,
			N0 = 1,
            N1 = 2,
            N2 = 4,
            N3 = 8,
            N4 = 16,
            N5 = 32,
            N6 = 64,
            N7 = 128,
            N8 = 256,
            N9 = 512,
            A = 1024,
            B = 2048,
            C = 4096,
            D = 8192,
            Star = 16384,
            Hash = 32768,
            FAXCNG = 65536,
            FAXCED = 131072,
            /// <summary>
            /// ALL is 0x2FFFF: the sixteen digit bits 0x0001 to 0x8000 plus FAXCED (0x20000).
            /// FAXCNG (0x10000) is not part of it and has to be ORed in separately.
            /// </summary>
            ALL = 196607
		}

        /// <summary>
        /// Generic tone detector threshold.
        /// </summary>
        public enum Threshold : int
        {
            /// <summary>
            /// The signed range is -127 to 128. Values outside it are not representable by these
            /// named codes.
            /// </summary>
            Min = -127,
            Max = 128,
        }
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct Time
        {
            /// <summary>
            /// Eight ushorts in SYSTEMTIME order give a 16-byte block. Field order must not change.
            /// </summary>
            public ushort wYear;//Year of event. 
            public ushort wMonth;//Month of event. 
            public ushort wDayOfWeek;//Day of week of event. 
            public ushort wDay;//Day of event. 
            public ushort wHour;//Hour of event. 
            public ushort wMinute;//Minute of event. 
            public ushort wSecond;//Second of event. 
            public ushort wMilliseconds;//Millisecond of event. 
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct ToneDefinition
        {
            public uint Frequency1;//First tone frequency in Hz 
            public uint Frequency1Variation;//First tone frequency tolerance as a percentage (%). 
            public uint Frequency2;//Second tone frequency in Hz 
            public uint Frequency2Variation;//Second tone frequency tolerance as a percentage (%). 
            public uint Duration;//Tone duration in milliseconds. 
            public uint DurationVariation;//Tone duration tolerance as a percentage (%) 
            public uint Pause;//Pause duration in milliseconds. 
            public uint PauseVariation;//Tone pause duration tolerance as a percentage (%).  
        }

        /// <summary>
        /// T_GENERICTONERESULTS
        /// The T_GENERICTONERESULTS structure gets detected tone information received in event LPDX_CALLPROGRESSINFO:ToneDetectorResults.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct ToneDetectorResults
        {
            /// <summary>
            /// Type tells which member of Tone is valid.
            /// </summary>
            public GenericToneResultType Type;
            public uint TimeStamp; //Timestamp value. This value is not further defined. 
            public GenericToneResult Result;
            public ToneUnion Tone;
        }

        /// <summary>
        /// Single and Dual overlap at offset 0. Read only the one selected by
        /// ToneDetectorResults.Type.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct ToneUnion
        {
            [FieldOffset(0)]
            public SingleTone Single;
            [FieldOffset(0)]
            public DualTone Dual;
        }

        /// <summary>
        /// Trace levels configured by DsSetTraceLevel().
        /// </summary>
        public enum TraceLevel : uint
        {
            /// <summary>
            /// Levels are consecutive codes from 0 to 8, not bit flags, so they are not ORed.
            /// </summary>
            Nothing = 0x0,
            Error = 0x1,
            Warning = 0x2,
            Information = 0x3,
            ApiEntry = 0x4,
            Debug = 0x5,
            DebugHigh = 0x6,
            ApiData = 0x7,
            DataMsg = 0x8,
        }

        /// <summary>
        /// Ecma call transfer options.
        /// </summary>
        [Flags]
        public enum TransferOption : uint
        {
            Default = 0x0,
            /// <summary>
            /// This is a flags enum, so options combine by OR. Default (0) selects none of them.
            /// </summary>
            NoHoldRequired = 0x1,
            OnAlerting = 0x2,
            OnProceeding = 0x4,
            CallDeflection = 0x8,
            UseCallingNumber = 0x10,
            UseCallingName = 0x20,  
        }

        /// <summary>
        /// Call transfer reject reason. 
        /// This enumeration is used to select the reject reason when rejecting a receive call transfer request with DsCallTransferResp(DSAPI.CallResponse.Reject). User defined reject reasons are specified by ORing DSAPI.TransferRejectReason.UserDefined with the reason.E.g. DSAPI.TransferRejectReason.UserDefined | 0x18.
        /// </summary>
        public enum TransferRejectReason : uint
        {
            Unknown = 0,
            BadRequest = 1,
            Unauthorized = 2,
            NotAcceptable = 3,
            /// <summary>
            /// Default is an alias of NotAcceptable (3), so both names map to the same value and
            /// ToString returns only one of them.
            /// </summary>
            Default = NotAcceptable,
            /// <summary>
            /// This is the high bit. A user reason is ORed in below it, so UserDefined | 0x18 gives
            /// 0x80000018.
            /// </summary>
            UserDefined = 0x80000000
        }

        public enum TransportProtocols : uint
        {
            /// <summary>
            /// TransportProtocols holds plain codes, not flags.
            /// </summary>
            UDP = 0,
            TCP = 1,
        }

        public enum V18DefProbing : uint
        {
            /// <summary>
            /// Only the first member is set explicitly. The others follow consecutively from 1 to
            /// 11, so inserting or reordering members shifts every later value.
            /// </summary>
            V18DefProbingNone = 0,
            V18DefProbingAustria,
            V18DefProbingIreland,
            V18DefProbingGermany,
            V18DefProbingSwiss,
            V18DefProbingItaly,
            V18DefProbingNetherlands,
            V18DefProbingScandinavian,
            V18DefProbingUK,
            V18DefProbingUS,
            V18DefProbingFrance,
            V18DefProbingBelgium,
        }

        public enum V18Framing : uint
        {
            /// <summary>
            /// Data bit counts occupy the low nibble (4 to 8). Parity codes use bits 4 to 6, and
            /// 0x80 enables receive parity checking. For example, 8 data bits with even parity and
            /// checking gives 8 | 0x20 | 0x80 = 0xA8.
            /// </summary>
            V18DataBits4 = 4,
            V18DataBits5 = 5,
            V18DataBits6 = 6,
            V18DataBits7 = 7,
            V18DataBits8 = 8,

            /// <summary>
            /// V18ParityNo and V18StopBits1 are both 0, so they add nothing when ORed.
            /// </summary>
            V18ParityNo = 0,
            V18ParityOdd = (0x1 << 4),
            V18ParityEven = (0x1 << 5),
            /// <summary>
            /// Mark sets both bit 4 and bit 5, giving 0x30.
            /// </summary>
            V18ParityMark = (0x1 << 4 | 0x1 << 5),
            V18ParitySpace = (0x1 << 6),
            V18EnableRxParityCheck = 0x80,

            /// <summary>
            /// Stop bit codes reuse bits 4 and 5. V18StopBits1_5 equals V18ParityOdd and
            /// V18StopBits2 equals V18ParityEven, so a stop bit code cannot be ORed into the same
            /// value as a parity code without ambiguity.
            /// </summary>
            V18StopBits1 = 0,
            V18StopBits1_5 = (0x1 << 4),
            V18StopBits2 = (0x1 << 5),
        }

        /// <summary>
        /// If the T_VOIP_PARAMS structure is specified in DsConnectRequest then Diva Server uses RTP/UDP as voice transport protocol.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct VoIPParams
        {
            /// <summary>
            /// Set Size to Marshal.SizeOf of this struct before passing it to native code.
            /// </summary>
            public uint Size;
            public PayloadProtocol PayloadProtocol;
            public uint PayloadOptions;
            public uint MaxPacketLateRate;
            public uint MaxDejitterDelay;
            public uint SSRC;
            public uint VoiceOptions;
        }

        /// <summary>
        /// Specifies data source between audio files and memory buffers.
        /// </summary>
        public enum VoiceDataSource : uint
        {

            /// <summary>
            /// The codes start at 1, so a zeroed struct carries no valid data source.
            /// </summary>
            File = 1,
            Memory = 2,
        }

        /// <summary>
        /// Voice descriptor file
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct VoiceDescriptorFile
        {
            /// <summary>
            /// Size must hold Marshal.SizeOf of this struct. DataSource should be
            /// VoiceDataSource.File for this layout.
            /// </summary>
            public uint Size;
            public VoiceDataSource DataSource;
            public AudioFormat DataFormat;
            /// <summary>
            /// PositionFormat states whether StartOffset and Duration count bytes or milliseconds.
            /// </summary>
            public VoicePositionFormat PositionFormat;
            public uint StartOffset;
            public uint Duration;
            /// <summary>
            /// The filename is marshaled as a pointer to an ANSI string, so characters outside the
            /// current code page do not survive.
            /// </summary>
            [MarshalAs(UnmanagedType.LPStr)]
            public string pFilename; 
            public uint padding;
        }

        /// <summary>
        /// Voice descriptor memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct VoiceDescriptorMemory
        {
            /// <summary>
            /// Size must hold Marshal.SizeOf of this struct. DataSource should be
            /// VoiceDataSource.Memory for this layout.
            /// </summary>
            public uint Size;
            public VoiceDataSource DataSource;
            public AudioFormat DataFormat;
            public VoicePositionFormat PositionFormat;
            public uint StartOffset;
            public uint Duration;
            /// <summary>
            /// DataLength is the byte count readable at pBuffer.
            /// </summary>
            public uint DataLength;
            /// <summary>
            /// pBuffer is a raw pointer. The memory it points to is not managed by the marshaler
            /// and must stay allocated while native code uses it.
            /// </summary>
            public IntPtr pBuffer;
        }

        [Flags]
        public enum VoiceOption : uint
        {
            /// <summary>
            /// These are flags that combine by OR. Default (0) requests none of them.
            /// </summary>
            Default = 0,
            EarlyDataChannel = 1,
            EchoCanceller = 2,
            EarlyDataDiscOnInfo = 4,
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct VoicePosition
        {
            public uint Size;
            public VoicePositionFormat Format;
            /// <summary>
            /// Offset is signed, unlike the unsigned offsets in the descriptors. Its unit follows
            /// Format.
            /// </summary>
            public int Offset; 
        }

        public enum VoicePositionFormat : uint
        {
            /// <summary>
            /// The codes start at 1, so a zeroed struct carries no valid position format.
            /// </summary>
            Bytes = 1,
            MSec = 2,
        }

        public enum Volume : int
        {
            /// <summary>
            /// Volume runs symmetrically from -18 to 18, with 0 as normal level.
            /// </summary>
            Min = -18,
            Normal = 0,
            Max = 18,
        }
	}
}
