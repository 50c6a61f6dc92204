namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableMessagesTrackRec : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableMessagesTrackRec));

        public override void Up()
        {
            base.Sql(FENNOLIN.Migration.Helper.SqlHelper.MessagesTrackRec_Create());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Messages_Track_Rec");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712270928110_AddTableMessagesTrackRec"; }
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
