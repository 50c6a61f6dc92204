namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Modify_TableErrorLog : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_TableErrorLog));
        
        public override void Up()
        {
            CreateTable(
                "dbo.fxtb_Errlog",
                c => new
                    {
                        xRecUID = c.Long(nullable: false, identity: true),
                        xCreatedOn = c.DateTime(nullable: false, storeType: "datetime2"),
                        xReference = c.String(unicode: false),
                        xContent = c.String(unicode: false),
                        xMessage = c.String(unicode: false),
                        xHelpLink = c.String(unicode: false),
                        xSource = c.String(unicode: false),
                        xStackTrace = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.xRecUID);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.fxtb_Errlog");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712140258020_Modify_TableErrorLog"; }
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
