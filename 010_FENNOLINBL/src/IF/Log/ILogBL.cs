/*
 * Declares log maintenance: updating an action entry's extra comment, and deleting action or error
 * entries one at a time or all at once.
 */
using FENNOLIN.Entity.Log;

namespace FENNOLIN.BL.IF.Log
{
    public interface ILogBL
    {
        void UpdateAction(long logID, string extraComment);
        void DeleteAction(long logID);
        void DeleteAllAction();
        void DeleteError(long logID);
        void DeleteAllError();
    }
}
