namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AddTablePriorityLevels : DbMigration
    {
        public override void Up()
        {
            Sql(SqlHelper.PriorityLevels_Create());
            Sql(SqlHelper.PriorityLevels_Seed());
        }
        
        public override void Down()
        {
        }
    }
}
