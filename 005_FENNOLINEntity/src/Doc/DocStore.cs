/*
 * Describes one document storage location as a data row: an int key the caller supplies, display
 * fields, a root path plus a mask path, optional login fields and three nullable flags. Properties
 * carry DbField names alongside Entity Framework annotations. FolderPath builds a combined path
 * from the two address fields on each read and stores nothing.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FENNOLIN.Entity.Doc
{

        public class DocStore
        {
            /// <summary>
            /// With DatabaseGeneratedOption.None the database does not create this key, so
            /// StorageID must be set before insert.
            /// </summary>
            [Key]
            [DatabaseGenerated(DatabaseGeneratedOption.None)]
            [DbField("xStorageID")]
            public int StorageID { get; set; }

            [DbField("xCrDate")]
            public DateTime CrDate { get; set; }

            [StringLength(50)]
            [DbField("xName")]
            public string Name { get; set; }

            [StringLength(100)]
            [DbField("xLabel")]
            public string Label { get; set; }

            [StringLength(255)]
            [DbField("xAddrRootPath")]
            public string AddrRootPath { get; set; }

            [StringLength(255)]
            [DbField("xAddrMaskPath")]
            public string AddrMaskPath { get; set; }

            [StringLength(100)]
            [DbField("xDesc")]
            public string Description { get; set; }

            [DbField("xIsEditable")]
            public bool? IsEditable { get; set; }

            [DbField("xIsSystem")]
            public bool? IsSystem { get; set; }

            [StringLength(100)]
            [DbField("xLoginName")]
            public string LoginName { get; set; }

            [DbField("xLoginPwd")]
            public string LoginPwd { get; set; }

            [DbField("xIsEncrypted")]
            public bool? IsEncrypted { get; set; }

            [NotMapped]
            [DbField("xFullPath")]
            public string FullPath { get; set; }


            [NotMapped]
            public string FolderPath
            {
                // Trims the root and adds a backslash only when the trimmed root does not already
                // end in one, then appends the mask untrimmed. For root " D:\Store " and mask
                // "a\b" the result is "D:\Store\a\b". A null root gives "\a\b", and a null mask
                // leaves a trailing backslash.
                get => string.Format("{0}{1}{2}", (AddrRootPath ?? string.Empty).Trim(), ((AddrRootPath ?? string.Empty).Trim().EndsWith(@"\") ? string.Empty : @"\"), AddrMaskPath);
            }
        }
    }
