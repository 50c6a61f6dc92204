namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Expand_User_UID : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Expand_User_UID));
        
        string IMigrationMetadata.Id
        {
            get { return "201712080837121_Expand_User_UID"; }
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
