namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AddTableUserStatusType : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.UserStatus_Create());
            Sql(SqlHelper.UserStatus_Seed());
        }
        
        public override void Down()
        {
        }
    }
}
