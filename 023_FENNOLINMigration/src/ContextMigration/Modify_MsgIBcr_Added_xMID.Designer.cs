namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Modify_MsgIBcr_Added_xMID : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_MsgIBcr_Added_xMID));
        
        string IMigrationMetadata.Id
        {
            get { return "201712130816559_Modify_MsgIBcr_Added_xMID"; }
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
