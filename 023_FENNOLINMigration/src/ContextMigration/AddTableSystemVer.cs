namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableSystemVer : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableSystemVer));

        public override void Up()
        {
            foreach (string cmd in SqlHelper.SystemVer_Create()) { base.Sql(cmd); }
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_System_Ver");
        }

        string IMigrationMetadata.Id
        {
            get { return "201801020915532_AddTableSystemVer"; }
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
