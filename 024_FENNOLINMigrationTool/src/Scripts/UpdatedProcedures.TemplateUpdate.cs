/*
 * Supplies the SQL text that installs fxsp_Template_upd. That procedure edits an existing template
 * in place: it rewrites the header fields in dbo.fxtb_Templates and then overwrites xData on each
 * component row. It finds those component rows by template ID plus a usage reference string rather
 * than by sequence number. It inserts and deletes nothing, so it depends on the rows the create
 * procedure wrote. Name uniqueness is checked per domain before any change is made.
 */
namespace FENNOLIN.MigrationTool.Scripts
{
    public partial class UpdatedProcedures
    {
        /// <summary>
        /// Returns the full CREATE PROCEDURE script for the template update procedure as one
        /// string. The migration runner is expected to execute it as a single batch against the
        /// target database. The method builds nothing dynamically and takes no input. Every call
        /// yields the same text, so callers may cache it or compare it with the stored definition.
        /// Because the procedure is created encrypted, that stored definition cannot be read back
        /// from the server. This string is the only way to know what was deployed. Any change to
        /// parameters, keys or result codes here must be matched by the code that calls the
        /// procedure and by the code that creates the component rows it updates.
        /// </summary>
        public static string Template_upd()
        {

            // The procedure presets @xResultID to 950 and reads the current name for @xTemplateID.
            // The duplicate check runs only when the new name differs from the stored one, so
            // saving a template under its own name never yields 951. For example, renaming A to B
            // when B already exists in @xDomainID sets 951 and leaves every row untouched.
            // Otherwise, one transaction updates the header, including moving it to @xDomainID,
            // and then runs 79 UPDATE statements. Each of those sets xData where the template ID
            // and usage reference match. An UPDATE that matches no row changes nothing and raises
            // no error. Any exception rolls back all of it and sets 952.
            return @"CREATE PROCEDURE [dbo].[fxsp_Template_upd]
                    (
	                    @xTemplateID bigint 
	                    ,@xTemplateName nvarchar(50) 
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
                    ) 
                    WITH ENCRYPTION AS 
                    BEGIN 	
	                    DECLARE @xB4ChgTemplateName nvarchar(50);
	                    DECLARE @xTemplateNameAlreadyExist bit; 

	                    SET NOCOUNT ON;
	                    SET @xTemplateNameAlreadyExist = 0;	
	                    SET @xResultID = 950;

	                    SELECT @xB4ChgTemplateName = xTemplateName 
	                    FROM dbo.fxtb_Templates WITH (NOLOCK) 
	                    WHERE xTemplateID = @xTemplateID;

	                    IF (@xB4ChgTemplateName <> @xTemplateName) begin 
		                    SELECT @xTemplateNameAlreadyExist = 1 
		                    FROM dbo.fxtb_Templates WITH (NOLOCK) 
		                    WHERE xDomainID = @xDomainID AND xTemplateName = @xTemplateName; 
	
		                    IF (@xTemplateNameAlreadyExist = 1) 
			                    Set @xResultID = 951;
	                    end

	                    IF (@xTemplateNameAlreadyExist = 0) begin
		                    BEGIN TRY
		                    BEGIN TRANSACTION;
		                    UPDATE dbo.fxtb_Templates WITH (ROWLOCK) 
			                    SET xTemplateName = @xTemplateName 
				                    ,xTemplateDesc = @xTemplateDesc 
				                    ,xVisibilityID = @xVisibilityID
				                    ,xDomainID = @xDomainID
		                    WHERE xTemplateID = @xTemplateID;

		                    IF (@@ERROR <> 0) 
			                    SET @xResultID = 952;
	
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailFrom  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailFrom';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailSubject  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailSubject';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBody  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBody';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailImageFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailImageFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderText1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderText1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderText2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderText2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderTextLoc1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderTextLoc1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderTextLoc2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderTextLoc2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderText3   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderText3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderText4   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderText4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderTextLoc3  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderTextLoc3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBorderTextLoc4  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBorderTextLoc4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xEmailBodyFormat
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'emailBodyFormat';
		

		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxHeader  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxHeader';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxFooter  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxFooter';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxDialPrefix  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxDialPrefix';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxDialSuffix  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxDialSuffix';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxSubject  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxSubject';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxNote  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxNote';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxCoverPage  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxCoverpage';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxImageFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxImageFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxPriority   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxPriority';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxRecipient  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxRecipient';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxIsRaw   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxIsRaw';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxUserProfile   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxUserProfile';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderText1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderText1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderText2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderText2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderTextLoc1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderTextLoc1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderTextLoc2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderTextLoc2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderText3   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderText3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderText4   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderText4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderTextLoc3  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderTextLoc3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFaxBorderTextLoc4  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'faxBorderTextLoc4';		

		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpQueryString  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpQueryString';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpReportBody  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpReportBody';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpImageQueryString  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpImageQueryString';		
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpMethod  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpMethod';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderText1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderText1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderText2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderText2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderTextLoc1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderTextLoc1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderTextLoc2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderTextLoc2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderText3   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderText3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderText4   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderText4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderTextLoc3  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderTextLoc3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xHttpBorderTextLoc4  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'httpBorderTextLoc4';

		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpTriggerFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpTriggerFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpDocumentFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpDocumentFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpReportFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpReportFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpReportBody  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpReportBody';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderText1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderText1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderText2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderText2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderTextLoc1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderTextLoc1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderTextLoc2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderTextLoc2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderText3   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderText3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderText4   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderText4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderTextLoc3  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderTextLoc3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFtpBorderTextLoc4  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'ftpBorderTextLoc4';

		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileDocumentFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileDocumentFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileReportFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileReportFileName';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileReportBody  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileReportBody';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileTriggerFileName  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileTriggerFileName'; 
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderText1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderText1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderText2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderText2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderTextLoc1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderTextLoc1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderTextLoc2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderTextLoc2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderText3   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderText3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderText4   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderText4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderTextLoc3  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderTextLoc3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xFileBorderTextLoc4  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'fileBorderTextLoc4';

		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderText1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderText1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderText2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderText2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderTextLoc1  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderTextLoc1';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderTextLoc2  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderTextLoc2';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderText3   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderText3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderText4   
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderText4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderTextLoc3  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderTextLoc3';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBorderTextLoc4  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBorderTextLoc4';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintBannerPageBody  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printBannerPageBody';
		                    UPDATE dbo.fxtb_Templates_Raw_Compts WITH (ROWLOCK) SET xData = @xPrintWith  
		                    WHERE xTemplateID = @xTemplateID AND xUsageRef = N'printWith';
		                    COMMIT TRANSACTION;
		                    END TRY
		                    BEGIN CATCH
			                    IF (@@TRANCOUNT > 0)
				                    ROLLBACK TRANSACTION;
			                    SET @xResultID = 952;
		                    END CATCH
	                    end

	                    RETURN;
                    END";
        }
    }
}
