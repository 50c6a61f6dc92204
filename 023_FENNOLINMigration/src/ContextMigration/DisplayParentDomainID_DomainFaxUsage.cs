namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class DisplayParentDomainID_DomainFaxUsage : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public System.Collections.Generic.IEnumerable<string> Scripts => MigrationUpdateExtension.GetSqlScripts(GetType().Name);
        
        public override void Up()
        {
            foreach(var item in this.Scripts)
            {
                Sql(item);
            }
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202211141521081_DisplayParentDomainID_DomainFaxUsage"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(DisplayParentDomainID_DomainFaxUsage));
    }
}
