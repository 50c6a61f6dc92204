/*
 * Describes a folder row with owner, name, parent link, creation date and flags. FolderName trims
 * its value through a private backing field. Two flags are excluded from Entity Framework mapping
 * but keep their DbField names.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Doc
{
    public class Folder
    {
        [Key]
        [DbField("xFolderID")]
        public int FolderID { get; set; }
        [DbField("xUserID")]
        public long UserID { get; set; }
        [Required]
        [StringLength(100)]
        [DbField("xFolderName")]
        public string FolderName
        {
            get => _FolderName;
            // Unlike Document.DocName, null and empty pass through unchanged, so a null name stays
            // null and fails the Required check.
            set => _FolderName = string.IsNullOrEmpty(value) ? value : value.Trim();
        }
        [DbField("xFolderCrDate")]
        public DateTime CrDate { get; set; }
        [DbField("xParentFolderID")]
        public int ParentFolderID { get; set; }
        [DbField("xIsEditable")]
        public bool IsEditable { get; set; }
        [NotMapped]
        [DbField("xIsDomainFolder")]
        public bool IsDomainFolder { get; set; }
        [NotMapped]
        [DbField("xVisibilityID")]
        public int VisibilityID { get; set; }


        private string _FolderName;
    }
}
