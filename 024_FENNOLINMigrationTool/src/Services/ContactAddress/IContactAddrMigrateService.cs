using FENNOLIN.MigrationTool.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.MigrationTool.Services.ContactAddress
{
    /// <summary>
    /// Contact addresses are built per user from a starting contact that shares the user's email,
    /// plus that user's other contacts.
    /// </summary>
    public interface IContactAddrMigrateService : IMigrateService<UserContactAddress>, IRetrieve<UserContactAddress>
    {
        /// <summary>
        /// Maps a given user to a collection of contact addresses.
        /// </summary>
        /// <param name="user">User to migrate contact addresses for.</param>
        /// <param name="data">Initial 'UserContact' model with the same email as the 'user'.</param>
        /// <param name="contacts">Collection of the users contacts.</param>
        /// <returns>A migration response.</returns>
        Task<MigrationResponse> MigrateAsync(User user, UserContact data, IEnumerable<UserContact> contacts);
    }
}
