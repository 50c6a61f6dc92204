using System.Collections.Generic;

namespace FENNOLIN.MigrationTool.Models
{
    /// <summary>
    /// A domain of the older database (fxtb_Domains), as the tree and the migration services use it.
    /// Id is the source id until a migration replaces it with the target id; OldId keeps the source one.
    /// </summary>
    public class Domain
    {
        public long Id { get; set; }
        public long OldId { get; set; }
        public long? ParentId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public string DID { get; set; }
        public string SyncObjectId { get; set; }
        public bool IsActive { get; set; }
        public IEnumerable<Domain> Children { get; set; }
        public IEnumerable<User> Users { get; set; }
    }

    /// <summary>
    /// One row of fxtb_Domains_Cfg.
    /// </summary>
    public class DomainConfig
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public bool IsSet { get; set; }
        public int ConfigCatgId { get; set; }
        public bool IsDomainOverWrite { get; set; }
    }
}
