namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Modify_UserIdentity_Added_GoogleAuthSecretKey_Prop : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_UserIdentity_Added_GoogleAuthSecretKey_Prop));
        
        string IMigrationMetadata.Id
        {
            get { return "201712110514570_Modify_UserIdentity_Added_GoogleAuthSecretKey_Prop"; }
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
