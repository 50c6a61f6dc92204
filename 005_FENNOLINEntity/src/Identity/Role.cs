using Microsoft.AspNet.Identity.EntityFramework;
using System;

namespace FENNOLIN.Entity.Identity
{
    /// <summary>
    /// Represents a user role in the application system.
    /// </summary>
	public class Role : IdentityRole<string, UserRole>
    {
        /// <summary>
        /// Creates new instance of Role class.
        /// </summary>
		public Role() : base()
        {
            // A fresh GUID string gives every new role a unique key before it is saved, so callers
            // never have to assign one.
            Id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Creates new instance of Role class with given role name.
        /// </summary>
        /// <param name="roleName">The role name.</param>
        public Role(string roleName) : this()
        {
            // Chaining to this() means a named role still receives its generated GUID identifier.
            Name = roleName;
        }
    }
}
