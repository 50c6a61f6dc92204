namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class SeedDomainEnforce2FA : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public System.Collections.Generic.IEnumerable<string> Scripts => new[] { SqlHelper.Domains_Cfg_Domain_Enforce2FA_Records(), SqlHelper.Domains_Cfg_Domain_Enforce2FAProvider_Records() };
        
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
            get { return "202305110911598_SeedDomainEnforce2FA"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(SeedDomainEnforce2FA));
    }
}
