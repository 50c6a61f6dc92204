namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class Expand_User_UID : DbMigration, IMigrationUpdate
    {
        public IEnumerable<string> Scripts
        {
            get { return new string[] { "ALTER TABLE [dbo].[fxtb_Users] ALTER COLUMN [xUID] [nvarchar](36) NULL" }; }
        }

        public override void Up()
        {
            AlterColumn("dbo.fxtb_Users", "xUID", c => c.String(maxLength: 36));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.fxtb_Users", "xUID", c => c.String(maxLength: 32));
        }
    }
}
