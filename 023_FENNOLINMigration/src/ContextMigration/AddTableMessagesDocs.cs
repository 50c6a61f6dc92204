namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableMessagesDocs : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableMessagesDocs));

        public override void Up()
        {
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.MessagesDocs_Create());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Messages_Docs");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712270715434_AddTableMessagesDocs"; }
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
