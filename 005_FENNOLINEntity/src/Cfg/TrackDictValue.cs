/*
 * Holds one dictionary entry under DbField column names; DictID links it to
 * TrackDict.DictionaryID, and both are int.
 */
using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Cfg
{
    /// <summary>
    /// One entry of a tracking dictionary; auto-numbered entries count up by IncrementBy.
    /// </summary>
    public class TrackDictValue
    {
        [DbField("xDictValueID")]
        public int DictValueID { get; set; }

        [DbField("xDictID")]
        public int DictID { get; set; }

        [DbField("xEntryName")]
        public string EntryName { get; set; } = string.Empty;

        [DbField("xEntryValue")]
        public string EntryValue { get; set; } = string.Empty;

        [DbField("xEntryTypeID")]
        public int EntryTypeID { get; set; }

        /// <summary>
        /// Plain ints that default to 0; nothing here advances EntryAutoNumber by IncrementBy, so
        /// that step is left to the code that uses the entry.
        /// </summary>
        [DbField("xEntryAutoNumber")]
        public int EntryAutoNumber { get; set; }

        [DbField("xIncrementBy")]
        public int IncrementBy { get; set; }
    }
}
