/*
 * Joins a user to a profile by their string ids.
 */
namespace FENNOLIN.Entity.Permission
{

    public class ProfileUser : BaseEntity
    {
        public string UserId { get; set; }
        public string ProfileId { get; set; }
    }
}
