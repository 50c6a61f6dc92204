namespace FENNOLIN.Migration.ContextMigration {
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class AddTableMessagesContents : DbMigration, IMigrationUpdate, IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddTableMessagesContents));
        
        public IEnumerable<string> Scripts { get { return Helper.SqlHelper.MessagesContents_Create(); } }
        
        string IMigrationMetadata.Id {
            get { return "201805250024160_AddTableMessagesContents"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }

        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up() {
			foreach(string script in Helper.SqlHelper.MessagesContents_Create()) {
				Sql(script);
			}
        }
        
        public override void Down() {
        }
    }
}
