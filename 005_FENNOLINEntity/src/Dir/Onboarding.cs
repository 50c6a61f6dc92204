/*
 * Describes one onboarding record keyed by a string Id, linked to a domain by ID and name, with a
 * TTL, a creation date and a link. StringLength caps Name at 200 characters, DomainName at 100 and
 * Link at 1000.
 */
using System;
using WelsaRix.Web.Localization;
using FENNOLIN.DL.DC;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;

namespace FENNOLIN.Entity.Dir
{
    public class Onboarding
    {
        [Key][DbField("xId")]
        public string Id { get; set; }

        [StringLength(200)][DbField("xName")]
        public string Name { get; set; }

        [DbField("xDomainID")]
        public int DomainID { get; set; }

        [StringLength(100)][DbField("xDomainName")]
        public string DomainName { get; set; }

        [DbField("xTTL")]
        public int TTL { get; set; }

        [DbField("xDateCreated")]
        public DateTime DateCreated { get; set; }

        [StringLength(1000)][DbField("xLink")]
        public string Link { get; set; }
    }
}
