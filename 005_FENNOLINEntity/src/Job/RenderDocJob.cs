/*
 * Holds one document render job from the render queue under DbField column names, plus three
 * NotMapped values. Unlike PickAndDropJob, it keeps RenderJobID as a long and the resolution and
 * page type as strings.
 */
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

        [DbField("xCrDate")]
        public DateTime CrDate { get; set; }

        /// <summary>
        /// Nullable, so a row without these dates maps to null rather than a default date.
        /// </summary>
        [DbField("xStartDate")]
        public DateTime? StartDate { get; set; }

        [DbField("xEndDate")]
        public DateTime? EndDate { get; set; }

        [DbField("xIsPause")]
        public bool IsPause { get; set; }

        [DbField("xDitherMode")]
        public int DitherMode { get; set; }

        [DbField("xUniqueStamp")]
        public string UniqueStamp { get; set; } = string.Empty;

        [DbField("xSourceID")]
        public long SourceID { get; set; }

        [DbField("xSourceTypeID")]
        public int SourceTypeID { get; set; }

        /// <summary>
        /// Marked NotMapped and given no DbField name, as are IsReRender and SkipBlank below, so
        /// these three are filled in code rather than from columns.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public long UserID { get; set; }

        [DbField("xStorageID")]
        public int StorageID { get; set; }

        [DbField("xXmlJobFilePath")]
        public string XmlJobFilePath { get; set; } = string.Empty;

        /// <summary>
        /// An int code here; WFRenderJob.Status reads the same column.
        /// </summary>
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

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool IsReRender { get; set; }

        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public bool SkipBlank { get; set; }
    }
}
