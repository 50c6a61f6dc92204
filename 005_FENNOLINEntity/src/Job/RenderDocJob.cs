using System;
using FENNOLIN.DL.DC;

namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// A document render job as picked from and dropped back to the render queue.
    /// </summary>
    public class RenderDocJob
    {
        [DbField("xRenderJobID")]
        public long RenderJobID { get; set; }

        [DbField("xSourceID")]
        public long SourceID { get; set; }

        [DbField("xSourceTypeID")]
        public int SourceTypeID { get; set; }

        public long UserID { get; set; }

        [DbField("xStorageID")]
        public int StorageID { get; set; }

        [DbField("xXmlJobFilePath")]
        public string XmlJobFilePath { get; set; } = string.Empty;

        [DbField("xRenderStatus")]
        public int RenderStatus { get; set; }

        [DbField("xErrorInfo")]
        public string ErrorInfo { get; set; } = string.Empty;

        [DbField("xOutputFileType")]
        public string OutputFileType { get; set; } = string.Empty;

        [DbField("xOutputReso")]
        public string OutputReso { get; set; } = string.Empty;

        [DbField("xPageType")]
        public string PageType { get; set; } = string.Empty;

        public bool IsReRender { get; set; }

        public bool SkipBlank { get; set; }
    }
}
