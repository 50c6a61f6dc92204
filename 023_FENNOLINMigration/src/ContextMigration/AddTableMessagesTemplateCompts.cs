namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AddTableMessagesTemplateCompts : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.MessagesTemplateCompts_Create());
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Messages_Template_Compts");
        }
    }
}
