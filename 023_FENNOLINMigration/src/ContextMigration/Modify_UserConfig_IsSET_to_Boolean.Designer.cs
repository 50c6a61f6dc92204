namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Modify_UserConfig_IsSET_to_Boolean : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_UserConfig_IsSET_to_Boolean));
        
        string IMigrationMetadata.Id
        {
            get { return "201712110157584_Modify_UserConfig_IsSET_to_Boolean"; }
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
