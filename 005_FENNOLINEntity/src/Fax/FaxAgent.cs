/*
 * Holds one fax agent as a database row: each property maps to an x-prefixed column through
 * DbField, with DataAnnotations lengths and required flags, and defaults give a new instance
 * values before any are assigned.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Fax
{
    public class FaxAgent
    {
        [Key]
        [DbField("xAgentID")]
        public int AgentID { get; set; }

        /// <summary>
        /// Nullable flags and counters start at false or 0 rather than null, so a new instance
        /// holds null only where one is assigned.
        /// </summary>
        [DbField("xAutoScan")]
        public bool? AutoScan { get; set; } = false;

        [StringLength(5)]
        [DbField("xAreaCode")]
        public string AreaCode { get; set; } = string.Empty;

        /// <summary>
        /// This has no default, so a new instance holds DateTime.MinValue until a date is set.
        /// </summary>
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        [StringLength(255)]
        [DbField("xConfigurationPath")]
        public string ConfigurationPath { get; set; } = string.Empty;

        [StringLength(5)]
        [DbField("xCountryCode")]
        public string CountryCode { get; set; } = string.Empty;

        /// <summary>
        /// The property drops the Is prefix that its column name keeps.
        /// </summary>
        [DbField("xIsEFDR")]
        public bool EFDR { get; set; }

        [StringLength(255)]
        [DbField("xFaxDriverType")]
        public string FaxDriverType { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool IsActive { get; set; } = true;

        [DbField("xIsFaxPoolingOn")]
        public bool? IsFaxPoolingOn { get; set; } = false;

        [DbField("xLastUpdateDate")]
        public DateTime LastUpdateDate { get; set; }

        /// <summary>
        /// Required rejects empty strings by default, so the empty default fails validation until a
        /// value is set; ServerIP and ServerName behave the same way.
        /// </summary>
        [Required]
        [StringLength(500)]
        [DbField("xPLK")]
        public string PLK { get; set; } = string.Empty;

        [Required]
        [StringLength(25)]
        [DbField("xServerIP")]
        public string ServerIP { get; set; } = string.Empty;

        [StringLength(256)]
        [DbField("xServerLabel")]
        public string ServerLabel { get; set; } = string.Empty;

        [Required]
        [StringLength(256)]
        [DbField("xServerName")]
        public string ServerName { get; set; } = string.Empty;

        [StringLength(255)]
        [DbField("xServicePath")]
        public string ServicePath { get; set; } = string.Empty;

        /// <summary>
        /// The port is stored as varchar text of up to five characters, which fits 65535, and
        /// defaults to 2373.
        /// </summary>
        [StringLength(5)]
        [MaxLength(5)]
        [Column(TypeName = "varchar")]
        [DbField("xServerPort")]
        public string ServerPort { get; set; } = "2373";

        [DbField("xActiveChannels")]
        public int? ActiveChannels { get; set; } = 0;

        [DbField("xMaxBarCodeAllow")]
        public int? MaxBarCodeAllow { get; set; } = 0;

        [DbField("xNumPorts")]
        public int? NumPorts { get; set; } = 0;

        [DbField("xUtilization")]
        public int? Utilization { get; set; } = 0;
    }
}
