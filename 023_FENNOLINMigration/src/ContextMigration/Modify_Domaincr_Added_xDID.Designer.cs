namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Modify_Domaincr_Added_xDID : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_Domaincr_Added_xDID));
        
        string IMigrationMetadata.Id
        {
            get { return "201712130815381_Modify_Domaincr_Added_xDID"; }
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
