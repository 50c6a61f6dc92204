using System.Collections.Specialized;

namespace FENNOLIN.BP
{
    /// <summary>
    /// One node of a tree the XML retrieval hands to the web pages: its text, value (an ID) and
    /// category, an icon, and extra attributes such as xParentID.
    /// </summary>
    public class TvNode
    {
        public string Name { get; set; } = string.Empty;
        public string Value { get; set; } = string.Empty;
        public string Category { get; set; } = string.Empty;
        public string ImageUrl { get; set; } = string.Empty;
        public NameValueCollection Attributes { get; set; } = new NameValueCollection();
    }
}
