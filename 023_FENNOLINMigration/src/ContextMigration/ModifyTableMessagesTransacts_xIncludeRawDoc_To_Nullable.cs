namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableMessagesTransacts_xIncludeRawDoc_To_Nullable : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableMessagesTransacts_xIncludeRawDoc_To_Nullable));

        public override void Up()
        {
            AlterColumn("dbo.fxtb_Messages_Transacts", "xIncludeRawDoc", c => c.Boolean());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.fxtb_Messages_Transacts", "xIncludeRawDoc", c => c.Boolean(nullable: false));
        }

        string IMigrationMetadata.Id
        {
            get { return "201801020837057_ModifyTableMessagesTransacts_xIncludeRawDoc_To_Nullable"; }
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
