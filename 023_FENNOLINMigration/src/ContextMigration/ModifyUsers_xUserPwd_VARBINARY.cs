namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ModifyUsers_xUserPwd_VARBINARY : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModifyUsers_xUserPwd_VARBINARY));

        public IEnumerable<string> Scripts => new[] { SqlHelper_FN.UserUserNameget_Drop(), SqlHelper_FN.UserUserNameget_Create() };

        public override void Up()
        {
            base.Sql(SqlHelper_FN.UserUserNameget_Drop());
            base.Sql(SqlHelper.Users_Drop());
            base.Sql(SqlHelper.Users_alter());
            base.Sql(SqlHelper.Users_Seed());    
            base.Sql(SqlHelper_FN.UserUserNameget_Create());
        }

        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201712280526454_ModifyUsers_xUserPwd_VARBINARY"; }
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
