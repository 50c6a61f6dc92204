/*
 * Address kinds for API requests. Email, Fax and RawFax keep the numbers 1, 2 and 9 that the other
 * AddressType enums use.
 */
namespace FENNOLIN.Entity.Api
{
    public enum AddressType
    {
        Email = 1,
        Fax = 2,
        RawFax = 9
    }
}
