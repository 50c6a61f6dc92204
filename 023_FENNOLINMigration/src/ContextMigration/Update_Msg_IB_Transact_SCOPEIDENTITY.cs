namespace FENNOLIN.Migration.ContextMigration
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    using System.Linq;

    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Msg_IB_Transact_SCOPEIDENTITY : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        public IEnumerable<string> Scripts
        {
            get
            {
                return new string[] {
"ALTER PROCEDURE [dbo].[fxsp_Msg_IB_Transact_cr] \r\n                    (\r\n\t                    @xMessageID bigint   \r\n\t                    ,@xMsgDisplayAddr nvarchar(255)\r\n\t                    ,@xAddressTypeID int \r\n\t                    ,@xDocumentID bigint \r\n\t                    ,@xCrDate datetime \r\n\t                    ,@xPrevMsgID bigint \r\n\t                    ,@xMsgTransactID bigint OUTPUT \r\n                    )\r\n                    WITH ENCRYPTION AS \r\n                    BEGIN\r\n\t                    SET NOCOUNT ON;\r\n\t                    DECLARE @xRecpCompName nvarchar(200); \r\n\t                    DECLARE @xUserID bigint;\r\n\t                    DECLARE @xFaxCleansedAddr nvarchar(50);\r\n\r\n\t                    SET @xFaxCleansedAddr = N'';\r\n\r\n\t                    SELECT @xRecpCompName = c.xCompName\r\n\t                    FROM dbo.fxtb_Messages m WITH (NOLOCK) \r\n\t\t\t                    LEFT JOIN dbo.fxtb_Contacts c WITH (NOLOCK) ON (m.xUserID = c.xUserID AND c.xIsSelfContact = 1)\r\n\t                    WHERE m.xMessageID = @xMessageID;  \r\n\r\n\r\n\t                    IF (@xAddressTypeID = 2) begin \r\n\t\t                    SET @xFaxCleansedAddr = dbo.fxfn_Cleaner_Str(@xMsgDisplayAddr);\r\n\t                    end\r\n\r\n\t                    INSERT INTO [dbo].[fxtb_Messages_Transacts] \r\n\t                    ( \r\n\t\t                    xMessageID \r\n\t\t                    ,xMsgTransactSeq\r\n\t\t                    ,xCrDate \r\n\t\t                    ,xTransactStatus \r\n\t\t                    ,xMsgCompleteDate \r\n\t\t                    ,xTransactAsTypeID \r\n\t\t                    ,xRecpCompName \r\n\t\t                    ,xRecpName \r\n\t\t                    ,xMsgDisplayAddr \r\n\t\t                    ,xMsgCanonicalAddr\r\n\t\t                    ,xAddrFormatType\t\r\n\t\t                    ,xFaxCleansedAddr\r\n\t\t                    ,xAddressTypeID \r\n\t\t                    ,xBaseAddrTypeID  \r\n\t\t                    ,xIsNotifyTransaction\r\n\t\t                    ,xLocalCSID \r\n\t\t                    ,xDocumentID\r\n\t\t                    ,xProcessSignID\r\n\t                    ) \r\n\t                    VALUES \r\n\t                    (\r\n\t\t                    @xMessageID \r\n\t\t                    ,dbo.fxfn_Msg_XSACT_NextSeq_get(@xMessageID)\r\n\t\t                    ,@xCrDate \r\n\t\t                    ,8  \r\n\t\t                    ,@xCrDate\r\n\t\t                    ,301\r\n\t\t                    ,@xRecpCompName \r\n\t\t                    ,N'SYS-RECEIVE'\r\n\t\t                    ,@xMsgDisplayAddr \r\n\t\t                    ,@xMsgDisplayAddr \r\n\t\t                    ,N'TIF'\r\n\t\t                    ,@xFaxCleansedAddr\r\n\t\t                    ,@xAddressTypeID \r\n\t\t                    ,dbo.fxfn_BaseAddrTypeID_get(@xAddressTypeID)\r\n\t\t                    ,0\r\n\t\t                    ,N''\r\n\t\t                    ,@xDocumentID\r\n\t\t                    ,1\r\n\t                    );\r\n\r\n                        SET @xMsgTransactID = SCOPE_IDENTITY();\r\n\t                    \r\n                        IF (@xPrevMsgID > 0) begin \r\n\t\t                    SELECT @xUserID = ISNULL(xUserID,-1) FROM dbo.fxtb_Users WITH (NOLOCK) WHERE xUserName = N'SYS-RECEIVE'; \r\n\t\t                    INSERT INTO dbo.fxtb_Messages_Track_Rec (xMessageID, xUserID, xDomainID, xTrackCfgID, xDisplayLabel, xTrackValue, xIsRequired, xDictValueID)\r\n\t\t\t                    SELECT @xMessageID,@xUserID,dbo.fxfn_DomainID_get(@xUserID),xTrackCfgID,xDisplayLabel,xTrackValue,xIsRequired,xDictValueID \r\n\t\t\t                    FROM dbo.fxtb_Messages_Track_Rec WITH (NOLOCK) \r\n\t\t\t                    WHERE xMessageID = @xPrevMsgID;\r\n\t                    end\r\n\t                    ELSE begin \r\n\t\t                    IF (@xAddressTypeID = 11) begin \r\n\t\t\t                    UPDATE dbo.fxtb_Messages WITH (ROWLOCK) SET xSenderName = N'via Loopback Routing' WHERE xMessageID = @xMessageID AND (xSenderName IS NULL OR xSenderName = N'');\r\n\t\t                    end\r\n\t                    end\r\n\r\n\t                    RETURN;\r\n                    END"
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
            get { return "201909110836286_Update_Msg_IB_Transact_SCOPEIDENTITY"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Msg_IB_Transact_SCOPEIDENTITY));
    }
}
