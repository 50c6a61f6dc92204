namespace FENNOLIN.Entity.Job
{
    /// <summary>
    /// A render job as handed to the render agent when it picks one (or drops it): which message
    /// or document to render, from which XML job file, and the fax output settings.
    /// </summary>
    public class PickAndDropJob
    {
        public string RenderJobID { get; set; } = string.Empty;
        public bool IsError { get; set; }
        public bool IsReRender { get; set; }
        public long MessageID { get; set; }
        public bool RenderDoc { get; set; }
        public long UserID { get; set; }
        public string XmlJobFilePath { get; set; } = string.Empty;
        public RenderResolution FaxReso { get; set; }
        public RenderPaperSize PageType { get; set; }
        public RenderOutputType RenderType { get; set; }
        public bool SkipBlank { get; set; }
    }
}
