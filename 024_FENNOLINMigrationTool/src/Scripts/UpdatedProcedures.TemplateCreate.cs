/*
 * Supplies the SQL text that installs fxsp_Template_cr. That procedure creates a template in two
 * stages: first a header row in dbo.fxtb_Templates, then one component row per channel field in
 * dbo.fxtb_Templates_Raw_Compts, all under a template ID drawn from fxsp_Sys_Seq_get. The C# side
 * only returns the verbatim string and does no formatting or substitution. The usage reference
 * names written here are the same keys the update procedure later matches on, so both scripts must
 * change together.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    /// <summary>
    /// Holds the SQL text of stored procedures whose definitions this migration tool installs in
    /// their changed form. Each static method returns one complete script and keeps no state, so
    /// the scripts can be fetched in any order. Running them in the right order against the
    /// database remains the job of the code that executes them.
    /// </summary>
    public partial class UpdatedProcedures
    {
        /// <summary>
        /// Returns the script unchanged on every call. Because it starts with CREATE PROCEDURE, SQL
        /// Server requires it to be the first statement of its own batch. It is also rejected if
        /// fxsp_Template_cr already exists, so the runner must drop any existing procedure before
        /// executing this text.
        /// </summary>
        public static string Template_cr()
        {
            // The procedure first presets its outputs: @xResultID to 953 and @xTemplateID to -1.
            // It then looks for the name only within @xDomainID, so the same name in another
            // domain does not block creation. If the name is taken, it sets 955 and writes
            // nothing, and the ID stays -1. Otherwise it draws the ID, inserts the header stamped
            // with GETUTCDATE(), and inserts 79 components: 13 email, 20 fax, 12 http, 12 ftp, 12
            // file and 10 print. Each component is keyed by address type 1 to 6 and a sequence
            // restarting at 1. Only emailBody gets extension HTML, and every xFlag is 0. Any error
            // rolls back and sets 954. The ID is drawn before TRY, so @xTemplateID still returns
            // it even when the rows were rolled back.
            return @"CREATE PROCEDURE [dbo].[fxsp_Template_cr]
                    ( 
	                    @xTemplateName nvarchar(50) 
	                    ,@xTemplateDesc nvarchar(100)
	                    ,@xVisibilityID int 
	                    ,@xDomainID bigint 
	                    ,@xEmailFrom nvarchar(max) 
	                    ,@xEmailSubject nvarchar(max) 
	                    ,@xEmailBody nvarchar(max) 
	                    ,@xEmailImageFileName nvarchar(max) 
	                    ,@xEmailBorderText1 nvarchar(max) 
	                    ,@xEmailBorderText2 nvarchar(max) 
	                    ,@xEmailBorderTextLoc1 nvarchar(max) 
	                    ,@xEmailBorderTextLoc2 nvarchar(max) 
	                    ,@xEmailBorderText3 nvarchar(max) 
	                    ,@xEmailBorderText4 nvarchar(max) 
	                    ,@xEmailBorderTextLoc3 nvarchar(max) 
	                    ,@xEmailBorderTextLoc4 nvarchar(max)	
	                    ,@xEmailBodyFormat nvarchar(max)
	                    ,@xFaxHeader nvarchar(max) 
	                    ,@xFaxFooter nvarchar(max) 
	                    ,@xFaxDialPrefix nvarchar(max) 
	                    ,@xFaxDialSuffix nvarchar(max) 
	                    ,@xFaxSubject nvarchar(max) 
	                    ,@xFaxNote nvarchar(max)
	                    ,@xFaxCoverPage nvarchar(max) 
	                    ,@xFaxImageFileName nvarchar(max) 
	                    ,@xFaxPriority nvarchar(10) 
	                    ,@xFaxRecipient nvarchar(max)
	                    ,@xFaxIsRaw nvarchar(2) 
	                    ,@xFaxUserProfile nvarchar(2) 
	                    ,@xFaxBorderText1 nvarchar(max) 
	                    ,@xFaxBorderText2 nvarchar(max) 
	                    ,@xFaxBorderTextLoc1 nvarchar(max) 
	                    ,@xFaxBorderTextLoc2 nvarchar(max) 
	                    ,@xFaxBorderText3 nvarchar(max) 
	                    ,@xFaxBorderText4 nvarchar(max) 
	                    ,@xFaxBorderTextLoc3 nvarchar(max) 
	                    ,@xFaxBorderTextLoc4 nvarchar(max)	
	                    ,@xHttpQueryString nvarchar(max) 
	                    ,@xHttpReportBody nvarchar(max) 
	                    ,@xHttpImageQueryString nvarchar(max) 
	                    ,@xHttpMethod nvarchar(5) 
	                    ,@xHttpBorderText1 nvarchar(max) 
	                    ,@xHttpBorderText2 nvarchar(max) 
	                    ,@xHttpBorderTextLoc1 nvarchar(max) 
	                    ,@xHttpBorderTextLoc2 nvarchar(max) 
	                    ,@xHttpBorderText3 nvarchar(max) 
	                    ,@xHttpBorderText4 nvarchar(max) 
	                    ,@xHttpBorderTextLoc3 nvarchar(max) 
	                    ,@xHttpBorderTextLoc4 nvarchar(max)	
	                    ,@xFtpTriggerFileName nvarchar(max) 
	                    ,@xFtpDocumentFileName nvarchar(max) 
	                    ,@xFtpReportFileName nvarchar(max) 
	                    ,@xFtpReportBody nvarchar(max) 
	                    ,@xFtpBorderText1 nvarchar(max) 
	                    ,@xFtpBorderText2 nvarchar(max) 
	                    ,@xFtpBorderTextLoc1 nvarchar(max) 
	                    ,@xFtpBorderTextLoc2 nvarchar(max) 
	                    ,@xFtpBorderText3 nvarchar(max) 
	                    ,@xFtpBorderText4 nvarchar(max) 
	                    ,@xFtpBorderTextLoc3 nvarchar(max) 
	                    ,@xFtpBorderTextLoc4 nvarchar(max)	
	                    ,@xFileDocumentFileName nvarchar(max) 
	                    ,@xFileReportFileName nvarchar(max) 
	                    ,@xFileReportBody nvarchar(max) 
	                    ,@xFileTriggerFileName nvarchar(max) 
	                    ,@xFileBorderText1 nvarchar(max) 
	                    ,@xFileBorderText2 nvarchar(max) 
	                    ,@xFileBorderTextLoc1 nvarchar(max) 
	                    ,@xFileBorderTextLoc2 nvarchar(max) 
	                    ,@xFileBorderText3 nvarchar(max) 
	                    ,@xFileBorderText4 nvarchar(max) 
	                    ,@xFileBorderTextLoc3 nvarchar(max) 
	                    ,@xFileBorderTextLoc4 nvarchar(max)
	                    ,@xPrintBorderText1 nvarchar(max) 
	                    ,@xPrintBorderText2 nvarchar(max) 
	                    ,@xPrintBorderTextLoc1 nvarchar(max) 
	                    ,@xPrintBorderTextLoc2 nvarchar(max) 
	                    ,@xPrintBorderText3 nvarchar(max) 
	                    ,@xPrintBorderText4 nvarchar(max) 
	                    ,@xPrintBorderTextLoc3 nvarchar(max) 
	                    ,@xPrintBorderTextLoc4 nvarchar(max) 
	                    ,@xPrintBannerPageBody nvarchar(max) 
	                    ,@xPrintWith nvarchar(10) 
	                    ,@xResultID int OUTPUT 
	                    ,@xTemplateID bigint OUTPUT 
                    )
                    WITH ENCRYPTION AS 
                    BEGIN 
	                    DECLARE @xTemplateNameExist bit;
	                    SET NOCOUNT ON;
	                    SET @xResultID = 953;
	                    SET @xTemplateNameExist = 0;
	                    SET @xTemplateID = -1;

	                    IF EXISTS (SELECT * FROM dbo.fxtb_Templates WITH (NOLOCK) WHERE xDomainID = @xDomainID AND xTemplateName = @xTemplateName) 
		                    SET @xTemplateNameExist = 1;

	                    IF (@xTemplateNameExist = 0) begin 
		                    EXECUTE [dbo].[fxsp_Sys_Seq_get] 14,1,@xTemplateID OUTPUT;

		                    BEGIN TRY
		                    BEGIN TRANSACTION;

		                    INSERT INTO dbo.fxtb_Templates 
		                    ( 
			                    xTemplateID
			                    ,xCrDate 
			                    ,xTemplateName 
			                    ,xTemplateDesc 
			                    ,xDomainID 
			                    ,xVisibilityID 
		                    ) 
		                    VALUES 
		                    (
			                    @xTemplateID 
			                    ,GETUTCDATE() 
			                    ,@xTemplateName 
			                    ,@xTemplateDesc 
			                    ,@xDomainID 
			                    ,@xVisibilityID 
		                    ); 

		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,1,N'emailFrom',N'TXT',@xEmailFrom,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,2,N'emailSubject',N'TXT',@xEmailSubject,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,3,N'emailBody',N'HTML',@xEmailBody,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,4,N'emailImageFileName',N'TXT',@xEmailImageFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,5,N'emailBorderText1',N'TXT',@xEmailBorderText1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,6,N'emailBorderText2',N'TXT',@xEmailBorderText2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,7,N'emailBorderTextLoc1',N'TXT',@xEmailBorderTextLoc1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,8,N'emailBorderTextLoc2',N'TXT',@xEmailBorderTextLoc2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,9,N'emailBorderText3',N'TXT',@xEmailBorderText3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,10,N'emailBorderText4',N'TXT',@xEmailBorderText4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,11,N'emailBorderTextLoc3',N'TXT',@xEmailBorderTextLoc3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,12,N'emailBorderTextLoc4',N'TXT',@xEmailBorderTextLoc4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,1,13,N'emailBodyFormat',N'TXT',@xEmailBodyFormat,0);
		
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,1,N'faxHeader',N'TXT',@xFaxHeader,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,2,N'faxFooter',N'TXT',@xFaxFooter,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,3,N'faxDialPrefix',N'TXT',@xFaxDialPrefix,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,4,N'faxDialSuffix',N'TXT',@xFaxDialSuffix,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,5,N'faxSubject',N'TXT',@xFaxSubject,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,6,N'faxNote',N'TXT',@xFaxNote,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,7,N'faxCoverPage',N'TXT',@xFaxCoverPage,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,8,N'faxImageFileName',N'TXT',@xFaxImageFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,9,N'faxPriority',N'TXT',@xFaxPriority,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,10,N'faxRecipient',N'TXT',@xFaxRecipient,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,11,N'faxIsRaw',N'TXT',@xFaxIsRaw,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,12,N'faxUserProfile',N'TXT',@xFaxUserProfile,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,13,N'faxBorderText1',N'TXT',@xFaxBorderText1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,14,N'faxBorderText2',N'TXT',@xFaxBorderText2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,15,N'faxBorderTextLoc1',N'TXT',@xFaxBorderTextLoc1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,16,N'faxBorderTextLoc2',N'TXT',@xFaxBorderTextLoc2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,17,N'faxBorderText3',N'TXT',@xFaxBorderText3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,18,N'faxBorderText4',N'TXT',@xFaxBorderText4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,19,N'faxBorderTextLoc3',N'TXT',@xFaxBorderTextLoc3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,2,20,N'faxBorderTextLoc4',N'TXT',@xFaxBorderTextLoc4,0);
		
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,1,N'httpQueryString',N'TXT',@xHttpQueryString,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,2,N'httpReportBody',N'TXT',@xHttpReportBody,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,3,N'httpImageQueryString',N'TXT',@xHttpImageQueryString,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,4,N'httpMethod',N'TXT',@xHttpMethod,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,5,N'httpBorderText1',N'TXT',@xHttpBorderText1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,6,N'httpBorderText2',N'TXT',@xHttpBorderText2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,7,N'httpBorderTextLoc1',N'TXT',@xHttpBorderTextLoc1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,8,N'httpBorderTextLoc2',N'TXT',@xHttpBorderTextLoc2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,9,N'httpBorderText3',N'TXT',@xHttpBorderText3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,10,N'httpBorderText4',N'TXT',@xHttpBorderText4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,11,N'httpBorderTextLoc3',N'TXT',@xHttpBorderTextLoc3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,3,12,N'httpBorderTextLoc4',N'TXT',@xHttpBorderTextLoc4,0);
		
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,1,N'ftpTriggerFileName',N'TXT',@xFtpTriggerFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,2,N'ftpDocumentFileName',N'TXT',@xFtpDocumentFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,3,N'ftpReportFileName',N'TXT',@xFtpReportFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,4,N'ftpReportBody',N'TXT',@xFtpReportBody,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,5,N'ftpBorderText1',N'TXT',@xFtpBorderText1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,6,N'ftpBorderText2',N'TXT',@xFtpBorderText2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,7,N'ftpBorderTextLoc1',N'TXT',@xFtpBorderTextLoc1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,8,N'ftpBorderTextLoc2',N'TXT',@xFtpBorderTextLoc2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,9,N'ftpBorderText3',N'TXT',@xFtpBorderText3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,10,N'ftpBorderText4',N'TXT',@xFtpBorderText4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,11,N'ftpBorderTextLoc3',N'TXT',@xFtpBorderTextLoc3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,4,12,N'ftpBorderTextLoc4',N'TXT',@xFtpBorderTextLoc4,0);
		
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,1,N'fileDocumentFileName',N'TXT',@xFileDocumentFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,2,N'fileReportFileName',N'TXT',@xFileReportFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,3,N'fileReportBody',N'TXT',@xFileReportBody,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,4,N'fileTriggerFileName',N'TXT',@xFileTriggerFileName,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,5,N'fileBorderText1',N'TXT',@xFileBorderText1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,6,N'fileBorderText2',N'TXT',@xFileBorderText2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,7,N'fileBorderTextLoc1',N'TXT',@xFileBorderTextLoc1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,8,N'fileBorderTextLoc2',N'TXT',@xFileBorderTextLoc2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,9,N'fileBorderText3',N'TXT',@xFileBorderText3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,10,N'fileBorderText4',N'TXT',@xFileBorderText4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,11,N'fileBorderTextLoc3',N'TXT',@xFileBorderTextLoc3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,5,12,N'fileBorderTextLoc4',N'TXT',@xFileBorderTextLoc4,0);
		
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,1,N'printBorderText1',N'TXT',@xPrintBorderText1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,2,N'printBorderText2',N'TXT',@xPrintBorderText2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,3,N'printBorderTextLoc1',N'TXT',@xPrintBorderTextLoc1,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,4,N'printBorderTextLoc2',N'TXT',@xPrintBorderTextLoc2,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,5,N'printBorderText3',N'TXT',@xPrintBorderText3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,6,N'printBorderText4',N'TXT',@xPrintBorderText4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,7,N'printBorderTextLoc3',N'TXT',@xPrintBorderTextLoc3,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,8,N'printBorderTextLoc4',N'TXT',@xPrintBorderTextLoc4,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,9,N'printBannerPageBody',N'TXT',@xPrintBannerPageBody,0);
		                    INSERT INTO dbo.fxtb_Templates_Raw_Compts (xTemplateID, xAddressTypeID, xComptSeq, xUsageRef, xFileExtension, xData, xFlag) VALUES (@xTemplateID,6,10,N'printWith',N'TXT',@xPrintWith,0);

		                    IF (@@ERROR <> 0) 
			                    SET @xResultID = 954;

		                    COMMIT TRANSACTION;
		                    END TRY
		                    BEGIN CATCH
			                    IF (@@TRANCOUNT > 0) ROLLBACK TRANSACTION;
			                    SET @xResultID = 954;
		                    END CATCH
	                    end
	                    ELSE begin 
		                    SET @xResultID = 955;
	                    end

	                    RETURN;
                    END";
        }
    }
}
