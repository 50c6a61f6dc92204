/*
 * Creates, updates and deletes document storage entries, deleting by int storage ID.
 */
using FENNOLIN.Entity.Doc;

namespace FENNOLIN.BL.IF.Doc
{
    public interface IDocStoreBL
    {
        void Create(DocStore obj);
        void Update(DocStore obj);
        void Delete(int storageID);
    }
}
