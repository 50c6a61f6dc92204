namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyView_DomainsUsersSearch_PreferAddress : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper_VW.DomainsUsersSearch_Alter();
            }
        }
        public override void Up()
        {
            foreach (var item in Scripts)
            {
                Sql(item);
            }
        }
        
        public override void Down()
        {
            
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201910030618443_ModifyView_DomainsUsersSearch_PreferAddress"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyView_DomainsUsersSearch_PreferAddress));
    }
}
