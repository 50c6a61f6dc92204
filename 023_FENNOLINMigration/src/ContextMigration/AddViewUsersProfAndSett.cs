namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AddViewUsersProfAndSett : DbMigration, IMigrationUpdate
    {
        public IEnumerable<string> Scripts
        {
            get { return SqlHelper_VW.UsersProfAndSett_Create(); }
        }

        public override void Up()
        {
            foreach (var item in SqlHelper_VW.UsersProfAndSett_Create())
                Sql(item);
        }
        
        public override void Down()
        {
        }
    }
}
