namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class Modify_UserIdentity_Added_GoogleAuthSecretKey_Prop : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.fxtb_iDUsers", "GoogleAuthSecretKey", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUsers", "GoogleAuthSecretKey");
        }
    }
}
