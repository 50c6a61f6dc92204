/*
 * User roles numbered 1 to 4, from SystemAdmin down to StandardUser. Each has an upper-case
 * display name in its Description.
 */
using System.ComponentModel;

namespace FENNOLIN.Entity.Types
{
    public enum Role
    {
        [Description("SYSTEM ADMIN")]
        SystemAdmin = 1,
        [Description("DOMAIN ADMIN")]
        DomainAdmin = 2,
        [Description("SUPER USER")]
        SuperUser = 3,
        [Description("STANDARD USER")]
        StandardUser = 4
    }
}
