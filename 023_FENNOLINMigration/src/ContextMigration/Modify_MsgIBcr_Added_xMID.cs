namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class Modify_MsgIBcr_Added_xMID : DbMigration, IMigrationUpdate
    {
        public IEnumerable<string> Scripts
        {
            get { return SqlHelper_SP.MsgIBcr_Alter(); }
        }

        public override void Up()
        {
            foreach (var item in SqlHelper_SP.MsgIBcr_Alter())
                Sql(item);
        }
        
        public override void Down()
        {
        }
    }
}
