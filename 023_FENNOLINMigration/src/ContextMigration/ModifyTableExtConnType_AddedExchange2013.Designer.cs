namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyTableExtConnType_AddedExchange2013 : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyTableExtConnType_AddedExchange2013));
        
        public IEnumerable<string> Scripts { get { return new string[] { FENNOLIN.Migration.Helper.SqlHelper.ExtConnType_Seed3() }; } }
        
        public override void Up()
        {
            this.Sql(FENNOLIN.Migration.Helper.SqlHelper.ExtConnType_Seed3());
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201907100309199_ModifyTableExtConnType_AddedExchange2013"; }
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
