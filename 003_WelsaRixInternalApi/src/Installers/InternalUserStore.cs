using FENNOLIN.Entity.Identity;
using FENNOLIN.Migration.Store;
using Microsoft.AspNet.Identity;

namespace WelsaRix.Internal.Api.Installers
{
    /// <summary>
    /// GartevioUserStore as the IUserStore&lt;UserIdentity&gt; that GartevioAppUserManager takes
    /// (the EF store implements only IUserStore&lt;TUser, string&gt;, whose members this interface adds nothing to).
    /// </summary>
    public class InternalUserStore : GartevioUserStore<UserIdentity>, IUserStore<UserIdentity>
    {
        public InternalUserStore(System.Data.Entity.DbContext context) : base(context)
        {
        }
    }
}
