namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed partial class AddSPNotify_IB_Shadow_Rec_cr : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddSPNotify_IB_Shadow_Rec_cr));
        
        string IMigrationMetadata.Id
        {
            get { return "201712150931344_AddSPNotify_IB_Shadow_Rec_cr"; }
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
