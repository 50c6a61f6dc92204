namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableTelcoCountrys : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableTelcoCountrys));
        
        public override void Up()
        {
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.TelcoCountrys_Create());
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.TelcoCountrys_Seed());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Telco_Countrys");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712270832335_AddTableTelcoCountrys"; }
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
