/*
 * Abstract base that gives each permission entity a string Id key.
 */
using System.ComponentModel.DataAnnotations;

namespace FENNOLIN.Entity.Permission
{
    public abstract class BaseEntity
    {
        [Key]
        public string Id { get; set; }
    }
}
