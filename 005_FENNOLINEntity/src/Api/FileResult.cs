namespace FENNOLIN.Entity.Api
{
    /// <summary>
    /// A file stored by an upload: Id is the stored name without extension.
    /// </summary>
    public class FileResult
    {
        public string Id { get; set; }
        public string FileName { get; set; }
    }
}
