namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class IdentityUpdate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(IdentityUpdate));
        
        string IMigrationMetadata.Id
        {
            get { return "201711221330279_IdentityUpdate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            RenameTable("dbo.AspNetRoles", "fxtb_iDRoles");
            RenameTable("dbo.AspNetUserRoles", "fxtb_iDUserRoles");
            RenameTable("dbo.AspNetUsers", "fxtb_iDUsers");
            RenameTable("dbo.AspNetUserClaims", "fxtb_iDUserClaims");
            RenameTable("dbo.AspNetUserLogins", "fxtb_iDUserLogins");
        }
        
        public override void Down()
        {
            RenameTable("dbo.fxtb_iDUserLogins", "AspNetUserLogins");
            RenameTable("dbo.fxtb_iDUserClaims", "AspNetUserClaims");
            RenameTable("dbo.fxtb_iDUsers", "AspNetUsers");
            RenameTable("dbo.fxtb_iDUserRoles", "AspNetUserRoles");
            RenameTable("dbo.fxtb_iDRoles", "AspNetRoles");
        }
    }
}
