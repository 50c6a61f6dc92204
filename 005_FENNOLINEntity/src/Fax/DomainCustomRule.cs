using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Fax
{
    /// <summary>
    /// A custom dial rule of a domain: a dial string matched and replaced or appended to.
    /// </summary>
    public class DomainCustomRule
    {
        [DbField("xCustomID")]
        public int CustomID { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xDialString")]
        public string DialString { get; set; } = string.Empty;

        [DbField("xReplaceWith")]
        public string ReplaceWith { get; set; } = string.Empty;

        [DbField("xAppendWith")]
        public string AppendWith { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool IsActive { get; set; }

        [DbField("xSeq")]
        public int Seq { get; set; }

        [DbField("xCrDate")]
        public DateTime? CrDate { get; set; }

        [DbField("xLastChgDate")]
        public DateTime? LastChgDate { get; set; }
    }
}
