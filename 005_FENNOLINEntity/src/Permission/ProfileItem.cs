/*
 * Links a profile to an item, with independent read and write permission flags.
 */
namespace FENNOLIN.Entity.Permission
{
    public class ProfileItem : BaseEntity
    {
        public string ProfileId { get; set; }
        public string ItemId { get; set; }
        public bool CanRead { get; set; }
        public bool CanWrite { get; set; }
    }
}
