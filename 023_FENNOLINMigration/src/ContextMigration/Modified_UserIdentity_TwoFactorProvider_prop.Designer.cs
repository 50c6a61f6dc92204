namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Modified_UserIdentity_TwoFactorProvider_prop : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modified_UserIdentity_TwoFactorProvider_prop));
        
        string IMigrationMetadata.Id
        {
            get { return "201712130146233_Modified_UserIdentity_TwoFactorProvider_prop"; }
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
