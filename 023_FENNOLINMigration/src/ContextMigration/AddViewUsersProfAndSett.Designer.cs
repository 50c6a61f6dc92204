namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddViewUsersProfAndSett : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddViewUsersProfAndSett));
        
        string IMigrationMetadata.Id
        {
            get { return "201712072338425_AddViewUsersProfAndSett"; }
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
