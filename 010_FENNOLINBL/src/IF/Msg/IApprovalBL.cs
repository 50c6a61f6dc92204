/*
 * Creates an approval request, records a reply, and updates by message ID; Reply and Update each
 * return a long.
 */
using FENNOLIN.Entity.Msg;

namespace FENNOLIN.BL.IF.Msg
{
    public interface IApprovalBL
    {
        void Create(Approval obj);
        long Reply(Approval obj);
        long Update(long msgID);
    }
}
