namespace FENNOLIN.Migration.ContextMigration
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ChangeDomainConfigIsSetEntity : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ChangeDomainConfigIsSetEntity));      
        string IMigrationMetadata.Id
        {
            get { return "201712070303251_ChangeDomainConfigIsSetEntity"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public IEnumerable<string> Scripts {
            get {
                return new string[] { "ALTER TABLE [dbo].[fxtb_Domains_Cfg] ALTER COLUMN [xIsSet] [tinyint] NULL" };
            }
        }

        public override void Up()
        {
            AlterColumn("dbo.fxtb_Domains_Cfg", "xIsSet", c => c.Byte());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.fxtb_Domains_Cfg", "xIsSet", c => c.Boolean());
        }
    }
}
