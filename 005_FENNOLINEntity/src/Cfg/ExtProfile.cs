/*
 * Plain entity with one row per DomainID holding settings for an external authentication source:
 * server, domain, account name and password, search scope strings, synchronisation mode, schedule
 * and user handling options, and Exchange server fields. It has no methods, so any link between
 * fields, such as the interval strings and the next sync date, lies outside this class. Most int?
 * fields start at 0 and bool? flags at false.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class ExtProfile
    {
        /// <summary>
        /// DomainID is the only key and is not generated by the database, so each profile must be
        /// given the domain id it belongs to.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xIsExtAuthOn")]
        public bool? IsExtAuthOn { get; set; } = false;

        [StringLength(100)]
        [DbField("xExtAuthServer")]
        public string Server { get; set; } = string.Empty;

        [StringLength(255)]
        [DbField("xExtAuthDomain")]
        public string Domain { get; set; } = string.Empty;

        [StringLength(100)]
        [DbField("xExtAuthUserName")]
        public string UserName { get; set; } = string.Empty;

        /// <summary>
        /// Held as raw bytes up to 1000 long; no conversion to or from PasswordX happens in this
        /// class.
        /// </summary>
        [MaxLength(1000)]
        [DbField("xExtAuthPwd")]
        public byte[] Password { get; set; }

        /// <summary>
        /// NotMapped, so Entity Framework neither reads nor writes this string; its DbField string
        /// also lacks the x prefix the mapped fields use.
        /// </summary>
        [NotMapped]
        [DbField("ExtAuthPwdX")]
        public string PasswordX { get; set; } = string.Empty;

        [StringLength(50)]
        [DbField("xExtAuthType")]
        public string AuthType { get; set; } = string.Empty;

        [StringLength(25)]
        [DbField("xExtAuthProvider")]
        public string Provider { get; set; } = string.Empty;

        /// <summary>
        /// OrganizationUnit, SecurityGroup and Filter each allow up to 2000 characters, far more
        /// than the other strings here.
        /// </summary>
        [StringLength(2000)]
        [DbField("xExtAuthOrgUnit")]
        public string OrganizationUnit { get; set; } = string.Empty;

        [StringLength(2000)]
        [DbField("xExtAuthSecGroup")]
        public string SecurityGroup { get; set; } = string.Empty;

        [StringLength(2000)]
        [DbField("xExtAuthFilter")]
        public string Filter { get; set; } = string.Empty;

        [DbField("xSyncMode")]
        public int? SyncMode { get; set; } = 0;

        [DbField("xSyncType")]
        public int? SyncType { get; set; } = 0;

        [DbField("xIsAutoSyncActive")]
        public bool? IsAutoSyncActive { get; set; } = false;

        [DbField("xAutoSyncLastdate")]
        public DateTime? AutoSyncLastDate { get; set; }

        [DbField("xIsIncludeSubDomain")]
        public bool? IsIncludeSubDomain { get; set; } = false;

        [StringLength(50)]
        [DbField("xDefaultUserPwd")]
        public string DefaultUserPassword { get; set; } = string.Empty;

        [DbField("xDefaultPreferAddrTypeID")]
        public int? DefaultPreferAddrTypeID { get; set; } = 0;

        /// <summary>
        /// IntervalType and IntervalValue are both strings of at most 10 characters, so a numeric
        /// interval is kept as text.
        /// </summary>
        [StringLength(10)]
        [DbField("xIntervalType")]
        public string IntervalType { get; set; } = string.Empty;

        [StringLength(10)]
        [DbField("xIntervalValue")]
        public string IntervalValue { get; set; } = string.Empty;

        /// <summary>
        /// Starts at DateTime.MinValue instead of null, so a fresh instance does not look unset to
        /// a null check, unlike AutoSyncLastDate.
        /// </summary>
        [DbField("xAutoSyncNextDate")]
        public DateTime? AutoSyncNextDate { get; set; } = DateTime.MinValue;

        [StringLength(255)]
        [DbField("xCustomAttr")]
        public string CustomAttribute { get; set; } = string.Empty;

        [DbField("xPriority")]
        public int? Priority { get; set; } = 0;

        [StringLength(255)]
        [DbField("xPrefixAppend")]
        public string PrefixAppend { get; set; } = string.Empty;

        [DbField("xMaxLength")]
        public int? MaxLength { get; set; } = 0;

        [DbField("xNewUserIBRHandle")]
        public int? NewUserInboundRouteHandle { get; set; } = 0;

        [DbField("xExistUserIBRHandle")]
        public int? ExistUserInboundRouteHandle { get; set; } = 0;

        [DbField("xDelUserHandle")]
        public int? DeleteUserHandle { get; set; } = 0;

        [DbField("xDelDomainHandle")]
        public int? DeleteDomainHandle { get; set; } = 0;

        [DbField("xUserNameFormat")]
        public int? UserNameFormat { get; set; } = 0;

        [StringLength(255)]
        [DbField("xExchangeServer")]
        public string ExchangeServer { get; set; } = string.Empty;

        /// <summary>
        /// Stored as non-Unicode varchar of at most 15 characters.
        /// </summary>
        [MaxLength(15)]
        [Column(TypeName = "varchar")]
        [DbField("xExchangeVersion")]
        public string ExchangeVersion { set; get; } = string.Empty;

        [DbField("xFbaEnable")]
        public bool? FBAEnabled { set; get; } = false;
    }
}
