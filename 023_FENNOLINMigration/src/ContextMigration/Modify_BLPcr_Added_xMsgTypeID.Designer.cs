namespace FENNOLIN.Migration.ContextMigration
{
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class Modify_BLPcr_Added_xMsgTypeID : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Modify_BLPcr_Added_xMsgTypeID));
        
        string IMigrationMetadata.Id
        {
            get { return "201712120550522_Modify_BLPcr_Added_xMsgTypeID"; }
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
