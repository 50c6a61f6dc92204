/*
 * Creates onboarding records and deletes them by a string ID.
 */
using FENNOLIN.Entity.Dir;

namespace FENNOLIN.BL.IF.Dir
{
    public interface IOnboardingBL
    {
        void Create(Onboarding obj);
        void Delete(string Id);
    }
}
