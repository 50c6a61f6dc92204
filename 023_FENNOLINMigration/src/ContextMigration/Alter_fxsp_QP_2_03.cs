namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed class Alter_fxsp_QP_2_03 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return MigrationUpdateExtension.GetSqlScripts(GetType().Name);
            }
        }
        
        public override void Up()
        {
            foreach (var script in Scripts)
                Sql(script);
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202603291545540_Alter_fxsp_QP_2_03"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(Alter_fxsp_QP_2_03));
    }
}
