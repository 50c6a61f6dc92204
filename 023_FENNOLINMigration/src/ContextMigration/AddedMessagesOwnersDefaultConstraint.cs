namespace FENNOLIN.Migration.ContextMigration
{
    using FENNOLIN.Migration.Helper;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddedMessagesOwnersDefaultConstraint : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedMessagesOwnersDefaultConstraint));
        
        string IMigrationMetadata.Id
        {
            get { return "201807030801570_AddedMessagesOwnersDefaultConstraint"; }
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
            Sql(SqlHelper.Messages_Owners_AddDefault());
        }
        
        public override void Down()
        {
            Sql(SqlHelper.Messages_Owners_DropDefault());
        }
    }
}
