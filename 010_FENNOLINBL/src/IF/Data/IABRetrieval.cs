/*
 * Declares read-only queries over address books, contacts, contact groups and addresses, by user,
 * domain, book or contact ID. Most listings return IEnumerable<object>, so the implementing class
 * sets each row's shape. Paging comes in two styles. Grid calls take a page number, page size,
 * sort field and direction plus an out itemCount. Pagination calls take only a page, a maximum and
 * a search string.
 */
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Sdk;
using System.Collections.Generic;

namespace FENNOLIN.BL.IF.Data {
    public interface IABRetrieval {
		AddrBook GetDomainAddrBookByID(int addrBookID);
		IEnumerable<object> GetDomainAddrBookDtByUser(long userID);
		IEnumerable<object> GetDomainAddrBookDt(long domainID);
		IEnumerable<object> GetUserAddrBookDt(long userID);
		/// <summary>
		/// Takes maxResult, page and a search string, but no sort arguments and no count output,
		/// unlike the grid methods below.
		/// </summary>
		IEnumerable<object> GetUserAddrBookPagination(long userID, int maxResult, int page, string search);
		Contact GetSelfContactByUser(long userID);
		Contact GetContactByID(long contactID);
		Contact GetContactGrpByName(long userID, int addrBookID, string groupName);
		/// <summary>
		/// C# requires every implementation to assign the out itemCount before a normal return, so
		/// callers can read it even when no rows come back.
		/// </summary>
		IEnumerable<object> GetSharedContactGrid(long userID, string searchField, int pageNum, int pageSize,
			string orderByField, string orderByType, out int itemCount);
		IEnumerable<object> GetContactGrid(int addrBookID, string searchField, int pageNum, int pageSize,
			string orderByField, string orderByType, out int itemCount);
		IEnumerable<object> GetMsgContactDt(long userID, int addrBookID, string searchField,
			int specifyAddrTypeID, int pageNum, int pageSize, string orderByField,
			string orderByType, out int itemCount);
		IEnumerable<object> GetIntAddrBookContactDtByID(int addrBookID);
		List<ContactAddress> GetContactGrpListByID(long grpID);
		IEnumerable<object> GetContactGrpDtByID(long grpID);
		IEnumerable<object> GetContactDtByAddrBook(int addrBookID);
		IEnumerable<object> GetContactByAddrBookPagination(int addrBookID, int[] addrTypeID, bool isContactGroup, string search, int maxResult, int pageNum);
		IEnumerable<object> GetMfpAddressBooks(long userId, string addressBookType, int pageNum, int pageSize, string search);
		/// <summary>
		/// Overload of GetMfpAddressBooks that takes a single addressBookId in place of the type,
		/// paging and search arguments.
		/// </summary>
		IEnumerable<object> GetMfpAddressBooks(long userId, int addressBookId);
		IEnumerable<object> GetMfpContacts(int addressBookId, string addressType, int pageNum, int pageSize, string search);
		List<ContactAddress> GetAddrListByContact(long contactID);
		List<UserAddress> GetAddrListByUser(long userID);
		IEnumerable<object> GetAddrDtByContact(long contactID);
		IEnumerable<object> GetFaxAddrDtByAddrBook(int addrBookID);
		IEnumerable<object> GetContactGrpAddrDtByID(long grpID);
		IEnumerable<object> GetSharedContactAddrDtByUser(long userID);
		/// <summary>
		/// Overload that narrows the shared addresses to one int address type.
		/// </summary>
		IEnumerable<object> GetSharedContactAddrDtByUser(long userID, int addrType);
		IEnumerable<object> GetSharedContactFaxAddrDtByUser(long userID);
		ContactAddress GetPrimaryEmailNotifyByUser(long userID);
		List<ContactAddress> GetSelfAddrListByUser(long userID);
		IEnumerable<object> GetSelfAddrDtByUser(long userID);
		ContactAddress GetAddressByID(long addrID);
        List<ContactAddress> GetMsgContactGrpByID(long grpID);
        /// <summary>
        /// The email check returns a long rather than a bool.
        /// </summary>
        long IsEmailAvailable(string email);
    }
}
