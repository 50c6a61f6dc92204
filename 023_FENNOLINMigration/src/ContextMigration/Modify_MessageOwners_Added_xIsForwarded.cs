namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Modify_MessageOwners_Added_xIsForwarded : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_MessageOwners_Added_xIsForwarded));

        public override void Up()
        {
            AddColumn("dbo.fxtb_Messages_Owners", "xIsForwarded", c => c.Boolean());
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_Messages_Owners", "xIsForwarded");
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712290435383_Modify_MessageOwners_Added_xIsForwarded"; }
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
