using FENNOLIN.MigrationTool.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.Contacts
{
    /// <summary>
    /// Offers three entry points: migrate everything, migrate one user's address books, or migrate
    /// the contacts of given address books. Count and max let a caller report progress, such as
    /// user 3 of 40.
    /// </summary>
    public interface IContactMigrateService : IMigrateService<UserContact>, IRetrieve<UserContact>
    {
        /// <summary>
        /// Migrates all RightFax email address book entries.
        /// </summary>
        /// <returns>A migration response.</returns>
        Task<MigrationResponse> MigrateAsync();

        /// <summary>
        /// Migrates all a users RightFax email address book entries.
        /// </summary>
        /// <param name="user">User to whom the address book belongs.</param>
        /// <returns>A migration response.</returns>
        Task<MigrationResponse> MigrateAsync(User user, IEnumerable<AddressBook> addressBooks, int count, int max);

        /// <summary>
        /// Migrates all the contacts of the supplied address 'AddressBooks'.
        /// </summary>
        /// <param name="addressBooks">Address books to migrate.</param>
        /// <returns>A migration response.</returns>
        Task<MigrationResponse> MigrateAddrBookAsync(IEnumerable<AddressBook> addressBooks);
    }
}
