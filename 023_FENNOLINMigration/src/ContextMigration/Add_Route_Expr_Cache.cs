namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed class Add_Route_Expr_Cache : DbMigration, IMigrationUpdate, IMigrationMetadata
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
            get { return "202609080900000_Add_Route_Expr_Cache"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly global::System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(Add_Route_Expr_Cache));
    }
}
