namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifySPDelgProfileCfgupd_Add_xPersonalFolder : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifySPDelgProfileCfgupd_Add_xPersonalFolder));

        public IEnumerable<string> Scripts => SqlHelper_SP.DelgProfileCfgupd_Alter();

        public override void Up()
        {
            foreach (string cmd in SqlHelper_SP.DelgProfileCfgupd_Alter()) { base.Sql(cmd); }
        }

        public override void Down()
        {
        }

        string IMigrationMetadata.Id
        {
            get { return "201712290908055_ModifySPDelgProfileCfgupd_Add_xPersonalFolder"; }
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
