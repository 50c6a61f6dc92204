namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Added_DomainId_in_fxtb_iDUserConn : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Added_DomainId_in_fxtb_iDUserConn));
        
        string IMigrationMetadata.Id
        {
            get { return "201805210405262_Added_DomainId_in_fxtb_iDUserConn"; }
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
            AddColumn("dbo.fxtb_iDUserConns", "DomainId", c => c.Long(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_iDUserConns", "DomainId");
        }
    }
}
