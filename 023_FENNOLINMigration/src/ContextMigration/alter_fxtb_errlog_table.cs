namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class alter_fxtb_errlog_table : DbMigration, IMigrationUpdate, IMigrationMetadata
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
            get { return "202308190837505_alter_fxtb_errlog_table"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(alter_fxtb_errlog_table));
    }
}
