using System;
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
    }
}
