/*
 * Creates, updates and deletes documents, deleting by long document ID.
 */
using FENNOLIN.Entity.Doc;

namespace FENNOLIN.BL.IF.Doc
{
    public interface IDocumentBL
    {
        void Create(Document obj);
        void Update(Document obj);
        void Delete(long documentID);
    }
}
