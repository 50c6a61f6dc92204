/*
 * Synchronizes local users with the users read from an external directory profile, then offers
 * admin-only save and delete operations for track configs, track dictionaries, dictionary entries
 * and black list subscriptions. ExecuteSync reads the directory users once and sorts each one by
 * its UserID. A matched user is updated and a new one is added, subject to the profile's sync
 * mode. After that, users the directory reports as deleted are ignored, inactivated or deleted, as
 * the profile's delete handling says. Simulation only reads, logs and counts, while a full run
 * also writes users, configs and inbound routes, keeps a sync record and appends a text log
 * through SaveADLog. Every public method rejects role IDs above 2 and turns unexpected exceptions
 * into GARTEVIOException with a fixed code.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Linq;
using System.Text;
using System.Web;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.IF.Dir;
using FENNOLIN.BL.IF.Doc;
using FENNOLIN.BL.IF.Fax;
using FENNOLIN.BL.IF.Log;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Entity;
using FENNOLIN.Entity.AD;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Data;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Identity;
using FENNOLIN.Entity.Log;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.Network.IO;
using FENNOLIN.Secure;
using Polly;

namespace FENNOLIN.BP
{
    /// <summary>
    /// Admin manager class to manage administration related operations
    /// </summary>
    public partial class AdminManager : DirManager, IAdminManager
    {
        /// <summary>
        /// Executes a AD sync by connecting to external AD server and retrieve all directory users data from there, and sync with WelsaRix user data
        /// </summary>
        /// <param name="extProfile">external profile</param>
        /// <param name="collaborator">Identity Collaborator</param>
        /// <param name="isSimulate">flag that indicates whether it's sync simulation</param>
        /// <param name="isAuto">flag that indicates whether it's auto triggered sync</param>
        /// <returns>AD sync result</returns>
        private SyncResult ExecuteSync(IIdentityCollaborator collaborator, ExtProfile extProfile, Boolean isSimulate, Boolean isAuto)
        {
            // Collects every sync message in processing order. The same list is passed by ref into
            // SyncIBRoute, written to the daily file by SaveADLog and returned in the result, so
            // the order of Add calls is the order readers see.
            List<SyncLog> logList = new List<SyncLog>();
            // Each user that succeeds adds to processedCount and to exactly one of added, updated,
            // inactivated or deleted. A per-user exception adds to abortedCount. A disabled mode
            // or the Ignore handling adds to skippedCount. A deleted user whose DeleteUserHandle
            // matches none of the three handled values gets no counter at all.
            Int32 addedCount = 0, abortedCount = 0, deletedCount = 0, skippedCount = 0, processedCount = 0, updatedCount = 0, inactivatedCount = 0;

            IExtProfileBL extProfileBL = ProviderBL.CreateExtProfileProvider(_UserID, _IPAddress, _ConnStr);
            Boolean hasError = false;
            String errInfo = String.Empty;
            float proc = 0;
            // syncID stays 0 in simulation. It is only read inside the !isSimulate branches, so no
            // sync record is touched.
            Int64 syncID = 0;
            // UTC start time. It is used both for ProcessingTime and for the start stamp written
            // by SaveADLog.
            var startTime = DateTime.UtcNow;

            logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("-Sync Directory [{0}] Begins-", isSimulate ? "Simulation" : "Full Execution")));

            // Only a full execution creates a sync record. Its ID is later set to COMPLETED or
            // FAILED, so a simulation leaves no record behind.
            if (!isSimulate)
            {
                syncID = extProfileBL.CreateSyncRecord(extProfile, isAuto);
            }

            try
            {
                List<User> deletedUserList = new List<User>();
                // The out parameter replaces the freshly created deletedUserList. Users flagged as
                // deleted come back separately from the active list and are handled only after the
                // main loop.
                List<ADUser> adUserList = GetADUserList(extProfile, String.Empty, 0, false, out deletedUserList).ADUserList;
                // The domain name is looked up once for the profile's domain and used in every log
                // line of the main loop. It is later overwritten per deleted user.
                String domainName = Retrieval.GetDomainName(extProfile.DomainID, _ConnStr);
                Int32 totalListCount = adUserList.Count;

                for (Int32 i = 0; i < totalListCount; i++)
                {
                    // loop user processing
                    ADUser adUsr = adUserList[i];
                    // The log names the directory user before any work starts, so a user that
                    // aborts still shows which entry was being processed.
                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("processing directory user: {0}[{1}]", adUsr.ADUserName, adUsr.SyncObjectID)));
                    // Stamps the profile's domain on each directory user before it is saved.
                    adUsr.DomainID = extProfile.DomainID;

                    // A UserID above 0 means the directory user is already matched to a local
                    // user. Zero or less means it must be added.
                    if (adUsr.UserID > 0)
                    {
                        // update existing user
                        if (extProfile.SyncMode == (Int32)ADSyncMode.UpdatingOnly || extProfile.SyncMode == (Int32)ADSyncMode.Full)
                        {
                            // The local name is kept before the rename below, so every log line of
                            // this user shows the name it had before the sync.
                            String usrName = adUsr.UserName;
                            logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("updating welsarix user: {0}[{1}] in domain {2}", usrName, adUsr.ADUserName, domainName)));
                            try
                            {
                                if (!isSimulate)
                                {
                                    // Nullable .Value throws if the profile has no IsExtAuthOn
                                    // value. The per-user catch then counts the user as aborted
                                    // and the loop moves on.
                                    adUsr.IsExternalAuth = extProfile.IsExtAuthOn.Value ? 1 : 0;
                                    // Renames only when the directory name is not blank and
                                    // differs after trimming. For example, "jdoe " and "jdoe"
                                    // compare equal, so no rename happens. A null ADUserName or
                                    // UserName throws here, and the user is counted as aborted.
                                    if (!string.IsNullOrWhiteSpace(adUsr.ADUserName.Trim()) && !(adUsr.ADUserName.Trim().Equals(adUsr.UserName.Trim())))
                                    {
                                        adUsr.UserName = adUsr.ADUserName;
                                    }
                                    // The user record is saved before its config, because
                                    // SaveADUserConfig keys the config rows by adUsr.UserID.
                                    SaveUsr(adUsr, adUsr.UserContact.AddressList, true, collaborator);
                                    SaveADUserConfig(adUsr);
                                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("welsarix user {0}[{1} - {2}]updated", usrName, adUsr.ADUserName, adUsr.UserID)));
                                }

                                // Route sync runs in simulation too. SyncIBRoute then only logs
                                // the computed digits and saves nothing.
                                if (extProfile.ExistUserInboundRouteHandle == (Int32)ADUserInboundRouteHandle.WelsaRixInboundRouting)
                                {
                                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("setting inbound fax route for user {0} in domain {1}", usrName, domainName)));
                                    // With create set to false, SyncIBRoute first looks up the
                                    // existing route by SyncObjectID and falls back to creating
                                    // one if none is found.
                                    SyncIBRoute(adUsr, extProfile.Priority.Value, extProfile.PrefixAppend, extProfile.MaxLength.Value, false, isSimulate, ref logList);
                                }

                                // These lines are reached only if every step above succeeded. A
                                // partial failure, such as a saved user whose route sync then
                                // fails, is counted as aborted and not as updated.
                                updatedCount++;
                                processedCount++;
                                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("completing update of directory user {0} in domain {1}", usrName, domainName)));
                            }
                            catch (GARTEVIOException ex)
                            {
                                // A GARTEVIOException reports its Description and any other
                                // exception its Message. Either way the user is counted once as
                                // aborted, and the loop goes on with the next directory user.
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in updating welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", usrName, adUsr.UserID), domainName, ex.Description)));
                                abortedCount++;
                            }
                            catch (System.Exception ex)
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in updating welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", usrName, adUsr.UserID), domainName, ex.Message)));
                                abortedCount++;
                            }
                        }
                        else
                        {
                            logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("skipping update of directory user {0}[{1}]. update mode disabled.", adUsr.ADUserName, adUsr.UserName)));
                            skippedCount++;
                        }
                    }
                    else
                    {
                        // add new user
                        if (extProfile.SyncMode == (Int32)ADSyncMode.AddingOnly || extProfile.SyncMode == (Int32)ADSyncMode.Full)
                        {
                            try
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("adding directory user: {0} in domain {1}", adUsr.ADUserName, domainName)));
                                if (!isSimulate)
                                {
                                    adUsr.IsExternalAuth = extProfile.IsExtAuthOn.Value ? 1 : 0;
                                    // A new local user takes the directory name as its user name
                                    // and the profile's default password.
                                    adUsr.UserName = adUsr.ADUserName;
                                    adUsr.PasswordX = extProfile.DefaultUserPassword;
                                    // Same order as the update branch: the user is saved before
                                    // the config that uses its UserID.
                                    SaveUsr(adUsr, adUsr.UserContact.AddressList, true, collaborator);
                                    SaveADUserConfig(adUsr);
                                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("welsarix user {0}[{1}] created", adUsr.UserName, adUsr.UserID)));
                                }

                                if (extProfile.NewUserInboundRouteHandle == (Int32)ADUserInboundRouteHandle.WelsaRixInboundRouting)
                                {
                                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("setting inbound fax route for user {0} in domain {1}", adUsr.UserName, domainName)));
                                    // Here create is true, so SyncIBRoute skips the lookup of an
                                    // existing route.
                                    SyncIBRoute(adUsr, extProfile.Priority.Value, extProfile.PrefixAppend, extProfile.MaxLength.Value, true, isSimulate, ref logList);
                                }
                                // Adding counts as added and processed only when every call in the
                                // try completed.
                                addedCount++;
                                processedCount++;
                                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("completing add of directory user {0} in domain {1}", adUsr.UserName, domainName)));
                            }
                            catch (GARTEVIOException ex)
                            {
                                // Add errors name the user by directory name and SyncObjectID,
                                // because no local user ID may exist yet.
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in adding welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", adUsr.ADUserName, adUsr.SyncObjectID), domainName, ex.Description)));
                                abortedCount++;
                            }
                            catch (System.Exception ex)
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in adding welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", adUsr.ADUserName, adUsr.SyncObjectID), domainName, ex.Message)));
                                abortedCount++;
                            }
                        }
                        else
                        {
                            logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("skipping add of directory user {0}[{1}]. add mode disabled.", adUsr.ADUserName, adUsr.SyncObjectID)));
                            skippedCount++;
                        }
                    }
                }

                // Deleted directory users are handled after all active users. Each one costs its
                // own domain name lookup, because they can belong to other domains.
                foreach (User deletedUsr in deletedUserList)
                {
                    domainName = Retrieval.GetDomainName(deletedUsr.DomainID, _ConnStr);
                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("deleted directory user {0} in domain {1}", deletedUsr.UserName, domainName)));

                    // Handling of deleted users uses the same mode gate as updates, so AddingOnly
                    // mode skips them all.
                    if (extProfile.SyncMode == (Int32)ADSyncMode.UpdatingOnly || extProfile.SyncMode == (Int32)ADSyncMode.Full)
                    {
                        // Ignore only logs the user and counts it as skipped, with nothing
                        // written.
                        if (extProfile.DeleteUserHandle == (Int32)ADUserDeleteHandle.Ignore)
                        {
                            logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("ignore deleted directory user {0} in domain {1}", deletedUsr.UserName, domainName)));
                            skippedCount++;
                        }
                        else if (extProfile.DeleteUserHandle == (Int32)ADUserDeleteHandle.Inactivation)
                        {
                            try
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("inactivating welsarix user {0} in domain {1}", deletedUsr.UserName, domainName)));
                                if (!isSimulate)
                                {
                                    // Inactivation saves the user as inactive with an empty
                                    // contact address list. It then switches off the user's
                                    // inbound routes of type UserDefinedTerminal.
                                    deletedUsr.IsUserActive = 0;
                                    SaveUsr(deletedUsr, new List<ContactAddress>(), true, collaborator);
                                    SetUserIBRouteStatus(deletedUsr.UserID, (Int32)DestinationType.UserDefinedTerminal, false);
                                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("welsarix user {0}[{1}] from domain {2} inactivated", deletedUsr.UserName, deletedUsr.UserID, domainName)));
                                }
                                // The counters rise in simulation too, so a simulation reports
                                // what a full run would have done.
                                inactivatedCount++;
                                processedCount++;
                            }
                            catch (GARTEVIOException ex)
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in inactivating welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", deletedUsr.UserName, deletedUsr.UserID), domainName, ex.Description)));
                                abortedCount++;
                            }
                            catch (System.Exception ex)
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in inactivating welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", deletedUsr.UserName, deletedUsr.UserID), domainName, ex.Message)));
                                abortedCount++;
                            }
                        }
                        else if (extProfile.DeleteUserHandle == (Int32)ADUserDeleteHandle.Deletion)
                        {
                            try
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("deleting welsarix user {0} in domain {1}", deletedUsr.UserName, domainName)));
                                if (!isSimulate)
                                {
                                    // The external identity is deleted only when the collaborator
                                    // finds it and the user ID is above 10000. The local user is
                                    // deleted whether or not that branch ran.
                                    IdentityResult<UserIdentity> identResult = collaborator.IsUserExist(deletedUsr);
                                    if (identResult.IsSuccess && identResult.Result != null && deletedUsr.UserID > 10000L)
                                    {
                                        collaborator.DeleteIdentity(identResult.Result);
                                    }
                                    // This runs after the identity removal, so a failing identity
                                    // delete leaves the local user in place and the user counts as
                                    // aborted.
                                    DeleteUserList(new List<Int64>() { deletedUsr.UserID });
                                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("welsarix user {0}[{1} from domain {2} deleted", deletedUsr.UserName, deletedUsr.UserID, domainName)));
                                }
                                // Deletion counts as deleted and processed only once both removals
                                // above have returned without an exception.
                                deletedCount++;
                                processedCount++;
                            }
                            catch (GARTEVIOException ex)
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in deleting welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", deletedUsr.UserName, deletedUsr.UserID), domainName, ex.Description)));
                                abortedCount++;
                            }
                            catch (System.Exception ex)
                            {
                                logList.Add(new SyncLog(SyncLogLevel.Error, string.Format("error in deleting welsarix user {0} in domain {1} : {2}", string.Format("{0}[{1}]", deletedUsr.UserName, deletedUsr.UserID), domainName, ex.Message)));
                                abortedCount++;
                            }
                        }
                    }
                    else
                    {
                        logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("skipping deleted directory user {0} in domain {1}. update mode disabled.", deletedUsr.UserName, domainName)));
                        skippedCount++;
                    }
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AD, isSimulate ? ErrorLevel.SIMULATION : ErrorLevel.ERROR);
                hasError = true;
                if (!isSimulate)
                {
                    errInfo = ex.Description;
                    extProfileBL.UpdateSyncRecord(syncID, (Int32)SyncStatus.FAILED, errInfo);
                    this.SaveADLog(extProfile, new SyncResult() { ErrorInfo = errInfo, LogList = logList }, isAuto, startTime, DateTime.UtcNow);
                }
                // The original GARTEVIOException is rethrown unchanged, so callers see its own
                // code and description.
                throw;
            }
            catch (System.Exception ex)
            {
                // Non-GARTEVIOException failures are always logged at ERROR level, even in
                // simulation.
                hasError = true;
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AD, ErrorLevel.ERROR);
                if (!isSimulate)
                {
                    errInfo = ex.Message;
                    extProfileBL.UpdateSyncRecord(syncID, (Int32)SyncStatus.FAILED, errInfo);
                    this.SaveADLog(extProfile, new SyncResult() { ErrorInfo = errInfo, LogList = logList }, isAuto, startTime, DateTime.UtcNow);
                }
                // Wraps the error with code 2008005 for a simulation or 2008006 for a full run,
                // keeping the original as the inner exception.
                throw new GARTEVIOException(isSimulate ? 2008005 : 2008006, isSimulate ? "Failed to sync simulation!" : "Failed to execute full sync!", ex);
            }

            var endTime = DateTime.UtcNow;

            // The end marker is added only on the success path. Failed runs log without it.
            logList.Add(new SyncLog(SyncLogLevel.Info, "-Sync Directory Ends-"));

            // Elapsed wall time in seconds. For example, a run lasting one and a half minutes
            // gives 90.0.
            proc = (float)(endTime - startTime).TotalSeconds;

            // On this path errInfo is still empty. That makes SaveADLog write every log entry and
            // total instead of a single error line.
            SyncResult adSyncResult = new SyncResult() { ErrorInfo = errInfo, LogList = logList, ProcessingTime = proc, TotalAbortedUsers = abortedCount, TotalAddedUsers = addedCount, TotalDeletedUsers = deletedCount, TotalInactivatedUsers = inactivatedCount, TotalProcessedUsers = processedCount, TotalSkippedUsers = skippedCount, TotalUpdatedUsers = updatedCount };

            // Per-user failures do not mark the sync record failed. They show up only in
            // TotalAbortedUsers and in the error entries of the log.
            if (!isSimulate)
            {
                extProfileBL.UpdateSyncRecord(syncID, hasError ? (Int32)SyncStatus.FAILED : (Int32)SyncStatus.COMPLETED, errInfo);
                this.SaveADLog(extProfile, adSyncResult, isAuto, startTime, endTime);
            }

            return adSyncResult;
        }

        /// <summary>
        /// Saves user config data for a specific user
        /// </summary>
        /// <param name="adUsr">AD user object</param>
        private void SaveADUserConfig(ADUser adUsr)
        {
            // Both values come from the directory user. A blank value means that setting is left
            // alone, because no config row is added for it.
            String coverPageMapped = adUsr.CoverPage;
            String priorityMapped = adUsr.Priority;
            List<UserConfig> usrConfigList = new List<UserConfig>();

            if (!string.IsNullOrWhiteSpace(coverPageMapped))
            {
                var docBL = ProviderBL.CreateDocRetrProvider(_ConnStr);
                // The cover page is found by name first. Only if no document has that name is the
                // value parsed as a document ID. For example, "123" with no document named "123"
                // leads to GetDocByID(123). A non-numeric name that matches nothing leaves
                // coverPage null.
                Document coverPage = docBL.GetDocByName(coverPageMapped);
                Int64 coverPageID = 0L;
                if (null == coverPage) // support value mapping to coverpage name or id, prefer using name
                {
                    if (Int64.TryParse(coverPageMapped, out coverPageID))
                    {
                        coverPage = docBL.GetDocByID(coverPageID);
                    }
                }

                // The document is accepted only if its visibility lies strictly between Self and
                // Restricted and its type is CoverPage. Any other document is skipped without a
                // log entry or error.
                if (null != coverPage && coverPage.VisibilityID > (Int32)DocumentVisibility.Self && coverPage.VisibilityID < (Int32)DocumentVisibility.Restricted && coverPage.DocTypeID == (Int32)FENNOLIN.Entity.SDK.DocumentType.CoverPage)
                {
                    // The config stores the document's ID, even when the directory value was a
                    // name.
                    usrConfigList.Add(new UserConfig() { UserID = adUsr.UserID, ConfigID = "USER.DEFAULT.COVER.PAGE", ConfigValue = coverPage.DocumentID.ToString() });
                }
            }

            if (!string.IsNullOrWhiteSpace(priorityMapped))
            {
                // The priority string is stored exactly as mapped, with no parsing or range check.
                usrConfigList.Add(new UserConfig() { UserID = adUsr.UserID, ConfigID = "QUEUE.PRIORITY", ConfigValue = priorityMapped });
            }

            // This is called even when the list is empty, for example when both values are blank
            // or the cover page was rejected.
            SaveUserConfigList(usrConfigList);
        }

        /// <summary>
        /// Saves result of a AD sync to database
        /// </summary>
        /// <param name="pro">external profile</param>
        /// <param name="result">AD sync result</param>
        /// <param name="isAuto">flag that indicates whether this AD sync is triggered automatically</param>
        /// <param name="startDt">AD sync start time</param>
        /// <param name="endDt">AD sync end time</param>
        private void SaveADLog(ExtProfile pro, SyncResult result, Boolean isAuto, DateTime startDt, DateTime endDt)
        {
            // Every failure is caught and logged at WARN level. A broken log file therefore never
            // fails or aborts the sync that called this method.
            try
            {
                StringBuilder logBuilder = new StringBuilder();
                // startDt and endDt arrive as UTC and are printed with the default DateTime
                // format, with no zone marker.
                logBuilder.AppendLine(string.Format("AD Sync start: {0}", startDt));
                logBuilder.AppendLine(string.Format("Type: {0}", isAuto ? "AUTO" : "NORMAL"));
                logBuilder.AppendLine(string.Format("Domain ID: {0}", pro.DomainID));

                // Only runs without ErrorInfo get the detailed entries and the totals. A failed
                // run gets a single Error line between the start and end stamps.
                if (String.IsNullOrWhiteSpace(result.ErrorInfo))
                {
                    foreach (SyncLog logEntry in result.LogList)
                    {
                        logBuilder.AppendLine(string.Format("[{0}] {1}", logEntry.LogLevel, logEntry.Message));
                    }

                    logBuilder.AppendLine(string.Format("Directory users aborted (exception): {0}", result.TotalAbortedUsers));
                    logBuilder.AppendLine(string.Format("Directory users processed: {0}", result.TotalProcessedUsers));
                    logBuilder.AppendLine(string.Format("Directory users skipped (unmatched): {0}", result.TotalSkippedUsers));
                    logBuilder.AppendLine(string.Format("WelsaRix users added: {0}", result.TotalAddedUsers));
                    logBuilder.AppendLine(string.Format("WelsaRix users deleted: {0}", result.TotalDeletedUsers));
                    logBuilder.AppendLine(string.Format("WelsaRix users inactivated: {0}", result.TotalInactivatedUsers));
                    logBuilder.AppendLine(string.Format("WelsaRix users updated: {0}", result.TotalUpdatedUsers));
                    logBuilder.AppendLine(string.Format("Total processing time: {0} sec", result.ProcessingTime));
                }
                else
                {
                    logBuilder.AppendLine(string.Format("Error: {0}", result.ErrorInfo));
                }

                logBuilder.AppendLine(string.Format("AD Sync End: {0}", endDt));
                // A blank line separates runs that are appended to the same file.
                logBuilder.AppendLine();

                // One file per local calendar day, named in yyyyMMdd form under ADLog. All runs on
                // the same day append to it, even though the stamps inside are UTC.
                String syncFile = string.Format("ADLog\\{0}.log", DateTime.Today.ToString("yyyyMMdd"));
                String syncFilePath = new AppServer().MapPath(syncFile, true);

                using (FileManager fileManager = new FileManager())
                {
                    System.Int32 bytesWritten = 0;
                    // AppendFile signals failure by returning false. Its Error text is thrown so
                    // that the catch below logs it at WARN.
                    if (!fileManager.AppendFile(syncFilePath, logBuilder.ToString(), out bytesWritten))
                    {
                        throw new System.Exception(fileManager.Error);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.AD, ErrorLevel.WARN);
            }
        }

        /// <summary>
        /// Sets user inbound route status (active or inactive) for a specific user
        /// </summary>
        /// <param name="userID">user id</param>
        /// <param name="destType">destination type</param>
        /// <param name="isActive">flag that indicates whether inbound route is active</param>
        private void SetUserIBRouteStatus(Int64 userID, Int32 destType, Boolean isActive)
        {
            // A new route rule provider is created on every call, bound to the current user, IP
            // address and connection string.
            IRouteRule routeRuleBL = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _ConnStr);
            routeRuleBL.UpdateInboundStatus(userID, destType, isActive);
        }

        /// <summary>
        /// Synchronizes inbound route for a specific user
        /// </summary>
        /// <param name="adUsr">AD user object</param>
        /// <param name="routePriority">route priority</param>
        /// <param name="routePrefix">route prefix</param>
        /// <param name="routeMaxLength">route maximum length</param>
        /// <param name="create">flag that indicates whether it's creating inbound route</param>
        /// <param name="isSimulate">flag that indicates whether it's sync simulation</param>
        /// <param name="logList">list of sync logs</param>
        private void SyncIBRoute(ADUser adUsr, Int32 routePriority, String routePrefix, Int32 routeMaxLength, Boolean create, Boolean isSimulate, ref List<SyncLog> logList)
        {
            IBRoute ibRoute = null;
            
            // Updates first look for an existing route tied to the directory object. If there is
            // none, the call switches to creating one, so an update can still produce a new route.
            if (!create)
            {
                ibRoute = Retrieval.GetIBRouteBySyncObjID(adUsr.SyncObjectID, _ConnStr);
                if (null == ibRoute)
                {
                    create = true;
                }
            }

            String routeDigits = adUsr.RoutingDigits;
            // Blank routing digits produce no new route. They only deactivate an existing one in
            // the branch further down.
            if (!string.IsNullOrWhiteSpace(routeDigits))
            {
                Int32 length = 0;
                // Only the rightmost routeMaxLength characters are kept. For example, "5551234"
                // with max 4 gives length 3, then Substring(3) gives "1234", and prefix "9" gives
                // "91234". A max of 0 or less keeps all digits, and digits shorter than the max
                // are clamped to start at 0.
                if (routeMaxLength > 0)
                {
                    length = routeDigits.Length - routeMaxLength;
                    if (length < 0)
                    {
                        length = 0;
                    }
                }

                // Trim runs after the cut, so trailing spaces count toward the length. For
                // example, "1234 " with max 4 keeps "234 " and then trims it to "234".
                routeDigits = String.Format("{0}{1}", routePrefix, routeDigits.Substring(length).Trim());

                // The route rule compares the message's routing digits token with the computed
                // digits.
                string routeByString = String.Format("{0} = {1}", "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$", routeDigits);
                // The computed digits are logged even in simulation, which makes this line the
                // main output of a simulated route sync.
                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("inbound route for user {0}[{1}] : {2}", adUsr.UserName, adUsr.UserID, routeDigits)));
                if (!isSimulate)
                {
                    if (create)
                    {
                        // A new route is active and points at the user ID as a UserDefinedTerminal
                        // destination. It is unrestricted, has no loopback, has empty validity
                        // times and days, and is linked to the directory object through
                        // SyncObjectID.
                        ibRoute = new IBRoute() { IsActive = true, DestExprID = adUsr.UserID.ToString(), DestTypeID = (Int32)DestinationType.UserDefinedTerminal, Priority = routePriority, RouteByString = routeByString, SyncObjectID = adUsr.SyncObjectID, IsRestrict = false, AllowLoopBack = false, ValidBeginTime = string.Empty, ValidDay = string.Empty, ValidEndTime = string.Empty };
                    }
                    else
                    {
                        // An update overwrites only the rule, the priority and the active flag.
                        // Restrictions and validity times set on the existing route stay as they
                        // were.
                        ibRoute.RouteByString = routeByString;
                        ibRoute.Priority = routePriority;
                        ibRoute.IsActive = true;
                    }

                    SaveIBRoute(ibRoute);
                    // The route ID is logged only for updates, since a newly created route is
                    // logged as created without its ID.
                    logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("inbound route {0} for user {1}{2}", create ? "created" : "updated", string.Format("{0}[{1}]", adUsr.UserName, adUsr.UserID), create ? string.Empty : string.Format(" with route id {0}", ibRoute.IBRouteID))));
                }
            }
            else if (!create) // existing inbound route with empty route digits
            {
                // An existing route whose directory user now has blank digits is deactivated, not
                // deleted. When there is no route, blank digits do nothing and log nothing.
                if (!isSimulate)
                {
                    ibRoute.IsActive = false;
                    SaveIBRoute(ibRoute);
                }
                // This message is logged in simulation too, though nothing is saved there.
                logList.Add(new SyncLog(SyncLogLevel.Info, string.Format("inbound route for user {0}[{1}] with route ID {2} set to inactive due to route field empty", adUsr.UserName, adUsr.UserID, ibRoute.IBRouteID)));
            }
        }

        /// <summary>
        /// Saves track config, including both insert and update scenario
        /// </summary>
        /// <param name="trackCfg">track container object</param>
        /// <returns>track container identifier</returns>
        public Int64 SaveTrackConfig(TrackCfg trackCfg)
        {
            // A TrackCfgID of 0 means insert. Otherwise the config is updated and the incoming ID
            // is returned unchanged.
            Int64 trackID = trackCfg.TrackCfgID;
            Boolean isAddNew = trackCfg.TrackCfgID == 0;

            try
            {
                // Role IDs above 2 are rejected with 2000002. Because the throw happens inside the
                // try, the GARTEVIOException catch logs it before rethrowing.
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ITrackBL trackBL = ProviderBL.CreateTrackProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                if (isAddNew)
                {
                    // An insert returns the new identifier from CreateConfig, not the 0 that came
                    // in.
                    trackID = trackBL.CreateConfig(trackCfg);
                }
                else
                {
                    trackBL.UpdateConfig(trackCfg);
                }
            }
            catch (GARTEVIOException ex)
            {
                // The error level tells inserts from updates, based on the ID read before the
                // call.
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Track, isAddNew ? ErrorLevel.ADD : ErrorLevel.UPDATE);
                throw;
            }
            catch (System.Exception ex)
            {
                // Errors that are not already GARTEVIOException are wrapped without being logged
                // here, unlike the logged and rethrown branch above.
                throw new GARTEVIOException(isAddNew ? 2009001 : 2009002, isAddNew ? "Failed to create new track config!" : "Failed to update track config!", ex);
            }

            return trackID;
        }

        /// <summary>
        /// Deletes list of track config data
        /// </summary>
        /// <param name="trackCfgList">list of track config IDs</param>
        public void DeleteTrackConfigList(List<Int64> trackCfgList)
        {
            try
            {
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ITrackBL trackBL = ProviderBL.CreateTrackProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                // Configs are deleted one at a time. An exception stops the loop and leaves the
                // earlier configs deleted. An empty list does nothing beyond the role check.
                foreach (Int64 trackID in trackCfgList)
                {
                    trackBL.DeleteConfig(trackID);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.Track, ErrorLevel.DELETE);
                throw;
            }
            catch (System.Exception ex)
            {
                // Failures other than GARTEVIOException are wrapped as 2009004 without being
                // logged here.
                throw new GARTEVIOException(2009004, "Failed to delete list of track configs!", ex);
            }
        }

        /// <summary>
        /// Saves track dictionary, including both insert and update scenario
        /// </summary>
        /// <param name="trackDict">track dictionary</param>
        /// <returns>track dictionary identifier</returns>
        public Int32 SaveTrackDictionary(TrackDict trackDict)
        {
            // A DictionaryID of 0 means insert. For updates the incoming ID is returned.
            Int32 trackDictID = trackDict.DictionaryID;
            Boolean isAddNew = trackDict.DictionaryID == 0;

            try
            {
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ITrackBL trackBL = ProviderBL.CreateTrackProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                // The current user is stamped on the dictionary before both insert and update,
                // replacing whatever UserID the caller set.
                trackDict.UserID = _UserID;
                if (isAddNew)
                {
                    trackDictID = trackBL.CreateDict(trackDict);
                }
                else
                {
                    trackBL.UpdateDict(trackDict);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackDict, isAddNew ? ErrorLevel.ADD : ErrorLevel.UPDATE);
                throw;
            }
            catch (System.Exception ex)
            {
                // 2009101 is used for a failed insert and 2009102 for a failed update.
                throw new GARTEVIOException(isAddNew ? 2009101 : 2009102, isAddNew ? "Failed to create new track dictionary!" : "Failed to update track dictionary!", ex);
            }

            return trackDictID;
        }

        /// <summary>
        /// Deletes list of track dictionary data
        /// </summary>
        /// <param name="trackDictList">list of track dictionary IDs</param>
        public void DeleteTrackDictionaryList(List<Int32> trackDictList)
        {
            try
            {
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ITrackBL trackBL = ProviderBL.CreateTrackProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                foreach (Int32 trackDictID in trackDictList)
                {
                    trackBL.DeleteDict(trackDictID);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackDict, ErrorLevel.DELETE);
                throw;
            }
            catch (System.Exception ex)
            {
                throw new GARTEVIOException(2009104, "Failed to delete list of track dictionaries!", ex);
            }
        }

        /// <summary>
        /// Saves track dictionary entry, including both insert and update scenario
        /// </summary>
        /// <param name="dictValue">track dictionary entry</param>
        /// <returns>track dictionary entry identifier</returns>
        public Int32 SaveTrackDictEntry(TrackDictValue dictValue)
        {
            // A DictValueID of 0 means insert. Otherwise the entry is updated and its own ID is
            // returned.
            Int32 dictValueID = dictValue.DictValueID;
            Boolean isAddNew = dictValue.DictValueID == 0;

            try
            {
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ITrackBL trackBL = ProviderBL.CreateTrackProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                
                if (isAddNew)
                {
                    // CreateDictValue supplies the new entry's identifier.
                    dictValueID = trackBL.CreateDictValue(dictValue);
                }
                else
                {
                    trackBL.UpdateDictValue(dictValue);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackDictEntry, isAddNew ? ErrorLevel.ADD : ErrorLevel.UPDATE);
                throw;
            }
            catch (System.Exception ex)
            {
                // Entries use the 20092xx code range, with 2009201 for a failed insert and 2009202
                // for a failed update.
                throw new GARTEVIOException(isAddNew ? 2009201 : 2009202, isAddNew ? "Failed to create new track dictionary!" : "Failed to update track dictionary!", ex);
            }

            return dictValueID;
        }

        /// <summary>
        /// Deletes list of track dictionary entry data
        /// </summary>
        /// <param name="list">list of track dictionary entry IDs</param>
        public void DeleteTrackEntryList(List<Int32> list)
        {
            try
            {
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }

                ITrackBL trackBL = ProviderBL.CreateTrackProvider(_UserID, _IPAddress, _Culture, _ConnStr);
                // Entries are deleted in list order, and the first exception stops the rest.
                // Entries already deleted stay deleted.
                foreach (Int32 dictValueID in list)
                {
                    trackBL.DeleteDictValue(dictValueID);
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.TrackDictEntry, ErrorLevel.DELETE);
                throw;
            }
            catch (System.Exception ex)
            {
                // Unexpected delete failures are wrapped as 2009203.
                throw new GARTEVIOException(2009203, "Failed to delete track dictionary!", ex);
            }
        }

        /// <summary>
        /// Executes black list subscription, including subscribe and unsubscribe scenario
        /// </summary>
        /// <param name="blpID">black list profile identifier</param>
        /// <param name="subscribeList">list of subscribe object ID</param>
        /// <param name="unsubscribeList">list of unsubscribe object ID</param>
        /// <param name="subType">subscription type</param>
        public void BLSubscription(Int64 blpID, List<Int64> subscribeList, List<Int64> unsubscribeList, String subType)
        {
            IBlackListBL blBL;
            // The role check has its own try, so a rejected caller is logged at SEC_WARN before
            // any provider is created.
            try
            {
                if (_RoleID > 2)
                {
                    throw new GARTEVIOException(2000002, "Non admin role!");
                }
            }
            catch (GARTEVIOException ex)
            {
                LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BLSub, ErrorLevel.SEC_WARN);
                throw;
            }

            // The provider is created only after the role check has passed and is shared by both
            // the subscribe and unsubscribe loops.
            blBL = ProviderBL.CreateBlackListProvider(_UserID, _IPAddress, _Culture, _ConnStr);

            // subscribe
            if (subscribeList.Count > 0)
            {
                // Subscriptions are created before removals. An exception while subscribing leaves
                // the earlier subscriptions created and skips the whole unsubscribe step. A null
                // list throws at the Count check, outside any try, so it is not wrapped.
                try
                {
                    foreach (Int64 sub in subscribeList)
                    {
                        // Each subscriber gets an active subscription with term "SU" and the
                        // caller's subType.
                        BlackListSub blSub = new BlackListSub() { BLpID = blpID, SubscriberID = sub, SubscriberTypeID = subType, SubscriberTermID = "SU", IsActive = true };
                        blBL.CreateBLSubs(blSub);
                    }
                }
                catch (GARTEVIOException ex)
                {
                    LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BLSub, ErrorLevel.SEC_WARN);
                    throw;
                }
                catch (System.Exception ex)
                {
                    // Unexpected subscribe failures become 2007201.
                    throw new GARTEVIOException(2007201, "Failed to create black list subscriptions!", ex);
                }
            }

            // unsubscribe
            if (unsubscribeList.Count > 0)
            {
                // Each ID in the list is passed straight to DeleteBLSubs, one call per ID, and the
                // first failure stops the loop.
                try
                {
                    foreach (Int64 sub in unsubscribeList)
                    {
                        blBL.DeleteBLSubs(sub);
                    }
                }
                catch (GARTEVIOException ex)
                {
                    // Unsubscribe failures are logged at SEC_CONFIRM, while subscribe failures use
                    // SEC_WARN.
                    LoggerManager.LogError(_ConnStr, ex, ErrorGroup.BLSub, ErrorLevel.SEC_CONFIRM);
                    throw;
                }
                catch (System.Exception ex)
                {
                    // Unexpected unsubscribe failures become 2007202.
                    throw new GARTEVIOException(2007202, "Failed to delete black list subscriptions!", ex);
                }
            }
        }
    }
}
