/*
 * Reads address books, contacts, contact groups and contact or user addresses from the database
 * and hands them to callers either as mapped entities or as untyped rows. Each method fills a
 * DataParameterCollection and passes it, together with a SQL text from Sql_Addr_Book, to DbUtil:
 * RetrieveObject or RetrieveObjectList map rows into AddrBook, Contact, ContactAddress or
 * UserAddress, while Query returns dynamic rows typed as IEnumerable<object>. The three grid
 * methods instead pass string inputs to Retrieval.GetGridTable and report a total count through an
 * out parameter. The only shared state is the connection string given to the constructor, which
 * every query and every error log uses. Any exception is logged under an ErrorGroup that matches
 * the entity kind, at ErrorLevel.Panic, and then rethrown unchanged.
 */
using FENNOLIN.BL.IF.Data;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib;
using FENNOLIN.DL.Lib.Query;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;

namespace FENNOLIN.BL.Data
{
    /// <summary>
    /// Implements IABRetrieval with one method per lookup; no method keeps state between calls, so
    /// one instance can serve repeated calls with the same connection.
    /// </summary>
    public class ABRetrieval : IABRetrieval
    {
        /// <summary>
        /// Set once in the constructor and passed both to every DbUtil or Retrieval call and to
        /// LoggerManager.LogError, so a failure is logged against the same database the query ran
        /// on.
        /// </summary>
        private readonly DbConnectionString _ConnStr;
        public ABRetrieval(DbConnectionString connStr)
        {
            _ConnStr = connStr;
        }

        /// <summary>
        /// Looks up one address book by its integer id through the typed mapper; the result is
        /// whatever RetrieveObject produces for that query, and the method adds no fallback of its
        /// own.
        /// </summary>
        public AddrBook GetDomainAddrBookByID(int addrBookID)
        {
            AddrBook addrBook = null;
            try
            {
                // The id is bound as Int32 under the shared first-parameter name from
                // Sql_Parameter, which the SQL text must reference.
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, addrBookID, DbType.Int32)};

                addrBook = DbUtil.RetrieveObject<AddrBook>(Sql_Addr_Book.Sql_Get_DomainAddrBook_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                // The same catch pattern is used in every method: log with the connection string,
                // an ErrorGroup for the entity kind and Panic level, then use a bare throw so the
                // caller gets the original exception and stack trace.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBook;
        }

        /// <summary>
        /// Returns untyped rows for the user's domain address books; the Enumerable.Empty seed is
        /// returned only if Query itself yields nothing, because any failure is rethrown.
        /// </summary>
        public IEnumerable<object> GetDomainAddrBookDtByUser(long userID)
        {
            IEnumerable<dynamic> addrBookLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                addrBookLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_DomainAddrBookList_ByUser, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBookLs;
        }

        /// <summary>
        /// Paged address-book list for a user. The search text is wrapped for a LIKE match, so
        /// "ann" becomes "%ann%", while null or "" is sent as a database null instead of a pattern.
        /// </summary>
        public IEnumerable<object> GetMfpAddressBooks(long userId, string addressBookType, int pageNum, int pageSize, string search)
        {
            IEnumerable<dynamic> addrBookLs = Enumerable.Empty<dynamic>();
            try
            {
                // The same six parameter names are also supplied by the two-argument overload
                // below, because both run the same Sql_Mfp_AddressBooks text. Here the
                // address-book id is always null, so the query is not narrowed to a single book.
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter("@xUserId", userId, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1,string.IsNullOrEmpty(search) ? null : string.Format("%{0}%", search), DbType.String,256),
                    new InputDataParameter("@xAddrBookType", addressBookType, DbType.String),
                    new InputDataParameter("@xAddressBookId", null, DbType.Int32),
                    new InputDataParameter("@xPageNum", pageNum, DbType.Int32),
                    new InputDataParameter("@xPageSize", pageSize, DbType.Int32),
                };
                // Page number and size are passed through unchanged, with no range check here.
                addrBookLs = DbUtil.Query(Sql_Addr_Book.Sql_Mfp_AddressBooks, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBookLs;
        }

        /// <summary>
        /// Reuses Sql_Mfp_AddressBooks to fetch a specific address book for a user by filling the
        /// same parameter set with fixed values: no search, the literal type filter "1||3", page 1
        /// and page size 0.
        /// </summary>
        public IEnumerable<object> GetMfpAddressBooks(long userId, int addressBookId)
        {
            IEnumerable<dynamic> addrBookLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter("@xUserId", userId, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1,null, DbType.String,256),
                    new InputDataParameter("@xAddrBookType", "1||3", DbType.String),
                    new InputDataParameter("@xAddressBookId", addressBookId, DbType.Int32),
                    new InputDataParameter("@xPageNum", 1, DbType.Int32),
                    new InputDataParameter("@xPageSize", 0, DbType.Int32),
                };
                // Returns the rows unchanged; callers that expect a single book must pick it out
                // of the sequence themselves.
                addrBookLs = DbUtil.Query(Sql_Addr_Book.Sql_Mfp_AddressBooks, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBookLs;
        }

        /// <summary>
        /// Paged contact list for one address book, filtered by an address-type string. The search
        /// is handled as in GetMfpAddressBooks: "bob" becomes "%bob%", and an empty search becomes
        /// null.
        /// </summary>
        public IEnumerable<object> GetMfpContacts(int addressBookId, string addressType, int pageNum, int pageSize, string search)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            try
            {
                // The parameter order here differs from the address-book query. That is harmless
                // as long as DbUtil binds by name, which the explicit "@x" names suggest.
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter("@xAddressBookId", addressBookId, DbType.Int32),
                    new InputDataParameter("@xAddrType", addressType, DbType.String),
                    new InputDataParameter("@xPageNum", pageNum, DbType.Int32),
                    new InputDataParameter("@xPageSize", pageSize, DbType.Int32),
                    new InputDataParameter(Sql_Parameter.pParam1,string.IsNullOrEmpty(search) ? null : string.Format("%{0}%", search), DbType.String,256),
                };
                contactLs = DbUtil.Query(Sql_Addr_Book.Sql_Mfp_Contacts, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Lists the address books of a domain as untyped rows; the domain id is bound as Int64.
        /// </summary>
        public IEnumerable<object> GetDomainAddrBookDt(long domainID)
        {
            IEnumerable<dynamic> addrBookLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, domainID, DbType.Int64)};
                addrBookLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_DomainAddrBookList_ByDomain, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBookLs;
        }

        /// <summary>
        /// Lists the user's own address books as untyped rows, using a different SQL text from
        /// GetDomainAddrBookDtByUser even though it takes the same single parameter.
        /// </summary>
        public IEnumerable<object> GetUserAddrBookDt(long userID)
        {
            IEnumerable<dynamic> addrBookLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};
                addrBookLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_AddrBookList_ByUser, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBookLs;
        }

        /// <summary>
        /// Paged search over the user's address books. maxResult is sent as the page size.
        /// </summary>
        public IEnumerable<object> GetUserAddrBookPagination(long userID, int maxResult, int pageNum, string search)
        {
            IEnumerable<dynamic> addrBookLs = Enumerable.Empty<dynamic>();
            try
            {
                // Unlike the MFP methods, the search is always wrapped: string.Format turns a null
                // search into "%%", so an absent search becomes an all-matching pattern rather
                // than a null.
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64),
                    new InputDataParameter("@xPageSize", maxResult, DbType.Int32),
                    new InputDataParameter("@xPageNum", pageNum, DbType.Int32),
                    new InputDataParameter(Sql_Parameter.pParam1, string.Format("%{0}%",search), DbType.String,256)
                };
                addrBookLs = DbUtil.Query(Sql_Addr_Book.Sql_Search_AddrBookList_ByUser_Pagination, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AllocAdrBook, ErrorLevel.Panic);
                throw;
            }
            return addrBookLs;
        }

        /// <summary>
        /// Fetches the contact that represents the user themself. A non-null Contact is returned
        /// whenever the query succeeds, even if no row exists.
        /// </summary>
        public Contact GetSelfContactByUser(long userID)
        {
            Contact contact = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                contact = DbUtil.RetrieveObject<Contact>(Sql_Addr_Book.Sql_Get_SelfContact_ByUser, dpc, _ConnStr);
                // When no self contact is found, a blank Contact carrying only UserID is returned;
                // for userID 42 that is a Contact with UserID 42 and every other field at its
                // default. Callers can therefore tell a missing contact only by the unset fields.
                if (contact == null)
                {
                    contact = new Contact()
                    {
                        UserID = userID
                    };
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contact;
        }

        /// <summary>
        /// Typed lookup of one contact by id; unlike GetSelfContactByUser it adds no fallback, so
        /// the caller gets RetrieveObject's result as is.
        /// </summary>
        public Contact GetContactByID(long contactID)
        {
            Contact contact = null;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, contactID, DbType.Int64)};

                contact = DbUtil.RetrieveObject<Contact>(Sql_Addr_Book.Sql_Get_Contact_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contact;
        }

        /// <summary>
        /// Finds a contact group by name within one user's address book; all three values form the
        /// key.
        /// </summary>
        public Contact GetContactGrpByName(long userID, int addrBookID, string groupName)
        {
            Contact contact = null;
            try
            {
                // The group name is bound as a string of size 100, the address-book id as Int32
                // and the user id as Int64.
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1, addrBookID, DbType.Int32),
                    new InputDataParameter(Sql_Parameter.pParam2, groupName, DbType.String,100)
                };

                // Errors here are logged under ErrorGroup.ContactGrp rather than Contact, which
                // keeps group lookups apart in the logs.
                contact = DbUtil.RetrieveObject<Contact>(Sql_Addr_Book.Sql_Get_ContactGrp_ByName, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactGrp, ErrorLevel.Panic);
                throw;
            }
            return contact;
        }

        /// <summary>
        /// Grid of contacts shared with a user, paged and ordered by the caller's field and
        /// direction. itemCount reports the total that GetGridTable returns, not the size of the
        /// page.
        /// </summary>
        public IEnumerable<object> GetSharedContactGrid(long userID, string searchField, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            // itemCount starts at 0 and is then overwritten through GetGridTable's out argument.
            itemCount = 0;
            try
            {
                // Grid inputs travel as a name-to-string collection, so the numeric user id is
                // turned into text here. The key spellings are passed verbatim to GetGridTable.
                NameValueCollection inputs = new NameValueCollection();
                inputs.Add("xUserID", userID.ToString());
                inputs.Add("xSearchField", searchField);

                // GetGridType.AddrBookShared selects which grid query GetGridTable runs. The
                // ErrorGroup is passed in as well, and the null argument is forwarded unchanged.
                contactLs = Retrieval.GetGridTable(GetGridType.AddrBookShared, ErrorGroup.Contact, pageNum, pageSize, orderByField,
                    orderByType, inputs, out itemCount, null, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Grid of contacts inside one address book, with the same paging, ordering and item-count
        /// behaviour as GetSharedContactGrid.
        /// </summary>
        public IEnumerable<object> GetContactGrid(int addrBookID, string searchField, int pageNum, int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            itemCount = 0;
            try
            {
                NameValueCollection inputs = new NameValueCollection();
                inputs.Add("xAddrBookID", addrBookID.ToString());
                // This grid uses the key "xSrchField" for the search text, while the other two
                // grids use "xSearchField". Each key is sent exactly as written, so renaming one
                // changes what GetGridTable receives.
                inputs.Add("xSrchField", searchField);

                contactLs = Retrieval.GetGridTable(GetGridType.AddrBook, ErrorGroup.Contact, pageNum, pageSize, orderByField,
                    orderByType, inputs, out itemCount, null, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Grid of contacts for message addressing, narrowed by user, address book and a specific
        /// address type id. All four inputs are converted to strings for the grid call.
        /// </summary>
        public IEnumerable<object> GetMsgContactDt(long userID, int addrBookID, string searchField, int specifyAddrTypeID, int pageNum,
            int pageSize, string orderByField, string orderByType, out int itemCount)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            itemCount = 0;
            try
            {
                NameValueCollection inputs = new NameValueCollection();
                inputs.Add("xUserID", userID.ToString());
                inputs.Add("xAddrBookID", addrBookID.ToString());
                inputs.Add("xSearchField", searchField);
                inputs.Add("xSpecifyAddrTypeID", specifyAddrTypeID.ToString());

                // GetGridType.MsgContact routes to the message-contact grid. itemCount is filled
                // through the out argument exactly as in the other grids.
                contactLs = Retrieval.GetGridTable(GetGridType.MsgContact, ErrorGroup.Contact, pageNum, pageSize, orderByField,
                    orderByType, inputs, out itemCount, null, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Returns untyped contact rows for an address book, using the SQL text dedicated to the
        /// "IntAddrBook" case.
        /// </summary>
        public IEnumerable<object> GetIntAddrBookContactDtByID(int addrBookID)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, addrBookID, DbType.Int32)};

                contactLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_ContactList_ByIntAddrBook, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Typed list of the addresses in a contact group. GetContactGrpDtByID runs the same SQL
        /// text but returns dynamic rows.
        /// </summary>
        public List<ContactAddress> GetContactGrpListByID(long grpID)
        {
            List<ContactAddress> ctaLs = new List<ContactAddress>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, grpID, DbType.Int64)};

                // The pre-built empty list is replaced by whatever RetrieveObjectList returns.
                ctaLs = DbUtil.RetrieveObjectList<ContactAddress>(Sql_Addr_Book.Sql_Get_ContactGrpList_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Dynamic-row twin of GetContactGrpListByID, running the same Sql_Get_ContactGrpList_ByID
        /// text.
        /// </summary>
        public IEnumerable<object> GetContactGrpDtByID(long grpID)
        {
            IEnumerable<dynamic> contactGrpLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, grpID, DbType.Int64)};

                contactGrpLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_ContactGrpList_ByID, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactGrpLs;
        }

        /// <summary>
        /// Returns untyped contact rows for an address book, bound as Int32.
        /// </summary>
        public IEnumerable<object> GetContactDtByAddrBook(int addrBookID)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, addrBookID, DbType.Int32)};

                contactLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_ContactList_ByAddrBook, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Paged contact search in one address book, filtered by a set of address-type ids and a
        /// flag for contact groups.
        /// </summary>
        public IEnumerable<object> GetContactByAddrBookPagination(int addrBookID, int[] addrTypeID, bool isContactGroup, string search, int maxResult, int pageNum)
        {
            IEnumerable<dynamic> contactLs = Enumerable.Empty<dynamic>();
            try
            {
                // The type ids are joined into one comma-separated string, so {1, 3} is sent as
                // "1,3" and an empty array as "". A null array makes string.Join throw, and that
                // exception is logged and rethrown by the catch.
                var addrTypeIDArr = string.Join<int>(",", addrTypeID);

                // The search text is sent as given, with no "%" wrapping. Ordering field, ordering
                // type and item count are bound as null inputs, and no item count is read back
                // from the query.
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter(Sql_Parameter.pParam, addrBookID, DbType.Int32),
                    new InputDataParameter(Sql_Parameter.pParam1, addrTypeIDArr, DbType.String,256),
                    new InputDataParameter(Sql_Parameter.pParam2, isContactGroup, DbType.Boolean),
                    new InputDataParameter(Sql_Parameter.pParam3, search, DbType.String,256),                    
                    new InputDataParameter("@xOrderByField", null, DbType.String,256),
                    new InputDataParameter("@xOrderByType", null, DbType.String,256),
                    new InputDataParameter("@xPageSize", maxResult, DbType.Int32),
                    new InputDataParameter("@xPageNum", pageNum, DbType.Int32),
                    new InputDataParameter("@xItemCount", null, DbType.Int32)};

                contactLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_ContactList_ByIntAddrBook_Pagination, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Panic);
                throw;
            }
            return contactLs;
        }

        /// <summary>
        /// Typed list of a contact's addresses, each stamped with a 1-based position.
        /// </summary>
        public List<ContactAddress> GetAddrListByContact(long contactID)
        {
            List<ContactAddress> ctaLs = new List<ContactAddress>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, contactID, DbType.Int64)};

                ctaLs = DbUtil.RetrieveObjectList<ContactAddress>(Sql_Addr_Book.Sql_Get_AddrList_ByContact, dpc, _ConnStr);
                // Sequence numbers follow the order in which the query returns rows: three
                // addresses receive 1, 2 and 3. An empty list skips numbering and is returned
                // empty.
                if (ctaLs.Count > 0)
                {
                    var seq = 1;
                    foreach (var item in ctaLs)
                    {
                        item.Sequence = seq;
                        seq += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Typed list of addresses that belong to the user record rather than to a contact, mapped
        /// into UserAddress. The error group is still ContactAddress.
        /// </summary>
        public List<UserAddress> GetAddrListByUser(long userID)
        {
            List<UserAddress> ctaLs = new List<UserAddress>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                ctaLs = DbUtil.RetrieveObjectList<UserAddress>(Sql_Addr_Book.Sql_Get_AddrList_ByUser, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Dynamic-row twin of GetAddrListByContact, running the same SQL text. These rows get no
        /// Sequence numbering.
        /// </summary>
        public IEnumerable<object> GetAddrDtByContact(long contactID)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, contactID, DbType.Int64)};

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_AddrList_ByContact, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Untyped fax-address rows for every contact in an address book.
        /// </summary>
        public IEnumerable<object> GetFaxAddrDtByAddrBook(int addrBookID)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, addrBookID, DbType.Int32)};

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_FaxAddrList_ByAddrBook, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Untyped address rows for the members of a contact group, looked up by the group's Int64
        /// id.
        /// </summary>
        public IEnumerable<object> GetContactGrpAddrDtByID(long grpID)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, grpID, DbType.Int64)};

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_AddrList_ByGrpID, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Untyped address rows for all contacts shared with the user. The overload below narrows
        /// the same kind of list by address type.
        /// </summary>
        public IEnumerable<object> GetSharedContactAddrDtByUser(long userID)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_SharedContact_AddrList_ByUser, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Same shared-contact address list, filtered by an integer address type bound as the
        /// second parameter, using its own SQL text.
        /// </summary>
        public IEnumerable<object> GetSharedContactAddrDtByUser(long userID, int addrType)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                {
                    new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64),
                    new InputDataParameter(Sql_Parameter.pParam1, addrType, DbType.Int32)
                };

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_GetSharedContact_AddrList_ByUserFilterAddrType, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Untyped fax-address rows for contacts shared with the user.
        /// </summary>
        public IEnumerable<object> GetSharedContactFaxAddrDtByUser(long userID)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_SharedContact_FaxAddrList_ByUser, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Returns the user's notification email address. The method's result is whatever
        /// RetrieveObject yields, which replaces the instance built at declaration.
        /// </summary>
        public ContactAddress GetPrimaryEmailNotifyByUser(long userID)
        {
            ContactAddress ctNotify = new ContactAddress();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                ctNotify = DbUtil.RetrieveObject<ContactAddress>(Sql_Addr_Book.Sql_Get_EmailNotify_ByUser, dpc, _ConnStr);
                
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctNotify;
        }

        /// <summary>
        /// Typed list of the addresses on the user's own contact. GetSelfAddrDtByUser runs the same
        /// SQL text and returns dynamic rows.
        /// </summary>
        public List<ContactAddress> GetSelfAddrListByUser(long userID)
        {
            List<ContactAddress> ctaLs = new List<ContactAddress>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                ctaLs = DbUtil.RetrieveObjectList<ContactAddress>(Sql_Addr_Book.Sql_Get_SelfAddrList_ByUser,
                    dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Dynamic-row twin of GetSelfAddrListByUser, sharing Sql_Get_SelfAddrList_ByUser.
        /// </summary>
        public IEnumerable<object> GetSelfAddrDtByUser(long userID)
        {
            IEnumerable<dynamic> ctaLs = Enumerable.Empty<dynamic>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, userID, DbType.Int64)};

                ctaLs = DbUtil.Query(Sql_Addr_Book.Sql_Get_SelfAddrList_ByUser, dpc, CommandType.Text, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Typed lookup of one address by its Int64 id. As in GetPrimaryEmailNotifyByUser, the
        /// RetrieveObject result replaces the pre-built instance.
        /// </summary>
        public ContactAddress GetAddressByID(long addrID)
        {
            ContactAddress ctaAddr = new ContactAddress();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, addrID, DbType.Int64)};

                ctaAddr = DbUtil.RetrieveObject<ContactAddress>(Sql_Addr_Book.Sql_Get_Address_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaAddr;
        }

        /// <summary>
        /// Typed member addresses of a contact group for messaging, from a SQL text separate from
        /// the one GetContactGrpListByID uses.
        /// </summary>
        public List<ContactAddress> GetMsgContactGrpByID(long grpID)
        {
            List<ContactAddress> ctaLs = new List<ContactAddress>();
            try
            {
                DataParameterCollection dpc = new DataParameterCollection()
                { new InputDataParameter(Sql_Parameter.pParam, grpID, DbType.Int64)};

                ctaLs = DbUtil.RetrieveObjectList<ContactAddress>(Sql_Addr_Book.Sql_Get_MsgContactGrpList_ByID, dpc, _ConnStr);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return ctaLs;
        }

        /// <summary>
        /// Returns the address id that the availability query reports for an email, read from the
        /// xAddressID column of its single row. The -1 seed is never returned, because every
        /// failure path rethrows.
        /// </summary>
        public long IsEmailAvailable(string email)
        {
            long addressId = -1;
            try
            {
                DataParameterCollection dpc = new DataParameterCollection() {
                    new InputDataParameter("@xEmailAddr", email, DbType.String) };

                // The email is bound under its own "@xEmailAddr" name rather than one of the
                // shared Sql_Parameter names.
                IEnumerable<dynamic> identity = DbUtil.Query(FENNOLIN.DL.Lib.Query.Sql_Addr_Book.Sql_Check_EmailAvailable, dpc, CommandType.Text, _ConnStr);
                // SingleOrDefault requires at most one row: two or more rows throw
                // InvalidOperationException. With no rows it yields null, and reading xAddressID
                // from that null dynamic throws at run time. Both exceptions reach the catch and
                // are rethrown. Convert.ToInt64 turns a null column value into 0.
                addressId = Convert.ToInt64(identity.SingleOrDefault().xAddressID);
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.ContactAddress, ErrorLevel.Panic);
                throw;
            }
            return addressId;
        }
    }
}
