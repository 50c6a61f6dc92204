namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class Modify_UserConfig_IsSET_to_Boolean : DbMigration, IMigrationUpdate
    {
        public IEnumerable<string> Scripts
        {
            get { return new string[] { "ALTER TABLE [dbo].[fxtb_Users_Cfg] ALTER COLUMN [xIsSet] [bit] NOT NULL" }; }
        }

        public override void Up()
        {
            AlterColumn("dbo.fxtb_Users_Cfg", "xIsSet", c => c.Boolean(nullable: false, defaultValue: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.fxtb_Users_Cfg", "xIsSet", c => c.Byte());
        }
    }
}
