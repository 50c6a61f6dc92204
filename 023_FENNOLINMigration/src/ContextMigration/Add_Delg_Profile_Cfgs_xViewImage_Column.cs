using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Add_Delg_Profile_Cfgs_xViewImage_Column : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => new[] 
        { 
            SqlHelper.Delg_Profile_Cfgs_Add_xViewImage_Column(),
            SqlHelper.Delg_Profile_Cfgs_Set_xViewImage_Column(),
            SqlHelper_SP.Delg_Profile_Cfg_Up_Alter_ViewImage(),
            SqlHelper_SP.Delg_Profile_Cfg_Cr_Alter_ViewImage()
        };

        public override void Up()
        {
            foreach (var item in Scripts)
                Sql(item);
        }
        
        public override void Down()
        {
            DropColumn("dbo.fxtb_Delg_Profile_Cfg", "xViewImage");
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(Add_Delg_Profile_Cfgs_xViewImage_Column));

        string IMigrationMetadata.Id
        {
            get { return "202108031157099_Add_Delg_Profile_Cfgs_xViewImage_Column"; }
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
