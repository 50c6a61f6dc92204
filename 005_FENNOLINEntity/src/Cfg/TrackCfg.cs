/*
 * Holds one domain tracking field as plain settable properties, each tied to a column name by its
 * DbField attribute. The class checks and derives nothing, so any rule between its values, such as
 * between the length fields, rests on the code that fills and reads it.
 */
using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// One tracking field a domain asks senders to fill in (label, format, length limits, optional dictionary).
    /// </summary>
    public class TrackCfg
    {
        [DbField("xTrackCfgID")]
        public long TrackCfgID { get; set; }

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        /// <summary>
        /// Nullable, unlike CrDate, so a row with no value maps to null rather than a default date.
        /// </summary>
        [DbField("xEditDate")]
        public DateTime? EditDate { get; set; }

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xDisplayLabel")]
        public string DisplayLabel { get; set; } = string.Empty;

        [DbField("xDataFormat")]
        public int DataFormat { get; set; }

        [DbField("xCustomFormat")]
        public string CustomFormat { get; set; } = string.Empty;

        [DbField("xIsActive")]
        public bool IsActive { get; set; }

        [DbField("xIsRequired")]
        public bool IsRequired { get; set; }

        /// <summary>
        /// MinLenSet and MaxLenSet are nullable, while ValueMinLen and ValueMaxLen below are plain
        /// ints that default to 0.
        /// </summary>
        [DbField("xMinLenSet")]
        public int? MinLenSet { get; set; }

        [DbField("xMaxLenSet")]
        public int? MaxLenSet { get; set; }

        [DbField("xValueMinLen")]
        public int ValueMinLen { get; set; }

        [DbField("xValueMaxLen")]
        public int ValueMaxLen { get; set; }

        [DbField("xSetDictID")]
        public int SetDictID { get; set; }

        [DbField("xTrackSeq")]
        public int Seq { get; set; }
    }
}
