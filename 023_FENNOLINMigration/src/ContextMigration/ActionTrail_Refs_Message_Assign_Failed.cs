using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using System.Resources;
using FENNOLIN.Migration.Helper;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ActionTrail_Refs_Message_Assign_Failed : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts => new List<string> { SqlHelper.ActionTrail_Refs_Message_Assign_Failed() };

        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }
        
        public override void Down()
        {
        }

        #region "Metadata"
        private readonly ResourceManager Resources = new ResourceManager(typeof(ActionTrail_Refs_Message_Assign_Failed));

        string IMigrationMetadata.Id
        {
            get { return "202106301103290_ActionTrail_Refs_Message_Assign_Failed"; }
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
