/*
 * Address book kinds. No member has the number 2, so casting 2 gives an unnamed value.
 */
namespace FENNOLIN.Entity.Api
{
    public enum AddressBookType
    {
        Personal = 1,
        Domain = 3
    }
}
