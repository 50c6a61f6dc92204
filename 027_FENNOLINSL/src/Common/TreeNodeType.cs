/*
 * Tells folder nodes (1) apart from document nodes (2) in a tree.
 */
namespace FENNOLIN.SL.Common
{
    public enum TreeNodeType
    {
        Folder = 1,
        Document = 2
    }
}
