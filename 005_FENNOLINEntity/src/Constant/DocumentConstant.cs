/*
 * Holds the folder name "Signature" as one shared constant.
 */
namespace FENNOLIN.Entity.Constant
{
    public static class DocumentConstant
    {
        public const string SignatureFolderName = "Signature";
    }
}
