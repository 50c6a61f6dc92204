using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// One setting of one user; IsSet tells whether the user set it or it is inherited.
    /// </summary>
    public class UserConfig
    {
        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xConfigID")]
        public string ConfigID { get; set; } = string.Empty;

        [DbField("xValue")]
        public string ConfigValue { get; set; } = string.Empty;

        [DbField("xIsSet")]
        public bool IsSet { get; set; }
    }
}
