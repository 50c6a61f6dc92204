/*
 * Declares user identity operations: creating, looking up, updating and deleting identities,
 * existence checks, password changes and emails. Synchronous lookups wrap results in
 * IdentityResult, updates and deletes return bool, and the rest are async Tasks.
 */
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Identity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FENNOLIN.BP.Identity {
    public interface IIdentityCollaborator {
        IdentityResult<string> Create { get; }

        /// <summary>
        /// Overloaded below: the same operation by a numeric id.
        /// </summary>
        bool DeleteIdentity(UserIdentity user);

        /// <summary>
        /// The email is optional here and defaults to an empty string, unlike
        /// CreateIdentityLoginInfo, where it is required.
        /// </summary>
        IdentityResult<string> CreateIdentity(User user, string email = "");

        IdentityResult<string> CreateIdentityLoginInfo(User user, string email);

        IdentityResult<UserIdentity> IsUserExist(User user);

        IdentityResult<UserIdentity> GetUserIdentity(string username);

        IdentityResult<UserIdentity> GetUserById(string userId);

        IdentityResult<string> GetUserIdByIdentityId(string userId);

        Task<IdentityResult<UserIdentity>> GetUserByFxID(string fxcid);

        bool Update(UserIdentity user);

        /// <summary>
        /// updateRole defaults to true, so calls passing only user and roleID take the role-update
        /// path.
        /// </summary>
        bool UpdateIdentityPublic(UserIdentity user, int roleID, bool updateRole = true);

        bool DeleteIdentity(long userId);

        Task SendConfirmationEmail(string userId, string username);

        Task SendCustomEmail(string userId, string username, TemplateEmail templateEmail);

        Task<bool> IsPasswordValidAsync(string password);

        Task<bool> IsUserExistAsync(string username);

        /// <summary>
        /// The extra uid string distinguishes this overload from the single-argument one.
        /// </summary>
        Task<bool> IsUserExistAsync(string username, string uid);

        Task<bool> IsEmailExistAsync(string email);

        Task<bool> IsEmailExistAsync(string email, string uid);

        Task<bool> IsEmailExistAuthenticatedUidAsync(string email, string userId);

        Task EmailFileDownloadUrlToUser(string userId, string username, string filepath);

        /// <summary>
        /// Overload taking several file paths in one call.
        /// </summary>
        Task EmailFileDownloadUrlToUser(string userId, string username, IEnumerable<string> filepath);

        bool IsDomainActive(long domainId);

        bool IsUserActive(string id);

        Task<bool> UpdatePasswordAsync(string userId, string oldPassword, string newPassword);

        /// <summary>
        /// Every listed id receives the same new password.
        /// </summary>
        Task<bool> ResetUsersPasswordAsync(string[] userIDList, string newPwd);

        Task<bool> ForgotPasswordAsync(string usernameOrEmail);

        Task<bool> ResetPasswordAsync(string usernameOrEmail, string code, string password);
    }
}
