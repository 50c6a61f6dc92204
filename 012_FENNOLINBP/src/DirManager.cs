/*
 * Implements the shared business layer behind the user interface as an abstract manager built for
 * one signed-in user. It checks input, calls providers from ProviderBL for contacts, contact
 * groups, address books, delegation profiles, documents, user settings and messages, and turns
 * failures into GARTEVIOException codes. The parameter constructors load the user, role and
 * culture once. Every later call reads those fields together with the user ID, IP address and
 * connection string kept by the base class. Most methods create a provider, loop over the input
 * list, log and rethrow GARTEVIOException, and wrap any other exception with a fixed code. Several
 * flows chain: contact import builds contacts and addresses and saves them through SaveContact and
 * SaveContactAddress before merging groups through SaveContactGrp, and document saving writes or
 * uploads the file before checking quota and writing the record.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.IF.Dir;
using FENNOLIN.BL.IF.Doc;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.BL.UT.Doc;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BL.UT.Val;
using FENNOLIN.BP.Helper;
using FENNOLIN.DL;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.EA.ES;
using FENNOLIN.EA.Exch;
using FENNOLIN.EA.Exch._2003;
using FENNOLIN.EA.Exch._2007;
using FENNOLIN.EA.ExtSource.Exch._2010;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using FENNOLIN.Secure;
using System.Collections.Specialized;
using System.Web;

namespace FENNOLIN.BP
{
    /// <summary>
    /// This is the base of all User Interface layer
    /// </summary>
    public abstract class DirManager : BaseManager, IDirManager
    {
        /// <summary>
        /// User row loaded by the parameter constructors. It stays null with the parameterless
        /// constructor, yet SaveDocument, CheckFileExceedQuota and SendAFNotify read it, so those
        /// paths need an instance built with a user ID.
        /// </summary>
        protected User _User;
        /// <summary>
        /// Delegation context passed unchanged to every MsgAction below. This class reads these two
        /// fields but never assigns them, so they keep their default values unless a subclass sets
        /// them.
        /// </summary>
        protected long _DelegatorID;
        protected bool _IsDelegated;
        /// <summary>
        /// Role of the current user, copied from the user row. UpdateContactsVisibility treats any
        /// value above 1 as non-admin and refuses visibility 3 for it.
        /// </summary>
        protected int _RoleID = 1;
        /// <summary>
        /// Culture passed to most providers. The parameter constructors replace it with the user's
        /// CULTURE.LANGUAGE config value, so this default only survives the parameterless
        /// constructor.
        /// </summary>
        protected string _Culture = "en-US";

        /// <summary>
        /// Constructor
        /// </summary>
        public DirManager() : base()
        {
        }

        /// <summary>
        /// Parameter constructor
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="ipAddr">Login IP address</param>
        public DirManager(long userID, string ipAddr) :
            base(userID, ipAddr)
        {
            // The user must exist before anything else is set up. A missing row ends construction
            // with error 5000001, so this path never yields an instance with a null _User.
            _User = Retrieval.GetUserByID(userID, _ConnStr);
            if (_User == null) throw new GARTEVIOException(5000001, "Invalid user ID!");

            _RoleID = _User.RoleID;

            // The culture comes from the user's own config entry, not from the request, and stays
            // fixed for the lifetime of this manager.
            ICfgRetrieval cfgRetrBL = 
                ProviderBL.CreateCfgRetrProvider(_ConnStr);
            _Culture = cfgRetrBL.GetConfigValueByID(userID, "CULTURE.LANGUAGE");

        }

        /// <summary>
        /// Parameter constructor
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="ipAddr">Login IP address</param>
        /// <param name="connStr">DB connection string</param>
        public DirManager(long userID, string ipAddr, DbConnectionString connStr) :
            base(userID, ipAddr, connStr)
        {
            // Same steps as the two-argument constructor, except that every lookup uses the
            // supplied connection string instead of the base default.
            _User = Retrieval.GetUserByID(userID, connStr);
            if (_User == null) throw new GARTEVIOException(5000001, "Invalid user ID!");

            _RoleID = _User.RoleID;

            ICfgRetrieval cfgRetrBL = 
                ProviderBL.CreateCfgRetrProvider(connStr);
            _Culture = cfgRetrBL.GetConfigValueByID(userID, "CULTURE.LANGUAGE");
        }

        #region IDirManager Members

        /// <summary>
        /// Save List of User Config
        /// </summary>
        /// <param name="configList">List of User Configuration</param>
        public virtual void SaveUserConfigList(List<UserConfig> configList)
        {          
            // One provider serves the whole list and entries are saved in order. A failure leaves
            // earlier entries updated and later ones untouched.
            IConfigBL cfgBL = 
                ProviderBL.CreateConfigProvider(_UserID, _IPAddress, _Culture, _ConnStr);           
            try
            {
                foreach (UserConfig config in configList)
                {
                    // An entry with UserID 0 is taken to belong to the current user. The object in
                    // the caller's list is changed in place.
                    if (config.UserID == 0) config.UserID = _UserID;

                    cfgBL.UpdateUser(config);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.BPErr, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                // Any failure that is not a GARTEVIOException becomes error 3001001, with the
                // original as inner exception. This includes a null list reaching the foreach.
                throw new GARTEVIOException(3001001, "Failed save user config!", ex);
            }
        }

        /// <summary>
        /// Test authentication 
        /// </summary>
        /// <param name="addrBook">Address book</param>
        /// <param name="errorMsg">Error info</param>
        /// <returns>Authentication status</returns>
        public bool TestExtConnection(AddrBook addrBook, out string errorMsg)
        {
            // Stays true when the switch matches no connection type, so an unlisted type reports
            // success with an empty message.
            bool IsValid = true;
            errorMsg = String.Empty;

            try
            {
                // IsAddrBookExt is nullable, and reading Value on null throws. The general catch
                // below wraps that as error 3004002.
                if (addrBook.IsAddrBookExt.Value)
                {                    
                    switch (addrBook.ConnectionType)
                    {
                        // Database-backed books are tested with the stored ConnectionStringX and
                        // an empty parameter collection. On failure the provider's ErrorInfo
                        // becomes the out message.
                        case (int)ConnTypes.OleDb:
                            OleDb oleDb = new OleDb(addrBook.ConnectionStringX, String.Empty,
                                new NameValueCollection());
                            IsValid = oleDb.TestConnection();
                            if (!IsValid) errorMsg = oleDb.ErrorInfo;
                            break;

                        case (int)ConnTypes.ODBC:
                            Odbc odbc = new Odbc(addrBook.ConnectionStringX, String.Empty,
                                new NameValueCollection());
                            IsValid = odbc.TestConnection();
                            if (!IsValid) errorMsg = odbc.ErrorInfo;
                            break;

                        // The WebDAV test builds its connection from server, domain, login,
                        // password and the FBA flag. The 2007 web-service case below takes the
                        // same credentials without the FBA flag.
                        case (int)ConnTypes.Exchange2003WebDAV:
                            ExchangeSearch exchSearch2003 =
                                new ExchangeSearch(new WebDAVConnection(addrBook.ServerAddress,
                                    addrBook.LoginDomain, addrBook.LoginUserID,
                                    addrBook.LoginPassword, addrBook.FBAEnabled));
                            IsValid = exchSearch2003.TestExchangeConnection();
                            if (!IsValid) errorMsg = exchSearch2003.ErrorInfo;
                            break;

                        case (int)ConnTypes.Exchange2007WS:
                            Exch2007WS exchWS = new Exch2007WS(addrBook.ServerAddress,
                                addrBook.LoginDomain, addrBook.LoginUserID, addrBook.LoginPassword);
                            IsValid = exchWS.TestConnection();
                            if (!IsValid) errorMsg = exchWS.ErrorInfo;
                            break;

                        // These five connection types share one client class; only the version
                        // argument differs between them.
                        case (int)ConnTypes.Exchange10WS:
                        case (int)ConnTypes.ExchangeOnPrem2013:
                        case (int)ConnTypes.ExchangeOnPrem2016_2019:
                        case (int)ConnTypes.ExchangeOnline:
                        case (int)ConnTypes.OutlookCOM:
                            // Version mapping, traced: Exchange10WS gives _2010,
                            // ExchangeOnPrem2013 and ExchangeOnPrem2016_2019 both give _2013, and
                            // OutlookCOM or ExchangeOnline give _Office365. ClientID and TenantID
                            // are passed whatever the type.
                            ExchWS wsBL = new ExchWS(addrBook.ServerAddress, addrBook.LoginDomain, addrBook.LoginUserID, addrBook.LoginPassword,
                                (addrBook.ConnectionType == (int)ConnTypes.Exchange10WS) ? ExchVersion._2010 :
                                (addrBook.ConnectionType == (int)ConnTypes.ExchangeOnPrem2013) ? ExchVersion._2013 :
                                (addrBook.ConnectionType == (int)ConnTypes.ExchangeOnPrem2016_2019) ? ExchVersion._2013 :
                                (addrBook.ConnectionType == (int)ConnTypes.OutlookCOM) ? ExchVersion._Office365 :
                                ExchVersion._Office365,
                                addrBook.ClientID, addrBook.TenantID);
                            // Success here means the client could authenticate; no search or read
                            // is attempted.
                            IsValid = wsBL.IsAuthenticated();
                            if (!IsValid) errorMsg = wsBL.ErrorInfo;
                            break;
                    }
                }
                else
                {
                    // Only external books can be tested. An internal book raises 3004004, which
                    // the first catch logs as Critical and rethrows unchanged.
                    throw new GARTEVIOException(3004004, "Internal address book not supported!");
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Addr_Book, ErrorLevel.Critical);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Addr_Book, ErrorLevel.Critical);
                // Other exceptions are logged as Critical with their original type before being
                // wrapped as 3004002.
                throw new GARTEVIOException(3004002, "Failed to test authentication!", ex);
            }

            return IsValid;
        }

        /// <summary>
        /// Read external address book data
        /// </summary>
        /// <param name="addrBook">Address book</param>
        /// <param name="userName">User name for filtering, if any</param>
        /// <param name="filter">Filter, if any</param>
        /// <returns>Address book</returns>
        public DataTable ReadExtSource(AddrBook addrBook, string userName, string filter)
        {
            // Returned empty only if the read itself yields nothing; every failure path throws
            // instead of returning this table.
            DataTable dtAddress = new DataTable();

            try
            {
                if (addrBook.IsAddrBookExt.Value)
                {
                    // The connection string is rebuilt from the stored fields before each read.
                    // OutlookCOM uses the parser overload that takes ClientID and TenantID. Other
                    // types numerically above ODBC use the domain/FBA overload. OleDb and ODBC
                    // keep the ConnectionStringX already stored.
                    if (addrBook.ConnectionType == (int)ConnTypes.OutlookCOM)
                    {
                        var ConnStrParser = new ExchConnStrParser(addrBook.ServerAddress,
                                addrBook.LoginUserID, addrBook.LoginPassword, addrBook.PublicAddressBook, addrBook.ClientID, addrBook.TenantID);

                        // The rebuilt string is written back onto the caller's AddrBook object, so
                        // the caller sees the new ConnectionStringX after the call.
                        addrBook.ConnectionStringX = ConnStrParser.ConnStr;
                    }
                    else if (addrBook.ConnectionType > (int)ConnTypes.ODBC)
                    {
                        var ConnStrParser = new ExchConnStrParser(addrBook.ServerAddress,
                                addrBook.FBAEnabled, addrBook.LoginDomain,
                                addrBook.LoginUserID, addrBook.LoginPassword, addrBook.PublicAddressBook);

                        addrBook.ConnectionStringX = ConnStrParser.ConnStr;
                    }

                    // The read is delegated with the user name and filter exactly as given; the
                    // false and 0 arguments are fixed for this path.
                    dtAddress = UserHelper.ReadExtSourceData(_UserID, addrBook,
                        userName, filter, false, 0, _ConnStr);
                }
                else
                {
                    throw new GARTEVIOException(3004004, "Internal address book not supported!");
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                // Read failures are logged at Warning, a lower level than the Critical used by
                // TestExtConnection for the same error group.
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Addr_Book, ErrorLevel.Warning);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Addr_Book, ErrorLevel.Warning);
                throw new GARTEVIOException(3004003, "Failed to read domain address book!", ex);
            }

            return dtAddress;
        }

        /// <summary>
        /// Save contact address, use by SaveContact and SaveContactGrp
        /// </summary>
        /// <param name="addrList">List of contact address</param>
        /// <param name="contactID">Contact ID</param>
        protected void SaveContactAddress(List<ContactAddress> addrList, long contactID,
            IAddrBookBL abBL, bool syncUpdate)
        {
            // Every create, update and delete below goes through this provider. Each address is
            // handled on its own, so a failure stops the loop with earlier addresses already
            // written.
            IAddrBookBL addrBookBL =
                ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _ConnStr);

            for (int i = 0, l = addrList.Count; i < l; i++)
            {
                ContactAddress addr = addrList[i];

                // if synUpdate or update from AD sync then just update users with Sync on
                if (syncUpdate && !addr.IsSync.Value)
                {
                    continue;
                }

                // Removed entries are never saved. One with an AddressID is deleted; one with ID 0
                // was never stored and is simply skipped.
                if (addr.IsRemoved)
                {
                    if (addr.AddressID > 0)
                    {
                        try
                        {
                            addrBookBL.DeleteAddress(addr.AddressID);
                        }
                        catch (GARTEVIOException gartevioEx)
                        {
                            LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact_Addr, ErrorLevel.Info);
                            throw;
                        }
                        catch (Exception ex)
                        {
                            throw new GARTEVIOException(3002203, "Failed to delete contact address!", ex);
                        }
                    }
                    continue;
                }


                // An AddressID of 0 marks a new address. After CreateAddress the generated ID is
                // written back onto the same object, which callers such as SaveGenericContact read
                // afterwards.
                bool isNew = (addr.AddressID == 0);
                try
                {
                    // Every saved address is tied to the given contact ID, overriding the
                    // ContactID the entry carried. For imports this replaces the 0 set before the
                    // contact was saved.
                    addr.ContactID = contactID;
                    if (isNew)
                        addr.AddressID = addrBookBL.CreateAddress(addr);
                    else
                        addrBookBL.UpdateAddress(addr);
                }
                catch (GARTEVIOException gartevioEx)
                {
                    // Create failures log at Debug and update failures at Error. The code and
                    // message of a wrapped failure also follow isNew: 3002201 for create and
                    // 3002202 for update.
                    LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact_Addr, isNew ? ErrorLevel.Debug : ErrorLevel.Error);
                    throw;
                }
                catch (Exception ex)
                {
                    throw new GARTEVIOException(isNew ? 3002201 : 3002202,
                        isNew ? "Failed to create new contact address!" : "Failed to update contact address!", ex);
                }

            }
        }

        /// <summary>
        /// Checks the format, then asks the user provider to apply it for the given user ID. Only
        /// PDF and TIF are accepted, compared without case, and the value is uppercased before
        /// being passed on, so "pdf" arrives as "PDF".
        /// </summary>
        public void ApplyToAllUserContact(long userId, string formatFile)
        {
            try
            {
                // A null, empty or other value such as "DOC" raises 1001005 before any provider is
                // created.
                if(string.IsNullOrEmpty(formatFile) || (!formatFile.Equals("PDF", StringComparison.OrdinalIgnoreCase) && !formatFile.Equals("TIF", StringComparison.OrdinalIgnoreCase)))
                    throw new GARTEVIOException(1001005, "Notification format file does not exists");

                IUserBL userbl =
                    ProviderBL.CreateUserProvider(_UserID, _IPAddress, _Culture, _ConnStr);


                userbl.ApplyToAllUserContact(userId, formatFile.ToUpper());
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Cfg, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3001001, "Failed save user config!", ex);
            }
        }

        /// <summary>
        /// Save delegation profile
        /// </summary>
        /// <param name="profile">Delegation profile</param>
        /// <returns>Profile ID</returns>
        public virtual int SaveDelgProfile(DelgProfile profile)
        {
            // ProfileID 0 means create. The return value is the new ID for a create and the
            // unchanged incoming ID for an update.
            bool isNew = (profile.ProfileID == 0);
            int profileID = profile.ProfileID;

            try
            {
                IDelegationBL delgBL =
                   ProviderBL.CreateDelgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                if (isNew)
                    profileID = delgBL.CreateProfile(profile);
                else
                    delgBL.UpdateProfile(profile);
            }
            catch (GARTEVIOException gartevioEx)
            {
                // Create failures log at Debug and update failures at Error. Wrapped codes
                // likewise follow isNew: 3003001 for create and 3003002 for update.
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Delg, 
                    (isNew ? ErrorLevel.Debug : ErrorLevel.Error));
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(isNew ? 3003001 : 3003002,
                    (isNew ? "Failed to create new delegation profile!" : "Failed to update delegation profile!"), ex);
            }

            return profileID;           
        }

        /// <summary>
        /// Delete delegation profile
        /// </summary>
        /// <param name="profileID">Profile ID</param>
        public virtual void DeleteDelgProfile(int profileID)
        {
            // The provider is created outside the try, so a failure to create it propagates
            // without being logged or wrapped.
            IDelegationBL delgBL =
                ProviderBL.CreateDelgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            try
            {
                delgBL.DeleteProfile(profileID);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Delg, ErrorLevel.Info);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3003003, "Failed to delete delegation profile!", ex);
            }
        }

        /// <summary>
        /// Deletes profiles one by one through a single provider. The first failure stops the loop,
        /// leaves earlier profiles deleted, and is reported with the same code as a single delete
        /// (3003003).
        /// </summary>
        public virtual void DeleteDelgProfileList(List<int> profileList)
        {
            IDelegationBL delgBL =
                ProviderBL.CreateDelgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            try
            {
                foreach (int profileID in profileList)
                {
                    delgBL.DeleteProfile(profileID);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Delg, ErrorLevel.Info);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3003003, "Failed to delete delegation profile!", ex);
            }
        }

        /// <summary>
        /// Assign delegatee
        /// </summary>
        /// <param name="profileID">Profile ID</param>
        /// <param name="delegatorID">Delegator ID</param>
        /// <param name="assignList">List of delegatee ID</param>
        public virtual void AssignDelegateeList(int profileID, long delegatorID,
            List<long> assignList)
        {
            // Builds one DelgAssign per delegatee, all sharing the profile and delegator. An empty
            // list makes no calls, and a failure part way leaves earlier assignments in place.
            IDelegationBL delgBL =
               ProviderBL.CreateDelgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            try
            {
                foreach (long delegatee in assignList)
                {
                    DelgAssign assign = new DelgAssign()
                    {
                        ProfileID = profileID,
                        Delegator = delegatorID,
                        Delegatee = delegatee,
                    };

                    delgBL.AssignDelg(assign);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Delg, ErrorLevel.Debug);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3003004, "Failed to assign delegatee to profile!", ex);
            }
        }

        /// <summary>
        /// Unassign delegatee
        /// </summary>
        /// <param name="assignID">Assignment ID</param>
        public virtual void UnassignDelegatee(long assignID)
        {
            IDelegationBL delgBL =
                ProviderBL.CreateDelgProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            try
            {
                delgBL.UnassignDelg(assignID);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Delg, ErrorLevel.Info);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3003005, "Failed to unassign delegatee!", ex);
            }
        }

        /// <summary>
        /// Save contact and contact address
        /// </summary>
        /// <param name="contact">Contact</param>
        /// <param name="addressList">List of contact address</param>
        /// <returns>Contact ID</returns>
        public virtual long SaveContact(Contact contact,
            List<ContactAddress> addressList)
        {
            // isNew is captured before saving because the protected SaveContact returns the new ID
            // without writing it into contact.ContactID.
            long contactID = contact.ContactID;
            bool isNew = (contactID == 0);

            try
            {
                IAddrBookBL abBL =
                        ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                // The contact is saved first so its ID exists before the addresses are linked to
                // it.
                contactID = SaveContact(contact, abBL);
                // An empty address list saves the contact alone.
                if (addressList.Count > 0)
                {                    
                    SaveContactAddress(addressList, contactID, abBL, false);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                // Rollback for a new contact: when a later step fails with the action error code
                // 281, the just-created contact is deleted so it is not left without its
                // addresses.
                if (isNew && gartevioEx.IsActionError &&
                    gartevioEx.ErrorCode == 281)
                {
                    DeleteContactList(new List<long> { contactID });
                }
                // Only GARTEVIOException is caught here. Other exception types pass to the caller
                // unchanged.
                throw;
            }

            return contactID;
        }

        /// <summary>
        /// Creates or updates one contact through the given provider and returns its ID. It does
        /// not write the new ID back into contact, so callers must use the return value.
        /// </summary>
        protected long SaveContact(Contact contact, IAddrBookBL abBL)
        {
            bool isNew = (contact.ContactID == 0);
            long contactID = contact.ContactID;

            try
            {
                if (isNew)
                {
                    contactID = abBL.CreateContact(contact);
                }
                else
                {
                    // An update with AddrBookID 0 first reloads the stored contact to copy its
                    // address book ID. This keeps the contact in its current book instead of
                    // sending 0.
                    if (contact.AddrBookID == 0)
                    {
                        Contact con = ProviderBL.CreateABRetrProvider(_ConnStr).GetContactByID(contact.ContactID);
                        contact.AddrBookID = con.AddrBookID;
                    }
                    abBL.UpdateContact(contact);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                // Create failures log at Debug and update failures at Error. Wrapped codes follow
                // the same split: 3002001 for create and 3002002 for update.
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, isNew ? ErrorLevel.Debug : ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(isNew ? 3002001 : 3002002,
                    isNew ? "Failed to create new contact!" : "Failed to update contact!", ex);
            }

            return contactID;
        }

        /// <summary>
        /// Saves a contact and its addresses without the 281 rollback of the public SaveContact.
        /// Returns a small ContactAddress carrying the contact ID and the ID of the first address
        /// in the list.
        /// </summary>
        public virtual ContactAddress SaveGenericContact(Contact contact,
            List<ContactAddress> addressList)
        {
            IAddrBookBL abBL =
                ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            long contactID = SaveContact(contact, abBL);
            if (addressList.Count > 0)
            {
                SaveContactAddress(addressList, contactID, abBL, false);
            }

            // The first entry's AddressID is read after SaveContactAddress, so for a new address
            // it is the generated ID. An empty list gives AddressID 0.
            return new ContactAddress
            {
                AddressID = addressList.Count > 0 ? addressList[0].AddressID : 0,
                ContactID = contactID
            };
        }
        /// <summary>
        /// Save contact group and its assignment
        /// </summary>
        /// <param name="group">Contact (type group)</param>
        /// <param name="contactList">List of contact</param>
        /// <returns>Group ID</returns>
        public virtual long SaveContactGrp(Contact group,
            List<ContactAddress> contactList)
        {
            // A group save runs in three phases. It creates or updates the group row, adds or
            // updates members from contactList, and then, for an existing group only, deletes
            // members no longer listed.
            IAddrBookBL addrBookBL =
                ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            IABRetrieval abRetrBL =
                ProviderBL.CreateABRetrProvider(_ConnStr);

            long groupID = group.ContactID;
            bool isNew = (group.ContactID == 0);
            List<ContactAddress> addrList;

            try
            {
                if (isNew)
                {
                    groupID = addrBookBL.CreateContactGrp(group);
                }
                else
                {
                    addrBookBL.UpdateContactGrp(group);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact_Grp,
                    (isNew ? ErrorLevel.Debug : ErrorLevel.Error));
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact_Grp,
                    (isNew ? ErrorLevel.Debug : ErrorLevel.Error));

                throw new GARTEVIOException(isNew ? 3002101 : 3002102,
                   (isNew ? "Failed to create new contact group!" : "Failed to update contact group!"), ex);
            }

            // Existing memberships are read once, before any additions, so entries created in the
            // next loop are never candidates for deletion in the last loop.
            addrList = abRetrBL.GetContactGrpListByID(groupID);
            if (contactList.Count > 0)
            {
                try
                {
                    // Membership is matched on AddressID. Worked case: existing members hold
                    // addresses A and B, and contactList holds B and C. B's contact gets its
                    // notification flags updated, C gets a new group entry, and A is deleted in
                    // the last phase.
                    foreach (ContactAddress contact in contactList)
                    {
                        bool createNew = true;
                        foreach (ContactAddress existingGrp in addrList)
                        {
                            // existing user with different options
                            if (existingGrp.AddressID == contact.AddressID)
                            {
                                createNew = false;
                                // For a matched member the linked contact is reloaded and only its
                                // notification flags change: IsRRFOn takes NOR and IsRRSOn takes
                                // NOS.
                                Contact update = abRetrBL.GetContactByID(existingGrp.ContactID);
                                update.IsRRFOn = contact.NOR;
                                update.IsRRSOn = contact.NOS;
                                addrBookBL.UpdateContact(update);
                                break;
                            }
                        }
                        // new user
                        if (createNew)
                        {
                            // Unmatched entries are added as group entries by contact ID and
                            // address ID. A new group has no existing members, so every entry
                            // takes this path.
                            addrBookBL.CreateGroupList(groupID, contact.ContactID, contact.AddressID);
                        }
                    }
                }
                catch (GARTEVIOException gartevioEx)
                {
                    LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact_Grp_List, ErrorLevel.Debug);
                    throw;
                }
                catch (Exception ex)
                {
                    throw new GARTEVIOException(3002104, "Failed to create new contact group entry!", ex);
                }
            }

            // Pruning is skipped for a new group. For an existing group an empty contactList
            // removes every member, which is why ImportContactGroup merges existing members into
            // the list before saving.
            if (!isNew)
            {
                try
                {
                    foreach (ContactAddress contact in addrList)
                    {
                        bool removeRestrict = true;

                        foreach (ContactAddress con in contactList)
                        {
                            if (contact.AddressID == con.AddressID)
                            {
                                removeRestrict = false;
                                break;
                            }
                        }

                        if (removeRestrict)
                        {
                            // Deletion uses the membership's GroupListID, not the contact ID or
                            // the address ID.
                            addrBookBL.DeleteGroupList(contact.GroupListID);
                        }
                    }
                }
                catch (GARTEVIOException gartevioEx)
                {
                    LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact_Grp_List, ErrorLevel.Info);
                    throw;
                }
                catch (Exception ex)
                {
                    throw new GARTEVIOException(3002105, "Failed to delete contact group entry!", ex);
                }
            }

            return groupID;
        }

        /// <summary>
        /// Delete list of contact and contact group
        /// </summary>
        /// <param name="contactList">List of contact ID</param>
        public virtual void DeleteContactList(List<long> contactList)
        {
            // Each ID is looked up and deleted in turn. A missing contact raises 9000001 and, like
            // any GARTEVIOException, stops the loop with earlier deletions already done.
            IAddrBookBL addrBookBL =
                ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            IABRetrieval abRetrBL =
                ProviderBL.CreateABRetrProvider(_ConnStr);

            foreach (long contactID in contactList)
            {
                Contact contact = abRetrBL.GetContactByID(contactID);
                try
                {
                    if (contact == null)
                        throw new GARTEVIOException(9000001, "Contact not found!");
                    // A contact whose type is eContact is deleted as a contact. Every other type
                    // is deleted as a group, including a null type, which GetValueOrDefault reads
                    // as 0.
                    if (contact.ContactTypeID.GetValueOrDefault() == (int)ContactType.eContact)
                    {
                        addrBookBL.DeleteContact(contactID);
                    }
                    else
                    {
                        addrBookBL.DeleteContactGrp(contactID);
                    }
                }
                catch (GARTEVIOException gartevioEx)
                {
                    LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, ErrorLevel.Info);
                    throw;
                }
            }
        }

        /// <summary>
        /// Move list of contact and contact group
        /// </summary>
        /// <param name="contactList">List of contact ID</param>
        /// <param name="addrBookID">Address book ID</param>
        public virtual void MoveContactList(List<long> contactList, int addrBookID)
        {
            IABRetrieval abRetrBL =
                ProviderBL.CreateABRetrProvider(_ConnStr);

            try
            {
                IAddrBookBL addrBookBL =
                    ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _ConnStr);

                // Each contact is reloaded, given the target address book and saved through the
                // update path of SaveContact. An ID that finds no contact fails on the assignment,
                // is wrapped as 3002004 and stops the loop.
                foreach (long contactID in contactList)
                {
                    Contact contact = abRetrBL.GetContactByID(contactID);
                    contact.AddrBookID = addrBookID;
                    SaveContact(contact, addrBookBL);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3002004, "Failed to move list of contacts!", ex);
            }
        }

        /// <summary>
        /// Update list of contacts visibility
        /// </summary>
        /// <param name="contactList">List of contact ID</param>
        /// <param name="visibility">Visibility</param>
        public virtual void UpdateContactsVisibility(List<long> contactList, int visibilityId)
        {
            try
            {
                // Only visibility IDs 1 through 4 are accepted; values such as 0 or 5 raise
                // 3002206 before any contact is read.
                if (visibilityId < 1 || visibilityId > 4)
                {
                    throw new GARTEVIOException(3002206, "Invalid visibility value!");
                }

                // Any role above 1 may not set visibility 3. The error is logged here with code
                // 2000002, then logged again by the catch below before being rethrown.
                if (_RoleID > 1 && visibilityId == 3)
                {
                    GARTEVIOException gartevioEx = new GARTEVIOException(2000002,
                        "Non admin role!");
                    LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, ErrorLevel.Error);
                    throw gartevioEx;
                }

                IABRetrieval abRetrBL =
                    ProviderBL.CreateABRetrProvider(_ConnStr);

                IAddrBookBL abBL =
                    ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _ConnStr);

                foreach (long contactID in contactList)
                {
                    Contact contact = abRetrBL.GetContactByID(contactID);

                    // Contacts already at the requested visibility are not saved, so repeating the
                    // call makes no writes.
                    if (contact.VisibilityID != visibilityId)
                    {
                        contact.VisibilityID = visibilityId;
                        SaveContact(contact, abBL);
                    }
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(3002002, "Failed to update contact!", ex);
            }
        }

        /// <summary>
        /// Import contacts from external csv or contacts tab
        /// </summary>
        /// <param name="importInfo">Import info</param>
        /// <returns>Import table containing success and failed import row with error info</returns>
        public virtual DataTable ImportContact(ImportContact importInfo)
        {
            // The import type is forced to Contact, whatever the caller set.
            importInfo.ImportType = ImportTypes.Contact;
            DataTable dtReturn = new DataTable();

            try
            {
                if (importInfo.UserID == 0)
                    importInfo.UserID = _UserID;

                // The uploaded data is copied to a temp file first. Its name is kept until the
                // end, where SaveImportFile records the import; that only happens when no
                // exception escapes.
                string fileName = Helper.Importer.SaveImportToTemp(importInfo);
                IABRetrieval abRetrBL = ProviderBL.CreateABRetrProvider(_ConnStr);

                // dtReturn holds one row per import line and is returned with ErrorInfo, Imported
                // and PreferAddress filled in for each row, so it doubles as the import report.
                dtReturn = Helper.Importer.ReadImportData(importInfo, importInfo.DataTable);
                // Default for the view-only flag: true only when an import-level group name is
                // given and the import is marked view-only.
                bool groupViewOnly = (!String.IsNullOrWhiteSpace(importInfo.ContactGrpName) && importInfo.IsContactGrpViewOnly);
                if (dtReturn.Rows.Count > 0)
                {
                    /* Note:  CreateUserAddrBOok not trigger,
                     *  Write directly as we are getting DomainID, UserID anyway
                     */

                    int addrBookID = importInfo.AddrBookID;
                    // With no target book, a new one is created for the import user. Its ID is
                    // then used for every row and for all group lookups.
                    if (importInfo.AddrBookID == 0)
                    {
                        IAddrBookBL addrBookBL =
                            ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                        AddrBook book = new AddrBook()
                        {
                            AddrBookName = importInfo.AddrBookName,
                            UserID = importInfo.UserID
                        };

                        addrBookID = addrBookBL.CreateUserAddrBook(book);
                    }

                    // The import user supplies DomainID and UserID for every contact and the
                    // domain for printer lookups. This user may differ from the caller.
                    User user = ProviderBL.CreateUsrRetrProvider(_ConnStr).GetUserByID(importInfo.UserID);
                    List<ContactAddress> contactList = new List<ContactAddress>();
                    // Shared across rows. It holds the group found for a row-level GroupName, and
                    // after the loop it is reassigned for the import-level group.
                    Contact contactGrp = null;

                    // Each row runs in its own try, so a bad row is marked and logged while the
                    // remaining rows still import.
                    foreach (DataRow dr in dtReturn.Rows)
                    {
                        bool isImport = true;
                        try
                        {
                            // Receives the parsed ContactGroupViewOnly column when that column
                            // holds a valid boolean.
                            bool temp = false;
                           
                            // View-only flag, traced: a row with GroupName and
                            // ContactGroupViewOnly "true" gives true. A row with GroupName and an
                            // unparsable value such as "yes" falls back to groupViewOnly. A row
                            // without GroupName gives groupViewOnly when the import has a group
                            // name, and false otherwise.
                            Contact contact = new Contact()
                            {
                                AddrBookID = addrBookID,

                                DisplayName = dr["DisplayName"].ToString().Trim(),
                                FirstName = dr["FirstName"].ToString().Trim(),
                                LastName = dr["LastName"].ToString().Trim(),
                                CompName = dr["CompanyName"].ToString().Trim(),
                                Desc = dr["Desc"].ToString().Trim(),
                                IsContactGrpViewOnly = (!String.IsNullOrWhiteSpace(dr["GroupName"].ToString().Trim()))
                                        ? (Boolean.TryParse(dr["ContactGroupViewOnly"].ToString().Trim(), out temp)
                                            ? temp
                                            : groupViewOnly)
                                        : String.IsNullOrWhiteSpace(importInfo.ContactGrpName)
                                            ? false
                                            : groupViewOnly,
                                IsRRSOn = importInfo.NotifySendSuccess,
                                IsRRFOn = importInfo.NotifySendFail,
                                ContactTypeID = (int)ContactType.eContact,
                                DomainID = user.DomainID,
                                UserID = user.UserID,
                                VisibilityID = importInfo.VisibilityID,
                                PreferAddressTypeID = importInfo.PreferAddrTypeID
                            };

                            // Always empty here, so every parser in ImportAddress falls back to
                            // importInfo.AttachFormat.
                            string attachFormat = String.Empty;

                            // Each non-blank column adds one trimmed address in a fixed order:
                            // email, fax, http, ftp, file, printer, mobile, raw fax, phone,
                            // CSID/caller ID.
                            List<ContactAddress> addrList = new List<ContactAddress>();

                            if (!String.IsNullOrWhiteSpace(dr["Email"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["Email"].ToString().Trim(),
                                    (int)AddressType.email,
                                    importInfo, contact.ContactID,
                                    attachFormat, user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["Fax"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["Fax"].ToString().Trim(),
                                    (int)AddressType.fax,
                                    importInfo, contact.ContactID,
                                    attachFormat, user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["Http"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["Http"].ToString().Trim(),
                                    (int)AddressType.http, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["Ftp"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["Ftp"].ToString().Trim(),
                                    (int)AddressType.ftp, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["File"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["File"].ToString().Trim(),
                                    (int)AddressType.file, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["Printer"].ToString().Trim()))
                            {
                                // Printer is the only type that can come back null: when the name
                                // has no printer ID in the user's domain, or the parser rejects
                                // it. It is therefore added only when present.
                                ContactAddress printerCont = ImportAddress(dr["Printer"].ToString().Trim(),
                                    (int)AddressType.printer, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID);
                                if (printerCont != null)
                                {
                                    addrList.Add(printerCont);
                                }
                            }

                            if (!String.IsNullOrWhiteSpace(dr["Mobile"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["Mobile"].ToString().Trim(),
                                    (int)AddressType.mobile, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["FaxRaw"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["FaxRaw"].ToString().Trim(),
                                    (int)AddressType.faxraw, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["Phone"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["Phone"].ToString().Trim(),
                                    (int)AddressType.phone, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }

                            if (!String.IsNullOrWhiteSpace(dr["CSID/CallerID"].ToString().Trim()))
                            {
                                addrList.Add(ImportAddress(dr["CSID/CallerID"].ToString().Trim(),
                                    (int)AddressType.csidorcallerid, importInfo,
                                    contact.ContactID, attachFormat,
                                    user.DomainID, importInfo.PreferAddrTypeID));
                            }


                            // The preferred address is the first address whose type matches
                            // PreferAddressTypeID, masked for display. The row is rejected when no
                            // address matches.
                            dr["PreferAddress"] = GetPreferAddress(addrList, contact.PreferAddressTypeID.Value);

                            if (String.IsNullOrEmpty(dr["PreferAddress"]?.ToString()))
                            {
                                AddressType at;
                                // The error text names the preferred type by the AddressType enum
                                // name parsed from its numeric ID.
                                Enum.TryParse(contact.PreferAddressTypeID.ToString(), true, out at);
                                throw new Exception($"Your prefered address is set to {at.ToString()}. Please include a {at.ToString()} address.");
                            }

                            // The list is attached before saving so the row-level group step below
                            // can read contact.AddressList.
                            contact.AddressList = addrList;
                            // Saves through the public overload, so a new contact whose addresses
                            // fail with action error 281 is removed again. The row's addresses
                            // receive their IDs during this save.
                            contact.ContactID = SaveContact(contact, addrList);


                            if (!String.IsNullOrWhiteSpace(dr["GroupName"].ToString().Trim()))
                            {

                                /*
                                 *  Note:  Will use exisitng group in address book if group exist, will not call SaveContactGrp
                                 *  even if the group name or group desc is updated
                                 *  Will use import definition as new group only if group name not exist in address book
                                 */

                                string grpName = dr["GroupName"].ToString().Trim();
                                string grpDesc = dr["GroupDesc"].ToString().Trim();

                                // A row group is looked up by name in the target book. When found,
                                // its current members are loaded so they survive the group save.
                                if (addrBookID > 0)
                                {
                                    contactGrp = abRetrBL.GetContactGrpByName(importInfo.UserID,
                                        addrBookID, grpName);
                                    if (contactGrp != null)
                                    {
                                        contactGrp.AddressList = abRetrBL.GetContactGrpListByID(contactGrp.ContactID);
                                    }
                                }
                                // When no group was found, contactGrp is null and
                                // ImportContactGroup creates one from this row's name and
                                // description.
                                ImportContactGroup(contactGrp, contact.AddressList,
                                    grpName, grpDesc,
                                    importInfo.UserID, addrBookID,
                                    importInfo.VisibilityID);
                            }
                            else if (!String.IsNullOrWhiteSpace(importInfo.ContactGrpName) ||
                                importInfo.ContactGrpID > 0)
                            {
                                // Rows without their own group name are collected for the
                                // import-level group, which is handled once after the loop.
                                contactList.AddRange(contact.AddressList);
                            }
                        }
                        catch (GARTEVIOException gartevioEx)
                        {
                            // Failure details go into the row's ErrorInfo: a GARTEVIOException
                            // supplies its Description, any other exception its Message.
                            dr["ErrorInfo"] = gartevioEx.Description;
                            LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, ErrorLevel.Fatal);
                            isImport = false;
                        }
                        catch (Exception ex)
                        {
                            dr["ErrorInfo"] = ex.Message;
                            LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Fatal);
                            isImport = false;
                        }

                        // Imported is set on every row, and is true only when the whole row went
                        // through.
                        dr["Imported"] = isImport;
                    }

                    bool contactGrpProcess = false;


                    // An import-level group ID takes precedence over a group name. The ID path
                    // loads the group and its members; the name path only looks the group up in
                    // the target book.
                    if (importInfo.ContactGrpID > 0)
                    {
                        contactGrpProcess = true;
                        contactGrp = abRetrBL.GetContactByID(importInfo.ContactGrpID);
                        contactGrp.AddressList = abRetrBL.GetContactGrpListByID(importInfo.ContactGrpID);
                    }
                    else if (!String.IsNullOrWhiteSpace(importInfo.ContactGrpName) && addrBookID > 0)
                    {
                        contactGrpProcess = true;
                        contactGrp = abRetrBL.GetContactGrpByName(importInfo.UserID, addrBookID, importInfo.ContactGrpName);
                    }

                    if (contactGrpProcess)
                    {
                        ImportContactGroup(contactGrp, contactList,
                            importInfo.ContactGrpName, importInfo.ContactGrpDesc,
                            importInfo.UserID, addrBookID,
                            importInfo.VisibilityID);
                    }
                }
                Helper.Importer.SaveImportFile(importInfo, fileName, _ConnStr);
            }
            catch (GARTEVIOException gartevioEx)
            {
                // Failures outside the per-row handling end the whole import: the temp save,
                // reading the data, creating the book, or the group save after the loop. Rows
                // already saved stay saved.
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Contact, ErrorLevel.Fatal);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Contact, ErrorLevel.Fatal);
                throw new GARTEVIOException(3002005, "Failed to import contacts!", ex);
            }

            return dtReturn;
        }

        /// <summary>
        /// Returns the first address of the preferred type, masked by DataManipulate.MaskAddress
        /// with its type. Returns an empty string when the list has no address of that type, which
        /// ImportContact treats as a row error.
        /// </summary>
        protected string GetPreferAddress(List<ContactAddress> addrList, int preferAddrTypeID)
        {
            string preferAddress = string.Empty;

            foreach (ContactAddress addr in addrList)
            {
                if (addr.AddressTypeID == preferAddrTypeID)
                {
                    preferAddress = DataManipulate.MaskAddress(addr.DisplayAddress
                        , addr.AddressTypeID);
                    break;
                }
            }

            return preferAddress;
        }

        /// <summary>
        /// Prepares a group for import and saves it. A null group becomes a new Contact with the
        /// given name, user, book and visibility, and the description is set only when it is not
        /// blank.
        /// </summary>
        private void ImportContactGroup(Contact grp, List<ContactAddress> contactList,
            string grpName, string grpDesc, long userID, int addrBookID, int visibilityID)
        {
            if (grp == null)
            {
                grp = new Contact()
                {
                    DisplayName = grpName,
                    UserID = userID,
                    AddrBookID = addrBookID,
                    VisibilityID = visibilityID
                };

                if (!String.IsNullOrWhiteSpace(grpDesc))
                {
                    grp.Desc = grpDesc;
                }
            }
            // Existing members are appended to the incoming list before saving, because
            // SaveContactGrp deletes any member missing from that list. The caller's list object
            // grows as a result.
            if (grp.AddressList.Count > 0)
            {
                contactList.AddRange(grp.AddressList);
            }

            SaveContactGrp(grp, contactList);
        }

        /// <summary>
        /// Turns one raw column value into a ContactAddress. It returns null for a blank value or
        /// an unknown or invalid printer. The address type picks a parser whose canonical and
        /// display forms replace the raw text; types with no parser here, such as raw fax and
        /// CSID/caller ID, keep the input for both.
        /// </summary>
        protected ContactAddress ImportAddress(string address,
            int addressType, ImportInfo importInfo,
            long contactID, string attachFormat, long domainID,
            int preferAddrType)
        {
            try
            {
                ContactAddress addr = null;
                bool isValid = true;
                if (!String.IsNullOrWhiteSpace(address))
                {                    
                    AddrParser addrParser = null;
                    string canonAddr = address;
                    string displayAddr = address;

                    switch (addressType)
                    {
                        case (int)AddressType.email:
                            addrParser = new EmailParser(address,
                                String.IsNullOrWhiteSpace(attachFormat) ? importInfo.AttachFormat : attachFormat);
                            break;

                        case (int)AddressType.fax:
                        case (int)AddressType.mobile:
                        case (int)AddressType.phone:
                            // Fax, mobile and phone share the telco parser. Only the email, URL
                            // and file parsers take an attach format.
                            addrParser = new TelcoParser(address);
                            break;

                        case (int)AddressType.http:
                        case (int)AddressType.ftp:
                            addrParser = new UrlParser(address,
                                String.IsNullOrWhiteSpace(attachFormat) ? importInfo.AttachFormat : attachFormat);
                            break;

                        case (int)AddressType.file:
                            addrParser = new FileParser(address,
                                String.IsNullOrWhiteSpace(attachFormat) ? importInfo.AttachFormat : attachFormat);
                            break;

                        // A printer must resolve to a printer ID within the given domain. ID 0
                        // means not found and makes the address invalid, as does a parser
                        // reporting IsValid false.
                        case (int)AddressType.printer:
                            int printerID = ProviderBL.CreateCfgRetrProvider(_ConnStr).GetPrinterID(address, domainID);
                            if (printerID == 0)
                            {
                                isValid = false;
                            }
                            else
                            {
                                addrParser = new PrinterParser(address, printerID);
                                if (!addrParser.IsValid)
                                    isValid = false;
                            }
                            break;
                    }

                    if (isValid)
                    { 
                        if (addrParser != null)
                        {
                            canonAddr = addrParser.CanonicalAddr;
                            displayAddr = addrParser.DisplayAddr;
                        }

                        // IsPrimary is true only for the address whose type equals the preferred
                        // type.
                        addr = new ContactAddress()
                        {
                            ContactID = contactID,
                            AddressTypeID = addressType,
                            CanonicalAddress = canonAddr,
                            DisplayAddress = displayAddr,
                            IsPrimary = (preferAddrType == addressType)
                        };
                    }


                }       
                
                // Any failure, including a parser exception, is replaced by a plain Exception
                // naming the address type via GetAddrTypeStr. ImportContact writes that text into
                // the row's ErrorInfo.
                return addr;
            }
            catch (Exception) { throw new Exception("Import Address Error, type: " + GetAddrTypeStr(addressType)); }
        }

        /// <summary>
        ///  Save document
        /// </summary>
        /// <param name="doc">Document</param>
        public virtual void SaveDocument(Document doc)
        {
            // DocumentID 0 marks a new document. This flag decides storage setup, quota checking,
            // create versus update, and whether a failed upload is removed.
            bool isNew = (doc.DocumentID == 0);

            try
            {
                IDocumentBL documentBL =
                    ProviderBL.CreateDocProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                // HTF documents are flagged for merging and every other type is unflagged; the
                // flag is recomputed on each save.
                doc.IsMerge = (doc.DocTypeID == (int)DocType.HTF);
                IDocRetrieval docRetrBL =
                    ProviderBL.CreateDocRetrProvider(_ConnStr);

                if (isNew)
                {
                    // New documents go to the storage named by the user's 101.UPLOAD.DOCUMENT
                    // config value. A blank value raises 1004106, and a non-numeric value fails in
                    // Convert.ToInt32.
                    string storageIDStr = Retrieval.GetConfigValue(_UserID,
                        "101.UPLOAD.DOCUMENT", _ConnStr);
                    if (String.IsNullOrWhiteSpace(storageIDStr))
                        throw new GARTEVIOException(1004106,
                            "Storage for uploading document is setup!");

                    doc.StorageID = Convert.ToInt32(storageIDStr);
                    // The ID is assigned before any file is written because it names the stored
                    // file.
                    doc.DocumentID = UserHelper.GetDocumentID(_ConnStr);
                    doc.DomainID = _User.DomainID;
                }
                else
                {
                    // Updates keep the stored storage ID and path. The size is carried over only
                    // when no new bytes are supplied, since new bytes set it below.
                    Document temp = docRetrBL.GetDocByID(doc.DocumentID);

                    doc.StorageID = temp.StorageID;
                    doc.UploadPath = temp.UploadPath;
                    if (doc.FileBytes == null)
                    {
                        doc.SizeBytes = temp.SizeBytes;
                    }
                }

                // HTF content is written as an HTML file instead of uploaded bytes. Example: a new
                // document with ID 1234 is written as 1234.html in a folder named after its
                // DomainID, while an update rewrites the file at its existing UploadPath.
                if (doc.DocTypeID == (int)DocType.HTF)
                {
                    if (doc.StorageID > 0 &&
                        !String.IsNullOrWhiteSpace(doc.Content))
                    {
                        int fileSize = 0;
                        DocStore store =
                            docRetrBL.GetDocStoreByID(doc.StorageID.Value);
                        string filename = isNew ?
                                        String.Format("{0}.html", doc.DocumentID.ToString()) :
                                        doc.UploadPath;
                        Storage path =
                            new Storage(store, filename, false);
                        path.IncludeFolder = doc.DomainID.ToString();

                        // The file manager logs in with the store's own credentials and is
                        // disposed after the write. WriteFile reports the written size through
                        // fileSize.
                        using (FileManager fileMgr = new FileManager(store.LoginName, store.LoginPwd))
                        {
                            // A new document writes to the path that includes the doc store, an
                            // update to the stored FilePath. Whichever is used becomes UploadPath.
                            fileMgr.WriteFile(isNew ? path.FilePathWithDocStore : path.FilePath, doc.Content, out fileSize);
                        }

                        doc.UploadPath = isNew ? path.FilePathWithDocStore : path.FilePath;
                        doc.SizeBytes = fileSize;
                        // Clearing FileBytes keeps the byte-upload step below from running for HTF
                        // content.
                        doc.FileBytes = null;
                    }
                }

                // Byte uploads name the file from the document ID and extension, adding the dot
                // only when missing. ID 1234 with "pdf" or ".pdf" both give 1234.pdf, stored under
                // the DomainID folder.
                if (doc.FileBytes != null)
                {
                    doc.SizeBytes = doc.FileBytes.Length;
                    try
                    {
                        doc.UploadPath = DocHelper.UploadDoc(
                            doc.StorageID.Value,
                            String.Format("{0}{1}{2}", doc.DocumentID.ToString(),
                                (doc.DocFileExt.StartsWith(".") ? String.Empty : "."), doc.DocFileExt),
                            doc.FileBytes, doc.DomainID.ToString(), _ConnStr);
                    }
                    catch (Exception ex)
                    {
                        LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Upload, ErrorLevel.Debug);
                        throw new GARTEVIOException(1004105,
                            "Failed to upload document to server!", ex);
                    }
                }              

                // The record is always saved as owned by the current user.
                doc.UserID = _UserID;
                if (isNew)
                {
                    // Quota is checked only for new documents and only after the upload. A
                    // rejected file is then removed by the catch blocks below, using the upload
                    // path just set.
                    CheckFileExceedQuota(doc.SizeBytes.Value);
                    documentBL.Create(doc);
                }
                else
                {
                    documentBL.Update(doc);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Upload,
                    (isNew ? ErrorLevel.Debug : ErrorLevel.Error));
                // Cleanup runs only for a new document that had bytes and received an upload path;
                // an update never removes a stored file here.
                if (doc.FileBytes != null && isNew && !String.IsNullOrWhiteSpace(doc.UploadPath))
                {
                    DocHelper.RemoveDoc(doc.StorageID.Value, doc.UploadPath, _ConnStr);
                }
                throw;
            }
            catch (Exception ex)
            {
                if (doc.FileBytes != null && isNew && !String.IsNullOrWhiteSpace(doc.UploadPath))
                {
                    DocHelper.RemoveDoc(doc.StorageID.Value, doc.UploadPath, _ConnStr);
                }
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Upload,
                    (isNew ? ErrorLevel.Debug : ErrorLevel.Error));
                throw;
            }
        }

        /// <summary>
        /// Throws when adding fileSize bytes would push the user's or the domain's stored total
        /// past its quota. Config quotas are multiplied by 1000 before being compared with byte
        /// totals. A quota of 0 disables that limit, and with both at 0 no totals are read.
        /// </summary>
        private void CheckFileExceedQuota(int fileSize)
        {
            try
            {
                int userQuota = Convert.ToInt32(Retrieval.GetConfigValue(_UserID,
                    "DOC.CTRL.USER.UPLOAD.QUOTA", _ConnStr)) * 1000;

                int domainQuota = Convert.ToInt32(Retrieval.GetConfigValue(_User.DomainID,
                    "DOC.CTRL.DOMAIN.UPLOAD.QUOTA", _ConnStr)) * 1000;

                if (userQuota > 0 || domainQuota > 0)
                {
                    IDocRetrieval docRetrBL = ProviderBL.CreateDocRetrProvider(_ConnStr);
                    NameValueCollection result = docRetrBL.GetTotalUploadSizeByUser(_UserID);

                    // Totals come back as strings under xUserTotalSizeBytes and
                    // xDomainTotalSizeBytes and are trimmed before conversion.
                    int userTotalUploaded = Convert.ToInt32(result["xUserTotalSizeBytes"].Trim());
                    int domainTotalUploaded = Convert.ToInt32(result["xDomainTotalSizeBytes"].Trim());


                    int exceedQuota = 0; bool isExceedUser = false; bool isUser = false;
                    // User-only case, traced: a quota config of 500 gives 500000. With 450000
                    // already stored, a 60000-byte file makes 510000, which is over the limit, so
                    // exceedQuota becomes 500 and the user label is used.
                    if (userQuota > 0 && domainQuota == 0)
                    {
                        if (userTotalUploaded + fileSize > userQuota)
                        {
                            exceedQuota = userQuota / 1000;
                            isExceedUser = true; isUser = true;
                        }                        
                    }
                    else if (userQuota > 0 && domainQuota > 0)
                    {
                        // With both quotas set, exceeding either one blocks the upload. The
                        // message names the user limit when that one is exceeded, and the domain
                        // limit otherwise.
                        if (userTotalUploaded + fileSize > userQuota || domainTotalUploaded + fileSize > domainQuota)
                        {
                            isExceedUser = true;
                        }

                        if (userTotalUploaded + fileSize > userQuota)
                        {
                            isUser = true;
                            exceedQuota = userQuota / 1000;
                        }
                        else
                        {
                            exceedQuota = domainQuota / 1000;
                        }
                    }
                    else if (domainQuota > 0)
                    {
                        if (domainTotalUploaded + fileSize > domainQuota)
                        {
                            exceedQuota = domainQuota / 1000;
                            isExceedUser = true;
                        }
                    }

                    if (isExceedUser)
                    {
                        // The message template comes from the GeneralError resource GE3007001,
                        // with a built-in fallback. Its {0} is the User or Domain label from the
                        // Common resources and its {1} is the quota.
                        string exceedMessage = HttpContext.GetGlobalResourceObject("GeneralError",
                            String.Format("GE{0}", 3007001)) == null ?
                            "Upload file has exceeded the {0} allow quota({1})!" :
                            HttpContext.GetGlobalResourceObject("GeneralError",
                            String.Format("GE{0}", 3007001)).ToString().Trim();
                        object userResource = !isUser ? (HttpContext.GetGlobalResourceObject("Common", "Domain") == null ?
                            "Domain" : HttpContext.GetGlobalResourceObject("Common", "Domain")) :
                            (HttpContext.GetGlobalResourceObject("Common", "User") != null ?
                            HttpContext.GetGlobalResourceObject("Common", "User").ToString() : "User");
                        // Quota formatting: below 1000 it is shown in KB; otherwise it is divided
                        // by 1000 with integer division and shown in MB. So 500 gives "500 KB" and
                        // 2500 gives "2 MB".
                        throw new Exception(string.Format(exceedMessage, userResource,
                            exceedQuota < 1000 ? String.Format("{0} KB", exceedQuota.ToString()) :
                            String.Format("{0} MB", (exceedQuota / 1000).ToString())));
                    }
                }               
            }
            catch (GARTEVIOException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Delete list of document
        /// </summary>
        /// <param name="docList">List of document ID</param>
        public virtual void DeleteDocList(List<long> docList)
        {
            IDocumentBL documentBL =
                ProviderBL.CreateDocProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            try
            {
                IDocRetrieval docRetrBL =
                    ProviderBL.CreateDocRetrProvider(_ConnStr);

                // The first pass removes stored files. A document that is not found is skipped,
                // and any failure is only logged at Info, which ends this pass but not the method.
                foreach (long documentID in docList)
                {
                    Document doc = docRetrBL.GetDocByID(documentID);
                    if (doc != null)
                    {
                        DocHelper.RemoveDoc(doc.StorageID.Value, doc.UploadPath, _ConnStr);
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Upload, ErrorLevel.Info);
            }

            // The second pass deletes the records whether or not every file removal succeeded. The
            // first failing delete stops the loop and is rethrown or wrapped as 1004103.
            try
            {
                foreach (long documentID in docList)
                {
                    documentBL.Delete(documentID);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Upload, ErrorLevel.Info);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(1004103, "Failed to delete list of documents!", ex);
            }
        }

        /// <summary>
        /// Move list of document
        /// </summary>
        /// <param name="docList">List of document ID</param>
        public virtual void MoveDocList(List<long> docList, int folderID)
        {
            try
            {
                IDocumentBL documentBL =
                    ProviderBL.CreateDocProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                IDocRetrieval docRetrBL =
                        ProviderBL.CreateDocRetrProvider(_ConnStr);

                // Each document is reloaded, given the new folder and updated in full. A missing
                // document fails on the assignment, stops the loop and is wrapped as 1004104.
                foreach (long documentID in docList)
                {
                    Document doc = docRetrBL.GetDocByID(documentID);
                    doc.FolderID = folderID;
                    documentBL.Update(doc);
                }
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(1004104, "Failed to move list of documents!", ex);
            }
        }
        #endregion

        #region IDirectoryManager Members
        /// <summary>
        /// Links an MFP sync ID to a user name after checking that no other user already holds it.
        /// </summary>
        public virtual void SetUserMFPSyncID(string username, string mfpSyncID)
        {
            try
            {
                // A blank sync ID is ignored without error. The user name is trimmed without a
                // null check, so a null name fails there and is wrapped as 1006001.
                if(String.IsNullOrWhiteSpace(mfpSyncID))
                {
                    return;
                }
                username = username.Trim();
                mfpSyncID = mfpSyncID.Trim();
                Boolean saveAction = false;
                IUserBL userbl =
                    ProviderBL.CreateUserProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                // Rows are dynamic and read through their xUserName and xMfpSyncID members. The
                // comparisons below are ordinal, so they are case-sensitive.
                IEnumerable<dynamic> UsersWithMfpSyncId = ProviderBL
                    .CreateUsrRetrProvider(_ConnStr)
                    .GetUserByMFPSyncID(mfpSyncID);
                
                // Outcomes, traced: with no row holding the ID, the save runs. A row with the same
                // name and ID stops the loop. A row with the same ID but another name raises
                // 1006002. Any other row marks the save.
                if (UsersWithMfpSyncId != null && UsersWithMfpSyncId.Any())
                {
                    // Loop through all to check if they are in any way the same 
                    foreach (dynamic user in UsersWithMfpSyncId)
                    {
                        string existingUserName = user.xUserName;
                        string existingMfpSyncID = user.xMfpSyncID;
                        if (string.Equals(existingUserName, username, StringComparison.Ordinal)
                                 && string.Equals(existingMfpSyncID, mfpSyncID, StringComparison.Ordinal))
                        {
                            // If both are same no need to save it sit tight.
                            break;
                        }
                        else if (!string.Equals(existingUserName, username, StringComparison.Ordinal) 
                                && string.Equals(existingMfpSyncID, mfpSyncID, StringComparison.Ordinal))
                        {
                            // Sync ID already belongs to another user.
                            throw new GARTEVIOException(1006002, "MFP Sync ID is already in use by a different user.");
                        }
                        else
                        {
                            saveAction = true;
                        }
                       
                    }
                }
                else saveAction = true;

                if (saveAction) userbl.SetUserMFPSyncID(username, mfpSyncID);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.SignOnContact, 
                    ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                throw new GARTEVIOException(1006001, 
                    "Failed to update user's MFP ID", ex);
            }
        }
        #endregion

        #region IMsgManager Members
        /// <summary>
        /// Delete list of messages permanently.  Only if allowed to.
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void DeleteMsgListPermanently(List<Owner> msgList)
        {
            try
            {
                ICfgRetrieval configBL = ProviderBL.CreateCfgRetrProvider(_ConnStr);
                // Only the exact string "0" blocks permanent deletion; any other value allows it.
                string userAllowDeletePermanent = configBL.GetConfigValueByID(_UserID, "USER.MSG.DELETE.PERMANENT.ALLOW");
                if (userAllowDeletePermanent == "0")
                {
                    throw new GARTEVIOException(1001002, "User not allow to delete permanently!");
                }

                // Retrieval all message type
                List<Owner> filteredList = new List<Owner>();
                // Messages still Sending, InQueue or InRenderQueue are dropped without error, so
                // only the rest are deleted.
                foreach (Owner oOwner in msgList)
                {
                    MsgDetails msgDetail = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetMessageInfoByID(oOwner.MessageID);
                    if (!IsMessageInProgress(msgDetail.StatusID)) filteredList.Add(oOwner);
                }

                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                // An empty user list is passed because this action targets no users.
                msgAction.ExeActionMsgList(ActionType.DeletePermanent, filteredList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Info);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Info);
                throw new GARTEVIOException(1002103, "Failed to delete list of messages permanently!", ex);
            }
        }

        /// <summary>
        /// Delete list of messages
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void DeleteMsgList(List<Owner> msgList)
        {
            try
            {          
                // Retrieval all message type
                List<Owner> filteredList = new List<Owner>();
                foreach (Owner oOwner in msgList)
                {
                    // Same in-progress filter as permanent deletion, but with no permission check,
                    // and the action is DeleteFromTrash.
                    MsgDetails msgDetail = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetMessageInfoByID(oOwner.MessageID);
                    if (!IsMessageInProgress(msgDetail.StatusID)) filteredList.Add(oOwner);
                }

                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                msgAction.ExeActionMsgList(ActionType.DeleteFromTrash, filteredList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Info);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Info);
                throw new GARTEVIOException(1002104, "Failed to delete list of messages!", ex);
            }
        }

        /// <summary>
        /// Forward list of messages to user
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        /// <param name="userList">User ID</param>
        public virtual void ForwardMsgListToUser(List<Owner> msgList, List<long> userList)
        {
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                // The user list is passed through as the forward targets; an empty list still runs
                // the action.
                msgAction.ExeActionMsgList(ActionType.ForwardToUser, msgList, userList);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002105, "Failed to forward list of messages to internal users!", ex);
            }

            // Notifications run only after the forward succeeded, once per message per user, so 2
            // messages and 3 users make 6 calls. SendAFNotify logs its own failures, so one bad
            // notification does not stop the others.
            foreach (Owner owner in msgList)
            {
                foreach (long notifyUserID in userList)
                {
                    // Case#9667: Notify AF of assignment
                    SendAFNotify(notifyUserID, owner.MessageID, false);
                }
            }
        }

        /// <summary>
        /// Cancel list of messages
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual List<string> CancelMsgList(List<Owner> msgList)
        {
            List<string> ReturnValues = new List<string>();
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                // Returns the filtered list for request message cancel, to get the success id from PDQ
                ReturnValues = msgAction.ExeActionMsgList(ActionType.Cancel, msgList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002108, "Failed to cancel list of messages!", ex);
            }
            return ReturnValues;
        }

        /// <summary>
        /// Pause list of messages
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void PauseMsgList(List<Owner> msgList)
        {
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                msgAction.ExeActionMsgList(ActionType.Pause, msgList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002109, "Failed to Pause list of messages!", ex);
            }
        }

        /// <summary>
        /// Resume list of message
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void ResumeMsgList(List<Owner> msgList)
        {
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                // Resume passes the list as given. Unlike delete and resend, no status filter is
                // applied first.
                msgAction.ExeActionMsgList(ActionType.Resume, msgList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002110, "Failed to resume list of messages!", ex);
            }
        }

        /// <summary>
        /// Resend list of message
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void ResendMsgList(List<Owner> msgList)
        {
            try
            {
                List<Owner> filteredList = new List<Owner>();

                // Statuses in this list are never resent. Only ProcThread messages whose status is
                // outside the list reach the action; others are dropped silently.
                List<int> notResendMsgStatus = new List<int>() { 28 };
                foreach (Owner oOwner in msgList)
                {
                    MsgDetails msgDetail = ProviderBL.CreateMsgRetrProvider(_ConnStr).GetMessageInfoByID(oOwner.MessageID);
                    bool isProcThread = (msgDetail.MessageTypeID == (int)MessageType.ProcThread);
                    bool isNotInvalidStatus = !notResendMsgStatus.Contains(msgDetail.StatusID);
                    if (isProcThread && isNotInvalidStatus) { filteredList.Add(oOwner); }
                }

                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                msgAction.ExeActionMsgList(ActionType.Resend, filteredList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002111, "Failed to resend list of messages!", ex);
            }
        }

        /// <summary>
        /// Retry list of failed message
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void RetryFailedMsgList(List<Owner> msgList)
        {
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                // Retry passes the list unfiltered, and MsgAction decides which messages qualify.
                msgAction.ExeActionMsgList(ActionType.RetryFailed, msgList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002112, "Failed to retry list of failed messages!", ex);
            }
        }

        /// <summary>
        /// Assign list of message to user
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        /// <param name="userList">List of user ID</param>
        public virtual void AssignMsgList(List<Owner> msgList, List<long> userList)
        {
            try
            {
                ProviderBL.CreateMsgRetrProvider(_ConnStr);

                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                msgAction.ExeActionMsgList(ActionType.Assign, msgList, userList);
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002113, "Failed to assign list of messages!", ex);
            }

            // Assignment notifications follow the same per-message, per-user loop as forwarding,
            // with the assign flag set to true.
            foreach (Owner owner in msgList)
            {
                foreach (long notifyUserID in userList)
                {
                    // Case#9667: Notify AF of assignment
                    SendAFNotify(notifyUserID, owner.MessageID, true);
                }
            }
        }

        /// <summary>
        /// Retry list of message that failed to send notification
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void RetryMsgFailedNotifyList(List<Owner> msgList)
        {
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                msgAction.ExeActionMsgList(ActionType.RetryNotify, msgList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002118, "Failed to retry list of messages that have failed notification!", ex);
            }
        }

        /// <summary>
        /// Send AF notify
        /// </summary>
        /// <param name="notifyUserID">Notified user ID</param>
        /// <param name="msgID">Message ID</param>
        /// <param name="assign">Is assignment</param>
        protected void SendAFNotify(long notifyUserID, long msgID, bool assign)
        {
            try
            {
                // A new MsgManager is built for each call from this manager's user, culture, IP
                // address and connection string.
                MsgManager msgManager =
                        new MsgManager(_UserID, _User, _Culture, _IPAddress, _ConnStr);

                msgManager.SendAFNotify(notifyUserID, msgID, assign);
            }
            catch (Exception ex)
            {
                // Notification failures are logged at UIError and swallowed, so callers never see
                // them.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.UIError);
            }
        }

        /// <summary>
        /// Resend all notifications for deliveries on list of message
        /// </summary>
        /// <param name="msgList">List of message ID</param>
        public virtual void ResendMsgAllNotifyList(List<Owner> msgList)
        {
            try
            {
                MsgAction msgAction =
                           new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);

                msgAction.ExeActionMsgList(ActionType.ResendAllNotify, msgList, new List<long>() { });
            }
            catch (GARTEVIOException gartevioEx)
            {
                LoggerManager.LogError(_ConnStr, gartevioEx, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw;
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Msg_Mgmt, ErrorLevel.Error);
                throw new GARTEVIOException(1002118, "Failed to retry list of messages that have failed notification!", ex);
            }
        }

        /// <summary>
        /// Runs the reset for each message and collects one result string per message, in input
        /// order.
        /// </summary>
        public virtual List<string> ResetToRenderingMsgList(List<Owner> msgList)
        {
            List<string> rtn = new List<string>();
            MsgAction msgAction =
                       new MsgAction(_UserID, _DelegatorID, _IsDelegated, _IPAddress, _Culture, _ConnStr);
            foreach (Owner o in msgList)
            {
                string str = "";
                try
                {

                    // A result that contains "error" in any case is logged as action trail 7041,
                    // and any other result as 7040. An exception skips the trail, and its message
                    // becomes the result.
                    str = msgAction.ResetToRenderingMsgAction(o.MessageID);
                    LoggerManager.LogActionTrail(_ConnStr, (str.ToLower().Contains("error")) ? 7041 : 7040,
                                _UserID, "0", "0", _IPAddress, new object[]{});
                }
                catch (Exception ex)
                {
                    str = ex.Message;
                }
                rtn.Add(str);
            }           
            // After every message has been tried, all results containing "error" are joined, one
            // per line, into a single thrown Exception. The list is returned only when no result
            // contains it. Example: results "ok" and "Error: locked" throw with the text "Error:
            // locked".
            if (rtn.Count > 0)
            {
                string errorMsgPopUp = "";
                foreach(string r in rtn)
                {
                    if (r.ToLower().Contains("error"))
                    {
                        errorMsgPopUp += r + System.Environment.NewLine;
                    }
                }
                if (!String.IsNullOrEmpty(errorMsgPopUp))
                {
                    throw new Exception(errorMsgPopUp);
                }
            }
            return rtn;
        }

        /// <summary>
        /// Get the address type string
        /// </summary>
        /// <param name="addrTypeID">Address type ID</param>
        /// <returns>Address type string</returns>
        protected string GetAddrTypeStr(int addrTypeID)
        {
            // Returns an empty string for any type not listed, such as CSID/caller ID.
            string addrTypeStr = String.Empty;

            switch (addrTypeID)
            {
                case (int)AddressType.email:
                    addrTypeStr = "email";
                    break;

                case (int)AddressType.fax:
                    addrTypeStr = "fax";
                    break;

                case (int)AddressType.http:
                    addrTypeStr = "http";
                    break;

                case (int)AddressType.ftp:
                    addrTypeStr = "ftp";
                    break;

                case (int)AddressType.file:
                    addrTypeStr = "file";
                    break;

                case (int)AddressType.printer:
                    addrTypeStr = "printer";
                    break;

                case (int)AddressType.mobile:
                    addrTypeStr = "mobile";
                    break;

                case (int)AddressType.faxraw:
                    addrTypeStr = "raw fax";
                    break;

                case (int)AddressType.phone:
                    addrTypeStr = "phone";
                    break;
            }
            
            return addrTypeStr;
        }

        /// <summary>
        /// Check whether the message is in progress
        /// </summary>
        /// <param name="messageStatusID">Message status ID</param>
        /// <returns>Message progress's status</returns>
        protected bool IsMessageInProgress(Int32 messageStatusID)
        {
            // Sending, InQueue and InRenderQueue count as in progress. Every other status does
            // not, including values with no enum name.
            MessageStatus _messageStatus = (MessageStatus)messageStatusID;

            if (_messageStatus == MessageStatus.Sending ||
                _messageStatus == MessageStatus.InQueue ||
                _messageStatus == MessageStatus.InRenderQueue)
                return true;
            else
                return false;
        }
        #endregion

        #region IReporttManager Members
        /// <summary>
        /// Log action trail
        /// </summary>
        /// <param name="logType">Log type</param>
        /// <param name="sourceID">source id</param>
        /// <param name="secUserID">sec user id</param>
        public void LogAction(LogType logType, string sourceID, string secUserID) 
        {
            // The trail type is the enum value only for UserViewMsg; any other log type is written
            // with type 0.
            int typeID = 0;
            // conversion from enum to int
            if (logType == LogType.UserViewMsg)
            {
                typeID = Convert.ToInt32(logType); 
            }
            LoggerManager.LogActionTrail(_ConnStr, typeID, _UserID, secUserID,
               sourceID, _IPAddress, new object[] { });
            // A history entry is always written as UserViewMsg with the caller's IP address,
            // whatever logType was. sourceID must be numeric, or Convert.ToInt64 throws after the
            // trail has already been written.
            LoggerManager.LogMessageHistory((int)LogType.UserViewMsg, _UserID, "0", "View from: " + _IPAddress, Convert.ToInt64(sourceID), _ConnStr);
        }
        #endregion
    }
}
