namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyUsersCol_xUserPwd_xIsExternalAuth_xIsUserActive : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyUsersCol_xUserPwd_xIsExternalAuth_xIsUserActive));

        public override void Up()
        {
            AlterColumn("dbo.fxtb_Users", "xUserPwd", c => c.Binary(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xIsExternalAuth", c => c.Int(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xIsUserActive", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.fxtb_Users", "xIsUserActive", c => c.Boolean(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xIsExternalAuth", c => c.Boolean(nullable: false));
            AlterColumn("dbo.fxtb_Users", "xUserPwd", c => c.String(nullable: false, maxLength: 200, fixedLength: true, unicode: false));
        }

        string IMigrationMetadata.Id
        {
            get { return "201712281922173_ModifyUsersCol_xUserPwd_xIsExternalAuth_xIsUserActive"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
