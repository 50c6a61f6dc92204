namespace FENNOLIN.BP
{
    /// <summary>
    /// Whether a notice or forward may carry the fax as attachment, and up to how many bytes.
    /// </summary>
    public class AttachPermission
    {
        public bool AllowAttachment { get; set; }
        public int MaxSize { get; set; }
    }
}
