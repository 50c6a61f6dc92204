using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class SeedSendCtrlUserXsactLimitConfig : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SeedSendCtrlUserXsactLimitConfig));

        string IMigrationMetadata.Id
        {
            get { return "201808010743049_SeedSendCtrlUserXsactLimitConfig"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            Sql(SqlHelper.Domains_Cfg_Seed_Send_Ctrl_User_Xsact_Limit_Records());
        }
        
        public override void Down()
        {

        }
    }
}
