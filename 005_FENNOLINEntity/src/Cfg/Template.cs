using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// A delivery template of a domain (fxtb_Templates); its per-address-type texts are the
    /// RawComponents in ComponentList.
    /// </summary>
    public class Template
    {
        [Key]
        [DbField("xTemplateID")]
        public long TemplateID { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [StringLength(50)]
        [DbField("xTemplateName")]
        public string Name { get; set; } = string.Empty;

        [StringLength(1000)]
        [DbField("xTemplateDesc")]
        public string Desc { get; set; } = string.Empty;

        [DbField("xVisibilityID")]
        public int VisibilityID { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [NotMapped]
        public List<RawComponent> ComponentList { get; set; } = new List<RawComponent>();
    }
}
