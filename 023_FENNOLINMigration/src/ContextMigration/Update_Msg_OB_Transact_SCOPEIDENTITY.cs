namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using System.Linq;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Msg_OB_Transact_SCOPEIDENTITY : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return new string[] {
"ALTER PROCEDURE [dbo].[fxsp_Msg_OB_Transact_cr] \r\n                    (\r\n\t                    @xUserID bigint \r\n\t                    ,@xMessageID bigint \r\n\t                    ,@xTransactStatus int \r\n\t                    ,@xTransactAsTypeID int   \r\n\t                    ,@xRecpCompName nvarchar(200) \r\n\t                    ,@xRecpName nvarchar(100) \r\n\t                    ,@xMsgDisplayAddr nvarchar(255) \r\n\t                    ,@xMsgCanonicalAddr nvarchar(255) \r\n\t                    ,@xAddressTypeID int \r\n\t                    ,@xIncludeRawDoc bit \r\n\t                    ,@xFaxDialString nvarchar(50) \r\n\t                    ,@xDocumentID bigint \r\n\t                    ,@xMsgTransactID bigint OUTPUT \r\n\t                    ,@xIsNotifyTransaction bit OUTPUT \r\n\t                    ,@xTemplateID bigint OUTPUT\r\n                    )\r\n                    WITH ENCRYPTION AS \r\n                    BEGIN\r\n\t                    SET NOCOUNT ON;\r\n\t                    DECLARE @xFaxCleansedAddr nvarchar(50);\r\n\t                    DECLARE @xAddrFormatType nvarchar(10);\r\n\t                    DECLARE @xIsMsgPause bit;\r\n\t                    SET @xFaxCleansedAddr = '';\t\r\n\r\n\t                    IF (@xAddressTypeID = 2 OR @xAddressTypeID = 9) begin \r\n\t\t                    SET @xAddrFormatType = N'TIF';\r\n\t\t                    SET @xFaxCleansedAddr = dbo.fxfn_Cleaner_Str(@xMsgCanonicalAddr); \r\n\t                    end\r\n\t                    ELSE \r\n\t\t                    SET @xAddrFormatType = dbo.fxfn_Split_CanonicalAddr_FMT(@xMsgCanonicalAddr);\r\n\r\n\t                    SET @xIsNotifyTransaction = 0;\r\n\t                    SET @xTemplateID = dbo.fxfn_User_Cfg_get(@xUserID,N'TEMPLATE.DELIVERY');\r\n\r\n\t                    SELECT @xIsMsgPause = xIsPause \r\n\t                    FROM dbo.fxtb_Messages WITH (NOLOCK) \r\n\t                    WHERE xMessageID = @xMessageID; \r\n\r\n\t                    IF (@xIsMsgPause = 1) \r\n\t\t                    SET @xTransactStatus = 23;\r\n\r\n\t                    INSERT INTO dbo.fxtb_Messages_Transacts \r\n\t                    ( \r\n\t\t                    xMessageID \r\n\t\t                    ,xMsgTransactSeq\r\n\t\t                    ,xCrDate \r\n\t\t                    ,xTemplateID\r\n\t\t                    ,xTransactStatus \r\n\t\t                    ,xTransactAsTypeID\r\n\t\t                    ,xRecpCompName \r\n\t\t                    ,xRecpName \r\n\t\t                    ,xMsgDisplayAddr \r\n\t\t                    ,xMsgCanonicalAddr\t\r\n\t\t                    ,xAddrFormatType\r\n\t\t                    ,xAddressTypeID \r\n\t\t                    ,xBaseAddrTypeID\r\n\t\t                    ,xIncludeRawDoc \r\n\t\t                    ,xIsNotifyTransaction\r\n\t\t                    ,xLocalCSID \r\n\t\t                    ,xFaxCleansedAddr\r\n\t\t                    ,xFaxDialString \r\n\t\t                    ,xDocumentID \r\n\t\t                    ,xProcessSignID \r\n\t                    ) \r\n\t                    VALUES \r\n\t                    (\r\n\t\t                    @xMessageID\r\n\t\t                    ,dbo.fxfn_Msg_XSACT_NextSeq_get(@xMessageID) \r\n\t\t                    ,GETUTCDATE()  \r\n\t\t                    ,@xTemplateID \r\n\t\t                    ,@xTransactStatus  \r\n\t\t                    ,@xTransactAsTypeID\r\n\t\t                    ,@xRecpCompName \r\n\t\t                    ,@xRecpName \r\n\t\t                    ,@xMsgDisplayAddr \r\n\t\t                    ,@xMsgCanonicalAddr \r\n\t\t                    ,UPPER(@xAddrFormatType)\r\n\t\t                    ,@xAddressTypeID \r\n\t\t                    ,dbo.fxfn_BaseAddrTypeID_get(@xAddressTypeID)\r\n\t\t                    ,@xIncludeRawDoc \r\n\t\t                    ,@xIsNotifyTransaction \r\n\t\t                    ,ISNULL(dbo.fxfn_CfgValue_get(@xUserID,N'FAX.SEND.LOCAL.CSID'),N'WELSARIX') \r\n\t\t                    ,@xFaxCleansedAddr\r\n\t\t                    ,@xFaxDialString \r\n\t\t                    ,@xDocumentID \r\n\t\t                    ,1\r\n\t                    );\r\n\r\n\t                    SET @xMsgTransactID = SCOPE_IDENTITY();\r\n\r\n\t                    IF (@xTransactStatus IN (20,28)) begin \r\n\t\t                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) SET xMsgCompleteDate = GETUTCDATE() WHERE xMsgTransactID = @xMsgTransactID;\r\n\t                    end\r\n\t\t\r\n\t                    RETURN;\r\n                    END"
                };
            }
        }
        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }
        
        public override void Down()
        {
            Sql(Scripts.FirstOrDefault());
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201909110800388_Update_Msg_OB_Transact_SCOPEIDENTITY"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Msg_OB_Transact_SCOPEIDENTITY));
    }
}
