namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class AddTableMessagesBarCodes : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableMessagesBarCodes));
        
        string IMigrationMetadata.Id
        {
            get { return "201712120606512_AddTableMessagesBarCodes"; }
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
