/*
 * Membership of a user in a group within a domain, with NotMapped display fields and a composite
 * IDValue built from the user and domain ids.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Dir
{
    public class UserGroupEntry
    {
        [Key]
        [DbField("xRecUID")]
        public int RecUID { get; set; }

        [DbField("xGroupID")]
        public long GroupID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        #region Custom Function
        [NotMapped]
        [DbField("xDisplayName")]
        public string DisplayName { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xUserName")]
        public string UserName { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xName")]
        public string Name { get; set; } = string.Empty;

        [NotMapped]
        [DbField("xIsUserActive")]
        public bool IsUserActive { get; set; }

        /// <summary>
        /// Computed on each read as UserID, a pipe, then DomainID; UserID 42 and DomainID 7 give
        /// "42|7". It is read-only and has no DbField.
        /// </summary>
        public string IDValue
        {
            get { return string.Format("{0}|{1}", this.UserID, this.DomainID); }
        }
        #endregion
    }
}
