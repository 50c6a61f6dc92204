using System;
using System.Collections.Generic;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// One rendering of a render job as stored, read back when the job failed.
    /// </summary>
    public class WFRenderJob
    {
        [DbField("xRenderingID")]
        public long RenderingID { get; set; }

        [DbField("xRenderJobID")]
        public long JobID { get; set; }

        [DbField("xSourceID")]
        public long SourceID { get; set; }

        [DbField("xOpSizeBytes")]
        public int FileSize { get; set; }

        [DbField("xPageCount")]
        public int PageCount { get; set; }

        [DbField("xFullPath")]
        public string FinalPath { get; set; } = string.Empty;

        [DbField("xStorageID")]
        public int StorageID { get; set; }

        [DbField("xRenderStatus")]
        public int Status { get; set; }

        [DbField("xErrorInfo")]
        public string ErrorInfo { get; set; } = string.Empty;

        public bool IsReRender { get; set; }

        /// <summary>
        /// Set when the job rendered an uploaded document rather than a message; then no
        /// transmission follows.
        /// </summary>
        public bool RenderDoc { get; set; }

        /// <summary>
        /// The transactions to transmit once rendering closes.
        /// </summary>
        public List<long> XsactList { get; set; } = new List<long>();
    }
}
