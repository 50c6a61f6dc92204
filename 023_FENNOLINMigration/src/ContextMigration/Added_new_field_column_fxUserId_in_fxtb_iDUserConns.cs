namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Added_new_field_column_fxUserId_in_fxtb_iDUserConns : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Added_new_field_column_fxUserId_in_fxtb_iDUserConns));
        
        string IMigrationMetadata.Id
        {
            get { return "201805231343388_Added_new_field_column_fxUserId_in_fxtb_iDUserConns"; }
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
            AddColumn("dbo.fxtb_iDUserConns", "FxUserId", c => c.String());
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUserConns", "FxUserId");
        }
    }
}
