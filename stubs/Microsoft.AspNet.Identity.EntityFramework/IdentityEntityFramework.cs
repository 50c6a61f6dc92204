// Stands in for ASP.NET Identity 2's Entity Framework package: the identity entities (user, role,
// user-role, login, claim), IdentityDbContext with the AspNet* tables, and UserStore, which keeps
// users, passwords, stamps, e-mail, lockout, two-factor, roles, logins and claims through EF6.
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Annotations;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Claims;
using System.Threading.Tasks;

namespace Microsoft.AspNet.Identity.EntityFramework
{
    public class IdentityUserLogin<TKey>
    {
        public virtual string LoginProvider { get; set; }
        public virtual string ProviderKey { get; set; }
        public virtual TKey UserId { get; set; }
    }

    public class IdentityUserRole<TKey>
    {
        public virtual TKey UserId { get; set; }
        public virtual TKey RoleId { get; set; }
    }

    public class IdentityUserClaim<TKey>
    {
        public virtual int Id { get; set; }
        public virtual TKey UserId { get; set; }
        public virtual string ClaimType { get; set; }
        public virtual string ClaimValue { get; set; }
    }

    public class IdentityRole<TKey, TUserRole> where TUserRole : IdentityUserRole<TKey>
    {
        public IdentityRole() { Users = new List<TUserRole>(); }
        public virtual ICollection<TUserRole> Users { get; private set; }
        public TKey Id { get; set; }
        public string Name { get; set; }
    }

    public class IdentityUser<TKey, TLogin, TRole, TClaim> : IUser<TKey>
        where TLogin : IdentityUserLogin<TKey> where TRole : IdentityUserRole<TKey> where TClaim : IdentityUserClaim<TKey>
    {
        public IdentityUser()
        {
            Claims = new List<TClaim>();
            Roles = new List<TRole>();
            Logins = new List<TLogin>();
        }
        public virtual string Email { get; set; }
        public virtual bool EmailConfirmed { get; set; }
        public virtual string PasswordHash { get; set; }
        public virtual string SecurityStamp { get; set; }
        public virtual string PhoneNumber { get; set; }
        public virtual bool PhoneNumberConfirmed { get; set; }
        public virtual bool TwoFactorEnabled { get; set; }
        /// <summary>UTC; null or past means not locked out.</summary>
        public virtual DateTime? LockoutEndDateUtc { get; set; }
        public virtual bool LockoutEnabled { get; set; }
        public virtual int AccessFailedCount { get; set; }
        public virtual ICollection<TRole> Roles { get; private set; }
        public virtual ICollection<TClaim> Claims { get; private set; }
        public virtual ICollection<TLogin> Logins { get; private set; }
        public virtual TKey Id { get; set; }
        public virtual string UserName { get; set; }
    }

    /// <summary>
    /// The library's IdentityDbContext also overrides ValidateEntity to reject duplicate user and
    /// role names before saving; this stub does not, so duplicates are only caught by the unique
    /// indexes when SaveChanges runs.
    /// </summary>
    public class IdentityDbContext<TUser, TRole, TKey, TUserLogin, TUserRole, TUserClaim> : DbContext
        where TUser : IdentityUser<TKey, TUserLogin, TUserRole, TUserClaim>
        where TRole : IdentityRole<TKey, TUserRole>
        where TUserLogin : IdentityUserLogin<TKey>
        where TUserRole : IdentityUserRole<TKey>
        where TUserClaim : IdentityUserClaim<TKey>
    {
        public IdentityDbContext() : this("DefaultConnection") { }
        public IdentityDbContext(string nameOrConnectionString) : base(nameOrConnectionString) { }
        public IdentityDbContext(DbCompiledModel model) : base(model) { }
        public IdentityDbContext(string nameOrConnectionString, DbCompiledModel model) : base(nameOrConnectionString, model) { }
        public IdentityDbContext(DbConnection existingConnection, bool contextOwnsConnection) : base(existingConnection, contextOwnsConnection) { }
        public IdentityDbContext(DbConnection existingConnection, DbCompiledModel model, bool contextOwnsConnection) : base(existingConnection, model, contextOwnsConnection) { }

        public virtual IDbSet<TUser> Users { get; set; }
        public virtual IDbSet<TRole> Roles { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            if (modelBuilder == null) throw new ArgumentNullException("modelBuilder");
            var user = modelBuilder.Entity<TUser>().ToTable("AspNetUsers");
            user.HasMany(u => u.Roles).WithRequired().HasForeignKey(ur => ur.UserId);
            user.HasMany(u => u.Claims).WithRequired().HasForeignKey(uc => uc.UserId);
            user.HasMany(u => u.Logins).WithRequired().HasForeignKey(ul => ul.UserId);
            user.Property(u => u.UserName).IsRequired().HasMaxLength(256)
                .HasColumnAnnotation("Index", new IndexAnnotation(new IndexAttribute("UserNameIndex") { IsUnique = true }));
            user.Property(u => u.Email).HasMaxLength(256);

            modelBuilder.Entity<TUserRole>().HasKey(r => new { r.UserId, r.RoleId }).ToTable("AspNetUserRoles");
            modelBuilder.Entity<TUserLogin>().HasKey(l => new { l.LoginProvider, l.ProviderKey, l.UserId }).ToTable("AspNetUserLogins");
            modelBuilder.Entity<TUserClaim>().ToTable("AspNetUserClaims");

            var role = modelBuilder.Entity<TRole>().ToTable("AspNetRoles");
            role.Property(r => r.Name).IsRequired().HasMaxLength(256)
                .HasColumnAnnotation("Index", new IndexAnnotation(new IndexAttribute("RoleNameIndex") { IsUnique = true }));
            role.HasMany(r => r.Users).WithRequired().HasForeignKey(ur => ur.RoleId);
        }
    }

    public class UserStore<TUser, TRole, TKey, TUserLogin, TUserRole, TUserClaim> :
        IUserLoginStore<TUser, TKey>, IUserClaimStore<TUser, TKey>, IUserRoleStore<TUser, TKey>,
        IUserPasswordStore<TUser, TKey>, IUserSecurityStampStore<TUser, TKey>, IUserEmailStore<TUser, TKey>,
        IUserLockoutStore<TUser, TKey>, IUserTwoFactorStore<TUser, TKey>
        where TKey : IEquatable<TKey>
        where TUser : IdentityUser<TKey, TUserLogin, TUserRole, TUserClaim>
        where TRole : IdentityRole<TKey, TUserRole>
        where TUserLogin : IdentityUserLogin<TKey>, new()
        where TUserRole : IdentityUserRole<TKey>, new()
        where TUserClaim : IdentityUserClaim<TKey>, new()
    {
        public UserStore(DbContext context)
        {
            Context = context ?? throw new ArgumentNullException("context");
            AutoSaveChanges = true;
        }

        public DbContext Context { get; private set; }
        /// <summary>When true, disposing the store disposes the context; off by default.</summary>
        public bool DisposeContext { get; set; }
        public bool AutoSaveChanges { get; set; }

        private DbSet<TUser> Users { get { return Context.Set<TUser>(); } }

        private async Task Save()
        {
            if (AutoSaveChanges) await Context.SaveChangesAsync().ConfigureAwait(false);
        }

        private Task<TUser> Find(Expression<Func<TUser, bool>> filter)
        {
            return Users.Include(u => u.Roles).Include(u => u.Claims).Include(u => u.Logins).FirstOrDefaultAsync(filter);
        }

        private Task<TRole> Role(string roleName)
        {
            return Context.Set<TRole>().SingleOrDefaultAsync(r => r.Name.ToUpper() == roleName.ToUpper());
        }

        public virtual async Task CreateAsync(TUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            Users.Add(user);
            await Save().ConfigureAwait(false);
        }

        public virtual async Task UpdateAsync(TUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            Context.Entry(user).State = EntityState.Modified;
            await Save().ConfigureAwait(false);
        }

        public virtual async Task DeleteAsync(TUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            Users.Remove(user);
            await Save().ConfigureAwait(false);
        }

        public virtual Task<TUser> FindByIdAsync(TKey userId) { return Find(u => u.Id.Equals(userId)); }
        public virtual Task<TUser> FindByNameAsync(string userName) { return Find(u => u.UserName.ToUpper() == userName.ToUpper()); }
        public virtual Task<TUser> FindByEmailAsync(string email) { return Find(u => u.Email.ToUpper() == email.ToUpper()); }

        /// <summary>
        /// The library's store throws ArgumentNullException for a null user in these accessors; the
        /// one-line forms here do not check and fail with NullReferenceException.
        /// </summary>
        public virtual Task SetPasswordHashAsync(TUser user, string passwordHash) { user.PasswordHash = passwordHash; return Task.FromResult(0); }
        public virtual Task<string> GetPasswordHashAsync(TUser user) { return Task.FromResult(user.PasswordHash); }
        public virtual Task SetSecurityStampAsync(TUser user, string stamp) { user.SecurityStamp = stamp; return Task.FromResult(0); }
        public virtual Task<string> GetSecurityStampAsync(TUser user) { return Task.FromResult(user.SecurityStamp); }
        public virtual Task<string> GetEmailAsync(TUser user) { return Task.FromResult(user.Email); }
        public virtual Task<bool> GetEmailConfirmedAsync(TUser user) { return Task.FromResult(user.EmailConfirmed); }
        public virtual Task SetEmailConfirmedAsync(TUser user, bool confirmed) { user.EmailConfirmed = confirmed; return Task.FromResult(0); }
        public virtual Task SetTwoFactorEnabledAsync(TUser user, bool enabled) { user.TwoFactorEnabled = enabled; return Task.FromResult(0); }
        public virtual Task<bool> GetTwoFactorEnabledAsync(TUser user) { return Task.FromResult(user.TwoFactorEnabled); }

        public virtual Task<DateTimeOffset> GetLockoutEndDateAsync(TUser user)
        {
            return Task.FromResult(user.LockoutEndDateUtc.HasValue
                ? new DateTimeOffset(DateTime.SpecifyKind(user.LockoutEndDateUtc.Value, DateTimeKind.Utc))
                : new DateTimeOffset());
        }
        public virtual Task SetLockoutEndDateAsync(TUser user, DateTimeOffset lockoutEnd)
        {
            user.LockoutEndDateUtc = lockoutEnd == DateTimeOffset.MinValue ? (DateTime?)null : lockoutEnd.UtcDateTime;
            return Task.FromResult(0);
        }
        public virtual Task<int> IncrementAccessFailedCountAsync(TUser user) { return Task.FromResult(++user.AccessFailedCount); }
        public virtual Task ResetAccessFailedCountAsync(TUser user) { user.AccessFailedCount = 0; return Task.FromResult(0); }
        public virtual Task<int> GetAccessFailedCountAsync(TUser user) { return Task.FromResult(user.AccessFailedCount); }
        public virtual Task<bool> GetLockoutEnabledAsync(TUser user) { return Task.FromResult(user.LockoutEnabled); }
        public virtual Task SetLockoutEnabledAsync(TUser user, bool enabled) { user.LockoutEnabled = enabled; return Task.FromResult(0); }

        /// <summary>
        /// The library throws ArgumentException for a null, empty or white-space role name in
        /// AddToRoleAsync, RemoveFromRoleAsync and IsInRoleAsync; this stub sends such a name
        /// straight to the role query.
        /// </summary>
        public virtual async Task AddToRoleAsync(TUser user, string roleName)
        {
            if (user == null) throw new ArgumentNullException("user");
            var role = await Role(roleName).ConfigureAwait(false);
            if (role == null) throw new InvalidOperationException(string.Format("Role {0} does not exist.", roleName));
            Context.Set<TUserRole>().Add(new TUserRole { UserId = user.Id, RoleId = role.Id });
        }

        public virtual async Task RemoveFromRoleAsync(TUser user, string roleName)
        {
            if (user == null) throw new ArgumentNullException("user");
            var role = await Role(roleName).ConfigureAwait(false);
            if (role == null) return;
            TKey roleId = role.Id, userId = user.Id;
            var link = await Context.Set<TUserRole>().FirstOrDefaultAsync(r => r.RoleId.Equals(roleId) && r.UserId.Equals(userId)).ConfigureAwait(false);
            if (link != null) Context.Set<TUserRole>().Remove(link);
        }

        public virtual async Task<IList<string>> GetRolesAsync(TUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            TKey userId = user.Id;
            var query = from userRole in Context.Set<TUserRole>()
                        where userRole.UserId.Equals(userId)
                        join role in Context.Set<TRole>() on userRole.RoleId equals role.Id
                        select role.Name;
            return await query.ToListAsync().ConfigureAwait(false);
        }

        public virtual async Task<bool> IsInRoleAsync(TUser user, string roleName)
        {
            if (user == null) throw new ArgumentNullException("user");
            var role = await Role(roleName).ConfigureAwait(false);
            if (role == null) return false;
            TKey roleId = role.Id, userId = user.Id;
            return await Context.Set<TUserRole>().AnyAsync(r => r.RoleId.Equals(roleId) && r.UserId.Equals(userId)).ConfigureAwait(false);
        }

        public virtual Task AddLoginAsync(TUser user, UserLoginInfo login)
        {
            if (user == null) throw new ArgumentNullException("user");
            if (login == null) throw new ArgumentNullException("login");
            Context.Set<TUserLogin>().Add(new TUserLogin { UserId = user.Id, LoginProvider = login.LoginProvider, ProviderKey = login.ProviderKey });
            return Task.FromResult(0);
        }

        public virtual async Task<TUser> FindAsync(UserLoginInfo login)
        {
            if (login == null) throw new ArgumentNullException("login");
            string provider = login.LoginProvider, key = login.ProviderKey;
            var userLogin = await Context.Set<TUserLogin>().FirstOrDefaultAsync(l => l.LoginProvider == provider && l.ProviderKey == key).ConfigureAwait(false);
            return userLogin == null ? null : await FindByIdAsync(userLogin.UserId).ConfigureAwait(false);
        }

        public virtual async Task<IList<Claim>> GetClaimsAsync(TUser user)
        {
            if (user == null) throw new ArgumentNullException("user");
            TKey userId = user.Id;
            var rows = await Context.Set<TUserClaim>().Where(c => c.UserId.Equals(userId)).ToListAsync().ConfigureAwait(false);
            return rows.Select(c => new Claim(c.ClaimType, c.ClaimValue)).ToList();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The library marks the store as disposed and later calls throw ObjectDisposedException;
        /// this stub keeps no such flag and leaves Context set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && DisposeContext) Context.Dispose();
        }
    }
}
