namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using System.Linq;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Agent_Channel_Cr_SCOPEIDENTITY : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return new string[] { SqlHelper_SP.Agent_Channel_Cr_Alter01_SCOPEIDENTITY() };
            }
        }
        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }
        
        public override void Down()
        {
            
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201911060723546_Update_Agent_Channel_Cr_SCOPEIDENTITY"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Agent_Channel_Cr_SCOPEIDENTITY));
    }
}
