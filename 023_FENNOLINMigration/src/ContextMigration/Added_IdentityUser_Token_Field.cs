namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Added_IdentityUser_Token_Field : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Added_IdentityUser_Token_Field));
        
        string IMigrationMetadata.Id
        {
            get { return "201802121352548_Added_IdentityUser_Token_Field"; }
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
            AddColumn("dbo.fxtb_iDUsers", "Token", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUsers", "Token");
        }
    }
}
