/*
 * Key and value pair of settings for one DID pool, keyed jointly by ID and DIDPoolID; both strings
 * default to empty and allow up to 250 characters.
 */
using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    public class DIDPoolSettings
    {
        [Key]
        [DbField("xID")]
        public long ID { get; set; }

        [Key]
        [DbField("xDIDPoolID")]
        public long? DIDPoolID { get; set; }

        [StringLength(250)]
        [DbField("xKey")]
        public string Key { get; set; } = string.Empty;


        [StringLength(250)]
        [DbField("xValue")]
        public string Value { get; set; } = string.Empty;
    }

}
