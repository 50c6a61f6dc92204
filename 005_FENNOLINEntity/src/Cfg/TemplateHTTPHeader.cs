/*
 * HTTP header row owned by a template through TemplateID, with stored Key and Value plus ParsedKey
 * and ParsedValue, which NotMapped keeps outside the table mapping.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// Represents an HTTP header of a template.
    /// </summary>
    public class TemplateHTTPHeader
    {
        [Key]
        [DbField("xID")]
        public long ID { get; set; }

        [DbField("xTemplateID")]
        public long TemplateID { get; set; }

        [StringLength(4000)]
        [DbField("xKey")]
        public string Key { get; set; } = string.Empty;



        /// <summary>
        /// Unlike Key, Value has no initializer, so it is null until set.
        /// </summary>
        [StringLength(4000)]
        [DbField("xValue")]
        public string Value { get; set; }

        [NotMapped]
        public string ParsedKey { get; set; } = string.Empty;

        [NotMapped]
        public string ParsedValue { get; set; } = string.Empty;
    }
}
