/*
 * Declares the numeric ids and fixed-layout structures that the DSAPI partial class uses to pass
 * call, conference, tone, event and device values across the unmanaged boundary. Most enums use
 * uint, so each value crosses as a 32-bit unsigned integer. Many restart their numbering at an
 * explicit base, such as 100, 200, 400 or 1200, so related ids sit in separate ranges. The structs
 * use sequential layout with 4-byte packing, so field order and field width fix the byte offsets
 * the other side reads. ByValArray fields are inlined as fixed-length blocks. Nothing here holds
 * state or runs logic, so correctness rests on the numeric values and layouts staying exactly as
 * declared.
 */
using System;
using System.Runtime.InteropServices;

namespace DivaServer {
    public sealed partial class DSAPI
    {
        // Call Properties
        public enum CallPropertyType : uint
        {
            /// <summary>
            /// Implicit numbering counts up from this explicit 1, so LineDevice is 2, CalledNumber
            /// 5, DiscReason 13 and DisconnectCause 30. Inserting or reordering a member in this
            /// run shifts every id after it.
            /// </summary>
            CallType = 1,             // type DivaCallType, see ETDivaCallProperties
            LineDevice,               // UInt32 
            SignaledService,          // UInt32
            BearerCapabilities,       // struct DivaBearerCapabilities
            CalledNumber,             // struct DivaNumber
            CallingNumber,            // struct DivaNumber
            CalledNumberParams,       // struct DivaNumberParameters
            CallingNumberParams,      // struct DivaNumberParameters
            RedirectingNumber,        // struct DivaNumber 
            RedirectedNumber,         // struct DivaNumber 
            TxSpeed,                  // UInt32 
            RxSpeed,                  // UInt32
            DiscReason,               // ETDivaDiscReason 
            SignaledLineDiscReason,   // ETDivaSignaledLineDisconnectReason 
            RejectReason,             // ETDivaRejectReason 
            VoiceEchoCanceler,        // BOOLEAN 
            VoiceEarlyDataChannel,    // BOOLEAN 
            VoiceRecordSilenceTimeout,// UInt32 
            SecondCallingNumber,      // struct DivaNumber
            SecondCallingNumberParams,// struct DivaNumberParameters
            CallingName,              // struct DivaName
            ConnectedName,            // struct DivaName
            CallingSubAddress,        // struct DivaNumber
            CalledSubAddress,         // struct DivaNumber
            OriginalCalledNumber,     // struct DivaNumber
            ConnectedNumber,          // struct DivaNumber
            CalledName,               // struct DivaName
            DataChannel,              // UInt32
            /// <summary>
            /// This property id is 29. It is a different value from the DisconnectReason enum
            /// declared further down, whose first member, NormalCallClearing, is 0.
            /// </summary>
            DisconnectReason,         // UInt32
            DisconnectCause,          // struct

            // Additional read-only properties
            RedirectionNumber = 31,         // struct DivaNumber
            RedirectReason = 32,            // UInt32

            // Voice properties (start at 100)
            VoiceRecordStartTones = 100,
            VoiceDTMF_SendDuration,
            VoiceDTMF_SendPause,
            VoiceDTMF_DetectDuration,
            VoiceDTMF_DetectPause,
            VoiceRemoveDTMFFromStream,
            VoiceEarlyDataDiscOnInfo,
            EchoCancellerEnableNLP,            
            EchoCancellerAutoDisable1,
            EchoCancellerAutoDisable2,
            EchoCancellerTailLength,
            EchoCancellerPreDelay,
            EnableDTMFTrailingEdge,
            DataCodec,
            DataCodecOptions,
            DataCodecSamplesPerPacket,
            DisableMFDetection,
            EnableHookSignaling,
            EnableR2ForwardDetection,
            EnableR2BackwardDetection,
            FSKData,
            DTMFMode,
            EnableTransparentLI,
            HumanTalkerThreshold,
            VoiceActivityThreshold,
            VoiceDTMF_TxLevelGroup,
            SingleToneOffDuration,
            DualToneOffDuration,
            HookSignalingOffhookTime,
            HookSignalingHookFlashTime,
            ToneDetectorFFTLength,
            SingleToneDetectorMinFreq,
            SingleToneDetectorMaxFreq,
            DataCodecSampleRate,
        
            // Fax properties       
            FaxLocalId = 200,
            FaxHeadline,
            FaxRemoteId,
            FaxPages,
            FaxMaxSpeed,
            FaxHighResolution,
            FaxEnablePolling,
            FaxReverseSession,
            FaxMultiDocument,
            FaxDisableECM,
            FaxDisableMR,
            FaxDisableMMR,
            FaxPageQuality,
            FaxPageEndInfo,
            FaxRemoteFeatures,
            FaxRemoteMaxHorzRes,
            FaxRemoteMaxVertRes,
            FaxRemoteMaxSpeed,
            FaxRemoteNSF,
            FaxLocalNSF,
            FaxEnableColor,
            FaxColorSelected,
            EnableInterrupt,
            RequestInterrupt,
            FaxProcedureInterrupt,
            FaxEnableSecurity,
            FaxRemoteSupportsSubaddr,
            FaxRemoteSupportsPassword,
            FaxSignalSubAddress,
            FaxSignalPassword,
            FaxRemoteSubAddress,
            FaxRemotePassword,
            FaxDisableFileBuffering,
            FaxUseTextForSending,
            FaxAllowDocumentStretching,
            FaxRemoteScanLineLength,
            FaxStoreMode,
            FaxPassDataOnNextPageStart,
            FaxStartPage,
            FaxEnableClearChannel,
            EnableFaxStatusReporting,
            FaxReportDCS,
            FaxReportTrainingResult,
            FaxReportTrainingStats,
            FaxReportPageQuality,
            FaxReportPartialPage,
            FaxReportT30Timeout,
            /// <summary>
            /// Counting from the 200 base, FaxT30Phase is 247 and FaxResultReport 248.
            /// </summary>
            FaxT30Phase,
            FaxResultReport,
            FaxEnableBinaryFileTransfer,
            FaxRequestBinaryFileTransfer,
            FaxBinaryFileTransferActive,
            FaxSelectManualResult,
            FaxManualResultValue,
            FaxUseHeadlineFont,
            FaxHeadlinePageInfo,
            FaxHeadlineFontFile,
            FaxHeadlineFontFace,
            FaxHeadlineFontSizePoints,
            FaxHeadlineCoding,
            FaxHeadlineOmitDateTime,
            FaxHeadlineOmitPageInfo,

            // RTP
            RTPPayloadProtocol = 300,
            RTPPayloadOptions,
            RTPMaxPacketLateRate,
            RTPMaxDejitterDelay,
            RTPSSRC,
            RTPLocalIpAddress,
            RTPLocalPort,
            RTPRemoteIpAddress,
            RTPRemotePort,
            RTPCodecMask,
            RTPMinDejitterDelay,
            RTPPacketizationInterval,
            RTPMulticastTTL,

            // Modem
            MaximumSpeed = 400,
            DataBits,
            StopBits,
            Parity,
            /// <summary>
            /// From 800 the modem ids count up without a break to AnswerToneDelay at 968. For
            /// example, DisableV42 is 801, DCD 810 and ConnectedNorm 812.
            /// </summary>
            DisableCompression = 800,
            DisableV42,
            DisableMNP,
            ForceReliable,
            DisableRetrain,
            ModulationClass,
            NegotiatedV42V42bis,
            NegotiatedMNP4MNP5,
            NegotiatedTransparent,
            NegotiatedCompression,
            DCD,
            CTS,
            ConnectedNorm,
            RoundTripDelay,
            GuardTone,
            ModemLeasedLine,
            Modem4WireOption,
            DisableDiscOnBusyTone,
            DisableCallingTone,
            DisableAnswerTone,
            EnableDialToneDetect,
            DiableStepUp,
            DiableStepDown,
            DisableSpiltSpeed,
            EnableShortAnswerTone,
            DisableFlushTimer,
            EnableEmptyFrames,
            EnableMultimoding,
            BypassControl,
            DisableModulationV21,
            DisableModulationV22,
            DisableModulationV22bis,
            DisableModulationV23,
            DisableModulationV32,
            DisableModulationV32bis,
            DisableModulationV34,
            DisableModulationV90DPCM,
            DisableModulationBell103,
            DisableModulationBell212A,
            DisableModulationAllFS,
            DisableModulationK56Flex,
            DisableModulationX2,
            DisableV42Detection,
            EnableModulationV29FDX,
            EnableModulationV33,
            EnableModulationV90APCM,
            EnableModulationV22FS,
            EnableModulationV29FS,
            EnableModulationV23_1,
            EnableModulationV23_2,
            /// <summary>
            /// MinimumTxSpeed is 850 in this run. Inserting anything earlier in the 800 block would
            /// renumber it and every id after it.
            /// </summary>
            MinimumTxSpeed,
            MaximumTxSpeed,
            MinimumRxSpeed,
            MaximumRxSpeed,
            TxLevelAdjust,
            DisableV34TxLevelReduction,
            DisableV34PreCoding,
            DisableV34PreEmphasis,
            DisableV34Shaping,
            DisableV34NonLinearEncoding,
            DisableV34ManualReduction,
            DisableV34Training16Point,
            DisableV34SymbolRate2400,
            DisableV34SymbolRate2743,
            DisableV34SymbolRate2800,
            DisableV34SymbolRate3000,
            DisableV34SymbolRate3200,
            DisableV34SymbolRate3429,
            ForceReliableIfV34,
            DisableSDLC,
            DisableReliableIf1200,
            BufferDuringV42Detection,
            DisableV42SelectivReject,
            DisableMNP3,
            DisableMNP4,
            DisableMNP10,
            TransparentModeIfV22bis,
            TransparentModeIfV32bis,
            BreakMode,
            ModemEarlyConnect,
            ModemPassIndication,
            SDLCLinkAddress,
            SDLCModuloMode,
            SDLCWindowSize,
            SDLCXID,
            SDLCReverseEstablishment,
            V18Selected,
            V18ProbingSequence,
            V18CountryProbingSequence,
            V18ProbingMessage,
            V18ReinitializeOnSilence,
            V18RevertToAnswerMode,
            V18DisconnectOnBusy,
            V18AutomodingMonitorMode,
            V18TextProbingForCarrierMode,
            V18TXPSpaceParityInOrigMode,
            V18EnableV18OriginationMode,
            V18EnableV18AnswerMode,
            V18EnableV21OriginationMode,
            V18EnableV21AnswerMode,
            V18EnableBell103OrigMode,
            V18EnableBell103AnswerMode,
            V18EnableV23OriginationMode,
            V18EnableV23AnswerMode,
            V18EnableEDTMode,
            V18EnableBAUDOT45Mode,
            V18EnableBAUDOT47Mode,
            V18EnableBAUDOT50Mode,
            V18EnableDTMFMode,
            V18TransmitLevel,
            V18AsyncFormatV21,
            V18AsyncFormatV23,
            V18AsyncFormatBell103,
            V18AsyncFormatEDT,
            V18AsyncFormatBAUDOT,
            V18TimerTcTimeout,
            V18TimerTmTimeout,
            V18CleanCarrierTime,
            V18EchoSupressTime,
            EnableModulationV22bisFS,
            SDLCInitiateFastEstablishment,
            SDLCSingleDataPackets,
            SDLCExplicitDataAck,
            SDLCFastPollRecovery,
            ModemDisconnectTimeout,
            Modem7BitsPerChar,
            Modem2StopBits,
            ModemParityOdd,
            ModemParityEven,
            ModemEnableAutoMode,
            ModemSDLCEnable,
            ModemSyncV22Normal,
            ModemSyncEnableV22bis,
            ModemSyncEnableV22Fast,
            ModemSyncEnableV22bisFast,
            ModemSyncEnableV29Fast,
            ModemSyncSDLCExtModuloMode,
            EnableModulationBell202CID,
            EnableModulationBell202POS,
            EnableModulationBell103SIA,
            EnableModulationV21Bits10,
            EnableModulationV23Reverse,
            EnableDataStatusReporting,
            AnswerToneDuration,
            NegotiatedSDLC,
            EnableLargeFrames,
            V29FCAnswerToneDuration,
            ModemBitTransparentMode,
            EnableModulationFSK,
            EnableFSKExtendedMode,
            EnableModulationECall,
            ModemDisconnectReason,
            ModemStatsTxPollSequences,
            ModemStatsParityErrors,
            ModemStatsFramingErrors,
            ModemStatsCRCErrors,
            ModemStatsAbortErrors,
            ModemStatsBufferOverruns,
            ModemStatsTransportProtocol,
            ModemStatsSymbolRate,
            ModemStatsSNR,
            ModemStatsRxSignalLevel,
            ModemStatsEchoSignalLevel,
            ModemStatsSignalQuality,
            FastFallbackToTransparent,
            MaxGarbageBytes,
            MaxTimeInDetectionPhase,
            SDLCFastPollRetryTimer,
            AnswerToneDelay,

            // ISDN
            B1Protocol = 1200,
            B2Protocol,
            B3Protocol,
            B1Configuration,
            B2Configuration,
            B3Configuration,
            LLC,
            HLC,
            B_ChannelInfo,
            KeypadFacility,
            UserUserInfo,
            FacilityDataArray,
            DisplayInfo,
            TotalChargeUnits,
            SpecialInfoElement,
            ChannelInfoElement,
            ProgressIndElement,
            SetupMessage,
            GlobalConfiguration,
            ReverseDataChannelConnect,
            CauseInfoElement,
            SendingComplete,
            LastMessage,
            LineInfoElement,
            ServiceIndicator,

            // X25
            X25_NCPI = 2000,
            X25_CalledAddress,
            X25_CallingAddress,
            X25_ReverseRestart,
            NCPI,

            // Data Analysis
            AutoDetectMode = 2400,
            AutoDetectX75ForceX25,
            AutoDetectMaxFrames,
            AutoDetectMaxSeconds,
            ParityAutoDetectMode,
            ParityAutoDetectMinData,
            DetectedParity,

            // Supplementary Services
            UseSameChannelForTransfer = 4000,
            NoAnswerTimeout,
            ConnectTimeout,
            NoHoldBeforeTransfer,
            TransferRequestNotification,
            ManualDataChannel,
            AutoDiversion,

            // Physical Channel
            UseExternalEquipment = 5000,

            // read only properties
            // should be set only in Call Data Record event
            CallTimeStats = 5200,

            // Call Monitoring
            MonitorIncomingCall = 5400,
        }

        /// <summary>
        /// States are numbered implicitly from Idle = 0 to Disconnected = 9, so default(CallState)
        /// is Idle. The enum only names states; it does not define which transitions between them
        /// occur.
        /// </summary>
        public enum CallState : uint
        {
            Idle,
            Dialing,
            Ringing,
            Offering,
            Answered,
            Proceeding,
            Connected,
            OnHold,
            Disconnecting,
            Disconnected
        }

        /// <summary>
        /// Eight DSAPI.Time values laid out back to back in declaration order. With sequential
        /// layout a field's position is its identity on the unmanaged side, so fields must not be
        /// reordered or inserted between.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack=4)]
        public struct CallTimeStatistics
        {
            public DSAPI.Time SetupTime;     
            public DSAPI.Time CallProcTime;
            public DSAPI.Time AlertTime;
            public DSAPI.Time ConnectTime;
            public DSAPI.Time ConnectAckTime;
            public DSAPI.Time DisconnectTime;
            public DSAPI.Time ReleaseTime;
            public DSAPI.Time ReleaseCompTime;
        }

        /// <summary>
        /// Voice through RTPGwMode take 0 to 10. AutoDetect and SignalingOnly sit apart at 100 and
        /// 200, so code that treats call types as one dense range must handle these two separately.
        /// </summary>
        public enum CallType : uint
        {
            Voice,
            Fax,
            Modem,
            DigitalData,
            X75,
            V120,
            GSM,
            VoIP,
            X25,
            SMS,
            RTPGwMode,
            AutoDetect = 100,
            SignalingOnly = 200
        }

        /// <summary>
        /// Values run from Unblocked = 0 to InUse = 3, so a zero-initialized status reads as
        /// Unblocked.
        /// </summary>
        public enum ChannelStatus : uint
        {
            Unblocked,
            ActiveBlocked,
            PassiveBlocked,
            InUse
        }

        // Supported Codecs
        public enum Codec : uint
        {
            /// <summary>
            /// Numbering starts at 1, so default(Codec), which is 0, names no codec. The values run
            /// to GSM_AMR at 19, with G729 at 12 and T38 at 3.
            /// </summary>
            G711_ALaw = 1,
            G711_ULaw,
            T38,
            G723,
            G723_5_3,
            G723_6_3,
            G726,
            G726_16,
            G726_24,
            G726_32,
            G726_40,
            G729,
            G729A,
            G729B,
            G729AB,
            GSM_FULL,
            GSM_HALF,
            GSM_EFR,
            GSM_AMR
        }

        public enum DataCodec : uint
        {
            /// <summary>
            /// None is 0, so an unset value means no codec. The other members count up to G722 at
            /// 6.
            /// </summary>
            None,
            G729,
            G726,
            GSM,
            ILBC,
            PCM16,
            G722
        }
        /// <summary>
        /// Each option owns one bit, so options combine with | and (options &amp; EnableVAD) != 0
        /// tests a single one. The underlying type is int, unlike most enums in this file.
        /// </summary>
        [Flags]
        public enum DataCodecOptions : int
        {
            None = 0x00000000,
            EnableVAD = 0x00000001,
            EnableComfortNoise = 0x00000002,
            EnableDTMFDetection = 0x00000004,
            EnableDTMFGeneration = 0x00000008,

            /// <summary>
            /// All is the explicit OR of the four bits, giving 0x0F. A new option bit is not
            /// included until it is added to this expression by hand.
            /// </summary>
            All = (EnableComfortNoise | EnableVAD | EnableDTMFDetection | EnableDTMFGeneration),
        }

        // Codec Masks (for RTP stream advertisement)
        public enum CodecMask : uint
        {
            /// <summary>
            /// The values are single bits, but the enum has no [Flags]. C# still allows combining
            /// them with |: G711aLaw | G711uLaw gives 0x3, and ToString then prints "3" rather than
            /// member names.
            /// </summary>
            DivaCodecMaskG711aLaw = 0x00000001,
            DivaCodecMaskG711uLaw = 0x00000002,
            DivaCodecMaskDynamicDTMF = 0x00000004,
            /// <summary>
            /// ClearMode is bit 20 (0x00100000), well above the three low bits, so a combined mask
            /// needs the full 32-bit width.
            /// </summary>
            DivaCodecMaskClearMode = 0x00100000
        }

        public enum DataFrameStatus: uint
        {
            /// <summary>
            /// Started is 0 and Aborted is 1. These are plain values, not flags, so a
            /// zero-initialized status reads as started.
            /// </summary>
            DivaDataFrameReceiveStarted = 0x00000000,
            DivaDataFrameReceiveAborted = 0x00000001
        }

        /// <summary>
        /// Based on int rather than uint. Down is 0, and Up follows implicitly as 1.
        /// </summary>
        public enum DataChannelStatus : int
        {
            Down = 0,                   // Channel is down
            Up                          // Channel is up
        }

        public enum ConferenceOption : uint
        {
            /// <summary>
            /// Local = 1 is the only member, so a zero value names no option.
            /// </summary>
            Local = 1
        }

        public enum ConferencePropertyType : uint
        {
          /// <summary>
          /// Property ids run from MaxMembers = 1 to Talkers = 9, for example NumMembers is 6.
          /// </summary>
          MaxMembers = 1,
          Options,
          DefRights,
          MemberRights,
          Supervisor,
          NumMembers,
          Members,
          NumTalkers,
          Talkers
        }
    
        /// <summary>
        /// States run from Idle = 0 to Connected = 4, so a default ConferenceState is Idle.
        /// </summary>
        public enum ConferenceState : uint
        {
          Idle,            // nobody connected to the conference
          OnHold,          // put on hold by aplication
          Adding,          // application is adding a member
          Removing,        // application is removing a member
          Connected        // conference in connection state
        }
        /// <summary>
        /// Values mix explicit and implicit numbering; after each explicit value the following
        /// members count up from it. The trailing number comments record the resulting values and
        /// have to be kept in step by hand if members move.
        /// </summary>
        public enum ConnectedNorm : uint
        {
            ConnNormUnspecified,        // 0 no specific Modulation method
            ConnNormV21,                // 1 300 bps half-duplex
            ConnNormV23,                // 2 1200/75 bps half-duplex
            ConnNormV22,                // 3 1200 bps full-duplex
            ConnNormV22bis,             // 4 2400 bps full-duplex
            ConnNormV32bis,             // 5 14400 bps full-duplex
            ConnNormV34,                // 6 33600 bps full-duplex
            /// <summary>
            /// Value 7 is skipped: the implicit run ends with V34 at 6, and this explicit 8
            /// restarts it. Bell103 is pinned to 9, which makes V29LeasedLine 10, V33LeasedLine 11
            /// and V90 12.
            /// </summary>
            ConnNormBell212A=8,         // 8 Bell 212A, full-duplex
            ConnNormBell103=9,          // 9 Bell 103, full-duplex
            ConnNormV29LeasedLine,      // 10 V29 Leased line
            ConnNormV33LeasedLine,      // 11 V33 Leased line
            ConnNormV90,                // 12 V90 Server D mode
            /// <summary>
            /// The explicit 18 restarts numbering after V90 at 12. K56Flex, X2 and the
            /// text-telephony norms then count on to ConnNormTxtPhoneDTMF at 34.
            /// </summary>
            ConnNormV32=18,             // 18 V.32 9600 bps
            ConnNormK56Flex,            // 19 K56 flex
            ConnNormX2,                 // 20 X2  

            ConnNormTxtPhoneUnspecified,// 21 Text Telephony with no specific modulation
            ConnNormTxtPhoneV18Org,     // 22 Text Telephony V.18 Originate mode
            ConnNormTxtPhoneV18Ans,     // 23 Text Telephony V.18 Answer mode
            ConnNormTxtPhoneV21Org,     // 24 Text Telephony V.21 Originate mode
            ConnNormTxtPhoneV21Ans,     // 25 Text Telephony V.21 Answer mode
            ConnNormTxtPhoneBell103Org, // 26 Text Telephony Bell103 Originate mode
            ConnNormTxtPhoneBell103Ans, // 27 Text Telephony Bell103 Answer mode
            ConnNormTxtPhoneV23Org,     // 28 Text Telephony V.23 Originate mode
            ConnNormTxtPhoneV23Ans,     // 29 Text Telephony V.23 Answer mode
            ConnNormTxtPhoneEDT,        // 30 Text Telephony EDT
            ConnNormTxtPhoneBAUDOT45,   // 31 Text Telephony BAUDOT rate 45
            ConnNormTxtPhoneBAUDOT47,   // 32 Text Telephony BAUDOT rate 47
            ConnNormTxtPhoneBAUDOT50,   // 33 Text Telephony BAUDOT rate 50
            ConnNormTxtPhoneDTMF,       // 34 Text Telephony DTMF
        
            /// <summary>
            /// Both ETS variants are pinned explicitly, with version 2 at 39 and version 1 at 40,
            /// so neither depends on the text-telephony run above them.
            /// </summary>
            ConnNormV23ETS300659_2=39,  // 39 Version 2 1200/5 bps half-duplex,
            ConnNormV23ETS300659_1=40,  // 40 Version 1 1200/5 bps half-duplex,

            /// <summary>
            /// Bell202CID at 42 starts a run: V21Bits10 is 43, Bell202POS 44, Bell103SIA 45,
            /// V23Reverse 46 and FSK 47.
            /// </summary>
            ConnNormBell202CID=42,
            ConnNormV21Bits10,          // full-duplex bit transparent mode V21 
            ConnNormBell202POS,         // Bell 202, half-duplex 
            ConnNormBell103SIA,         // Bell 103 half-duplex 
            ConnNormV23Reverse,         // Reverse 75/1200  half-duplex 
            ConnNormFSK,                // FSK data modem 
            /// <summary>
            /// ECall and the three fast-setup norms have explicit values, so inserting members in
            /// the run above cannot move them.
            /// </summary>
            ConnNormECall=59,           // eCall modem 
            ConnNormV22FastSetup=72,    // v.22 with fast setup 
            ConnNormV22bisFastSetup=73, // v.22bis with fast setup 
            ConnNormV29FastSetup=74,     // v.29 with fast setup 
        } ;

        /// <summary>
        /// Every tone code is explicit and grouped by range rather than by declaration order.
        /// EndOfTone (0x80) is declared after 0xC1 yet is the lowest value in the 0x80 group.
        /// Members can therefore be reordered freely, but a new tone needs an unused code, since
        /// duplicate values compile silently.
        /// </summary>
        public enum ContinuousTone : uint
        {
            DialTone = 0x82,
            PBXInternalDialTone = 0x83,
            SpecialDialTone = 0x84,
            SecondDialTone = 0x85,
            RingingTone = 0x86,
            SpecialRingingTone = 0x87,
            BusyTone = 0x88,
            CongestionTone = 0x89,
            SpecialInformationTone = 0x8A,
            ComfortNoise = 0x8B,
            HoldTone = 0x8C,
            RecordTone = 0x8D,
            CallerWaitingTone = 0x8E,
            CallWaitingTone = 0x8F,
            PayTone = 0x90,
            PositiveIndicationTone = 0x91,
            NegaitveIndicationTone = 0x92,
            WarningTone = 0x93,
            IntrusionTone = 0x94,
            CallingCardServiceTone = 0x95,
            PayphoneRecognitionTone = 0x96,
            CPEAlertingSignal = 0x97,
            OffHookWarningTone = 0x98,
            System5ToneF1 = 0xAB,
            System5ToneF2 = 0xAC,
            System5ToneF1F2 = 0xAD,
            InterceptTone = 0xAF,
            ModemCallingTone = 0xC0,
            FaxCallingTone = 0xC1,

            // these are the special non zero tones not available for user to generate
            EndOfTone = 0x80,
            UnknownTone = 0x81,
            AnswerTone = 0xC2,
            AnswerTonePhaseReversal = 0xC3,
            ANSam = 0xC4,
            ANSamPhaseReversal = 0xC5,
            Bell103AnswerTone = 0xC6,
            FaxFlags = 0xC7,
            FaxG2GroupId = 0xC8,
            HumanSpeech = 0xC9,
            AnsweringMachineTone = 0xCA,
            ToneAlertingSignal = 0xCB,
            ExtendedFSKTone = 0xCE,
        
            // SIT Frequency tones 
            SITTone0 = 0xA0,
            SITTone1 = 0xA1,
            SITTone2 = 0xA2,
            SITTone3 = 0xA3,
            SITOperatorIntercept = 0xA4,
            SITVacantCircuit = 0xA5,
            SITRecoder = 0xA6,
            SITNoCircuitFound = 0xA7,

            // hook signal tones
            HookDigit1 = 0x10,                 
            HookDigit2 = 0x11,                 
            HookDigit3 = 0x12,                 
            HookDigit4 = 0x13,                 
            HookDigit5 = 0x14,                 
            HookDigit6 = 0x15,                 
            HookDigit7 = 0x16,                 
            HookDigit8 = 0x17,                 
            HookDigit9 = 0x18,
            HookDigit0 = 0x19,
            HookToneFlash= 0x1C,               
            HookToneRing = 0x1D,               
            HookToneOffHook = 0x1E,            
            HookToneOnHook = 0x1F,

            /// <summary>
            /// 0x8000 lies far above the highest named tone code, 0xCE, so this base cannot collide
            /// with any tone listed here.
            /// </summary>
            CustomBase = 0x8000             // base for any custom tone choice
        }

        // Dsp states
        public enum DSPState : uint
        {
            /// <summary>
            /// DSP states run from Idle = 0 to Unavailable = 3, so a zero-initialized state reads
            /// as Idle.
            /// </summary>
            Idle,
            Used,
            OutofService,
            Unavailable
        }

        /// <summary>
        /// Only the end marker is named. Any other digit value held in a uint still converts to
        /// DTMFTone by a cast, because C# enums accept every value of their underlying type.
        /// </summary>
        public enum DTMFTone : uint 
        {
            Ended = 126         // DTMF Ended Tone Value
        }

        public enum DTMFMode : uint
        {
            /// <summary>
            /// Modes count from Auto = 0 to RFC2833SIPInfo = 3. They are plain values, not flags,
            /// and an unset mode reads as Auto.
            /// </summary>
            Auto,
            RFC2833,
            SIPInfo,
            RFC2833SIPInfo
        }   

        /// <summary>
        /// Every member is numbered implicitly from NormalCallClearing = 0. The blank lines group
        /// reasons without affecting their values: Busy is 2, NoFaxDevice 16,
        /// ModemNegotiationFailed 20 and FaxPartialErrors 29. Inserting a member shifts every
        /// reason after it.
        /// </summary>
        public enum DisconnectReason : uint
        {
            NormalCallClearing,
            ActiveDisconnect,
            Busy,
            Reject,
            NoAnswer,
            AlertingNoAnswer,
            NumberUnknown,
            InvalidNumber,
            NumberChanged,  
            NoChannelAvailable,
            CableError,
            GeneralNetworkError,  
            UnspecifiedError,
            UnallocatedNumber,
            AnotherAppGotThatCall,
            DataChannelFailed,

            NoFaxDevice,
            FaxTrainingFailed,
            FaxRemoteAbort,
            FaxLocalAbort,

            ModemNegotiationFailed,
            ModemNoAnswer,
            ModemCarrierLost,

            IncompatibleDestination,

            FileAccess,
            LowMemory,
            IllegalData,
            ConnectTimeout,
            FaxSecureNotSupported,
            FaxPartialErrors
        }

        /// <summary>
        /// Both commands have explicit values, 0 and 0x0A. MSD is also the value of a
        /// zero-initialized command.
        /// </summary>
        public enum ECallCommandSend : uint {
            MSD = 0x00000000,           // Minimum Set of Data
            HLACK = 0x0000000A,         // End of Pulsing
        }

        /// <summary>
        /// Three single-bit flags built by shifts, with values 1, 2 and 4. All three combined give
        /// 7, and each can be tested with &amp;.
        /// </summary>
        [Flags]
        public enum DataOption : uint
        {
          Qualifier     = (1 << 0),
          ModeData      = (1 << 1),
          Delivery      = (1 << 2),
        }

        // Return structure for monitoring events
        [StructLayout(LayoutKind.Sequential,Pack=4)]
        public struct DSPStateArray
        {
            // Number of entries present in State[] array
            public UInt32 Entries;

            // State of each DSP
            [MarshalAs (UnmanagedType.ByValArray,SizeConst=32)]
            public UInt32 [] State;
        }

        // Conference Info
        [StructLayout(LayoutKind.Sequential,Pack=4)]  
        public struct ConferenceInfo
        {
            public UInt32 Size;                                        // size of the structure
            public  ConferenceState State;                             // conference call state
            public UInt32 MaxMembers;                                 // max members that can take part of the conference
            public UInt32 CurrentMembers;                             // current number of members taking part of the conference
            /// <summary>
            /// Each handle array is inlined as exactly 30 pointer-sized slots. The struct is
            /// therefore 16 + 2 × 30 × IntPtr.Size bytes: 256 in a 32-bit process and 496 in a
            /// 64-bit one. A default-constructed struct leaves both arrays null.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=30)]
            public IntPtr [] hdConfMembers;                            // device member handle array
            [MarshalAs(UnmanagedType.ByValArray,SizeConst=30)]
            public IntPtr [] haConfMembers;                            // application member handle array
        }

        // Conference correct link and active member structure 
        [StructLayout(LayoutKind.Sequential,Pack=4)]
        public struct ConferenceMemberInfo
        {
          /// <summary>
          /// Two pointer-sized handles, a 4-byte rights value and a Boolean, which struct
          /// marshaling maps by default to a 4-byte Win32 BOOL. The struct is 16 bytes in a 32-bit
          /// process and 24 in a 64-bit one.
          /// </summary>
          public IntPtr hdCall;                              // device member handle array
          public IntPtr haCall;                              // application member handle array
          public ConferenceRight Rights;                   // member rights in the conference
          public Boolean bTalking;                         // talking state of the member in the conference
        }

        // Conference member rights structure 
        [StructLayout(LayoutKind.Sequential,Pack=4)]
        public struct ConferenceMemberRights
        {
            /// <summary>
            /// A pointer-sized handle followed by a 4-byte rights value: 8 bytes in a 32-bit
            /// process and 12 in a 64-bit one.
            /// </summary>
            public IntPtr hdCall;                              // member port handle
            public ConferenceRight Rights;                   // its rights
        }

        // Conference supervisor address
        [StructLayout(LayoutKind.Sequential,Pack=4)]
        public struct ConferenceSupervisor
        {
            /// <summary>
            /// Pack=4 matters here in a 64-bit process. bEnable occupies offsets 8 to 11, and
            /// hdTalkTo starts at 12 instead of being padded out to 16, giving 20 bytes rather than
            /// 24. In a 32-bit process the struct is 12 bytes.
            /// </summary>
            public IntPtr hdSupervisor;                        // supervisor port handle
            public Boolean bEnable;                           // enable or disable supervisor
            public IntPtr hdTalkTo;                            // the member to talk to
        }
    
        // Conference rights for members
        [Flags]
        public enum ConferenceRight : uint
        {
            /// <summary>
            /// Speak is bit 0 and Listen is bit 1. Supervisor is 7, which holds both of those plus
            /// bit 2, so (Supervisor &amp; Speak) != 0 and HasFlag(Listen) are true for a
            /// supervisor. Speak | Listen alone is 3 and does not equal Supervisor.
            /// </summary>
            Speak = (1<<0),                                     // right to send data to at least another member in the conference
            Listen = (1<<1),                                    // right to receive data from others in the conference
            Supervisor = 7                                      // supervisor
        }

        public enum Event : uint
        {
            /// <summary>
            /// Core call events count up from IncomingCall = 0 to IPMediaChannelStatus = 44, so
            /// CallConnected is 4, DTMFReceived 13 and ConferenceInfo 27. Later groups restart at
            /// explicit bases.
            /// </summary>
            IncomingCall,
            CallProgress,
            CallInfo,
            EarlyDataChannelConnected,
            CallConnected,
            CallDisconnected,
            SendVoiceDone,
            FaxPageSent,
            FaxSent,
            FaxPageReceived,
            FaxReceived,
            DataAvailable,
            DataSent,
            DTMFReceived,
            SendDTMFToneEnded,
            ToneDetected,
            SendToneEnded,
            HoldCompleted,
            RetrieveCompleted,
            SetupTransferCompleted,
            TransferCompleted,
            /// <summary>
            /// Reserved1 occupies 21 so that RecordVoiceEnded stays at 22. Removing it would shift
            /// every later core event down by one.
            /// </summary>
            Reserved1,
            RecordVoiceEnded,
            SendVoiceEnded,
            SendVoiceRestarted,
            LIConnectCompleted,
            LIDisconnected,
            ConferenceInfo,
            Conferenced,
            SendVoiceCanceled,
            CallDisconnectNotify,
            CallHoldNotify,
            CallRetrievedNotify,
            CallTransferredNotify,
            FaxDocumentSent,
            DTMFMaxDigits,
            DTMFTerminationDigit,
            DTMFInterDigitTimeout,
            DTMFInitialDigitTimeout,
            DTMFMaxTimeout,
            TransferRequested,
            DataChannelStatus,
            DetailedFaxStatus,
            DataFrameStatus,
            IPMediaChannelStatus,

            /// <summary>
            /// Monitoring events run from 100 to 109. MonitorCallInfo continues the same count at
            /// 103 despite its separate heading.
            /// </summary>
            MonitorCallInitiated = 100,
            MonitorCallConnected,
            MonitorCallDisconnected,

            // monitor call progress
            MonitorCallInfo,
            MonitorFrameReceived,
            MonitorRecordEnded,
            MonitorStatus,
            MonitorAudioData,
            MonitorDTMFDetected,
            MonitorToneDetected,
            
            // message waiting
            MWICompleted = 150,
            MWIIndicated,

            // flash
            FlashCompleted = 152,

            // tone detector / generator
            GenericToneEnded = 200,
            GenericToneDetected,
            GenericToneInfo,

            // fsk
            FSKDataDetected = 203,

            // custom tone
            CustomToneDetected = 204,
            
            // timers
            CallTimer = 250,
            /// <summary>
            /// Both timer events are explicit, CallTimer at 250 and ApplicationTimer at 251.
            /// </summary>
            ApplicationTimer = 251,

            // ans detector
            AnsweringMachineDetector = 300,

            // sms
            Sms1MsgReceived = 400,
            SmsError = 401,

            // device status
            DeviceStatusChanged = 500,

            // registration
            RegistrationStatus = 501,

            SIPMessageReceived = 1000,

            // ASR
            SpeechRecognizerStatus = 1100,
            SpeechRecognizerProgress = 1101
        }

        // device status events
        [Flags]
        public enum DeviceStatusEvents : uint
        {
            /// <summary>
            /// Bits 0, 1 and 2, plus bit 7 (0x80) for ServiceState. Bits 3 to 6 have no names, and
            /// the four named bits together give 0x87.
            /// </summary>
            Layer1 = (1 << 0),
            Layer2 = (1 << 1),
            Alarms = (1 << 2),
            ServiceState = (1 << 7)
        }  

        /// <summary>
        /// Values are explicit per group and not in declaration order. PotsLineStatus, declared
        /// last, is 2 and sits between Layer1Status (1) and Layer2Status (3), while
        /// LineDeviceStatus follows Layer2Status implicitly as 4. Alarms run from 10 to 12,
        /// connection counts from 100 to 101 and DSP figures from 200 to 203.
        /// </summary>
        public enum DeviceStatusType : uint
        {
            // ISDN
            Layer1Status = 1,
            Layer2Status = 3,
            LineDeviceStatus, 

            // T1/E1
            RedAlarm = 10,
            BlueAlarm,
            YellowAlarm,

            ActiveInConnections = 100,
            ActiveOutConnections,

            TotalDSPs = 200,
            UsedDSPs,
            OutOfServiceDSPs,
            DSPStates,

            // analog
            PotsLineStatus = 2,
        }

        /// <summary>
        /// Values start at Inbound = 1 and end at Both = 3. default(Direction) is 0, which names no
        /// direction.
        /// </summary>
        public enum Direction : uint
        {
            Inbound = 1,
            Outbound,
            Both
        }

        public enum DeviceCapability : uint
        {
            /// <summary>
            /// The values are explicit, at 100, 101, 102 and 200. They are plain values without
            /// [Flags].
            /// </summary>
            PSTNBased = 100,
            IPBased = 101,
            AnalogBased = 102,
            ExtEquipment = 200
        }

        /// <summary>
        /// ISDN settings run from 1 to DCT_R2Variant at 7. The SPID group restarts at 100, giving
        /// DCT_SPID1 101 through DCT_DirectoryNumber2 104.
        /// </summary>
        public enum DeviceConfigType : uint
        {
            // ISDN
            DCT_SwitchType = 1,
            DCT_PBXName,
            DCT_DDIEnabled,
            DCT_Layer2Mode,
            DCT_NTMode,
            DCT_NumberCollectLength,
            DCT_R2Variant,
            DCT_AutoSpid = 100,
            DCT_SPID1,
            DCT_SPID2,
            DCT_DirectoryNumber1,
            DCT_DirectoryNumber2
        }

        public enum DeviceInitParameterType : uint
        {
            /// <summary>
            /// Parameter ids count up from NetworkInterface = 1 to DefaultFromAddress = 12.
            /// </summary>
            NetworkInterface = 1,
            MaxChannels,
            SignalingProtocol,
            SignalingPort,
            SignalingTransport,
            MaxRegistrations,
            Proxy,
            ProxyUser,
            ProxyPassword,
            ProxyRealm,
            EnableTranspAddr,
            DefaultFromAddress
        }

        /// <summary>
        /// Five 16-bit fields with no padding, 10 bytes in all. SNR and the two energies are
        /// signed, while the two frequencies are unsigned.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack=4)]
        public struct DualTone
        {
            public Int16 SignalNoiseRatio;      // Signal ot noise ratio
            public Int16 EnergyToneLow;         // Low tone energy
            public Int16 EnergyToneHigh;        // High tone energy
            public UInt16 FrequencyToneLow;     // Low Tone frequency
            public UInt16 FrequencyToneHigh;    // High Tone frequency
        }

        /// <summary>
        /// Each DualTone field has its own bit, from 0x02 to 0x20. All (0x3E) is their OR, and bit
        /// 0x01 has no name here.
        /// </summary>
        [Flags]
        public enum DualToneReport : uint
        {
            SignalNoiseRatio    = 0x0002,   // SNR
            EnergyLowTone       = 0x0004,   // Low Tone energy
            EnergyHighTone      = 0x0008,   // High Tone energy
            FrequencyLowTone    = 0x0010,   // Low Tone frequency
            FrequencyHighTone   = 0x0020,   // High Tone frequency
            All                 = 0x003E,   // all of the above
        }
    }
}
