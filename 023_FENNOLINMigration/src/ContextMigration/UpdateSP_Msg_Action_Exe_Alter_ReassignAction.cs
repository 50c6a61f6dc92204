using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class UpdateSP_Msg_Action_Exe_Alter_ReassignAction : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => SqlHelper_SP.Msg_Action_Exe_Alter_ReassignAction();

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

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(UpdateSP_Msg_Action_Exe_Alter_ReassignAction));

        string IMigrationMetadata.Id
        {
            get { return "202106301114564_UpdateSP_Msg_Action_Exe_Alter_ReassignAction"; }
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
