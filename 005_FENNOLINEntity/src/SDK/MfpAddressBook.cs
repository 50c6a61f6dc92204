/*
 * Carries an address book's ID, type and name; the name starts empty, not null.
 */
namespace FENNOLIN.Entity.SDK
{
    public class MfpAddressBook
    {
        public int AddrBookID { get; set; }
        public string AddressBookType { get; set; }
        public string AddrBookName { get; set; } = string.Empty;
    }
}
