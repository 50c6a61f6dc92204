/*
 * Carries one render job's identifiers, path and the IsReRender and RenderDoc flags as settable
 * properties, with strings defaulting to empty.
 */
namespace FENNOLIN.RenderAgent
{
    public class CurrentJob
    {
        public string JobID { get; set; } = string.Empty;
        public bool IsReRender { get; set; }
        public string Path { get; set; } = string.Empty;
        public bool RenderDoc { get; set; }
        public long MessageID { get; set; }
    }
}
