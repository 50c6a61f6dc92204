namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration;
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class ActionTrail_Refs_DomainApplyAllUser_Enforce2fa_Seed : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public System.Collections.Generic.IEnumerable<string> Scripts => SqlHelper.ActionTrail_Refs_DomainApplyAllUser_Enforce2fa_Seed();
        
        public override void Up()
        {
            foreach(var item in this.Scripts)
            {
                Sql(item);
            }
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "202305120542165_ActionTrail_Refs_DomainApplyAllUser_Enforce2fa_Seed"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly ResourceManager Resources = new ResourceManager(typeof(ActionTrail_Refs_DomainApplyAllUser_Enforce2fa_Seed));
    }
}
