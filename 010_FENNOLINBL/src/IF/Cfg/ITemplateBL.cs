using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    /// <summary>
    /// Message templates per domain, with their optional HTTP headers.
    /// </summary>
    public interface ITemplateBL {
		long Create(Template obj);
		void Update(Template obj);
		void Delete(long templateID);
		/// <summary>
		/// Moves a template to another domain, keeping its ID.
		/// </summary>
		void Move(long templateID, long newDomainID);
		void CreateHttpHeader(TemplateHTTPHeader obj);
		void UpdateHttpHeader(TemplateHTTPHeader obj);
		void DeleteHttpHeader(long id);
	}

	/// <summary>
	/// Names of the template components, grouped by delivery channel: e-mail, fax, HTTP, FTP, file
	/// and print.
	/// </summary>
	public enum ComptUsageRef { emailBorderText1, emailBorderText2, emailBorderTextLoc1, emailBorderTextLoc2, emailBorderText3, emailBorderText4, emailBorderTextLoc3, emailBorderTextLoc4, emailFrom, emailSubject, emailBody, emailImageFileName, emailBodyFormat, faxBorderText1, faxBorderText2, faxBorderTextLoc1, faxBorderTextLoc2, faxBorderText3, faxBorderText4, faxBorderTextLoc3, faxBorderTextLoc4, faxHeader, faxFooter, faxDialPrefix, faxDialSuffix, faxSubject, faxNote, faxCoverPage, faxImageFileName, faxPriority, faxRecipient, faxIsRaw, faxUserProfile, httpBorderText1, httpBorderText2, httpBorderTextLoc1, httpBorderTextLoc2, httpBorderText3, httpBorderText4, httpBorderTextLoc3, httpBorderTextLoc4, httpHeaders, httpQueryString, httpReportBody, httpImageQueryString, httpMethod, ftpBorderText1, ftpBorderText2, ftpBorderTextLoc1, ftpBorderTextLoc2, ftpBorderText3, ftpBorderText4, ftpBorderTextLoc3, ftpBorderTextLoc4, ftpTriggerFileName, ftpDocumentFileName, ftpReportFileName, ftpReportBody, fileBorderText1, fileBorderText2, fileBorderTextLoc1, fileBorderTextLoc2, fileBorderText3, fileBorderText4, fileBorderTextLoc3, fileBorderTextLoc4, fileDocumentFileName, fileReportFileName, fileReportBody, fileTriggerFileName, printBorderText1, printBorderText2, printBorderTextLoc1, printBorderTextLoc2, printBorderText3, printBorderText4, printBorderTextLoc3, printBorderTextLoc4, printBannerPageBody, printWith }
}
