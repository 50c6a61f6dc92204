/*
 * Declares delegation writes: assigning and unassigning delegations, and creating, updating and
 * deleting delegation profiles keyed by int.
 */
using FENNOLIN.Entity.Dir;

namespace FENNOLIN.BL.IF.Dir
{
    public interface IDelegationBL
    {
        void AssignDelg(DelgAssign obj);
        void UnassignDelg(long assignID);
        int CreateProfile(DelgProfile obj);
        void UpdateProfile(DelgProfile obj);
        void DeleteProfile(int profileID);
    }
}
