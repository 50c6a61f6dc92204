/*
 * Stores message templates and their custom HTTP headers by calling one stored procedure per
 * operation. Templates can be created, updated, removed and moved to another domain; headers can
 * be created, updated and removed. Each method puts its inputs into a DataParameterCollection,
 * runs the procedure through DbUtil.ExecuteSP with the base class's connection string, and reads
 * an integer result code from an output parameter into the _ResultID field. Create and Update turn
 * the template's component list into one named parameter per usage reference. An exception is
 * logged through LoggerManager and rethrown, and a finally block writes an action-trail entry
 * whenever _ResultID is positive, whether or not the call failed.
 */
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.DL.DC;
using FENNOLIN.DL.Lib.SP;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Log;
using System;
using System.Data;

namespace FENNOLIN.BL.Cfg
{
    /// <summary>
    /// _ConnStr, _UserID, _IPAddr and _ResultID are not declared here; they come from BaseBL.
    /// _ResultID is a field of the instance, not a local, so every operation on one instance writes
    /// the same slot, and each finally block reads the value that slot holds at that moment.
    /// </summary>
    public class TemplateBL : BaseBL, ITemplateBL
    {
        #region constructor
        /// <summary>
        /// Hands the acting user's ID, the client IP address and the connection string straight to
        /// BaseBL. Every method below reads them back as _UserID, _IPAddr and _ConnStr, both for
        /// the procedure call and for the action-trail entry that follows it.
        /// </summary>
        public TemplateBL(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr) { }
        #endregion constructor

        #region public operation

        /// <summary>
        /// Inserts a new template and returns its database identifier. The ID arrives through the
        /// pTemplateID output parameter and is written onto obj.TemplateID, so the caller's object
        /// and the return value match. If the procedure returns a blank ID, obj.TemplateID keeps
        /// the value it had on entry, and that value is returned.
        /// </summary>
        public long Create(Template obj)
        {
            // The whole sequence sits inside the try: building parameters, running the procedure
            // and converting outputs. A failed component lookup or conversion is therefore logged
            // and rethrown exactly like a database error.
            try
            {
                // Read once into a local so every lookup below searches the same component
                // collection. Every template field except name, description, visibility and domain
                // comes from this list rather than from a property of obj.
                var complist = obj.ComponentList;
                // Each component parameter is filled by finding the component whose UsageRef
                // equals the text ToString gives for the matching ComptUsageRef member, then
                // reading its Data. The Find result is used with no null check, so the list must
                // hold an entry for every usage reference named here. Name and description use
                // fixed sizes of 50 and 1000; every component string uses size -1. The last two
                // entries are output slots for the result code and the new template ID.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Template_cr.pTemplateName, obj.Name, DbType.String, 50),
                    new InputDataParameter(SP_fxsp_Template_cr.pTemplateDesc, obj.Desc, DbType.String, 1000),
                    new InputDataParameter(SP_fxsp_Template_cr.pVisibilityID, obj.VisibilityID, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Template_cr.pDomainID, obj.DomainID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailFrom, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailFrom.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailSubject, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailSubject.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailImageFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailImageFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pEmailBodyFormat, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBodyFormat.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxHeader, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxHeader.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxFooter, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxFooter.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxDialPrefix, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxDialPrefix.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxDialSuffix, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxDialSuffix.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxSubject, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxSubject.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxNote, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxNote.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxCoverPage, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxCoverPage.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxImageFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxImageFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxPriority, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxPriority.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxRecipient, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxRecipient.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxIsRaw, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxIsRaw.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxUserProfile, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxUserProfile.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFaxBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpHeaders, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpHeaders.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpQueryString, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpQueryString.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpReportBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpReportBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpImageQueryString, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpImageQueryString.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pHttpMethod, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpMethod.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpTriggerFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpTriggerFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpDocumentFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpDocumentFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpReportFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpReportFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFtpReportBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpReportBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileDocumentFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileDocumentFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileReportFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileReportFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileReportBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileReportBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileTriggerFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileTriggerFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pFileBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintBannerPageBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBannerPageBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_cr.pPrintWith, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printWith.ToString())).Data, DbType.String, -1),

                    new OutputDataParameter(SP_fxsp_Template_cr.pResultID, null, DbType.Int32),
                    new OutputDataParameter(SP_fxsp_Template_cr.pTemplateID, null, DbType.Int64)
                };
                // Runs the create procedure. The outputs are not a return value; they come back
                // through the same inPara collection, which is why the lines below look up values
                // in it by parameter name.
                DbUtil.ExecuteSP(SP_fxsp_Template_cr.SP_Name, inPara, _ConnStr);
                // Stores the procedure's result code on the instance first, because the finally
                // block uses it to decide whether to write the action trail. A code of 0 or less
                // means no trail entry is written.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_Template_cr.pResultID].Value);
                // Guards against a blank ID. The value's text is trimmed and tested, so a database
                // null (its ToString is empty) or whitespace leaves obj.TemplateID unchanged
                // instead of reaching Convert.ToInt64, which cannot convert a DBNull.
                if (!string.IsNullOrWhiteSpace(inPara[SP_fxsp_Template_cr.pTemplateID].Value.ToString().Trim()))
                {
                    // Writes the new identifier back onto the caller's object. For example, a
                    // returned 42 becomes obj.TemplateID = 42, and 42 is also what Create returns.
                    obj.TemplateID = Convert.ToInt64(inPara[SP_fxsp_Template_cr.pTemplateID].Value);
                }
            }
            catch (Exception ex)
            {
                // Logs under the template error group at Critical level, using the same connection
                // string as the failed call. For the same group, Update and Move log at Panic and
                // Delete logs at Warning.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Critical);
                // Rethrows the original exception with its stack trace intact, so callers still
                // see the failure after it has been logged. The finally block runs before the
                // exception leaves this method.
                throw;
            }
            finally
            {
                // Runs on success and on failure alike. Only a positive result code triggers the
                // trail entry: for example, 1 writes an entry, while 0 or -1 does not.
                if (_ResultID > 0)
                {
                    // Records the result code, the acting user, the template ID as text and the
                    // client IP. In this class the third argument is always an empty string.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.TemplateID.ToString(), _IPAddr);
                }
            }
            // Reached only when no exception was thrown. Returns the ID the procedure produced, or
            // obj's earlier TemplateID when the output came back blank.
            return obj.TemplateID;
        }
        /// <summary>
        /// Rewrites an existing template, identified by obj.TemplateID, with the same fields Create
        /// sends. It returns nothing and reads no ID back, so obj is not modified; the outcome
        /// shows only in _ResultID and in the action trail.
        /// </summary>
        public void Update(Template obj)
        {
            try
            {
                // Same component source as in Create. Every usage reference looked up below must
                // be present in this list, because each Find result is read with no null check.
                var complist = obj.ComponentList;
                // The parameter set matches Create's, with two differences: pTemplateID comes
                // first as the key of the row to change, and there is no output for a new ID. The
                // HTTP and FTP entries are listed in a different order than in Create, but each is
                // paired with its own named parameter constant. Only pResultID is returned.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Template_upd.pTemplateID, obj.TemplateID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_Template_upd.pTemplateName, obj.Name, DbType.String, 50),
                    new InputDataParameter(SP_fxsp_Template_upd.pTemplateDesc, obj.Desc, DbType.String, 1000),
                    new InputDataParameter(SP_fxsp_Template_upd.pVisibilityID, obj.VisibilityID, DbType.Int32),
                    new InputDataParameter(SP_fxsp_Template_upd.pDomainID, obj.DomainID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailFrom, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailFrom.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailSubject, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailSubject.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailImageFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailImageFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pEmailBodyFormat, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.emailBodyFormat.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxHeader, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxHeader.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxFooter, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxFooter.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxDialPrefix, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxDialPrefix.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxDialSuffix, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxDialSuffix.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxSubject, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxSubject.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxNote, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxNote.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxCoverPage, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxCoverPage.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxImageFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxImageFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxPriority, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxPriority.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxRecipient, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxRecipient.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxIsRaw, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxIsRaw.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxUserProfile, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxUserProfile.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFaxBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.faxBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpQueryString, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpQueryString.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpReportBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpReportBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpImageQueryString, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpImageQueryString.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpMethod, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpMethod.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pHttpHeaders, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.httpHeaders.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpTriggerFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpTriggerFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpDocumentFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpDocumentFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpReportFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpReportFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpReportBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpReportBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFtpBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.ftpBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileDocumentFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileDocumentFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileReportFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileReportFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileReportBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileReportBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileTriggerFileName, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileTriggerFileName.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pFileBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.fileBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderText1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderText2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderTextLoc1, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc1.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderTextLoc2, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc2.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderText3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderText4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderText4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderTextLoc3, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc3.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBorderTextLoc4, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBorderTextLoc4.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintBannerPageBody, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printBannerPageBody.ToString())).Data, DbType.String, -1),
                    new InputDataParameter(SP_fxsp_Template_upd.pPrintWith, complist.Find(c => c.UsageRef.Equals(ComptUsageRef.printWith.ToString())).Data, DbType.String, -1),

                    new OutputDataParameter(SP_fxsp_Template_upd.pResultID, null, DbType.Int32)
                };
                // Runs the update procedure with the same connection string. The only value that
                // comes back is the result code.
                DbUtil.ExecuteSP(SP_fxsp_Template_upd.SP_Name, inPara, _ConnStr);
                // Saved for the finally block. With no ID output, the procedure's verdict on the
                // change is carried only by this code.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_Template_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logs at Panic level in the template group, then rethrows the exception unchanged
                // so the caller sees the original failure.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Panic);
                throw;
            }
            finally
            {
                // Same positive-result rule as in Create. The trail entry uses the TemplateID the
                // caller supplied on obj.
                if (_ResultID > 0)
                {
                    // Records the update against obj.TemplateID, with the same argument layout as
                    // every other trail entry in this class.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.TemplateID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Removes a template by its identifier. It sends only the ID and gets back only a result
        /// code. Unlike the other template operations, its failures are logged at Warning level.
        /// </summary>
        public void Delete(long templateID)
        {
            try
            {
                // Two parameters only: the ID of the template to remove and the output slot for
                // the result code.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Template_rmv.pTemplateID, templateID, DbType.Int64),
                    new OutputDataParameter(SP_fxsp_Template_rmv.pResultID, null, DbType.Int32)
                };
                // Runs the removal procedure. Any error it raises goes straight to the catch
                // block, skipping the result-code read below.
                DbUtil.ExecuteSP(SP_fxsp_Template_rmv.SP_Name, inPara, _ConnStr);
                // Saved before the finally block checks it. If ExecuteSP throws, this assignment
                // does not happen.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_Template_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logs at Warning level, lower than Create's Critical and Update's Panic for the
                // same group, then rethrows.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Warning);
                throw;
            }
            finally
            {
                // Writes a trail entry only for a positive code. The entry uses the templateID
                // argument because this method receives no object.
                if (_ResultID > 0)
                {
                    // The templateID argument is converted to text for the trail entry, the same
                    // way the other methods convert their IDs.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, templateID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Moves a template to another domain by ID. The procedure receives the template and the
        /// target domain and returns only a result code, so nothing on the caller's side is
        /// updated; a Template object held elsewhere keeps its old DomainID.
        /// </summary>
        public void Move(long templateID, long newDomainID)
        {
            try
            {
                // The template to move, the domain to move it to, and the output slot for the
                // result code, in that order.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_Template_mov.pTemplateID, templateID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_Template_mov.pMoveToDomainID, newDomainID, DbType.Int64),
                    new OutputDataParameter(SP_fxsp_Template_mov.pResultID, null, DbType.Int32)
                };
                // Runs the move procedure. The result code comes back through the same collection.
                DbUtil.ExecuteSP(SP_fxsp_Template_mov.SP_Name, inPara, _ConnStr);
                // Saved for the finally block. A positive code is what triggers the trail entry
                // below.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_Template_mov.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logs at Panic level, the same level Update uses, then rethrows.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Panic);
                throw;
            }
            finally
            {
                // Same rule as the other operations: no trail entry unless the procedure returned
                // a positive code.
                if (_ResultID > 0)
                {
                    // The trail records the template ID but not newDomainID, so the target domain
                    // does not appear in this entry.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, templateID.ToString(), _IPAddr);
                }
            }
        }

        /// <summary>
        /// Adds one custom HTTP header, a key/value pair, to the template named by obj.TemplateID.
        /// Unlike Create, this method reads no identifier back, so obj is not modified, and the
        /// trail entry uses whatever ID the caller already set on it.
        /// </summary>
        public void CreateHttpHeader(TemplateHTTPHeader obj)
        {
            try
            {
                // The template link, the header key and the header value, each string with a size
                // of 4000, plus the output slot for the result code.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_CustomHeader_cr.pTemplateID, obj.TemplateID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_CustomHeader_cr.pKey, obj.Key, DbType.String, 4000),
                    new InputDataParameter(SP_fxsp_CustomHeader_cr.pValue, obj.Value, DbType.String, 4000),
                    new OutputDataParameter(SP_fxsp_CustomHeader_cr.pResultID, null, DbType.Int32)
                };
                // Runs the header-creation procedure. Its only output is the result code.
                DbUtil.ExecuteSP(SP_fxsp_CustomHeader_cr.SP_Name, inPara, _ConnStr);
                // Saved for the finally block, following the same pattern as the template
                // operations.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_CustomHeader_cr.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logs under the template error group at Critical level, the same level as every
                // header operation, then rethrows.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // Writes a trail entry only when the result code is positive.
                if (_ResultID > 0)
                {
                    // The trail records obj.ID, not obj.TemplateID, so the entry names the header
                    // rather than its template.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.ID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Changes the key and value of an existing header, found by its own ID rather than by its
        /// template. The template link is not sent, so a header cannot be moved to another template
        /// here.
        /// </summary>
        public void UpdateHttpHeader(TemplateHTTPHeader obj)
        {
            try
            {
                // The header ID as the key, the new key and value with a size of 4000 each, and
                // the output slot for the result code.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_CustomHeader_upd.pID, obj.ID, DbType.Int64),
                    new InputDataParameter(SP_fxsp_CustomHeader_upd.pKey, obj.Key, DbType.String, 4000),
                    new InputDataParameter(SP_fxsp_CustomHeader_upd.pValue, obj.Value, DbType.String, 4000),
                    new OutputDataParameter(SP_fxsp_CustomHeader_upd.pResultID, null, DbType.Int32)
                };
                // Runs the header-update procedure with the shared connection string.
                DbUtil.ExecuteSP(SP_fxsp_CustomHeader_upd.SP_Name, inPara, _ConnStr);
                // Saved for the finally block. No other output is read.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_CustomHeader_upd.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Logs at Critical level, matching the other header operations, then rethrows.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // Same positive-result check as every other operation in this class.
                if (_ResultID > 0)
                {
                    // Records the change against the header's own ID.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, obj.ID.ToString(), _IPAddr);
                }
            }
        }
        /// <summary>
        /// Deletes one custom header by its own ID. The template it belongs to is neither passed
        /// nor returned.
        /// </summary>
        public void DeleteHttpHeader(long id)
        {
            try
            {
                // Only the header ID and the output slot for the result code.
                DataParameterCollection inPara = new DataParameterCollection
                {
                    new InputDataParameter(SP_fxsp_CustomHeader_rmv.pID, id, DbType.Int64),
                    new OutputDataParameter(SP_fxsp_CustomHeader_rmv.pResultID, null, DbType.Int32)
                };
                // Runs the header-removal procedure. An exception here skips straight to the catch
                // block.
                DbUtil.ExecuteSP(SP_fxsp_CustomHeader_rmv.SP_Name, inPara, _ConnStr);
                // Saved before the finally block reads it to decide on the trail entry.
                _ResultID = Convert.ToInt32(inPara[SP_fxsp_CustomHeader_rmv.pResultID].Value);
            }
            catch (Exception ex)
            {
                // Header removal logs at Critical level, unlike template removal, which logs at
                // Warning.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TemplateOp, ErrorLevel.Critical);
                throw;
            }
            finally
            {
                // A trail entry is written only when the procedure reports a positive code.
                if (_ResultID > 0)
                {
                    // Records the removed header's ID as text, together with the acting user and
                    // the client IP.
                    LoggerManager.LogActionTrail(_ConnStr, _ResultID, _UserID, string.Empty, id.ToString(), _IPAddr);
                }
            }
        }
        #endregion public operation
    }
}
