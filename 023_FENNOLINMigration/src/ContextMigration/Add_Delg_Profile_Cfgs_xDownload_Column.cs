using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Add_Delg_Profile_Cfgs_xDownload_Column : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => new[] 
        { 
            SqlHelper.Delg_Profile_Cfgs_Add_xDownload_Column(),
            SqlHelper.Delg_Profile_Cfgs_Set_xDownload_Column(),
            SqlHelper_SP.Delg_Profile_Cfg_Up_Alter_Download(),
            SqlHelper_SP.Delg_Profile_Cfg_Cr_Alter_Download()
        };

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_Delg_Profile_Cfg", "xDownload");
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(Add_Delg_Profile_Cfgs_xDownload_Column));

        string IMigrationMetadata.Id
        {
            get { return "202106090911554_Add_Delg_Profile_Cfgs_xDownload_Column"; }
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
