namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddedUsers_xMfpSyncID_Column : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedUsers_xMfpSyncID_Column));
        
        string IMigrationMetadata.Id
        {
            get { return "201807031217077_AddedUsers_xMfpSyncID_Column"; }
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
            Sql(SqlHelper.Users_Add_xMfpSyncID_Column());
        }
        
        public override void Down()
        {
            Sql(SqlHelper.Users_Drop_xMfpSyncID_Column());
        }
    }
}
