/*
 * A named permission profile within one domain, with a description.
 */
namespace FENNOLIN.Entity.Permission
{
    public class Profile : BaseEntity
    {
        public long DomainId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
