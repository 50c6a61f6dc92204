namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableStorage : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableStorage));

        public override void Up()
        {
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.Storage_Drop());
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.Storage_Alter());
        }

        public override void Down()
        {
            DropTable("dbo.fxtb_Storage");
        }

        string IMigrationMetadata.Id
        {
            get { return "201712260804083_ModifyTableStorage"; }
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
