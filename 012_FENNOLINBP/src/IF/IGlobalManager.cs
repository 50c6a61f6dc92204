/*
 * Declares temp-document storage keyed by path strings: UploadTempDoc returns a string, the other
 * temp calls take a filePath, and RetrieveDoc also needs a storage id.
 */
namespace FENNOLIN.BP.IF
{
    public interface IGlobalManager
    {
        string UploadTempDoc(string fileName, byte[] fileBytes, string inclFolder = null);
        byte[] RetrieveTempDoc(string filePath);
        byte[] RetrieveDoc(string filePath, int storageId);
        void DeleteTempDoc(string filePath);
        string MapTempDocPath(string fileName);
        bool CheckIfTempDocExists(string filePath);
    }
}
