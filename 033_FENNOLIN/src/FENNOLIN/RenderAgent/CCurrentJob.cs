/*
 * Holds a render job's identifier, path, flags and message number as plain settable properties,
 * with no logic or validation.
 */
namespace FENNOLIN.RenderAgent
{
    public class CCurrentJob
    {
        public string JobID { get; set; }
        public bool IsReRender { get; set; }
        public string Path { get; set; }
        public bool RenderDoc { get; set; }
        public long MessageID { get; set; }
    }
}
