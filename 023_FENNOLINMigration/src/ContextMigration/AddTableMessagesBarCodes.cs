namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AddTableMessagesBarCodes : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.MessagesBarcodes_Create());
        }
        
        public override void Down()
        {
        }
    }
}
