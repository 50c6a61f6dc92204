/*
 * Declares folder writes in two sets, document and personal. Personal folders are renamed and
 * deleted by passing the whole Folder, not an ID.
 */
using FENNOLIN.Entity.Doc;

namespace FENNOLIN.BL.IF.Doc
{
    public interface IFolderBL
    {
        int CreateDocument(Folder obj);
        void UpdateDocument(Folder obj);
        void DeleteDocument(int folderID);
        int CreatePersonal(Folder obj);
        void RenamePersonal(Folder obj);
        void DeletePersonal(Folder obj);
    }
}
