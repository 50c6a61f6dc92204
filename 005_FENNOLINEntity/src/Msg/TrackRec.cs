using System.ComponentModel.DataAnnotations.Schema;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.Entity.Msg
{
    /// <summary>
    /// A tracking value stored for a message under one tracking configuration, whose ID and
    /// label it carries as a TrackCfg.
    /// </summary>
    [NotMapped]
    public class TrackRec : TrackCfg
    {
        [DbField("xTrackRecID")]
        public long TrackRecID { get; set; }

        [DbField("xMessageID")]
        public long MessageID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xTrackValue")]
        public string TrackValue { get; set; } = string.Empty;

        /// <summary>
        /// For a dictionary configuration: the chosen entry of the dictionary.
        /// </summary>
        [DbField("xDictValueID")]
        public long DictValueID { get; set; }
    }
}
