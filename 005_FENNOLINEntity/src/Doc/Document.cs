/*
 * Holds one document row, keyed by a long the caller supplies: owner, domain, folder, type, file
 * details and storage references. Most mapped members start with defaults of zero, empty or false,
 * except DocTypeID, which starts at 1. DocName normalises its value through a private backing
 * field. Content and FileName are excluded from mapping, and FileBytes, Content and FileName carry
 * no DbField name.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Doc
{
    public class Document
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        [DbField("xDocumentID")]
        public long DocumentID { get; set; }
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }
        [DbField("xUserID")]
        public long UserID { get; set; } = 0;
        [DbField("xDomainID")]
        public long DomainID { get; set; }
        [DbField("xDocFolderID")]
        public int FolderID { get; set; } = 0;
        [Required]
        [StringLength(150)]
        [DbField("xDocName")]
        public string DocName
        {
            get => _DocName;
            // Null or empty becomes an empty string and anything else is trimmed, so "  a.pdf " is
            // stored as "a.pdf". The Required and 150-character checks see the trimmed value, so
            // an all-space name fails Required.
            set => _DocName = string.IsNullOrEmpty(value)?string.Empty: value.Trim();
        }
        [DbField("xDocTypeID")]
        public int DocTypeID { get; set; } = 1;
        [StringLength(10)]
        [DbField("xDocFileExt")]
        public string DocFileExt { get; set; } = string.Empty;
        [StringLength(1000)]
        [DbField("xUploadPath")]
        public string UploadPath { get; set; } = string.Empty;
        [DbField("xIsMerge")]
        public bool? IsMerge { get; set; } = false;
        [StringLength(100)]
        [DbField("xDesc")]
        public string Desc { get; set; } = string.Empty;
        [DbField("xSizeBytes")]
        public int? SizeBytes { get; set; } = 0;
        [DbField("xStorageID")]
        public int? StorageID { get; set; } = 0;
        [DbField("xVisibilityID")]
        public int VisibilityID { get; set; } = 0;
        [NotMapped]
        [DbField("xIsDomainDoc")]
        public bool IsDomainDoc { get; set; }
        public byte[] FileBytes { get; set; }
        /// <summary>
        /// Independent of IsDomainDoc above: setting one never changes the other, and this one is
        /// nullable with a false default.
        /// </summary>
        public bool? xIsDomainDoc { get; set; } = false;
        [NotMapped]
        public string Content { get; set; } = string.Empty;
        [NotMapped]
        public string FileName { get; set; }


        /// <summary>
        /// Stays null until DocName is first assigned, so a new Document reports a null DocName
        /// even though the setter never stores null.
        /// </summary>
        private string _DocName;
    }
}
