namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Linq;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class update_fxsp_Msg_Track_Dict_upd : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(update_fxsp_Msg_Track_Dict_upd));
        
        public IEnumerable<string> Scripts => 
            new string[] {
"ALTER PROCEDURE [dbo].[fxsp_Msg_Track_Dict_upd] \r\n                    ( \r\n\t                    @xDictID int \r\n\t                    ,@xDictName nvarchar(100) \r\n\t                    ,@xDomainID bigint\r\n\t                    ,@xVisibilityID int \r\n\t                    ,@xIsActive bit \r\n\t                    ,@xResultID int OUTPUT\r\n                    ) \r\n                    WITH ENCRYPTION AS \r\n                    BEGIN \r\n\t                    SET NOCOUNT ON; \r\n\r\n\t                    DECLARE @xDictNameExist int;\r\n\t                    SET @xDictNameExist = 0;\r\n\t                    SET @xResultID = 913;\r\n\r\n\t                    SELECT @xDictNameExist = 1 \r\n\t                    FROM dbo.fxtb_Msg_Track_Dictionaries WITH (NOLOCK) \r\n\t                    WHERE xDomainID = @xDomainID AND xDictName = @xDictName AND xDictID <> @xDictID; \r\n\r\n\t                    IF (@xDictNameExist = 1) \r\n\t\t                    SET @xResultID = 914;\r\n\t\r\n\t                    ELSE begin \r\n\t\t                    UPDATE dbo.fxtb_Msg_Track_Dictionaries WITH (ROWLOCK) \r\n\t\t\t                    SET xDictName = @xDictName \r\n\t\t\t\t                    ,xVisibilityID = @xVisibilityID \r\n\t\t\t\t                    ,xIsActive = @xIsActive \r\n\t\t                    WHERE xDictID = @xDictID;\r\n\r\n\t\t                    IF (@@ERROR <> 0)\r\n\t\t\t                    SET @xResultID = 915;\r\n\t                    END \r\n\t\r\n\t                    RETURN;\r\n                    END"
            };
        
        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }
        
        public override void Down()
        {
            Sql("ALTER PROCEDURE [dbo].[fxsp_Msg_Track_Dict_upd] \r\n                    ( \r\n\t                    @xDictID int \r\n\t                    ,@xDictName nvarchar(100) \r\n\t                    ,@xUserID bigint\r\n\t                    ,@xVisibilityID int \r\n\t                    ,@xIsActive bit \r\n\t                    ,@xResultID int OUTPUT\r\n                    ) \r\n                    WITH ENCRYPTION AS \r\n                    BEGIN \r\n\t                    SET NOCOUNT ON; \r\n\r\n\t                    DECLARE @xDictNameExist int;\r\n\t                    SET @xDictNameExist = 0;\r\n\t                    SET @xResultID = 913;\r\n\r\n\t                    SELECT @xDictNameExist = 1 \r\n\t                    FROM dbo.fxtb_Msg_Track_Dictionaries WITH (NOLOCK) \r\n\t                    WHERE xUserID = @xUserID AND xDictName = @xDictName AND xDictID <> @xDictID; \r\n\r\n\t                    IF (@xDictNameExist = 1) \r\n\t\t                    SET @xResultID = 914;\r\n\t\r\n\t                    ELSE begin \r\n\t\t                    UPDATE dbo.fxtb_Msg_Track_Dictionaries WITH (ROWLOCK) \r\n\t\t\t                    SET xDictName = @xDictName \r\n\t\t\t\t                    ,xVisibilityID = @xVisibilityID \r\n\t\t\t\t                    ,xIsActive = @xIsActive \r\n\t\t                    WHERE xDictID = @xDictID;\r\n\r\n\t\t                    IF (@@ERROR <> 0)\r\n\t\t\t                    SET @xResultID = 915;\r\n\t                    END \r\n\t\r\n\t                    RETURN;\r\n                    END");
        }
        
        string IMigrationMetadata.Id => "201901080242420_update_fxsp_Msg_Track_Dict_upd";
        
        string IMigrationMetadata.Source => null;
        
        string IMigrationMetadata.Target => Resources.GetString("Target");
    }
}
