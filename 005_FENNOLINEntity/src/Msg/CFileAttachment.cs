/*
 * Plain attachment descriptor with string id, name, path and an annotation flag, and no mapping
 * attributes.
 */
namespace FENNOLIN.Entity.Msg
{
    public class CFileAttachment
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsAnnotated { get; set; }
    }
}
