using System.ComponentModel.DataAnnotations;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// One directory attribute mapping of a sync provider (fxtb_Sync_Maps). SyncMapID is the
    /// provider type, one separator character and the map name (e.g. SYNC.MAP.EMAIL).
    /// </summary>
    public class SyncMap
    {
        [Key]
        [StringLength(50)]
        [DbField("xSyncMapID")]
        public string SyncMapID { get; set; } = string.Empty;

        [DbField("xProviderType")]
        public string ProviderType { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool IsActive { get; set; }

        [DbField("xUsageRef")]
        public string UsageRef { get; set; } = string.Empty;

        [DbField("xSyncMapName")]
        public string SyncMapName { get; set; } = string.Empty;

        [DbField("xSyncMapLabel")]
        public string SyncMapLabel { get; set; } = string.Empty;

        /// <summary>
        /// The directory attribute the map reads.
        /// </summary>
        [DbField("xSyncMapValue")]
        public string SyncMapValue { get; set; } = string.Empty;
    }
}
