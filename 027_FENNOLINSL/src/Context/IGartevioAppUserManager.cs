/*
 * Generic user-manager contract. It creates a secret for a user, resets several users' passwords
 * by ID to one new password and returns an Identity result, and checks whether a password is
 * valid.
 */
using FENNOLIN.Entity.Dir;
using FENNOLIN;
using FENNOLIN.SL.Managers;
using Microsoft.AspNet.Identity;
using System;
using System.Security.Claims;
using System.Threading.Tasks;

namespace FENNOLIN.SL.Context
{
    public interface IGartevioAppUserManager<TUser>
    {
        Task<String> CreateUserSecretAsync(TUser user);

        Task<IdentityResult> ResetUsersPassword(String[] gartevioUserIds, String newPassword);
        Task<bool> IsPasswordValidAsync(string password);
    }
}
