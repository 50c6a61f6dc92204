using FENNOLIN.MigrationTool.Models;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace FENNOLIN.MigrationTool.Services.AddressBooks
{
    /// <summary>
    /// Address books are migrated per domain; the domain's users are passed in so each book can be
    /// matched to its owner.
    /// </summary>
    public interface IAddressBooksMigrateService : IMigrateService<AddressBook>, IRetrieve<AddressBook>
    {
        /// <summary>
        /// Migrates a given domains address books.
        /// </summary>
        /// <param name="data">Domain to migrate.</param>
        /// <param name="users">Users associated with that domain.</param>
        /// <returns>A list of migrated address books.</returns>
        Task<IList<AddressBook>> MigrateAsync(Domain data, IEnumerable<User> users);
    }
}
