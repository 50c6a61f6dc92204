/*
 * Holds one tracking dictionary row under DbField column names, plus its entries in a list that no
 * column backs.
 */
using System;
using System.Collections.Generic;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// A tracking dictionary: a named list of values offered for a tracking field.
    /// </summary>
    public class TrackDict
    {
        [DbField("xDictID")]
        public int DictionaryID { get; set; }

        [DbField("xDictName")]
        public string Name { get; set; } = string.Empty;

        [DbField("xDomainID")]
        public long DomainID { get; set; }

        [DbField("xUserID")]
        public long UserID { get; set; }

        [DbField("xVisibilityID")]
        public int VisibilityID { get; set; }

        [DbField("xIsActive")]
        public bool IsActive { get; set; }

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        /// <summary>
        /// It has no initializer, so it stays null until set; each entry's DictID is an int, like
        /// DictionaryID above.
        /// </summary>
        public List<TrackDictValue> TrackDictValue { get; set; }
    }
}
