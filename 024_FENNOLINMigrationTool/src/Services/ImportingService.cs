/*
 * Copies one domain and the records that hang off its users into the target database. Execute
 * first creates the domain or updates its existing match, then imports all users in one batch,
 * then walks the users to import their group entries, the inbound routes of those groups and of
 * the user, and, for non-system users only, address books, contacts with their addresses, and
 * documents. Each per-type import service is resolved once in the constructor, shares the
 * connection and progress callback, and gets properties such as User or DestExpr set just before
 * each ImportAsync call, so the calls must stay sequential. An exception anywhere stops the run,
 * is reported as progress and returns false.
 */
namespace FENNOLIN.MigrationTool.Services
{
    #region

    using Models;
    using System;
    using System.Threading.Tasks;
    using AddressBooks;
    using ContactAddress;
    using Contacts;
    using Domains;
    using Documents;
    using FENNOLIN.MigrationTool.Services.IBRoute;
    using FENNOLIN.MigrationTool.Services.UserGroup;
    using FENNOLIN.MigrationTool.Services.Users;
    using System.Linq;
    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// The password settings and ProgressInvoke used below come from MigrateBase.
    /// </summary>
    public class ImportingService : MigrateBase
    {
        /// <summary>
        /// Kept here so Execute can reach the target database through _connection.Target.
        /// </summary>
        private readonly MigrationConnection _connection;

        private readonly IDomainService _domainService;
        private readonly IAddressBooksImportService _addrBookService;
        private readonly IContactAddrImportService _contactAddrService;
        private readonly IContactImportService _contactService;
        private readonly IDocumentImportService _documentService;
        private readonly IInboundRouteImportService _ibRouteService;
        private readonly IUserGroupImportService _userGroupService;
        private readonly IUserImportService _userService;

        public ImportingService(IDomainService domainService, MigrationConnection connection) : base(connection)
        {
            _domainService = domainService;
            _connection = connection;

            // The same callback goes to every resolved service, so their messages join this
            // class's progress output.
            Action<MigrationResponse> progress = MigrationProgress;

            _addrBookService = ServiceFactory.Instance.Resolve<IAddressBooksImportService>(connection, progress);
            _contactAddrService = ServiceFactory.Instance.Resolve<IContactAddrImportService>(connection, progress);
            _contactService = ServiceFactory.Instance.Resolve<IContactImportService>(connection, progress);
            _documentService = ServiceFactory.Instance.Resolve<IDocumentImportService>(connection, progress);
            _ibRouteService = ServiceFactory.Instance.Resolve<IInboundRouteImportService>(connection, progress);
            _userGroupService = ServiceFactory.Instance.Resolve<IUserGroupImportService>(connection, progress);
            _userService = ServiceFactory.Instance.Resolve<IUserImportService>(connection, progress);
        }

        protected override async Task<bool> Execute(Domain domain)
        {
            try
            {
                //To preserve old domain Id before update for import only
                var sourceDomainId = domain.Id;

                // DomainExist returns 0 when the target has no match; any other value is the
                // matching target domain's id.
                var newDomainId = _domainService.DomainExist(_connection.Target, domain);
                if (newDomainId == 0)
                {
                    ProgressInvoke($"Create Domain [{domain.Name}] in Target database");

                    // domain.Id now holds the target id, so the user service, which is given this
                    // domain object below, sees the target id and not the source one.
                    domain.Id = _domainService.CreateDomain(_connection.Target, domain);

                    newDomainId = domain.Id;

                    ProgressInvoke($"Successfully Created Domain {domain.Name}");
                }
                else
                {
                    ProgressInvoke($"Update Domain {domain.Name}");

                    // Reusing the found id makes UpdateDomain write over the existing target row
                    // instead of adding one.
                    domain.Id = newDomainId;

                    _domainService.UpdateDomain(_connection.Target, domain);

                    ProgressInvoke($"Successfully Updated Domain {domain.Name}");
                }

                // With no users, nothing beyond the domain itself is imported.
                if (domain.Users != null && domain.Users.Any())
                {
                    // userCount counts every user but counter only advances for non-system users,
                    // so with 5 users of which 1 is System the last message reads "(4 / 5)".
                    int counter = 1, userCount = domain.Users.Count();

                    MigrationResponse response = new MigrationResponse();

                    ProgressInvoke($"Preparing {domain.Users.Count()} Users from {domain.Name} for migration");

                    // The user service reads these values, so they must be set before ImportAsync.
                    _userService.Domain = domain;
                    _userService.Password = _password;
                    _userService.OverWritePassword = _overwritePassword;

                    // All users are sent in one batch before the loop below, so every dependency
                    // import runs after the whole domain's users have been imported.
                    await _userService.ImportAsync(domain.Users.ToList());

                    foreach (var user in domain.Users)
                    {
                        //Migrate UserGroups per user
                        await ImportUserGroup(user);

                        //Migrate InboundRoutes per user
                        await ImportIBRoutes(user);

                        // System users still get group entries and inbound routes, but no address
                        // books, contacts, documents or progress line.
                        if (user.UserTypeId != (int)UserType.System)
                        {
                            //Migrate AddressBooks per user
                            var addressBooks = await ImportAddressBook(user);

                            //Migrate Contact and ContactAddress per user
                            await ImportContacts(user, addressBooks, sourceDomainId);

                            //Migrate Documents per user
                            await ImportDocuments(user);

                            ProgressInvoke($"({counter} / {userCount}) {user.UserName}'s dependency records migrated");

                            counter++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is reported; imports finished before the failure stay as they
                // are.
                ProgressInvoke(ex.Message);

                return false;
            }

            return true;
        }

        private async Task ImportDocuments(User user)
        {
            var documents = user.UserDocuments;
            if (documents != null && documents.Any())
            {
                // The document service is shared across users, so User is reassigned before every
                // call.
                _documentService.User = user;

                await _documentService.ImportAsync(documents.ToList());
            }
        }

        /// <summary>
        /// Migrate contact and contact address per user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="addressBooks"></param>
        /// <param name="sourceDomainId"></param>
        /// <returns></returns>
        private async Task ImportContacts(User user, IEnumerable<AddressBook> addressBooks, long sourceDomainId)
        {
            var userContacts = user.UserContacts;
            // A user without contacts gets one self-contact with empty names, ContactID 0, type 1,
            // linked to the user's own address book id.
            if (userContacts == null || !userContacts.Any())
            {
                userContacts = new[]
                {
                    new UserContact
                    {
                        AddrBookID = user.AddrBookId,
                        CompName = "",
                        ContactID = 0,
                        ContactTypeID = 1,
                        CrDate = DateTime.UtcNow,
                        Desc = "",
                        DisplayName = "",
                        DomainID = user.DomainId,
                        FirstName = "",
                        IsContactGrpViewOnly = false,
                        IsRRFOn = false,
                        IsRRSOn = false,
                        IsSelfContact = true,
                        LastName = "",
                        MiddleName = "",
                        PreferAddressTypeID = 1,
                        SyncObjectID = "",
                        UserID = user.UserId,
                        VisibilityID = 1
                    }
                };
            }

            foreach (var contact in userContacts)
            {
                var id = contact.ContactID;

                // Remaps AddrBookID from the source id to the imported book's id by matching
                // OldId; e.g. AddrBookID 7 and a book with OldId 7 and Id 42 gives 42. A zero id
                // or no match leaves the value unchanged.
                if (addressBooks != null && addressBooks.Any() && contact.AddrBookID != 0)
                {
                    var addrBook =
                        addressBooks.FirstOrDefault(x => x.OldId == contact.AddrBookID);
                    if (addrBook != null)
                    {
                        contact.AddrBookID = addrBook.Id;
                    }
                }

                // Always overwritten with the user's ids, including on contacts that came from the
                // source data.
                contact.DomainID = user.DomainId;
                contact.UserID = user.UserId;

                // A failed contact import is only reported; the loop still goes on to its
                // addresses and to the next contact.
                var userConRes = await _contactService.ImportAsync(contact);

                if(userConRes.HasError)
                {
                    ProgressInvoke($"Error migrate contacts" + userConRes.Error.ToString());
                }

                // contactAdd may stay null here, which the loop below treats as empty.
                var contactAdd = contact.UserContactAddresses;
                // A contact with no addresses gets one primary address built from the user's
                // email, using the contact's preferred address type; when PreferAddressTypeID has
                // no value, no address is added.
                if ((contactAdd == null || !contactAdd.Any()) && contact.PreferAddressTypeID.HasValue)
                {
                    contactAdd = new[]
                    {
                        new UserContactAddress
                        {
                            // The canonical form is the user's email followed by " FMT=PDF"; the
                            // display form is the plain email.
                            CanonicalAddress = $"{user.EmailAddress} FMT=PDF",
                            ContactID = contact.ContactID,
                            CrDate = DateTime.UtcNow,
                            AddressTypeID = contact.PreferAddressTypeID.Value,
                            DisplayAddress = user.EmailAddress,
                            IsPrimary = true,
                            IsSync = false,
                            NOR = false,
                            NOS = false
                        }
                    };
                }

                foreach (var contactAddress in contactAdd ?? Enumerable.Empty<UserContactAddress>())
                {
                    // Every address, supplied or generated, is pointed at the contact's ContactID
                    // as it stands after the contact import.
                    contactAddress.ContactID = contact.ContactID;

                    // As with contacts, an error is reported and the next address is still tried.
                    var resConUserAdd = await _contactAddrService.ImportAsync(contactAddress);

                    if (resConUserAdd.HasError)
                    {
                        ProgressInvoke($"Error migrate contact address" + resConUserAdd.Error.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Migrate address book per user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task<IEnumerable<AddressBook>> ImportAddressBook(User user)
        {
            var addrBooks = user.UserAddressBooks;
            if (addrBooks != null && addrBooks.Any())
            {
                _addrBookService.User = user;

                await _addrBookService.ImportAsync(addrBooks.ToList());
            }

            // Returns the user's list as given, possibly null or empty; ImportContacts relies on
            // its OldId and Id values to remap contacts.
            return addrBooks;
        }
        /// <summary>
        /// Migrate inbound route per user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task ImportIBRoutes(User user)
        {
            var ibRoutes = user.InboundRoutes;
            if (ibRoutes != null && ibRoutes.Any())
            {
                // User routes target the user id as text, while group routes below target the
                // group id.
                _ibRouteService.DestExpr = user.UserId.ToString();
                await _ibRouteService.ImportAsync(ibRoutes.ToList());
            }
        }
        /// <summary>
        /// Migrate user group per user
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private async Task ImportUserGroup(User user)
        {
            var usrGroups = user.UserGroupEntries;
            if (usrGroups != null && usrGroups.Any())
            {
                _userGroupService.User = user;

                await _userGroupService.ImportAsync(usrGroups.ToList());

                // Group routes are imported only after all of this user's group entries, and
                // DestExpr is overwritten for each group on the shared route service.
                foreach (var ug in usrGroups)
                {
                    var ibRoutes = ug.InboundRoutes;
                    if (ibRoutes != null && ibRoutes.Any())
                    {
                        _ibRouteService.DestExpr = ug.GroupId.ToString();
                        await _ibRouteService.ImportAsync(ibRoutes.ToList());
                    }
                }
            }
        }

        /// <summary>
        /// No cleanup is done here; it always reports success.
        /// </summary>
        protected override Task<bool> ExecuteCleanUp()
        {
            return Task.FromResult(true);
        }
    }
}
