/*
 * Logs one purge entry: its own int key, a creation date, the purge id it refers to and a purge
 * control date.
 */
using FENNOLIN.DL.DC;
using System;
using System.ComponentModel.DataAnnotations;

namespace FENNOLIN.Entity.Purge
{
    public class PurgeLog
    {
        [Key]
        [DbField("xLogID")]
        public int LogID { get; set; }
        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }
        [DbField("xPurgeID")]
        public int PurgeID { get; set; }
        [DbField("xPurgeCtlDate")]
        public DateTime PurgeCtlDate { get; set; }
    }
}
