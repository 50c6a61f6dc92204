/*
 * Declares domain writes keyed by long ID, including Move, which takes a new parent ID.
 */
using FENNOLIN.Entity.Dir;

namespace FENNOLIN.BL.IF.Dir
{
    public interface IDomainBL
    {
        long Create(Domain obj);
        void Update(Domain obj);
        void Delete(long domainID);
        void Move(long domainID, long newParentID);
    }
}
