/*
 * Describes one purge record, keyed by PurgeID, with batch details, domain, message, extra count,
 * mask folder name and purge type. Most of these fields are nullable, but the folder name and
 * purge type are required.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Purge
{
    public class PurgeRecList
    {
        [DbField("xBatchDate")]
        public DateTime? BatchDate { get; set; }
        /// <summary>
        /// BatchNo and RecCrBatchNo are varchar, not nvarchar like the other strings, so they hold
        /// non-Unicode text of up to 20 characters.
        /// </summary>
        [MaxLength(20)]
        [Column(TypeName = "varchar")]
        [DbField("xBatchNo")]
        public string BatchNo { get; set; }
        [DbField("xDomainID")]
        public long? DomainID { get; set; }
        [DbField("xExtraCount")]
        public int? ExtraCount { get; set; }
        [Key]
        [DbField("xPurgeID")]
        public int PurgeID { get; set; }
        /// <summary>
        /// One of two Required strings: a null or empty value fails validation, and the column
        /// allows up to 255 Unicode characters.
        /// </summary>
        [MaxLength(255)]
        [Column(TypeName = "nvarchar")]
        [DbField("xMaskPurgeFolderName")]
       [Required]
        public string MaskPurgeFolderName { get; set; }
        [DbField("xMessageID")]
        public long? MessageID { get; set; }
        [MaxLength(10)]
        [Column(TypeName = "nvarchar")]
        [DbField("xPurgeType")]
        [Required]
        public string PurgeType { get; set; }
        [MaxLength(20)]
        [Column(TypeName = "varchar")]
        [DbField("xRecCrBatchNo")]
        public string RecCrBatchNo { get; set; }
    }
}
