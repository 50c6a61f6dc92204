/*
 * Provides procedure and parameter names for four procedures as static string properties. The _cr
 * and _upd classes carry the same 85 names in the same order: four general ones, then six channel
 * groups (Email, Fax, Http, Ftp, File and Print), each with its own eight border names, and then
 * pResultID. _cr adds pTemplateID at the end, while _upd puts it first. The _mov and _rmv classes
 * need only the template id and pResultID, with _mov adding a target domain. Nothing links the
 * classes, so an edit to one list leaves the others unchanged.
 */
namespace FENNOLIN.DL.Lib.SP;

/// <summary>
/// Holds 86 parameter names besides SP_Name. Because they are static properties rather than const
/// fields, none can appear where C# demands a constant, such as attribute arguments, switch case
/// labels or optional parameter defaults.
/// </summary>
public static class SP_fxsp_Template_cr
{
    public static string SP_Name => "fxsp_Template_cr";
    public static string pTemplateName => "@xTemplateName";
    public static string pTemplateDesc => "@xTemplateDesc";
    public static string pVisibilityID => "@xVisibilityID";
    /// <summary>
    /// Same pDomainID text as in SP_fxsp_Template_upd, while SP_fxsp_Template_mov uses
    /// pMoveToDomainID for its domain instead.
    /// </summary>
    public static string pDomainID => "@xDomainID";
    /// <summary>
    /// The Email group has 13 names: four plain ones, eight border names and pEmailBodyFormat after
    /// them.
    /// </summary>
    public static string pEmailFrom => "@xEmailFrom";
    public static string pEmailSubject => "@xEmailSubject";
    public static string pEmailBody => "@xEmailBody";
    public static string pEmailImageFileName => "@xEmailImageFileName";
    /// <summary>
    /// Border names come as four numbered texts, each paired with a Loc of the same number, in the
    /// order Text1, Text2, Loc1, Loc2, Text3, Text4, Loc3, Loc4. All six channels repeat that
    /// layout, giving 48 border names in this class; for example, pFaxBorderText3 pairs with
    /// pFaxBorderTextLoc3.
    /// </summary>
    public static string pEmailBorderText1 => "@xEmailBorderText1";
    public static string pEmailBorderText2 => "@xEmailBorderText2";
    public static string pEmailBorderTextLoc1 => "@xEmailBorderTextLoc1";
    public static string pEmailBorderTextLoc2 => "@xEmailBorderTextLoc2";
    public static string pEmailBorderText3 => "@xEmailBorderText3";
    public static string pEmailBorderText4 => "@xEmailBorderText4";
    public static string pEmailBorderTextLoc3 => "@xEmailBorderTextLoc3";
    public static string pEmailBorderTextLoc4 => "@xEmailBorderTextLoc4";
    public static string pEmailBodyFormat => "@xEmailBodyFormat";
    /// <summary>
    /// The Fax group holds 12 plain names before its eight border names, 20 in all, the largest of
    /// the six channels.
    /// </summary>
    public static string pFaxHeader => "@xFaxHeader";
    public static string pFaxFooter => "@xFaxFooter";
    public static string pFaxDialPrefix => "@xFaxDialPrefix";
    public static string pFaxDialSuffix => "@xFaxDialSuffix";
    public static string pFaxSubject => "@xFaxSubject";
    public static string pFaxNote => "@xFaxNote";
    public static string pFaxCoverPage => "@xFaxCoverPage";
    public static string pFaxImageFileName => "@xFaxImageFileName";
    public static string pFaxPriority => "@xFaxPriority";
    public static string pFaxRecipient => "@xFaxRecipient";
    /// <summary>
    /// pFaxIsRaw is only a name: the class gives no type or size for it or any other parameter.
    /// </summary>
    public static string pFaxIsRaw => "@xFaxIsRaw";
    public static string pFaxUserProfile => "@xFaxUserProfile";
    public static string pFaxBorderText1 => "@xFaxBorderText1";
    public static string pFaxBorderText2 => "@xFaxBorderText2";
    public static string pFaxBorderTextLoc1 => "@xFaxBorderTextLoc1";
    public static string pFaxBorderTextLoc2 => "@xFaxBorderTextLoc2";
    public static string pFaxBorderText3 => "@xFaxBorderText3";
    public static string pFaxBorderText4 => "@xFaxBorderText4";
    public static string pFaxBorderTextLoc3 => "@xFaxBorderTextLoc3";
    public static string pFaxBorderTextLoc4 => "@xFaxBorderTextLoc4";
    /// <summary>
    /// The Http group has 13 names: four plain ones and eight border names, then pHttpHeaders,
    /// which, like pEmailBodyFormat, comes after the border block.
    /// </summary>
    public static string pHttpQueryString => "@xHttpQueryString";
    public static string pHttpReportBody => "@xHttpReportBody";
    public static string pHttpImageQueryString => "@xHttpImageQueryString";
    public static string pHttpMethod => "@xHttpMethod";
    public static string pHttpBorderText1 => "@xHttpBorderText1";
    public static string pHttpBorderText2 => "@xHttpBorderText2";
    public static string pHttpBorderTextLoc1 => "@xHttpBorderTextLoc1";
    public static string pHttpBorderTextLoc2 => "@xHttpBorderTextLoc2";
    public static string pHttpBorderText3 => "@xHttpBorderText3";
    public static string pHttpBorderText4 => "@xHttpBorderText4";
    public static string pHttpBorderTextLoc3 => "@xHttpBorderTextLoc3";
    public static string pHttpBorderTextLoc4 => "@xHttpBorderTextLoc4";
    public static string pHttpHeaders => "@xHttpHeaders";
    /// <summary>
    /// Ftp and File each hold 12 names with the same four suffixes (TriggerFileName,
    /// DocumentFileName, ReportFileName and ReportBody), but File lists TriggerFileName last.
    /// Declaration order has no effect on any value.
    /// </summary>
    public static string pFtpTriggerFileName => "@xFtpTriggerFileName";
    public static string pFtpDocumentFileName => "@xFtpDocumentFileName";
    public static string pFtpReportFileName => "@xFtpReportFileName";
    public static string pFtpReportBody => "@xFtpReportBody";
    public static string pFtpBorderText1 => "@xFtpBorderText1";
    public static string pFtpBorderText2 => "@xFtpBorderText2";
    public static string pFtpBorderTextLoc1 => "@xFtpBorderTextLoc1";
    public static string pFtpBorderTextLoc2 => "@xFtpBorderTextLoc2";
    public static string pFtpBorderText3 => "@xFtpBorderText3";
    public static string pFtpBorderText4 => "@xFtpBorderText4";
    public static string pFtpBorderTextLoc3 => "@xFtpBorderTextLoc3";
    public static string pFtpBorderTextLoc4 => "@xFtpBorderTextLoc4";
    public static string pFileDocumentFileName => "@xFileDocumentFileName";
    public static string pFileReportFileName => "@xFileReportFileName";
    public static string pFileReportBody => "@xFileReportBody";
    public static string pFileTriggerFileName => "@xFileTriggerFileName";
    public static string pFileBorderText1 => "@xFileBorderText1";
    public static string pFileBorderText2 => "@xFileBorderText2";
    public static string pFileBorderTextLoc1 => "@xFileBorderTextLoc1";
    public static string pFileBorderTextLoc2 => "@xFileBorderTextLoc2";
    public static string pFileBorderText3 => "@xFileBorderText3";
    public static string pFileBorderText4 => "@xFileBorderText4";
    public static string pFileBorderTextLoc3 => "@xFileBorderTextLoc3";
    public static string pFileBorderTextLoc4 => "@xFileBorderTextLoc4";
    /// <summary>
    /// The Print group opens with its eight border names and ends with pPrintBannerPageBody and
    /// pPrintWith, ten in all.
    /// </summary>
    public static string pPrintBorderText1 => "@xPrintBorderText1";
    public static string pPrintBorderText2 => "@xPrintBorderText2";
    public static string pPrintBorderTextLoc1 => "@xPrintBorderTextLoc1";
    public static string pPrintBorderTextLoc2 => "@xPrintBorderTextLoc2";
    public static string pPrintBorderText3 => "@xPrintBorderText3";
    public static string pPrintBorderText4 => "@xPrintBorderText4";
    public static string pPrintBorderTextLoc3 => "@xPrintBorderTextLoc3";
    public static string pPrintBorderTextLoc4 => "@xPrintBorderTextLoc4";
    public static string pPrintBannerPageBody => "@xPrintBannerPageBody";
    public static string pPrintWith => "@xPrintWith";
    /// <summary>
    /// pResultID and pTemplateID close the list. Apart from the four names at the top, they are the
    /// only names outside the channel groups: 4 + 80 + 2 = 86.
    /// </summary>
    public static string pResultID => "@xResultID";
    /// <summary>
    /// In SP_fxsp_Template_upd, SP_fxsp_Template_mov and SP_fxsp_Template_rmv, this same text comes
    /// first rather than last.
    /// </summary>
    public static string pTemplateID => "@xTemplateID";
}

/// <summary>
/// Repeats the 85 names of SP_fxsp_Template_cr with identical text and order, moving pTemplateID to
/// the front. Each class holds its own literals, so renaming a parameter in one leaves the other's
/// text as it was.
/// </summary>
public static class SP_fxsp_Template_upd
{
    public static string SP_Name => "fxsp_Template_upd";
    public static string pTemplateID => "@xTemplateID";
    public static string pTemplateName => "@xTemplateName";
    public static string pTemplateDesc => "@xTemplateDesc";
    public static string pVisibilityID => "@xVisibilityID";
    public static string pDomainID => "@xDomainID";
    /// <summary>
    /// The Email through Print groups below match SP_fxsp_Template_cr one for one, including the
    /// Text1, Text2, Loc1, Loc2 border order.
    /// </summary>
    public static string pEmailFrom => "@xEmailFrom";
    public static string pEmailSubject => "@xEmailSubject";
    public static string pEmailBody => "@xEmailBody";
    public static string pEmailImageFileName => "@xEmailImageFileName";
    public static string pEmailBorderText1 => "@xEmailBorderText1";
    public static string pEmailBorderText2 => "@xEmailBorderText2";
    public static string pEmailBorderTextLoc1 => "@xEmailBorderTextLoc1";
    public static string pEmailBorderTextLoc2 => "@xEmailBorderTextLoc2";
    public static string pEmailBorderText3 => "@xEmailBorderText3";
    public static string pEmailBorderText4 => "@xEmailBorderText4";
    public static string pEmailBorderTextLoc3 => "@xEmailBorderTextLoc3";
    public static string pEmailBorderTextLoc4 => "@xEmailBorderTextLoc4";
    public static string pEmailBodyFormat => "@xEmailBodyFormat";
    public static string pFaxHeader => "@xFaxHeader";
    public static string pFaxFooter => "@xFaxFooter";
    public static string pFaxDialPrefix => "@xFaxDialPrefix";
    public static string pFaxDialSuffix => "@xFaxDialSuffix";
    public static string pFaxSubject => "@xFaxSubject";
    public static string pFaxNote => "@xFaxNote";
    public static string pFaxCoverPage => "@xFaxCoverPage";
    public static string pFaxImageFileName => "@xFaxImageFileName";
    public static string pFaxPriority => "@xFaxPriority";
    public static string pFaxRecipient => "@xFaxRecipient";
    public static string pFaxIsRaw => "@xFaxIsRaw";
    public static string pFaxUserProfile => "@xFaxUserProfile";
    public static string pFaxBorderText1 => "@xFaxBorderText1";
    public static string pFaxBorderText2 => "@xFaxBorderText2";
    public static string pFaxBorderTextLoc1 => "@xFaxBorderTextLoc1";
    public static string pFaxBorderTextLoc2 => "@xFaxBorderTextLoc2";
    public static string pFaxBorderText3 => "@xFaxBorderText3";
    public static string pFaxBorderText4 => "@xFaxBorderText4";
    public static string pFaxBorderTextLoc3 => "@xFaxBorderTextLoc3";
    public static string pFaxBorderTextLoc4 => "@xFaxBorderTextLoc4";
    public static string pHttpQueryString => "@xHttpQueryString";
    public static string pHttpReportBody => "@xHttpReportBody";
    public static string pHttpImageQueryString => "@xHttpImageQueryString";
    public static string pHttpMethod => "@xHttpMethod";
    public static string pHttpBorderText1 => "@xHttpBorderText1";
    public static string pHttpBorderText2 => "@xHttpBorderText2";
    public static string pHttpBorderTextLoc1 => "@xHttpBorderTextLoc1";
    public static string pHttpBorderTextLoc2 => "@xHttpBorderTextLoc2";
    public static string pHttpBorderText3 => "@xHttpBorderText3";
    public static string pHttpBorderText4 => "@xHttpBorderText4";
    public static string pHttpBorderTextLoc3 => "@xHttpBorderTextLoc3";
    public static string pHttpBorderTextLoc4 => "@xHttpBorderTextLoc4";
    public static string pHttpHeaders => "@xHttpHeaders";
    public static string pFtpTriggerFileName => "@xFtpTriggerFileName";
    public static string pFtpDocumentFileName => "@xFtpDocumentFileName";
    public static string pFtpReportFileName => "@xFtpReportFileName";
    public static string pFtpReportBody => "@xFtpReportBody";
    public static string pFtpBorderText1 => "@xFtpBorderText1";
    public static string pFtpBorderText2 => "@xFtpBorderText2";
    public static string pFtpBorderTextLoc1 => "@xFtpBorderTextLoc1";
    public static string pFtpBorderTextLoc2 => "@xFtpBorderTextLoc2";
    public static string pFtpBorderText3 => "@xFtpBorderText3";
    public static string pFtpBorderText4 => "@xFtpBorderText4";
    public static string pFtpBorderTextLoc3 => "@xFtpBorderTextLoc3";
    public static string pFtpBorderTextLoc4 => "@xFtpBorderTextLoc4";
    /// <summary>
    /// The File group keeps the DocumentFileName, ReportFileName, ReportBody, TriggerFileName order
    /// of SP_fxsp_Template_cr.
    /// </summary>
    public static string pFileDocumentFileName => "@xFileDocumentFileName";
    public static string pFileReportFileName => "@xFileReportFileName";
    public static string pFileReportBody => "@xFileReportBody";
    public static string pFileTriggerFileName => "@xFileTriggerFileName";
    public static string pFileBorderText1 => "@xFileBorderText1";
    public static string pFileBorderText2 => "@xFileBorderText2";
    public static string pFileBorderTextLoc1 => "@xFileBorderTextLoc1";
    public static string pFileBorderTextLoc2 => "@xFileBorderTextLoc2";
    public static string pFileBorderText3 => "@xFileBorderText3";
    public static string pFileBorderText4 => "@xFileBorderText4";
    public static string pFileBorderTextLoc3 => "@xFileBorderTextLoc3";
    public static string pFileBorderTextLoc4 => "@xFileBorderTextLoc4";
    public static string pPrintBorderText1 => "@xPrintBorderText1";
    public static string pPrintBorderText2 => "@xPrintBorderText2";
    public static string pPrintBorderTextLoc1 => "@xPrintBorderTextLoc1";
    public static string pPrintBorderTextLoc2 => "@xPrintBorderTextLoc2";
    public static string pPrintBorderText3 => "@xPrintBorderText3";
    public static string pPrintBorderText4 => "@xPrintBorderText4";
    public static string pPrintBorderTextLoc3 => "@xPrintBorderTextLoc3";
    public static string pPrintBorderTextLoc4 => "@xPrintBorderTextLoc4";
    public static string pPrintBannerPageBody => "@xPrintBannerPageBody";
    public static string pPrintWith => "@xPrintWith";
    /// <summary>
    /// pResultID is last here because pTemplateID has moved to the top, leaving 86 names, the same
    /// count as SP_fxsp_Template_cr.
    /// </summary>
    public static string pResultID => "@xResultID";
}

/// <summary>
/// Three names: the template id, the target domain under pMoveToDomainID rather than pDomainID, and
/// pResultID.
/// </summary>
public static class SP_fxsp_Template_mov
{
    public static string SP_Name => "fxsp_Template_mov";
    public static string pTemplateID => "@xTemplateID";
    public static string pMoveToDomainID => "@xMoveToDomainID";
    public static string pResultID => "@xResultID";
}

/// <summary>
/// The shortest class here, with only pTemplateID and pResultID, both with the same text as in the
/// other three classes.
/// </summary>
public static class SP_fxsp_Template_rmv
{
    public static string SP_Name => "fxsp_Template_rmv";
    public static string pTemplateID => "@xTemplateID";
    public static string pResultID => "@xResultID";
}
