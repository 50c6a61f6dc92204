/*
 * Declares write operations on address books, contacts, contact groups, addresses and group-list
 * links. Address books use int IDs, while contacts and addresses use long IDs. Contact groups are
 * created and updated through the same Contact type as contacts. CreateGroupList links a contact
 * group, a contact and an address by their three long IDs, while a link is deleted by its own int
 * ID.
 */
using FENNOLIN.Entity.Dir;

namespace FENNOLIN.BL.IF.Dir
{
    public interface IAddrBookBL
    {
        #region AddrBook
        int CreateUserAddrBook(AddrBook obj);
        int CreateDomainAddrBook(AddrBook obj);
        void UpdateUserAddrBook(AddrBook obj);
        void UpdateDomainAddrBook(AddrBook obj);
        void DeleteAddrBook(int addrBookID);
        #endregion
        #region Contact
        long CreateContact(Contact obj);
        void UpdateContact(Contact obj);
        void DeleteContact(long contactID);
        #endregion
        #region Contact Group
        long CreateContactGrp(Contact obj);
        void UpdateContactGrp(Contact obj);
        void DeleteContactGrp(long contactID);
        #endregion
        #region Address
        long CreateAddress(ContactAddress obj);
        void UpdateAddress(ContactAddress obj);
        void DeleteAddress(long addressID);
        #endregion
        #region GroupList
        void CreateGroupList(long contactGrpID, long contactID, long addressID);
        void DeleteGroupList(int grpListID);
        #endregion
    }
}
