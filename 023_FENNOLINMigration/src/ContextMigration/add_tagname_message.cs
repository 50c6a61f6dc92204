namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class add_tagname_message : DbMigration, IMigrationUpdate, IMigrationMetadata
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
            get { return "202307250314598_add_tagname_message"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(add_tagname_message));
    }
}
