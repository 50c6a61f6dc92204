using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// A licence record as stored for a source (type, code, status and evaluation text).
    /// </summary>
    public class SysLicense
    {
        [DbField("xLicType")]
        public string Type { get; set; } = string.Empty;

        [DbField("xLicSourceID")]
        public int SourceID { get; set; }

        [DbField("xLicCode")]
        public string Code { get; set; } = string.Empty;

        [DbField("xLicStatus")]
        public string Status { get; set; } = string.Empty;

        [DbField("xLicEvalInfo")]
        public string EvalInfo { get; set; } = string.Empty;
    }
}
