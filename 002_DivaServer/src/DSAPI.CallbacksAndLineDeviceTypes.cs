/*
 * Declares the managed side of a native interop surface: three callback delegate shapes, enums
 * that give names to the native numeric constants, and sequential structs with 4-byte packing that
 * are marshaled field by field into native memory. Nothing here runs logic. Only the numeric
 * values, field order, field sizes and SizeConst counts cross the boundary. Renaming a member is
 * harmless, but changing any of those changes the bytes native code reads. Several enums share
 * member names with different values, so values must not be cast from one enum type to another.
 */
using System;
using System.Runtime.InteropServices;

namespace DivaServer
{
	public sealed partial class DSAPI
	{
		/// <summary>
		/// Native code keeps only a function pointer to a delegate instance, which the garbage
		/// collector does not see. Any instance handed out must therefore be stored in a live field
		/// for as long as events can arrive. The three IntPtr arguments are raw pointer-sized
		/// values that need casting or Marshal reads before use. No UnmanagedFunctionPointer
		/// attribute is applied, so the platform's default calling convention is used.
		/// </summary>
		public delegate void EventCallback(IntPtr AppHandle, Event EventType, IntPtr EventParam1, IntPtr EventParam2);
		/// <summary>
		/// Has the same shape and marshaling as EventCallback; only the first argument is named as
		/// a context pointer rather than an application handle.
		/// </summary>
		public delegate void EventCallbackEx(IntPtr Context, Event EventType, IntPtr EventParam1, IntPtr EventParam2);
		/// <summary>
		/// Receives only the context pointer, with no event type or parameters.
		/// </summary>
		public delegate void EventCallbackSignal(IntPtr Context);

		#region Enumerations

		//
		// Event Modes
		//
		public enum EventMode : uint
		{
			/// <summary>
			/// None is 2, not 0, so a zero-initialised EventMode field or default(EventMode) holds
			/// an unnamed value rather than None; assign None explicitly.
			/// </summary>
			None				= 0x00000002,
			Callback            = 0x00000004,
			OSEvent				= 0x00000008,
			MsgLoop             = 0x00000010,
			/// <summary>
			/// Each Std member is its base member plus the top bit: StdCallback 0x80000004 =
			/// Callback 0x00000004 | 0x80000000, and the same holds for CallbackEx and
			/// CallbackSignal. The type has no Flags attribute, so ToString prints a name only for
			/// these exact values.
			/// </summary>
			StdCallback			= 0x80000004,
			CallbackEx			= 0x00000020,
			StdCallbackEx		= 0x80000020,
			CallbackSignal		= 0x00000040,
			StdCallbackSignal	= 0x80000040
		};

		//
		// Switch types
		//
		public enum SwitchType : uint
		{
			/// <summary>
			/// Values are sparse: 8, 9, 0x14, 0x18 to 0x1A, 0x1C, 0x1D and 0x23 have no member, so
			/// casting one of those numbers yields a value that Enum.IsDefined rejects.
			/// </summary>
			German1TR6		= 0x00000000,
			ETSI			= 0x00000001,
			FranceVN4		= 0x00000002,
			Belgium			= 0x00000003,
			Sweden			= 0x00000004,
			NI_DMS			= 0x00000005,
			US_5ESSCustom	= 0x00000006,
			Japan			= 0x00000007,
			Italy			= 0x0000000A,
			Taiwan			= 0x0000000B,
			Australia		= 0x0000000C,
			US_4ESS_SDN		= 0x0000000D,
			US_4ESS_SDS		= 0x0000000E,
			US_4ESS_LDS		= 0x0000000F,
			US_4ESS_MGC		= 0x00000010,
			US_4ESS_MGI		= 0x00000011,
			Hongkong		= 0x00000012,
			RBSCAS			= 0x00000013,
			QSIG			= 0x00000015,
			NI_EWSD			= 0x00000016,
			NI_5ESS			= 0x00000017,
			QSIG_T1			= 0x0000001B,
			TrunkE1			= 0x0000001E,
			TrunkT1			= 0x0000001F,
			R2CAS			= 0x00000020,
			FranceVN6		= 0x00000021,
			POTS			= 0x00000022,
			NewZealand		= 0x00000024,
			Serbia          = 0x00000025,
			LineSideE1      = 0x00000026
		}

		//
		// Signalling protocols
		//
		public enum SignalingProtocols : uint
		{
			/// <summary>
			/// Has no zero member, so a zeroed value names neither protocol.
			/// </summary>
			H323			= 0x00000001,
			SIP				= 0x00000002
		}

		
		//
		// Codec types
		//
		public enum LineCodec : uint
		{
			/// <summary>
			/// Members form three groups, 0 to 1, 10 to 11 and 20 to 24. Only inside the PCM16 run
			/// does arithmetic line up, for example PCM16_8KHz 20 + 3 = PCM16_32KHz.
			/// </summary>
			ALaw			= 0,
			ULaw			= 1,
			G722			= 10,
			G722_G711		= 11,
			PCM16_8KHz      = 20,
			PCM16_16KHz   	= 21,
			PCM16_24KHz     = 22,
			PCM16_32KHz     = 23,
			PCM16_48KHz     = 24
		}
		// Init Parameter Type
		public enum InitParameterType : uint
		{
			/// <summary>
			/// Numbering starts at 100, so zero names none of these parameters.
			/// </summary>
			NumIPDevices            = 100,
			DisableTDMDevices       = 101,
            DisableConfActiveTalker = 102,
            ConfActiveTalkerNotifyInterval = 103,
			ConfDTMFClamping        = 104
		}

		// Number type
		public enum NumberType : uint
		{
			/// <summary>
			/// Value 5 has no member; Abbreviated is 6.
			/// </summary>
			Unkown              = 0x00000000,
			International       = 0x00000001,
			National            = 0x00000002,
			Network             = 0x00000003,
			Subscriber          = 0x00000004,
			Abbreviated         = 0x00000006
		}

		// Number Id
		public enum NumberId : uint
		{
			/// <summary>
			/// NumberId.National is 8 while NumberType.National is 2, so qualify the name with its
			/// enum type.
			/// </summary>
			Unknown             = 0x00000000,
			ISDNTelephony       = 0x00000001,
			Data                = 0x00000003,
			National            = 0x00000008,
			Private             = 0x00000009
		}

		// Number Presentation
		public enum NumberPresentation : uint
		{
			/// <summary>
			/// Allowed is 0, so a zeroed NumberInformation reads as presentation allowed.
			/// </summary>
			Allowed             = 0x00000000,
			Restricted          = 0x00000001,
			NotAvailable        = 0x00000002
		}

		// Number Screening
		public enum NumberScreening : uint
		{
			/// <summary>
			/// User is 0, so a zeroed screening field reads as User.
			/// </summary>
			User                = 0x00000000,
			UserPassed          = 0x00000001,
			UserFailed          = 0x00000002,
			Network             = 0x00000003
		}
		// Id descriptor format
		public enum IdFormat : uint
		{
			/// <summary>
			/// None uses only the top bit 0x80000000, well away from the format codes 0 to 2.
			/// IdDescriptor.IdFormat is a plain UInt32, so values go in through a cast such as
			/// (uint)IdFormat.String.
			/// </summary>
			DWORD           = 0x00000000,
			String			= 0x00000001,
			Binary			= 0x00000002,
			None			= 0x80000000
		}
		//
		// Reasons for rejecting a request.
		//
		public enum RejectReason : uint
		{
			/// <summary>
			/// Values 1 and 2 have no member, and UserDefined sits far above the rest at 0x3400.
			/// </summary>
			NormalCallClearing                  = 0x00000000,
			UserBusy                            = 0x00000003,
			ChannelNotAvailable                 = 0x00000004,
			FacilityRejected                    = 0x00000005,
			ChannelNotAccepted                  = 0x00000006,
			IncompatibleDestination             = 0x00000007,
			DestinationOutOfOrder               = 0x00000008,
			UserDefined                         = 0x00003400
		}

		//
		// Reasons for redirections.
		//
		public enum RedirectReason : uint		
		{
			/// <summary>
			/// Values fall into two separate ranges, 0 to 0x0F and 256 to 260; numbers between them
			/// are unnamed.
			/// </summary>
			Unknown                             = 0x00000000,
			Busy                                = 0x00000001,
			NoReply                             = 0x00000002,
			CallDeflection                      = 0x00000004,
			DTEOutOfOrder                       = 0x00000009,
			ByCalledDTE                         = 0x0000000A,
			Unconditional                       = 0x0000000F,
			Unavailable                         = 256,
			TimeOfDay                           = 257,
			DoNotDisturb                        = 258,
			FollowMe                            = 259,
			Away                                = 260
		}
		
		//
		// Service Types
		//
		public enum SignalService : uint
		{
			/// <summary>
			/// Declaration order is not value order: V110 (8) is declared before Audio3_1KHz (4),
			/// and Video (6) is last. Enum.GetValues returns members sorted by value, so a listing
			/// shows Video before V110.
			/// </summary>
			Unknown                      = 0x00000000,
			Speech					     = 0x00000001,
			Digital					     = 0x00000002,
			V110					     = 0x00000008,
			Audio3_1KHz			    	 = 0x00000004,
			Audio7KHz					= 0x00000005,
			Telefony				    = 0x00000010,
			FaxG3					    = 0x00000011,
			FaxG4						= 0x00000012,
			Video						= 0x00000006
		}
	
		//
		// Answering Machine Detector result
		//
		public enum ResultAnsweringMachineDetector : uint
		{
			/// <summary>
			/// ResultUserTerminated is 0, so a zeroed result reads as user termination rather than
			/// as no result.
			/// </summary>
			ResultUserTerminated        = 0x00000000,
			ResultHumanTalker           = 0x00000001,
			ResultAnsweringMachine      = 0x00000002,
			ResultAnsweringMachineTone  = 0x00000003,
			ResultSilence               = 0x00000004,
			ResultFaxOrModem            = 0x00000005
		}

		//
		// Message number unknown etc.
		//
		public enum MessageNumberInfo : uint
		{
			/// <summary>
			/// These are the two highest 32-bit values, which requires the uint base type;
			/// reinterpreted as int they read -2 and -1.
			/// </summary>
			MessageNumberUnknown        = 0xfffffffe,
			MessageNumberNotAvailable	= 0xffffffff
		}
		//
		// Message ADDED/REMOVED
		//
		public enum MessageStatus : uint
		{
			/// <summary>
			/// Carried in MWIActivateParams.Status as a 4-byte value; MessageUnknown 0xFFFF lies
			/// far above the two real states.
			/// </summary>
			MessageAdded                = 0x00000000,
			MessageRemoved			    = 0x00000001,
			MessageUnknown              = 0x0000ffff
		}

		//
		// Message Invokemode
		//
		public enum MessageInvokeMode : uint
		{
			/// <summary>
			/// Carried in the InvokeMode field of both MWIActivateParams and MWIDeactivateParams;
			/// Deferred is 0, so a zeroed struct requests deferred mode.
			/// </summary>
			MessageInvokeDeferred        = 0x00000000,
			MessageInvokeImmediate	    = 0x00000001,
			MessageInvokeCombined		= 0x00000002,
			MessageInvokeSupress		= 0x00000003
		}

		//
		// Test tone type
		//
		public enum MultiFrequencyTone : uint
		{
			/// <summary>
			/// Digits 1 to 9 map to 0xF0 plus the digit (MF5 is 0xF5), but MF0 is 0xFA, after MF9.
			/// Converting a digit character therefore needs a separate case for zero. The values
			/// 0xFB, 0xFC and 0xFE have no member.
			/// </summary>
			MFFallingEdge				= 0x000000F0,
			MF1							= 0x000000F1,
			MF2							= 0x000000F2,
			MF3							= 0x000000F3,
			MF4							= 0x000000F4,
			MF5							= 0x000000F5,
			MF6							= 0x000000F6,
			MF7							= 0x000000F7,
			MF8							= 0x000000F8,
			MF9							= 0x000000F9,
			MF0							= 0x000000FA,
			MFStart						= 0x000000FD,
			MFStop                      = 0x000000FF
		}

		//
		// Speech recognition progress constants
		//
		public enum SpeechRecognitionProgress : int
		{
			/// <summary>
			/// Backed by int and numbered from 1, so 0 is unnamed.
			/// </summary>
			InProgress                  = 0x01,
			StartOfSpeech               = 0x02,
			Completed                   = 0x03,
			UserTerminated              = 0x04,
			NoMatch                     = 0x05,
			NoInputTimeout              = 0x06,
			Timeout                     = 0x07,
			GrammarError                = 0x08,
			GeneralError                = 0x09,
			SpeechTooEarly              = 0x0a,
			SpeechTooLong               = 0x0b,
			UnsupportedLanguage         = 0x0c
		}
		
		//
		// Speech recognizer result
		//
		public enum SpeechRecognizerResultType : int
		{
			/// <summary>
			/// Numbered from 1; zero names no result type.
			/// </summary>
			DivaSpeechRecognizerResultInterpretation = 0x00000001,
			DivaSpeechRecognizerResultGrammar        = 0x00000002,
			DivaSpeechRecognizerResultContent        = 0x00000003
		}
		
		//
		// Speech recognizer status
		//
		public enum SpeechRecognizerStatus : int
		{
			/// <summary>
			/// Closed is 0, so a default value reads as Closed.
			/// </summary>
			Closed                      = 0x00,
			Opening                     = 0x01,
			Opened                      = 0x02,
			Closing                     = 0x03,
			OpenFailed                  = 0x04
		}
		//
		// Monitor Status
		//
		public enum MonitorStatus : uint
		{
			/// <summary>
			/// Numbered from 1, so a zeroed status is unnamed.
			/// </summary>
			MonitorStarted              = 0x00000001,
			MonitorStopped              = 0x00000002,
			MonitorErrorStarting        = 0x00000003,
			MonitorLayer1Up             = 0x00000004,
			MonitorLayer1Down           = 0x00000005
		}

		//
		// Device state
		//
		public enum LineDeviceState : uint
		{
			/// <summary>
			/// Enabled is 0, so default(LineDeviceState) reads as enabled.
			/// </summary>
			LineDeviceStateEnabled      = 0x0,
			LineDeviceStateDisabled     = 0x1
		}

		//
		// Payload protocol
		//
		public enum PayloadProtocol : uint
		{
			/// <summary>
			/// Declaration order differs from value order (PCMA 8, then G723 4, then G726 2), so
			/// refer to members by name, not by position.
			/// </summary>
			PCMU = 0x00000000,
			PCMA = 0x00000008,
			G723 = 0x00000004,
			G726 = 0x00000002,
			GSM  = 0x00000003
		}
		
		//
		// Payload Options
		//
		[Flags]
		public enum PayloadOption : uint
		{
			/// <summary>
			/// Each option is one bit; combine them with |, for example DisableComfortNoise |
			/// DisableDTMFDetection = 0x6.
			/// </summary>
			DisableVoiceActivityDetection = 0x00000001,
			DisableComfortNoise           = 0x00000002,
			DisableDTMFDetection		  = 0x00000004,
			DisableDTMFGeneration		  = 0x00000008,
			G723LowCodingRate			  = 0x00000010
		}

		//
		// Layer1 protocol constants
		//
		public enum Layer1Status : uint
		{
			/// <summary>
			/// Layer1Status and Layer2Status both define Down as 0 and Up as 1, so a default value
			/// of either reads as Down.
			/// </summary>
			Down                        = 0x00000000,
			Up                          = 0x00000001,
			SyncLost                    = 0x00000002,   
			Synchronized                = 0x00000003,   
		}
		//
		// Layer2 protocol constants
		//
		public enum Layer2Status : uint
		{
			Down                        = 0x00000000,
			Up                          = 0x00000001,
			Closing                     = 0x00000002,   
			Activating                  = 0x00000003,   
			Initializing                = 0x00000004,   
		}
      
		/// <summary>
		/// Permanent is 0, so an unset mode reads as Permanent.
		/// </summary>
		public enum Layer2Mode : uint
		{
			Permanent                   = 0x00000000,
			OnDemand                    = 0x00000001,
			NoDisconnect                = 0x00000002,   
		}

		//
		// Communication driver constants
		//
		public enum Parity : int
		{
			/// <summary>
			/// Unknown is 0 and None is 1, so default(Parity) is Unknown rather than None.
			/// ModemOption carries parity separately as the bits ParityOdd and ParityEven.
			/// </summary>
			Unknown                     = 0,
			None                        = 1,
			Odd                         = 2,
			Even                        = 3 
		}

		//
		// Communication driver constants
		//
		public enum ModemTransportProtocol : uint
		{
			/// <summary>
			/// None is 0, so a default value means no transport protocol.
			/// </summary>
			None                        = 0,
			PACK8                       = 1,
			HDLCOverAsync               = 2
		}

		//
		// Modem option flags
		//
		[Flags]
		public enum ModemOption : uint
		{
			/// <summary>
			/// Default is 0, so Default | X equals X, and HasFlag(Default) is true for every value.
			/// </summary>
			Default						= 0x00000000,
			/// <summary>
			/// Bits 0x1 through 0x10000 are independent options, for example BitsPerChar7 |
			/// ParityEven = 0x9.
			/// </summary>
			BitsPerChar7                = 0x00000001,
			StopBits2                   = 0x00000002,
			ParityOdd                   = 0x00000004,
			ParityEven                  = 0x00000008,
			DisableRetrain              = 0x00000010,
			DisableCompression          = 0x00000020,
			DisableV42                  = 0x00000040,
			DisableMNP                  = 0x00000080,
			ForceReliable               = 0x00000100,
			DisableAnswerTone           = 0x00001000,
			EnableAutoMode              = 0x00002000,
			SDLCEnable                  = 0x00010000,
			/// <summary>
			/// Every Sync member below includes the Synchronous bit 0x80000000. For example,
			/// SyncEnableV22bis 0x80200000 = Synchronous | 0x00200000, so HasFlag(Synchronous) is
			/// true for each of them.
			/// </summary>
			Synchronous                 = 0x80000000,
			SyncV22Normal               = 0x80100000,
			SyncEnableV22bis            = 0x80200000,
			SyncEnableV22FastSetup      = 0x80400000,
			SyncEnableV22BisFastSetup   = 0x82000000,
			SyncEnableV29FastSetup      = 0x80800000,
			SyncSDLCExtModuloMode       = 0x81000000 
		}

		//
		// communication driver constants
		//
		public enum FSKModulation : uint
		{
			/// <summary>
			/// Only member is 1; zero is unnamed.
			/// </summary>
			V23                         = 0x00000001
		}

		//
		// communication driver constants
		//
		[Flags]
		public enum FSKDetectorOption : uint
		{
			/// <summary>
			/// Default is 0, so HasFlag(Default) is always true; test Transparent directly.
			/// </summary>
			Default                     = 0x00000000,
			Transparent                 = 0x00000001
		}		
		
		//
		// communication driver constants
		//
		public enum FSKEventType : int
		{
			/// <summary>
			/// Backed by int, with values 0, 14, 15 and 200 and nothing named between them.
			/// </summary>
			Data						    = 0,
			CarrierOn				        = 14,
			CarrierOff					    = 15,			
			Preamble 					    = 200
		}		
		
		//
		// communication driver constants
		//
		public enum ModulationClass : uint
		{
			/// <summary>
			/// None is 0; the remaining classes are consecutive from 1 to 3.
			/// </summary>
			None                        = 0x00000000,
			InClass                     = 0x00000001,
			V100                        = 0x00000002,
			V8                          = 0x00000003

		}
		//
		// communication driver constants
		//
		public enum ModemDisconnectReasons : uint
		{
			/// <summary>
			/// Values run from 0 to 0x0F without gaps, so any number in that range has a member.
			/// </summary>
			Normal                      = 0x00000000,
			DialError                   = 0x00000001,
			Incompatibility             = 0x00000002,
			TrainingTimeout             = 0x00000003,
			NoCarrier                   = 0x00000004,
			CarrierLoss                 = 0x00000005,
			FrameReject                 = 0x00000006,
			V42bisInconsistency         = 0x00000007,
			ApplicationAbort            = 0x00000008,
			FatalDSPError               = 0x00000009,
			TimeoutEstablishment        = 0x0000000A,
			TimeoutPolling              = 0x0000000B,
			RetriesTxExceeded           = 0x0000000C,
			RetriesRxExceeded           = 0x0000000D,
			RetransmissionsTxExceeded   = 0x0000000E,
			RetransmissionsRxExceeded   = 0x0000000F
		}

        //
        // RecordEndReason
        //
        public enum RecordEndReason : uint
        {
            /// <summary>
            /// RecordEndReason and SendVoiceEndReason share member names with different values, so
            /// casting between them changes the meaning. For example, RecordEndReason.Timeout (2)
            /// read as SendVoiceEndReason is MaxDTMF.
            /// </summary>
            Undefined                   = 0x00000000,
            Disconnected                = 0x00000001,
            Timeout                     = 0x00000002,
            Silence                     = 0x00000003,
            MaxDTMF                     = 0x00000004,
            TerminationDigit            = 0x00000005,
            InterDigitTimeout           = 0x00000006,
            InitialDigitTimeout         = 0x00000007
        }

        //
        // SendVoiceEndReason
        //
        public enum SendVoiceEndReason : uint
        {
            /// <summary>
            /// Unspecified is 0, and the values run 0 to 6 without gaps.
            /// </summary>
            Unspecified                 = 0x00000000,
            Disconnected                = 0x00000001,
            MaxDTMF                     = 0x00000002,
            TerminationDigit            = 0x00000003,
            InterDigitTimeout           = 0x00000004,
            InitialDigitTimeout         = 0x00000005,
            MaxTimeout                  = 0x00000006
        }

		//
		// ParityDetectMode
		//
		public enum ParityDetectMode : uint
		{
			/// <summary>
			/// TranspEvenOdd 3 equals TranspEven 1 | TranspOdd 2 numerically, although the type has
			/// no Flags attribute.
			/// </summary>
			Disabled					= 0x00000000,
			TranspEven					= 0x00000001,
			TranspOdd					= 0x00000002,
			TranspEvenOdd				= 0x00000003
		}


        //
        // R2 Variant
        //
        public enum R2Variant : int
        {
            /// <summary>
            /// Backed by int; values are consecutive from 0 to 9, then VariantITU_T jumps to 0x64.
            /// </summary>
            China                       = 0x0,
            India                       = 0x1,
            Indonesia                   = 0x2,
            Thailand                    = 0x3,
            Philipines                  = 0x4,
            Brazil                      = 0x5,
            Mexico                      = 0x6,
            Korea                       = 0x7,
            Argentina                   = 0x8,
            Venezuela                   = 0x9,
            VariantITU_T                = 0x64
        }

        //
        // Monitor R2 Variant
        //
        public enum MonitorR2Variant : uint
        {
            /// <summary>
            /// Numbering differs from R2Variant: India is 2 here but 1 there, Brazil 3 versus 5,
            /// and Mexico 4 versus 6. A cast between the two types changes the variant.
            /// </summary>
            None                        = 0x0,
            Basic                       = 0x1,
            India                       = 0x2,
            Brazil                      = 0x3,
            Mexico                      = 0x4
        }

        //
        // R2 Tones
        //
        public enum R2Tones : uint
        {
            /// <summary>
            /// ForwardToneN is 0xD0 + N and ForwardToneOff is 0xD0 itself, for example
            /// ForwardTone10 = 0xD0 + 10 = 0xDA.
            /// </summary>
            ForwardToneOff              = 0xD0,
            ForwardTone1                = 0xD1,
            ForwardTone2                = 0xD2,
            ForwardTone3                = 0xD3,
            ForwardTone4                = 0xD4,
            ForwardTone5                = 0xD5,
            ForwardTone6                = 0xD6,
            ForwardTone7                = 0xD7,
            ForwardTone8                = 0xD8,
            ForwardTone9                = 0xD9,
            ForwardTone10               = 0xDA,
            ForwardTone11               = 0xDB,
            ForwardTone12               = 0xDC,
            ForwardTone13               = 0xDD,
            ForwardTone14               = 0xDE,
            ForwardTone15               = 0xDF,

            /// <summary>
            /// Backward tones follow the same pattern from 0xB0, so BackwardTone12 = 0xBC. The high
            /// nibble, D or B, separates forward values from backward ones.
            /// </summary>
            BackwardToneOff             = 0xB0,
            BackwardTone1               = 0xB1,
            BackwardTone2               = 0xB2,
            BackwardTone3               = 0xB3,
            BackwardTone4               = 0xB4,
            BackwardTone5               = 0xB5,
            BackwardTone6               = 0xB6,
            BackwardTone7               = 0xB7,
            BackwardTone8               = 0xB8,
            BackwardTone9               = 0xB9,
            BackwardTone10              = 0xBA,
            BackwardTone11              = 0xBB,
            BackwardTone12              = 0xBC,
            BackwardTone13              = 0xBD,
            BackwardTone14              = 0xBE,
            BackwardTone15              = 0xBF
        }

        //
        // Monitor Source
        //
        public enum MonitorSource : uint
        {
            /// <summary>
            /// SourceUnknown is 0, so a default value reads as unknown.
            /// </summary>
            SourceUnknown               = 0x00000000,
            Originator                  = 0x00000001,
            Answerer                    = 0x00000002,
            MonitorDeviceAToDeviceB     = 0x00000003,
            MonitorDeviceBToDeviceA     = 0x00000004,
            Both                        = 0x00000005,
            Mixed                       = 0x00000006
        }
		
		//
		// SMS protocol
		//
		public enum SMSProtocol : uint
		{
			/// <summary>
			/// Has no zero member, so a zeroed SMSParams.Protocol holds an unnamed value.
			/// </summary>
			One     = 0x00000001, 
			Two     = 0x00000002  
		}
		
		
		/// <summary>
		/// Numbered from 1; start and stop results for single and dual tones alternate in the order
		/// start, start, stop, stop.
		/// </summary>
		public enum GenericToneResultType: uint
		{
			SingleToneStart			= 0x00000001,
			DualToneStart			= 0x00000002,
			SingleToneStop			= 0x00000003,
			DualToneStop			= 0x00000004
		}


		public enum GenericToneFunction : uint
		{
			/// <summary>
			/// GetSupportedServies is 0, so an unset GenericToneInfo.Function asks for supported
			/// services.
			/// </summary>
			GetSupportedServies		= 0x00000000,
			EnableOperation			= 0x00000001,
			DisableOperation		= 0x00000002
		}
		
		/// <summary>
		/// Values from 0x80 up are the three Error members and values below are success results, so
		/// value &gt;= 0x80 separates failure from success.
		/// </summary>
		public enum GenericToneResult : uint
		{
			Success					= 0x00000000,
			ParamsShrinked			= 0x00000001,
			ParamsIgnored			= 0x00000002,
			ErrorInvalidParams		= 0x00000080,
			ErrorOutOfResource		= 0x00000081,
			ErrorMissingParams		= 0x00000082
		}

		/// <summary>
		/// Backed by int; Idle is 0, so a default status reads as Idle.
		/// </summary>
		public enum RegistrationStatus : int
		{
			Idle					= 0x00000000,
			Initiated				= 0x00000001,
			Registered				= 0x00000002,
			Failed					= 0x00000003,
			Releasing				= 0x00000004,
			Released				= 0x00000005
		}
		
		/// <summary>
		/// Success is 0; every failure is nonzero.
		/// </summary>
		public enum RegistrationResult : uint
		{
			Success					= 0x00000000,
			NetworkError			= 0x00000001,
			Timeout					= 0x00000002,
			Unavailable				= 0x00000003,
			UnknownUser				= 0x00000004,
			PermissionDenied		= 0x00000005,
			InvalidParameter		= 0x00000006,
			Rejected				= 0x00000007
		}
		
		/// <summary>
		/// Down is 0, so a zeroed PotsLineState.Status reads as Down.
		/// </summary>
		public enum PotsLineStatus : uint
		{
			Down					= 0x00000000,
			HookOff	        		= 0x00000001,
			Idle					= 0x00000002,
			Ring	        		= 0x00000003,
			PolarityReverse			= 0x00000004,
			ToneAlertingSignal		= 0x00000005,
			EndofCall				= 0x00000006,
			FlashDetected			= 0x00000007,
			InUse					= 0x00000008
		}

		/// <summary>
		/// Has no zero member, so a zeroed H323GatekeeperParams.Type holds an unnamed value.
		/// </summary>
		public enum H323Endpoint : uint
		{
			Terminal				= 0x00000001,
			Gateway					= 0x00000002
		}

		/// <summary>
		/// Backed by int, with no zero member.
		/// </summary>
		public enum MrcpVersion : int 
		{
			V1						= 0x1,
			V2						= 0x2
		}

        /// <summary>
        /// Backed by int; None is 0.
        /// </summary>
        public enum MonitorFrameReportMode : int
        {
            None                    = 0x0,
            Message                 = 0x1,
            Layer3                  = 0x2,
            Layer2                  = 0x3
        }

		/// <summary>
		/// Numbered from 1; zero is unnamed.
		/// </summary>
		public enum ProcessingGroup : uint
		{
			Event					= 0x00000001,
			Sending					= 0x00000002,
			Recording				= 0x00000003			
		}

		/// <summary>
		/// Has a single member, 1.
		/// </summary>
		public enum Extension : uint
		{
			FaxFormats				= 0x00000001
		}

        /// <summary>
        /// None is 0, so a default variant reads as None.
        /// </summary>
        public enum MonitorT1CASVariant : uint
        {
            None                    = 0x00000000,
            LoopStart               = 0x00000001,
            GroundStart             = 0x00000002,
            WinkStart               = 0x00000003
        }

        /// <summary>
        /// Backed by int. Each value is one bit and 0x40 has no member. The type has no Flags
        /// attribute, so ToString on a combination prints the number rather than names.
        /// </summary>
        public enum MonitorOption : int
        {
			Polarity				= 0x00000001,
			ConnectOnEnergy			= 0x00000002,
			DisableCPAOnConnect		= 0x00000004,
			DisableCPAOnDisconnect	= 0x00000008,
			DisableStandardTones	= 0x00000010,
			DisableFSK				= 0x00000020,			
			DisableCPA				= 0x00000080,
			DisableDigitProcessing	= 0x00000100
        }

		//
		// Fax formats
		//
		public enum FaxFormat : uint
		{
			/// <summary>
			/// Autodetect and FaxFormatDefault share the value 0. ToString for a duplicated value
			/// may return either name, so compare values, not names.
			/// </summary>
			Autodetect				= 0x00000000,
			FaxFormatDefault		= 0x00000000,
			TIFF_ClassF				= 0x00000001,
			TIFF_ClassFSymmetric	= 0x00000002,
			SFF						= 0x00000003,
			TIFF_G3					= 0x00000004,
			TIFF_G3Symmetric		= 0x00000005,
			TIFF_G4					= 0x00000006,
			TIFF_G4Symmetric		= 0x00000007,
			/// <summary>
			/// These three sit at 100, 200 and 300, far above the file-format codes 1 to 7.
			/// FaxHeadlineCoding.ASCII is 0, not 200, so qualify the name with its enum type.
			/// </summary>
			ColorJPEG				= 100,
			ASCII					= 200,
			BinaryFile				= 300
		}

		//
		// Fax headline coding
		//
		public enum FaxHeadlineCoding : uint
		{
			ASCII					= 0x00000000,
			Utf8					= 0x00000001,
			Utf16LE					= 0x00000002
		}

		//
		// Fax maximum speed
		//
		public enum FaxMaxSpeed : uint
		{
			/// <summary>
			/// Automatic is 0; the other values are plain numbers, for example Max9600 = 9600. This
			/// enum is carried in LineDeviceParamsFax.DefaultMaxSpeed.
			/// </summary>
			Automatic				= 0,
			Max2400					= 2400,
			Max4800					= 4800,
			Max7200					= 7200,
			Max9600					= 9600,
			Max14400				= 14400,
			Max33460				= 33600
		}

		//
		// Fax option flags
		//
		[Flags]
		public enum FaxOptions : uint
		{
			/// <summary>
			/// Default is 0. The bits fall in three bands: 0x1 to 0x8, 0x100 to 0x1000, and 0x10000
			/// to 0x40000. For example, DisableECM | EnableColor = 0x1008.
			/// </summary>
			Default					= 0x00000000,
			DisableHighResolution	= 0x00000001,
			DisableMR				= 0x00000002,
			DisableMMR				= 0x00000004,
			DisableECM				= 0x00000008,
			EnablePolling			= 0x00000100,
			RequestPolling			= 0x00000200,
			ReverseSession			= 0x00000400,
			MultipleDocument		= 0x00000800,
			EnableColor				= 0x00001000,
			EnableInterrupt			= 0x00010000,
			RequestInterrupt		= 0x00020000,
			EnableClearChannel		= 0x00040000
		}

		//
		// Fax page end
		//
		public enum FaxPageEnd : uint
		{
			/// <summary>
			/// Undefined is 0; the three page-end kinds are 1 to 3.
			/// </summary>
			Undefined				= 0x00000000,
			MPS						= 0x00000001,
			EOM						= 0x00000002,
			EOP						= 0x00000003
		}

		//
		// Fax page quality
		//
		public enum FaxPageQuality : uint
		{
			/// <summary>
			/// Perfect is 0, so a zeroed quality value reads as Perfect rather than unknown.
			/// </summary>
			Perfect					= 0x00000000,
			Good					= 0x00000001,
			Acceptable				= 0x00000002,
			Reject					= 0x00000003
		}

		//
		// Fax phase
		//
		public enum FaxPhase : uint
		{
			/// <summary>
			/// Unknown is 0 and phases A to E are 1 to 5 in order.
			/// </summary>
			DivaFaxPhaseUnknown		= 0x00000000,
			DivaFaxPhaseA			= 0x00000001,
			DivaFaxPhaseB			= 0x00000002,
			DivaFaxPhaseC			= 0x00000003,
			DivaFaxPhaseD			= 0x00000004,
			DivaFaxPhaseE			= 0x00000005
		}

		//
		// Fax resolution
		//
		public enum FaxResolution : uint
		{
			/// <summary>
			/// Numbered from 1, so 0 is not a resolution.
			/// </summary>
			Standard				= 0x00000001,
			Fine					= 0x00000002,
			SuperFine				= 0x00000003,
			UltraFine				= 0x00000004
		}

		//
		// Fax scan line maximum
		//
		public enum FaxScanLineMax : uint
		{
			/// <summary>
			/// Unknown is 0; the three maxima are 1 to 3.
			/// </summary>
			Unknown					= 0x00000000,
			Max215					= 0x00000001,
			Max255					= 0x00000002,
			Max303					= 0x00000003
		}

		//
		// Fax status type
		//
		public enum FaxStatusType : uint
		{
			/// <summary>
			/// Each value is a single bit, nine of them from 0x1 to 0x100, so they can be OR-ed
			/// into a mask through casts even though the type lacks Flags.
			/// </summary>
			DivaFaxStatus						= 0x00000001,
			DivaFaxStatusTrainingStatistics		= 0x00000002,
			DivaFaxStatusQualityReport			= 0x00000004,
			DivaFaxStatusPartialPageReport		= 0x00000008,
			DivaFaxStatusTimeoutReport			= 0x00000010,
			DivaFaxStatusResultReport			= 0x00000020,
			DivaFaxStatusDISReport				= 0x00000040,
			DivaFaxStatusDCSReport				= 0x00000080,
			DivaFaxStatusPhaseReport			= 0x00000100
		}

		//
		// Fax store modes
		//
		public enum FaxStoreModes : uint
		{
			/// <summary>
			/// PerSession is 0, so a default store mode is per session.
			/// </summary>
			PerSession				= 0x00000000,
			PerDocument				= 0x00000001,
			PerPage					= 0x00000002
		}

		//
		// Listen types
		//
		[Flags]
		public enum ListenType : uint
		{
			/// <summary>
			/// All sets every bit. AllSMS 0x00010012 = Telephony | Audio3_1KHz | Speech, and
			/// AllVoice 0x00010032 adds Audio7KHz; FaxG3 is in neither.
			/// </summary>
			None					= 0x00000000,
			All						= 0xFFFFFFFF,
			AllSMS					= 0x00010012,
			AllVoice				= 0x00010032,
			Speech					= 0x00000002,
			Audio3_1KHz				= 0x00000010,
			Audio7KHz				= 0x00000020,
			Telephony				= 0x00010000,
			FaxG3					= 0x00020000
		}

		//
		// Media channel status
		//
		public enum MediaChannelStatus : uint
		{
			/// <summary>
			/// Numbered from 1, so zero is unnamed.
			/// </summary>
			MediaChannelUp			= 0x00000001,
			MediaChannelDown		= 0x00000002,
			MediaChannelNoResources	= 0x00000003,
			MediaChannelError		= 0x00000004
		}

		//
		// Return codes
		//
		public enum ReturnCode : uint
		{
			/// <summary>
			/// Success is 0 and every other code is nonzero; the values run 0 to 30 without gaps.
			/// </summary>
			Success						= 0,
			ErrorLineDevice				= 1,
			ErrorInvalidFunction		= 2,
			ErrorInvalidHandle			= 3,
			ErrorInvalidParameter		= 4,
			ErrorInvalidState			= 5,
			ErrorOutOfMemory			= 6,
			ErrorNoCapi					= 7,
			ErrorCapiError				= 8,
			ErrorDestBusy				= 9,
			ErrorNoAnswer				= 10,
			ErrorNoChannel				= 11,
			ErrorOpenFile				= 12,
			ErrorUnsupportedFormat		= 13,
			ErrorReadFile				= 14,
			ErrorAnotherAppGotThatCall	= 15,
			ErrorTimeout				= 16,
			ErrorUnallocatedNumber		= 17,
			ErrorNotSupported			= 18,
			ErrorUnspecific				= 19,
			ErrorReadOnlyParameter		= 20,
			ErrorDataSize				= 21,
			ErrorWriteOnlyParameter		= 22,
			ErrorAlreadyAssigned		= 23,
			ErrorNoDataAvailable		= 24,
			ErrorEndOfData				= 25,
			ErrorFormatNotEnabled		= 26,
			ErrorNoDevice				= 27,
			ErrorInsufficientBuffer		= 28,
			ErrorRejected				= 29,
			ErrorNoResources			= 30
		}

		public enum SIPMessageHandle : uint
		{
			/// <summary>
			/// Has a single member, 1.
			/// </summary>
			Invite					= 0x00000001
		}

		//
		// Sample rates
		//
		public enum SampleRates : uint
		{
			/// <summary>
			/// Values are codes, not rates: Rate16000 is 2 and the value 1 has no member.
			/// SamplingRate holds the plain numbers instead.
			/// </summary>
			Rate8000				= 0x00000000,
			Rate16000				= 0x00000002,
			Rate24000				= 0x00000003,
			Rate32000				= 0x00000004,
			Rate48000				= 0x00000005
		}

		public enum SamplingRate : int
		{
			/// <summary>
			/// Backed by int with Min 1250, Normal 8000 and Max 51200. A cast from any other int
			/// inside that range gives an unnamed value.
			/// </summary>
			Min						= 1250,
			Normal					= 8000,
			Max						= 51200
		}

		//
		// Single tone report flags
		//
		[Flags]
		public enum SingleToneReport : uint
		{
			/// <summary>
			/// Bit 0x1 has no member, and All 0x3E is the OR of the five report bits 0x02, 0x04,
			/// 0x08, 0x10 and 0x20.
			/// </summary>
			SignalNoiseRatio		= 0x00000002,
			Energy					= 0x00000004,
			Frequency				= 0x00000008,
			EnergyVariation			= 0x00000010,
			FrequencyVariation		= 0x00000020,
			All						= 0x0000003E
		}

		//
		// System configuration
		//
		public enum SysConfCallDirection : uint
		{
			/// <summary>
			/// Both (3) contains Outbound's bit 1, so Both.HasFlag(Outbound) is true; use == when
			/// outbound-only matters. Bit 2 alone has no name.
			/// </summary>
			None					= 0x00000000,
			Outbound				= 0x00000001,
			Both					= 0x00000003
		}

		public enum SysConfType : uint
		{
			/// <summary>
			/// Values run 0 to 14 in groups of three per subsystem (Installed, TotalChannels,
			/// CallDirection). Subsystem k (RAS 0 to FaxModem 4) plus offset gives 3k + offset, for
			/// example FaxModemTotalChannels = 3*4 + 1 = 13.
			/// </summary>
			RASInstalled			= 0,
			RASTotalChannels		= 1,
			RASCallDirection		= 2,
			TAPIInstalled			= 3,
			TAPITotalChannels		= 4,
			TAPICallDirection		= 5,
			CAPIInstalled			= 6,
			CAPITotalChannels		= 7,
			CAPICallDirection		= 8,
			DataModemInstalled		= 9,
			DataModemTotalChannels	= 10,
			DataModemCallDirection	= 11,
			FaxModemInstalled		= 12,
			FaxModemTotalChannels	= 13,
			FaxModemCallDirection	= 14
		}

        #endregion

        #region Data Structure

        /// <summary>
        /// Marshals to 104 bytes: a 4-byte format code followed by 100 inline bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct IdDescriptor
		{
			/// <summary>
			/// A plain UInt32 rather than the IdFormat enum; inside this struct the field name
			/// hides the enum, so write DSAPI.IdFormat there.
			/// </summary>
			public UInt32                      IdFormat;
			/// <summary>
			/// ByValArray copies the bytes inline, so Data should be allocated with 100 elements;
			/// the marshaler throws ArgumentException for a shorter array.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
			public byte[]                      Data;
		}

		/// <summary>
		/// Marshals to 2052 bytes: a 4-byte length followed by 2048 inline bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct SetupMessage
		{
			public UInt32                      nDataLength;
			/// <summary>
			/// Same inline-array rule as IdDescriptor.Data, here with 2048 elements.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
			public byte[]                      Data;
		}



		/// <summary>
		/// Four uint-backed enums make 16 bytes. A default instance reads as Unkown, Unknown,
		/// Allowed and User.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct NumberInformation
		{
			public NumberType                  TypeOfNumber;
			public NumberId                    NumberIdentification;
			public NumberPresentation          Presentation;
			public NumberScreening             Screening;
		}

		/// <summary>
		/// Marshals to 64 bytes: six UInt32 or uint-enum fields (24) plus nine bools at 4 bytes
		/// each (36) plus the Size field (4).
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct LineDeviceInfo
		{
			public UInt32                     Size;
			public UInt32                     Channels;
			/// <summary>
			/// UnmanagedType.Bool makes each flag a 4-byte value in which any nonzero reads as
			/// true; this is where the nine-times-four bytes of the size come from.
			/// </summary>
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bModemSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bFaxSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bVoIPSupport;
			public UInt32                     CapiControllerId;
			public LineCodec                  LineCodec;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bLISupported;
			public UInt32                     SerialNumber;
			public UInt32                     HardwareLineIndex;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bExtVoiceSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bHoldRetrieveSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bTransferSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bForwardSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bCallDeflectionSupported;
			[MarshalAs(UnmanagedType.Bool)]
			public bool                       bManagementSupported;
		}

		/// <summary>
		/// Unknown is 0, so a default call type reads as unknown.
		/// </summary>
		public enum SignalledCallType : uint
		{
			Unknown					= 0x00000000,
			Analog					= 0x00000001,
			Digital					= 0x00000002,
			GSM						= 0x00000003,
			Fax						= 0x00000004
		}

        
		// nf voice device parameters structure
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct LineDeviceParamsVoice
		{
			/// <summary>
			/// Marshals to 264 bytes: 4 + 128 + 128 + 4. The struct sets no CharSet, so each string
			/// buffer holds 128 one-byte ANSI characters.
			/// </summary>
			public UInt32                     Size;
			/// <summary>
			/// ByValTStr embeds a fixed 128-character buffer, so a longer managed string is cut to
			/// fit with room for the terminator.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                     LocalNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                     LocalSubAddress;
            public UInt32                     VoiceOptions;
		}

		// nf fax device parameters structure
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct LineDeviceParamsFax
		{
			/// <summary>
			/// Marshals to 524 bytes: 4 + four 128-byte strings + two 4-byte enums.
			/// </summary>
			public UInt32                     Size;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                     LocalNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                     LocalSubAddress;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                     LocalFaxId;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                     FaxHeadLine;
			/// <summary>
			/// A zeroed struct leaves this at Automatic and FaxOptions at Default, both 0.
			/// </summary>
			public FaxMaxSpeed                DefaultMaxSpeed;
			public FaxOptions                 FaxOptions;
		}

		/// <summary>
		/// Marshals to 16 bytes; RecordingGain is the only signed field.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct MonitorT1CASParams
		{
			public UInt32 Size;
			public int RecordingGain;
			public UInt32 ConnectSilenceTimeout;
			public UInt32 DigitCountToSignalCall;
        };

		/// <summary>
		/// RecordingGain and ConnectEnergy are signed int, while the timeout is unsigned.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct MonitorAnalogParams
		{
			public UInt32 Size;
			public int RecordingGain;
			public int ConnectEnergy;
			public UInt32 ConnectSilenceTimeout;
			public AudioFormat DefaultAudioFormat;
		};

		/// <summary>
		/// Marshals to 10 bytes. The largest field is 2 bytes, and Pack 4 only caps alignment, so
		/// it adds no padding here. The first two fields are signed and the other three unsigned.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct SingleTone
		{
			public short	SignalNoiseRatio;
			public short	Energy;
			public ushort	Frequency;
			public ushort	AmplitudeVariation;
			public ushort	FrequencyVariation;
		}

		/// <summary>
		/// Marshals to 8 bytes: the channel and a uint-backed status.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct PotsLineState
		{
			public UInt32                               Channel;
			public PotsLineStatus                       Status;
		};

		// MWI activation parameters
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct MWIActivateParams
		{
			/// <summary>
			/// Status uses MessageStatus and InvokeMode uses MessageInvokeMode, each as 4 bytes.
			/// The three numbers are 128-byte inline buffers with the same truncation rule as
			/// LineDeviceParamsVoice.
			/// </summary>
			public UInt32							Size;
			public UInt32							Handle;
			public UInt32							Service;
			public UInt32							NumMessages;
			public MessageStatus					Status;
			public UInt32							Reference;
			public MessageInvokeMode				InvokeMode;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string							ReceivingUserNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string							ControllingUserNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string							ControllingUserProvidedNumber;
			public Time								Time;
		};

		/// <summary>
		/// Marshals to 272 bytes: four 4-byte fields plus two 128-byte numbers.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct MWIDeactivateParams
		{
			public UInt32							Size;
			public UInt32							Handle;
			public UInt32							Service;
			public MessageInvokeMode				InvokeMode;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string							ReceivingUserNumber;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string							ControllingUserNumber;
		};

		/// <summary>
		/// Marshals to 128 bytes of inline ANSI text.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct PlainNumber
		{
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string                      Number;
		}

        /// <summary>
        /// Marshals to 904 bytes: the Size field, seven 128-byte strings and RefreshInterval.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct SIPRegistrarParams
		{
			public UInt32		Size;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		RegistrarAddress;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		DisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		Domain;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		User;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		AuthorizationRealm;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		AuthorizationUser;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string		Password;
			public UInt32		RefreshInterval;
		};

		/// <summary>
		/// Marshals to 652 bytes. Type sits at offset 132, between GatekeeperAddress and the four
		/// later strings.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct H323GatekeeperParams
		{
			public UInt32	Size;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string	GatekeeperAddress;
			public H323Endpoint	Type;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string Number;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string Aliases;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string Prefixes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
			public string Name;
			public UInt32 RefreshInterval;
		};

		/// <summary>
		/// Marshals to 1040 bytes: a 4-byte BOOL, three 4-byte fields and 1024 inline bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct GenericToneInfo
		{
			[MarshalAs(UnmanagedType.Bool)]
			public bool						Confirmation;
			public uint                     Info;
			public GenericToneFunction      Function;
			public uint                     DataLength;
			/// <summary>
			/// Must be allocated with 1024 elements before marshaling, as with the other ByValArray
			/// fields.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
			public byte[]                   Data;
		};
		
		/// <summary>
		/// Marshals to 4 bytes; SMSProtocol has no zero member, so default(SMSParams) holds an
		/// unnamed protocol.
		/// </summary>
		[StructLayout(LayoutKind.Sequential,Pack = 0x4)]
		public unsafe struct SMSParams
		{
			public SMSProtocol      Protocol;
		};
		#endregion
    }
}
