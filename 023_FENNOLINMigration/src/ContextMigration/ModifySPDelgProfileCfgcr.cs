namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifySPDelgProfileCfgcr : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifySPDelgProfileCfgcr));

        public IEnumerable<string> Scripts => SqlHelper_SP.DelgProfileCfgcr_Alter();

        public override void Up()
        {
            foreach (string cmd in SqlHelper_SP.DelgProfileCfgcr_Alter()) { base.Sql(cmd); }
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712220928549_ModifySPDelgProfileCfgcr"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
