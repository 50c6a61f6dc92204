namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using FENNOLIN.Migration.Helper;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class SeedDomainsMsgDownloadConfig : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SeedDomainsMsgDownloadConfig));

        #region IMigrationUpdate

        public IEnumerable<string> Scripts => new string[]
        {
            SqlHelper.Domains_Cfg_Domain_Msg_Download_Records(),
            SqlHelper.Domains_Cfg_User_Msg_Download_Records(),
            SqlHelper.Domains_Cfg_Domain_Msg_Print_Records(),
            SqlHelper.Domains_Cfg_User_Msg_Print_Records(),
            SqlHelper.Users_Cfg_User_Msg_Download_Records(),
            SqlHelper.Users_Cfg_User_Msg_Print_Records()
        };

        public override void Up()
        {
            foreach (string sql in Scripts)
            {
                Sql(sql);
            }
        }

        public override void Down()
        {
        }

        #endregion

        #region IMigrationMetadata

        string IMigrationMetadata.Id
        {
            get { return "202106090450585_SeedDomainsMsgDownloadConfig"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        #endregion
    }
}
