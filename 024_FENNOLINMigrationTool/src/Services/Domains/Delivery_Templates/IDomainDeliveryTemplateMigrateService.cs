/*
 * Declares the delivery template migrator and an enum of per-transport template usage keys. The
 * interface joins the shared migrate and retrieve contracts for DeliveryTemplate with a
 * domain-level migrate call, a separate domain-level cleanup call and two lookups that turn a
 * UserConfig into a numeric link id.
 */
using System.Threading.Tasks;
using GARTEVIO6Migration = FENNOLIN.MigrationTool.Models;

namespace FENNOLIN.MigrationTool.Services.Domains.Delivery_Templates {

    /// <summary>
    /// Holds 80 members in six transport blocks: email (13), fax (20), http (13), ftp (12), file
    /// (12) and print (10). Each block has eight border entries, in the order BorderText1,
    /// BorderText2, BorderTextLoc1, BorderTextLoc2, BorderText3, BorderText4, BorderTextLoc3,
    /// BorderTextLoc4. Members take implicit values from 0 in declaration order, so
    /// emailBorderText1 is 0, faxBorderText1 is 13, httpBorderText1 is 33, ftpBorderText1 is 46,
    /// fileBorderText1 is 58, printBorderText1 is 70 and printWith is 79. Inserting or reordering a
    /// member shifts the value of every member after it.
    /// </summary>
    internal enum ComptUsageRef {
        emailBorderText1,
        emailBorderText2,
        emailBorderTextLoc1,
        emailBorderTextLoc2,
        emailBorderText3,
        emailBorderText4,
        emailBorderTextLoc3,
        emailBorderTextLoc4,
        emailFrom,
        emailSubject,
        emailBody,
        emailImageFileName,
        emailBodyFormat,
        faxBorderText1,
        faxBorderText2,
        faxBorderTextLoc1,
        faxBorderTextLoc2,
        faxBorderText3,
        faxBorderText4,
        faxBorderTextLoc3,
        faxBorderTextLoc4,
        faxHeader,
        faxFooter,
        faxDialPrefix,
        faxDialSuffix,
        faxSubject,
        faxNote,
        faxCoverPage,
        faxImageFileName,
        faxPriority,
        faxRecipient,
        faxIsRaw,
        faxUserProfile,
        httpBorderText1,
        httpBorderText2,
        httpBorderTextLoc1,
        httpBorderTextLoc2,
        httpBorderText3,
        httpBorderText4,
        httpBorderTextLoc3,
        httpBorderTextLoc4,
        httpHeaders,
        httpQueryString,
        httpReportBody,
        httpImageQueryString,
        httpMethod,
        ftpBorderText1,
        ftpBorderText2,
        ftpBorderTextLoc1,
        ftpBorderTextLoc2,
        ftpBorderText3,
        ftpBorderText4,
        ftpBorderTextLoc3,
        ftpBorderTextLoc4,
        ftpTriggerFileName,
        ftpDocumentFileName,
        ftpReportFileName,
        ftpReportBody,
        fileBorderText1,
        fileBorderText2,
        fileBorderTextLoc1,
        fileBorderTextLoc2,
        fileBorderText3,
        fileBorderText4,
        fileBorderTextLoc3,
        fileBorderTextLoc4,
        fileDocumentFileName,
        fileReportFileName,
        fileReportBody,
        fileTriggerFileName,
        printBorderText1,
        printBorderText2,
        printBorderTextLoc1,
        printBorderTextLoc2,
        printBorderText3,
        printBorderText4,
        printBorderTextLoc3,
        printBorderTextLoc4,
        printBannerPageBody,
        printWith,
    }

    internal interface IDomainDeliveryTemplateMigrateService : IMigrateService<GARTEVIO6Migration.DeliveryTemplate>, IRetrieve<GARTEVIO6Migration.DeliveryTemplate> {
        Task<MigrationResponse> MigrateAsync(GARTEVIO6Migration.Domain domain);
        /// <summary>
        /// Returns a long link id for the given UserConfig. The overload below also takes the
        /// Domain.
        /// </summary>
        Task<long> FindLinkIdAsync(GARTEVIO6Migration.UserConfig config);
        Task<long> FindLinkIdAsync(GARTEVIO6Migration.Domain domain, GARTEVIO6Migration.UserConfig config);
        /// <summary>
        /// A separate domain-level call from MigrateAsync that also returns a MigrationResponse.
        /// </summary>
        Task<MigrationResponse> MigrateCleanupAsync(GARTEVIO6Migration.Domain domain);
    }
}
