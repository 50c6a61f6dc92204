using FENNOLIN.Migration.Helper;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Linq;
using System.Resources;

namespace FENNOLIN.Migration.ContextMigration
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.0-30225")]
    public sealed class Update_Transact_Owner_Cr : DbMigration, IMigrationUpdate, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Update_Transact_Owner_Cr));

        public IEnumerable<string> Scripts
        {
            get
            {
                return new string[] {
                    @"ALTER PROCEDURE [dbo].[fxsp_Msg_OB_Transact_cr] 
                    (
	                    @xUserID bigint 
	                    ,@xMessageID bigint 
	                    ,@xTransactStatus int 
	                    ,@xTransactAsTypeID int   
	                    ,@xRecpCompName nvarchar(200) 
	                    ,@xRecpName nvarchar(100) 
	                    ,@xMsgDisplayAddr nvarchar(255) 
	                    ,@xMsgCanonicalAddr nvarchar(255) 
	                    ,@xAddressTypeID int 
	                    ,@xIncludeRawDoc bit 
	                    ,@xFaxDialString nvarchar(50) 
	                    ,@xDocumentID bigint 
	                    ,@xMsgTransactID bigint OUTPUT 
	                    ,@xIsNotifyTransaction bit OUTPUT 
	                    ,@xTemplateID bigint OUTPUT
                    )
                    WITH ENCRYPTION AS 
                    BEGIN
	                    SET NOCOUNT ON;
	                    DECLARE @xFaxCleansedAddr nvarchar(50);
	                    DECLARE @xAddrFormatType nvarchar(10);
	                    DECLARE @xIsMsgPause bit;
	                    SET @xFaxCleansedAddr = '';	

	                    IF (@xAddressTypeID = 2 OR @xAddressTypeID = 9) begin 
		                    SET @xAddrFormatType = N'TIF';
		                    SET @xFaxCleansedAddr = dbo.fxfn_Cleaner_Str(@xMsgCanonicalAddr); 
	                    end
	                    ELSE 
		                    SET @xAddrFormatType = dbo.fxfn_Split_CanonicalAddr_FMT(@xMsgCanonicalAddr);

	                    SET @xIsNotifyTransaction = 0;
	                    SET @xTemplateID = dbo.fxfn_User_Cfg_get(@xUserID,N'TEMPLATE.DELIVERY');

	                    SELECT @xIsMsgPause = xIsPause 
	                    FROM dbo.fxtb_Messages WITH (NOLOCK) 
	                    WHERE xMessageID = @xMessageID; 

	                    IF (@xIsMsgPause = 1) 
		                    SET @xTransactStatus = 23;

	                    INSERT INTO dbo.fxtb_Messages_Transacts 
	                    ( 
		                    xMessageID 
		                    ,xMsgTransactSeq
		                    ,xCrDate 
		                    ,xTemplateID
		                    ,xTransactStatus 
		                    ,xTransactAsTypeID
		                    ,xRecpCompName 
		                    ,xRecpName 
		                    ,xMsgDisplayAddr 
		                    ,xMsgCanonicalAddr	
		                    ,xAddrFormatType
		                    ,xAddressTypeID 
		                    ,xBaseAddrTypeID
		                    ,xIncludeRawDoc 
		                    ,xIsNotifyTransaction
		                    ,xLocalCSID 
		                    ,xFaxCleansedAddr
		                    ,xFaxDialString 
		                    ,xDocumentID 
		                    ,xProcessSignID 
	                    ) 
	                    VALUES 
	                    (
		                    @xMessageID
		                    ,dbo.fxfn_Msg_XSACT_NextSeq_get(@xMessageID) 
		                    ,GETUTCDATE()  
		                    ,@xTemplateID 
		                    ,@xTransactStatus  
		                    ,@xTransactAsTypeID
		                    ,@xRecpCompName 
		                    ,@xRecpName 
		                    ,@xMsgDisplayAddr 
		                    ,@xMsgCanonicalAddr 
		                    ,UPPER(@xAddrFormatType)
		                    ,@xAddressTypeID 
		                    ,dbo.fxfn_BaseAddrTypeID_get(@xAddressTypeID)
		                    ,@xIncludeRawDoc 
		                    ,@xIsNotifyTransaction 
		                    ,ISNULL(dbo.fxfn_CfgValue_get(@xUserID,N'FAX.SEND.LOCAL.CSID'),N'WELSARIX') 
		                    ,@xFaxCleansedAddr
		                    ,@xFaxDialString 
		                    ,@xDocumentID 
		                    ,1
	                    );

	                    SET @xMsgTransactID = SCOPE_IDENTITY();

	                    IF (@xTransactStatus IN (20,28)) begin 
		                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) SET xMsgCompleteDate = GETUTCDATE() WHERE xMsgTransactID = @xMsgTransactID;
	                    end
		
	                    RETURN;
                    END"
                };
            }
        }

        string IMigrationMetadata.Id
        {
            get { return "201810290415286_Update_Transact_Owner_Cr"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            Sql(Scripts.FirstOrDefault());
        }
        
        public override void Down()
        {
            Sql(@"ALTER PROCEDURE [dbo].[fxsp_Msg_OB_Transact_cr] 
                    (
	                    @xUserID bigint 
	                    ,@xMessageID bigint 
	                    ,@xTransactStatus int 
	                    ,@xTransactAsTypeID int   
	                    ,@xRecpCompName nvarchar(200) 
	                    ,@xRecpName nvarchar(100) 
	                    ,@xMsgDisplayAddr nvarchar(255) 
	                    ,@xMsgCanonicalAddr nvarchar(255) 
	                    ,@xAddressTypeID int 
	                    ,@xIncludeRawDoc bit 
	                    ,@xFaxDialString nvarchar(50) 
	                    ,@xDocumentID bigint 
	                    ,@xMsgTransactID bigint OUTPUT 
	                    ,@xIsNotifyTransaction bit OUTPUT 
	                    ,@xTemplateID bigint OUTPUT
                    )
                    WITH ENCRYPTION AS 
                    BEGIN
	                    SET NOCOUNT ON;
	                    DECLARE @xFaxCleansedAddr nvarchar(50);
	                    DECLARE @xAddrFormatType nvarchar(10);
	                    DECLARE @xIsMsgPause bit;
	                    SET @xFaxCleansedAddr = '';	

	                    IF (@xAddressTypeID = 2 OR @xAddressTypeID = 9) begin 
		                    SET @xAddrFormatType = N'TIF';
		                    SET @xFaxCleansedAddr = dbo.fxfn_Cleaner_Str(@xMsgCanonicalAddr); 
	                    end
	                    ELSE 
		                    SET @xAddrFormatType = dbo.fxfn_Split_CanonicalAddr_FMT(@xMsgCanonicalAddr);

	                    SET @xIsNotifyTransaction = 0;
	                    SET @xTemplateID = dbo.fxfn_User_Cfg_get(@xUserID,N'TEMPLATE.DELIVERY');

	                    SELECT @xIsMsgPause = xIsPause 
	                    FROM dbo.fxtb_Messages WITH (NOLOCK) 
	                    WHERE xMessageID = @xMessageID; 

	                    IF (@xIsMsgPause = 1) 
		                    SET @xTransactStatus = 23;

	                    INSERT INTO dbo.fxtb_Messages_Transacts 
	                    ( 
		                    xMessageID 
		                    ,xMsgTransactSeq
		                    ,xCrDate 
		                    ,xTemplateID
		                    ,xTransactStatus 
		                    ,xTransactAsTypeID
		                    ,xRecpCompName 
		                    ,xRecpName 
		                    ,xMsgDisplayAddr 
		                    ,xMsgCanonicalAddr	
		                    ,xAddrFormatType
		                    ,xAddressTypeID 
		                    ,xBaseAddrTypeID
		                    ,xIncludeRawDoc 
		                    ,xIsNotifyTransaction
		                    ,xLocalCSID 
		                    ,xFaxCleansedAddr
		                    ,xFaxDialString 
		                    ,xDocumentID 
		                    ,xProcessSignID 
	                    ) 
	                    VALUES 
	                    (
		                    @xMessageID
		                    ,dbo.fxfn_Msg_XSACT_NextSeq_get(@xMessageID) 
		                    ,GETUTCDATE()  
		                    ,@xTemplateID 
		                    ,@xTransactStatus  
		                    ,@xTransactAsTypeID
		                    ,@xRecpCompName 
		                    ,@xRecpName 
		                    ,@xMsgDisplayAddr 
		                    ,@xMsgCanonicalAddr 
		                    ,UPPER(@xAddrFormatType)
		                    ,@xAddressTypeID 
		                    ,dbo.fxfn_BaseAddrTypeID_get(@xAddressTypeID)
		                    ,@xIncludeRawDoc 
		                    ,@xIsNotifyTransaction 
		                    ,ISNULL(dbo.fxfn_CfgValue_get(@xUserID,N'FAX.SEND.LOCAL.CSID'),N'WELSARIX') 
		                    ,@xFaxCleansedAddr
		                    ,@xFaxDialString 
		                    ,@xDocumentID 
		                    ,1
	                    );

	                    SET @xMsgTransactID = @@IDENTITY;

	                    IF (@xTransactStatus IN (20,28)) begin 
		                    UPDATE dbo.fxtb_Messages_Transacts WITH (ROWLOCK) SET xMsgCompleteDate = GETUTCDATE() WHERE xMsgTransactID = @xMsgTransactID;
	                    end
		
	                    RETURN;
                    END", false, null);
        }
    }
}
