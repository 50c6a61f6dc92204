namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class Modified_UserIdentity_TwoFactorProvider_prop : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.fxtb_iDUsers", "TwoFactorProvider", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUsers", "TwoFactorProvider");
        }
    }
}
