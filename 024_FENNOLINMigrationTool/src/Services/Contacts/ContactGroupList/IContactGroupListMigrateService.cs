using System.Collections.Generic;
using System.Threading.Tasks;
using FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Contacts.ContactGroupList
{
    /// <summary>
    /// Links a contact address's groups to the contacts whose email addresses belong to it, so
    /// contacts must be migrated before this runs.
    /// </summary>
    public interface IContactGroupListMigrateService : IMigrateService<UserContactGroupList>, IRetrieve<UserContactGroupList>
    {
        /// <summary>
        /// Matches all the new users contact groups to all the contacts email which are attached to that contact.
        /// </summary>
        /// <param name="contactAddr">Contact address the email addresses and contacts belong to.</param>
        /// <param name="contacts">List of contacts who's emails belong to the contacts.</param>
        /// <returns>A Mgiration response.</returns>
        Task<MigrationResponse> MigrateAsync(UserContactAddress contactAddr, IEnumerable<UserContact> contacts);
    }
}
