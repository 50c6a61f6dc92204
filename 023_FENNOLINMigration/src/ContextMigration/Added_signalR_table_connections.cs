namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Added_signalR_table_connections : DbMigration, IMigrationMetadata
    {
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(Added_signalR_table_connections));
        
        string IMigrationMetadata.Id
        {
            get { return "201805150548067_Added_signalR_table_connections"; }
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
            CreateTable(
                "dbo.fxtb_iDUserConns",
                c => new
                    {
                        Id = c.String(nullable: false, maxLength: 128),
                        UserName = c.String(),
                    })
                .PrimaryKey(t => t.Id, clustered: true);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_iDUserConns");
        }
    }
}
