/*
 * Declares AutoSync, which takes a string id and an identity collaborator and has no return value.
 */
using FENNOLIN.BP.Identity;

namespace FENNOLIN.BP.IF.Dir
{
    public interface IADSync
    {
        void AutoSync(string id, IIdentityCollaborator collaborator);
    }
}
