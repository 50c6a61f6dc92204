namespace FENNOLIN.Entity.Sdk
{
    /// <summary>
    /// A document of a message sent through the SDK: a stored document by name, a file path, or
    /// the file's bytes.
    /// </summary>
    public class MsgDocument
    {
        public string Name { get; set; } = string.Empty;
        public string Path { get; set; } = string.Empty;
        public byte[] Bytes { get; set; }
        public bool IsMerge { get; set; }
    }
}
