/*
 * Binds the Identity user store to the project's Role, UserLogin, UserRole and UserClaim types
 * with string keys, working over any DbContext.
 */
using Microsoft.AspNet.Identity.EntityFramework;
using FENNOLIN.Entity.Identity;

namespace FENNOLIN.Migration.Store
{
    public class GartevioUserStore<TUser> : UserStore<TUser, Role, string, UserLogin, UserRole, UserClaim>, Microsoft.AspNet.Identity.IUserStore<TUser>
        where TUser : UserIdentity
    {
        public GartevioUserStore(System.Data.Entity.DbContext context) : base(context)
        {
        }
    }
}
