/*
 * Declares template writes and the ComptUsageRef enum that names template components. Templates
 * can be created, updated, deleted and moved to another domain. Their HTTP header rows have
 * separate create, update and delete calls. The enum holds two naming schemes side by side:
 * lowercase names grouped by channel (email, fax, http, ftp, file, print), then the mixed-case
 * names that follow the inner comment.
 */
using FENNOLIN.Entity.Cfg;

namespace FENNOLIN.BL.IF.Cfg {
    public interface ITemplateBL {
		/// <summary>
		/// Returns a long, the same type as the templateID that Delete and Move take.
		/// </summary>
		long Create(Template obj);
		void Update(Template obj);
		void Delete(long templateID);
		/// <summary>
		/// Move needs only the template ID and the target domain ID.
		/// </summary>
		void Move(long templateID, long newDomainID);
		/// <summary>
		/// HTTP headers are created and updated from a TemplateHTTPHeader object but deleted by a
		/// long id alone.
		/// </summary>
		void CreateHttpHeader(TemplateHTTPHeader obj);
		void UpdateHttpHeader(TemplateHTTPHeader obj);
		void DeleteHttpHeader(long id);
	}

	/// <summary>
	/// Members get implicit values from 0 in declaration order: emailBorderText1 is 0,
	/// faxBorderText1 is 13, printWith is 79 and Fax_Addr is 80. Inserting or reordering a member
	/// shifts the number of every member after it, which changes the meaning of any stored or
	/// compared numeric value. Each channel in the first group lists its eight border members in
	/// the same order: Text1, Text2, Loc1, Loc2, Text3, Text4, Loc3, Loc4.
	/// </summary>
	public enum ComptUsageRef { emailBorderText1, emailBorderText2, emailBorderTextLoc1, emailBorderTextLoc2, emailBorderText3, emailBorderText4, emailBorderTextLoc3, emailBorderTextLoc4, emailFrom, emailSubject, emailBody, emailImageFileName, emailBodyFormat, faxBorderText1, faxBorderText2, faxBorderTextLoc1, faxBorderTextLoc2, faxBorderText3, faxBorderText4, faxBorderTextLoc3, faxBorderTextLoc4, faxHeader, faxFooter, faxDialPrefix, faxDialSuffix, faxSubject, faxNote, faxCoverPage, faxImageFileName, faxPriority, faxRecipient, faxIsRaw, faxUserProfile, httpBorderText1, httpBorderText2, httpBorderTextLoc1, httpBorderTextLoc2, httpBorderText3, httpBorderText4, httpBorderTextLoc3, httpBorderTextLoc4, httpHeaders, httpQueryString, httpReportBody, httpImageQueryString, httpMethod, ftpBorderText1, ftpBorderText2, ftpBorderTextLoc1, ftpBorderTextLoc2, ftpBorderText3, ftpBorderText4, ftpBorderTextLoc3, ftpBorderTextLoc4, ftpTriggerFileName, ftpDocumentFileName, ftpReportFileName, ftpReportBody, fileBorderText1, fileBorderText2, fileBorderTextLoc1, fileBorderTextLoc2, fileBorderText3, fileBorderText4, fileBorderTextLoc3, fileBorderTextLoc4, fileDocumentFileName, fileReportFileName, fileReportBody, fileTriggerFileName, printBorderText1, printBorderText2, printBorderTextLoc1, printBorderTextLoc2, printBorderText3, printBorderText4, printBorderTextLoc3, printBorderTextLoc4, printBannerPageBody, printWith,
		// The service layer (027) names the fields by its screens: HTML_/Fax_/Http_/Ftp_/File_/Print_ when
		// it reads a template, its form fields (txt…, ddl…, ed…) when it saves one. Template.StoredUsageRef
		// (005) gives the stored name each stands for.
		Fax_Addr, Fax_BorderTxt1, Fax_BorderTxt2, Fax_BorderTxt3, Fax_BorderTxt4, Fax_BorderTxtLoc1, Fax_BorderTxtLoc2, Fax_BorderTxtLoc3, Fax_BorderTxtLoc4, Fax_CP, Fax_IncludeAtt, Fax_Note, Fax_Priority, Fax_Raw, Fax_SendUsingUsrProf, Fax_Subject, File_AttFileName, File_AttImageName, File_Body, File_BorderTxt1, File_BorderTxt2, File_BorderTxt3, File_BorderTxt4, File_BorderTxtLoc1, File_BorderTxtLoc2, File_BorderTxtLoc3, File_BorderTxtLoc4, Ftp_AttFileName, Ftp_AttImageName, Ftp_Body, Ftp_BorderTxt1, Ftp_BorderTxt2, Ftp_BorderTxt3, Ftp_BorderTxt4, Ftp_BorderTxtLoc1, Ftp_BorderTxtLoc2, Ftp_BorderTxtLoc3, Ftp_BorderTxtLoc4, HTML_AttImageName, HTML_Body, HTML_BodyFmt, HTML_BorderTxt1, HTML_BorderTxt2, HTML_BorderTxt3, HTML_BorderTxt4, HTML_BorderTxtLoc1, HTML_BorderTxtLoc2, HTML_BorderTxtLoc3, HTML_BorderTxtLoc4, HTML_SendFrom, HTML_Subject, Http_AttImageName, Http_Body, Http_BorderTxt1, Http_BorderTxt2, Http_BorderTxt3, Http_BorderTxt4, Http_BorderTxtLoc1, Http_BorderTxtLoc2, Http_BorderTxtLoc3, Http_BorderTxtLoc4, Http_Method, Http_Querystring, Print_BoilerplateBody, Print_BorderTxt1, Print_BorderTxt2, Print_BorderTxt3, Print_BorderTxt4, Print_BorderTxtLoc1, Print_BorderTxtLoc2, Print_BorderTxtLoc3, Print_BorderTxtLoc4, Print_PrintWith, ddlEmlBodyFormat, ddlEmlLocation, ddlEmlLocation2, ddlEmlLocation3, ddlEmlLocation4, ddlFaxCP, ddlFaxInclAtt, ddlFaxLocation, ddlFaxLocation2, ddlFaxLocation3, ddlFaxLocation4, ddlFaxPriority, ddlFaxSendRaw, ddlFaxSendUsrPro, ddlFileLocation, ddlFileLocation2, ddlFileLocation3, ddlFileLocation4, ddlFtpLocation, ddlFtpLocation2, ddlFtpLocation3, ddlFtpLocation4, ddlHttpLocation, ddlHttpLocation2, ddlHttpLocation3, ddlHttpLocation4, ddlHttpMethod, ddlPrintLocation, ddlPrintLocation2, ddlPrintLocation3, ddlPrintLocation4, ddlPrintWith, edEmlBody, txtDefaultArchived, txtDefaultDSText, txtDefaultRetryBp, txtDefaultSendNow, txtDestination, txtEmlBorderTxt, txtEmlBorderTxt2, txtEmlBorderTxt3, txtEmlBorderTxt4, txtEmlFrom, txtEmlImgFN, txtEmlSubject, txtFaxAddr, txtFaxBorderTxt, txtFaxBorderTxt2, txtFaxBorderTxt3, txtFaxBorderTxt4, txtFaxNotes, txtFaxSubject, txtFileBorderTxt, txtFileBorderTxt2, txtFileBorderTxt3, txtFileBorderTxt4, txtFileImgFN, txtFileReportBody, txtFileReportFN, txtFtpBorderTxt, txtFtpBorderTxt2, txtFtpBorderTxt3, txtFtpBorderTxt4, txtFtpImgFN, txtFtpReportBody, txtFtpReportFN, txtHttpBorderTxt, txtHttpBorderTxt2, txtHttpBorderTxt3, txtHttpBorderTxt4, txtHttpImgFN, txtHttpReportBody, txtHttpReportQS, txtHttpReportSuccessText, txtPrintBPBody, txtPrintBorderTxt, txtPrintBorderTxt2, txtPrintBorderTxt3, txtPrintBorderTxt4, txtSubCompartment }
}
