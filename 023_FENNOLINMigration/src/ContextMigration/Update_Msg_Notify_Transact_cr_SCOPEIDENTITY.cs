namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Msg_Notify_Transact_cr_SCOPEIDENTITY : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return SqlHelper_SP.Msg_Notify_Transact_Cr_Alter01_ScopeIdentity();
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
            get { return "201911060318347_Update_Msg_Notify_Transact_cr_SCOPEIDENTITY"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Msg_Notify_Transact_cr_SCOPEIDENTITY));
    }
}
