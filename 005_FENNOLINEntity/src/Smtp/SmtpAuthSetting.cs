/*
 * Describes one SMTP authentication record as a database row, with every property naming its
 * column through a DbField attribute and carrying audit, owner and OAuth data.
 */
using System;
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Smtp
{
    /// <summary>
    /// SMTP authentication settings entity
    /// </summary>
    public class SmtpAuthSetting
    {
        /// <summary>
        /// The key is a string, unlike the numeric domain and user IDs.
        /// </summary>
        [Key]
        [DbField("xSmtpAuthID")]
        public string Id { get; set; }
        [DbField("xCreateDate")]
        public DateTime CreateDate { get; set; }
        [DbField("xCreatedBy")]
        public string CreatedBy { get; set; }
        [DbField("xLastModifiedDate")]
        public DateTime LastModifiedDate { get; set; }
        [DbField("xLastModifiedBy")]
        public string LastModifiedBy { get; set; }
        [DbField("xDomainID")]
        public long DomainId { get; set; }
        [DbField("xUserID")]
        public long UserId { get; set; }
        [DbField("xType")]
        public string Type { get; set; }
        /// <summary>
        /// All OAuth settings are kept together in one text column.
        /// </summary>
        [DbField("xOauthSettings")]
        public string OauthSettings { get; set; }
    }
}
