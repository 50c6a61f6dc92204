namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableNotifyShadowRec : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableNotifyShadowRec));

        public override void Up()
        {
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.NotifyShadowRec_Create());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Notify_Shadow_Rec");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712270930352_AddTableNotifyShadowRec"; }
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
