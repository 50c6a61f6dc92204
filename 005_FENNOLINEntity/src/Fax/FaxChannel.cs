/*
 * Describes one fax channel, keyed by ChannelID, with its agent, module and port, enable flags,
 * dial prefixes and suffixes, greeting and tone settings, and last-use dates. Length attributes
 * bound the strings. Most optional values start non-null: flags at true, counts and timeouts at 0
 * and strings at empty, so null appears only when assigned or loaded that way.
 */
using System;
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Fax
{
    public class FaxChannel
    {
        [Key]
        [DbField("xChannelID")]
        public int ChannelID { get; set; }

        /// <summary>
        /// Left null until set, because no default array is created.
        /// </summary>
        [DbField("xChannelLic")]
        public byte[] ChannelLic { get; set; }

        [DbField("xAgentID")]
        public int AgentID { get; set; }

        /// <summary>
        /// Under DataAnnotations validation, Required rejects empty strings by default, so the
        /// empty starting value fails validation until a module number is set. The column is
        /// varchar with at most 125 characters.
        /// </summary>
        [MaxLength(125), Column(TypeName = "varchar"), Required]
        [DbField("xModuleNo")]
        public string ModuleNo { get; set; } = string.Empty;

        [DbField("xPortNo")]
        public int PortNo { get; set; }

        /// <summary>
        /// These four flags are nullable but start as true, so a new channel counts as active and
        /// as enabled for sending and receiving until told otherwise.
        /// </summary>
        [DbField("xIsActive")]
        public bool? IsActive { get; set; } = true;

        [DbField("xEnabled")]
        public bool? Enabled { get; set; } = true;

        [DbField("xSendEnabled")]
        public bool? SendEnabled { get; set; } = true;

        [DbField("xReceiveEnabled")]
        public bool? ReceiveEnabled { get; set; } = true;

        [StringLength(50)]
        [DbField("xPortStatus")]
        public string PortStatus { get; set; } = string.Empty;

        [DbField("xDialTimeOut")]
        public int? DialTimeOut { get; set; } = 0;

        /// <summary>
        /// Unlike the other optional members, these two dates have no starting value, so they stay
        /// null until assigned.
        /// </summary>
        [DbField("xObLastUsedDate")]
        public DateTime? ObLastUsedDate { get; set; }

        [DbField("xIbLastUsedDate")]
        public DateTime? IbLastUsedDate { get; set; }

        [StringLength(50)]
        [DbField("xHeaderStyle")]
        public string HeaderStyle { get; set; } = string.Empty;

        [DbField("xAnswerRings")]
        public int? AnswerRings { get; set; } = 0;

        [StringLength(50)]
        [DbField("xGreetingType")]
        public string GreetingType { get; set; } = string.Empty;

        [StringLength(255)]
        [DbField("xGreetingWavFile")]
        public string GreetingWavFile { get; set; } = string.Empty;

        [DbField("xToneDetectDigits")]
        public int? ToneDetectDigits { get; set; } = 0;

        [DbField("xToneDetectEnabled")]
        public bool? ToneDetectEnabled { get; set; } = false;

        [DbField("xToneWaitTimeOut")]
        public int? ToneWaitTimeOut { get; set; } = 0;

        [StringLength(50)]
        [DbField("xLocalCSID")]
        public string LocalCSID { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xRemoteCSID")]
        public string RemoteCSID { get; set; } = string.Empty;

        [DbField("xDIDDigit")]
        public int? DIDDigit { get; set; } = 0;

        [DbField("xDTMFDigit")]
        public int? DTMFDigit { get; set; } = 0;

        [DbField("xDTMFTimeOut")]
        public int? DTMFTimeOut { get; set; } = 0;

        /// <summary>
        /// Eight 50-character strings follow: a prefix and a suffix for each of the Intl, Doms,
        /// Custom and Raw kinds, all starting empty.
        /// </summary>
        [StringLength(50)]
        [DbField("xIntlDialPrefix")]
        public string IntlDialPrefix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xDomsDialPrefix")]
        public string DomsDialPrefix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xCustomDialPrefix")]
        public string CustomDialPrefix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xRawDialPrefix")]
        public string RawDialPrefix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xIntlDialSuffix")]
        public string IntlDialSuffix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xDomsDialSuffix")]
        public string DomsDialSuffix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xCustomDialSuffix")]
        public string CustomDialSuffix { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xRawDialSuffix")]
        public string RawDialSuffix { get; set; } = string.Empty;

        [DbField("xConnectSpeed")]
        public int? ConnectSpeed { get; set; } = 0;

        [DbField("xConnectTime")]
        public int? ConnectTime { get; set; } = 0;

        [DbField("xCurrentPage")]
        public int? CurrentPage { get; set; } = 0;

        /// <summary>
        /// Starts at 0 rather than null. The name matches FaxChannelGroup's key, but no relation
        /// between the two types is declared here.
        /// </summary>
        [DbField("xChannelGrpID")]
        public int? ChannelGrpID { get; set; } = 0;

        [StringLength(100)]
        [DbField("xRemarks")]
        public string Remarks { get; set; } = string.Empty;

        /// <summary>
        /// Allows up to 255 characters, wider than the 50 allowed for HeaderStyle.
        /// </summary>
        [StringLength(255)]
        [DbField("xHeaderCustomStr")]
        public string HeaderCustomStr { get; set; } = string.Empty;
    }
}
