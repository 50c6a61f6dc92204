/*
 * Forwards admin edits to business-logic providers built by ProviderBL from the caller's user ID,
 * IP address, culture and connection string. Each public entry point first runs AdminOnly, then
 * either passes the item through or picks create versus update from its key. A key newly assigned
 * by the provider is written back onto the item, so child rows sent with it (black-list entries,
 * template headers, group members, user settings) can be stamped with that parent key before they
 * are stored. Bulk deletes and moves loop over a single provider instance, and the single-item
 * deletes wrap their ID in a one-element list. Further flows cover dialing-rule text import and
 * export, user import from a data table, merging template components with the stored template, and
 * actions on queued or scheduled transmissions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using FENNOLIN.BL;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Dir;
using FENNOLIN.BL.IF.Fax;
using FENNOLIN.BL.IF.Msg;
using FENNOLIN.BP.Helper;
using FENNOLIN.BP.Identity;
using FENNOLIN.BP.Msg;
using FENNOLIN.BP.Retr;
using FENNOLIN.DL.DC;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Entity.Fax;
using FENNOLIN.Entity.Log;
using FENNOLIN.Entity.Msg;
using FENNOLIN.Entity.Uti;
using FENNOLIN.Network.Print;
using UserConfig = FENNOLIN.Entity.Cfg.UserConfig;

namespace FENNOLIN.BP
{
    /// <summary>
    /// The admin calls that hand each item to its business-logic provider: an ID of 0 creates, any
    /// other ID updates. Only system and domain admins may call them, as for the directory sync.
    /// </summary>
    public partial class AdminManager
    {
        /// <summary>
        /// Takes the acting user and client address, which the providers below receive on every
        /// call.
        /// </summary>
        public AdminManager(long userID, string ipAddr) : base(userID, ipAddr) { }

        /// <summary>
        /// Same as above, but the providers are pointed at the given connection string.
        /// </summary>
        public AdminManager(long userID, string ipAddr, DbConnectionString connStr) : base(userID, ipAddr, connStr) { }

        /// <summary>
        /// For the scheduled jobs that run without a signed-in user.
        /// </summary>
        internal AdminManager(string ipAddr, DbConnectionString connStr)
        {
            // Only the address and connection are set here; nothing in this constructor assigns a
            // user ID or role.
            _IPAddress = ipAddr;
            _ConnStr = connStr;
        }

        /// <summary>
        /// Role IDs are compared by number. Any role whose value is greater than Role.Postmaster's
        /// is refused with InvalidAdminPostmasterRole, and values at or below it pass. Every public
        /// method here reaches this check before touching a provider, either directly or through a
        /// helper that calls it.
        /// </summary>
        private void AdminOnly()
        {
            if (_RoleID > (int)Role.Postmaster)
                throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
        }

        private static List<string> SplitAddr(string list)
        {
            return (list ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(a => a.Trim()).ToList();
        }

        #region Settings
        /// <summary>
        /// Each config goes through UpdateDomain on one provider instance. An empty list makes no
        /// provider calls after the role check.
        /// </summary>
        public void SaveSetting(DomainConfigType cfgType, List<DomainConfig> configList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateConfigProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            configList.ForEach(c => bl.UpdateDomain(c));
        }

        /// <summary>
        /// Every config is passed to the provider's ApplyToAll with the flag set to true.
        /// </summary>
        public void ApplyToAll(DomainConfigType cfgType, List<DomainConfig> configList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateConfigProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            configList.ForEach(c => bl.ApplyToAll(c, true));
        }

        /// <summary>
        /// Hands the format file to the config provider, applying it to the domain's contacts and
        /// to its subdomains when inclSubDomain is set.
        /// </summary>
        public void ApplyToAllContact(long domainID, string formatFile, bool inclSubDomain)
        {
            AdminOnly();
            ProviderBL.CreateConfigProvider(_UserID, _IPAddress, _Culture, _ConnStr).ApplyToAllContact(domainID, formatFile, inclSubDomain);
        }

        /// <summary>
        /// Sets the two-factor flag and provider name for the domain's users through one provider
        /// call, including subdomains when asked.
        /// </summary>
        public void ApplyAllUserEnable2FA(long domainID, bool enable2FA, string enable2FAProvider, bool inclSubDomain)
        {
            AdminOnly();
            ProviderBL.CreateConfigProvider(_UserID, _IPAddress, _Culture, _ConnStr).ApplyToAllUser_Enable2FA(domainID, enable2FA, enable2FAProvider, inclSubDomain);
        }

        /// <summary>
        /// The SAML settings go straight to UpdateDomainSaml; this method never creates them
        /// separately.
        /// </summary>
        public void SaveDomainSaml(DomainSamlConfig config)
        {
            AdminOnly();
            ProviderBL.CreateConfigProvider(_UserID, _IPAddress, _Culture, _ConnStr).UpdateDomainSaml(config);
        }

        /// <summary>
        /// Returns the UserID of the first config as the saved user, or 0 when the list is empty.
        /// All entries are therefore expected to belong to the same user.
        /// </summary>
        public long SaveUserConfig(List<UserConfig> configList)
        {
            AdminOnly();
            SaveUserConfigList(configList);
            return configList.Count > 0 ? configList[0].UserID : 0;
        }

        /// <summary>
        /// The sender address fills both sender slots of SendAdhocEmail. Each recipient field goes
        /// through SplitAddr, so an empty cc or bcc becomes an empty list.
        /// </summary>
        public void TestSendEmail(long domainID, string senderEmail, string toEmail, string ccEmail, string bccEmail, int prioLevel, string subject, string emailBody)
        {
            AdminOnly();
            new Xporter(_ConnStr).SendAdhocEmail(domainID, subject, emailBody, prioLevel, senderEmail, senderEmail, SplitAddr(toEmail), SplitAddr(ccEmail), SplitAddr(bccEmail));
        }
        #endregion

        #region Storage, e-mail maps, printers, black lists
        /// <summary>
        /// Unlike the save methods that return a key, this one does not hand a new StorageID back
        /// to the caller.
        /// </summary>
        public void SaveDocStore(DocStore docStore)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDocStoreProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (docStore.StorageID == 0) bl.Create(docStore); else bl.Update(docStore);
        }

        /// <summary>
        /// Delegates so the role check and provider set-up live in one place.
        /// </summary>
        public void DeleteDocStore(int storageID) { DeleteDocStoreList(new List<int> { storageID }); }

        /// <summary>
        /// Deletes in list order. If one delete throws, the storages before it are already gone and
        /// the rest are not attempted.
        /// </summary>
        public void DeleteDocStoreList(List<int> storageList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDocStoreProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            storageList.ForEach(bl.Delete);
        }

        /// <summary>
        /// Create's return value is stored on the map, so the caller gets the new MapID back. On
        /// update the existing MapID is returned unchanged.
        /// </summary>
        public int SaveEmailMap(EmailMap emailMap)
        {
            AdminOnly();
            var bl = ProviderBL.CreateEmailMapProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (emailMap.MapID == 0) emailMap.MapID = bl.Create(emailMap); else bl.Update(emailMap);
            return emailMap.MapID;
        }

        public void DeleteEmailMap(int emailMapID) { DeleteEmailMapList(new List<int> { emailMapID }); }

        public void DeleteEmailMapList(List<int> emailMapList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateEmailMapProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            emailMapList.ForEach(bl.Delete);
        }

        public void SavePrinter(Printer printer)
        {
            AdminOnly();
            var bl = ProviderBL.CreatePrinterProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (printer.PrinterID == 0) bl.Create(printer); else bl.Update(printer);
        }

        public void DeletePrinter(int printerID) { DeletePrinterList(new List<int> { printerID }); }

        /// <summary>
        /// One provider instance serves the whole list, so the deletes run in order and stop at the
        /// first failure.
        /// </summary>
        public void DeletePrinterList(List<int> printerList)
        {
            AdminOnly();
            var bl = ProviderBL.CreatePrinterProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            printerList.ForEach(bl.Delete);
        }

        /// <summary>
        /// Prints a one-line test page on the printer with its network account; returns the
        /// print result.
        /// </summary>
        public int TestPrinting(Printer printer)
        {
            // Both the network session and the text stream are disposed when the using block ends,
            // even if PrintText throws. The page carries the printer's Label, while the job is
            // sent to the printer's Name.
            AdminOnly();
            using (NetworkPrint print = new NetworkPrint(printer.NetworkDomain, printer.NetworkUserName, printer.NetworkUserPwdX, printer.ServerName))
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(string.Format("Test page of printer {0}", printer.Label))))
            {
                return print.PrintText(stream, printer.Name);
            }
        }

        /// <summary>
        /// The publication is saved first so that a new one has its BLpID before any entry is
        /// written. Each entry is then tied to that key and created when its BLeID is 0, otherwise
        /// updated. A null entry list only saves the publication. Stored entries missing from the
        /// list are left untouched.
        /// </summary>
        public long SaveBLPub(BlackListPub blPub, List<BlackListEntry> entryList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateBlackListProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (blPub.BLpID == 0) blPub.BLpID = bl.CreateBLPub(blPub); else bl.UpdateBLPub(blPub);
            foreach (BlackListEntry entry in entryList ?? new List<BlackListEntry>())
            {
                entry.BLpID = blPub.BLpID;
                if (entry.BLeID == 0) bl.CreateEntry(entry); else bl.UpdateEntry(entry);
            }
            return blPub.BLpID;
        }

        public void DeleteBLPub(int bLPubID) { DeleteBLPubList(new List<int> { bLPubID }); }

        /// <summary>
        /// Each publication ID goes to DeleteBLPub on one provider, in order.
        /// </summary>
        public void DeleteBLPubList(List<int> bLPubList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateBlackListProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            bLPubList.ForEach(id => bl.DeleteBLPub(id));
        }
        #endregion

        #region Routes
        /// <summary>
        /// The new inbound route key from CreateInbound is written back and returned. An existing
        /// route returns its own IBRouteID.
        /// </summary>
        public int? SaveIBRoute(IBRoute route)
        {
            AdminOnly();
            var bl = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (route.IBRouteID == 0) route.IBRouteID = bl.CreateInbound(route); else bl.UpdateInbound(route);
            return route.IBRouteID;
        }

        public void DeleteIBRoute(int routeID) { DeleteIBRouteList(new List<int> { routeID }); }

        /// <summary>
        /// Inbound routes are deleted one by one through a single route-rule provider.
        /// </summary>
        public void DeleteIBRouteList(List<int> routeList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            routeList.ForEach(bl.DeleteInbound);
        }

        /// <summary>
        /// Outbound routes use the same create-or-update rule as inbound routes, but no key is
        /// returned.
        /// </summary>
        public void SaveOBRoute(OBRoute route)
        {
            AdminOnly();
            var bl = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (route.OBRouteID == 0) bl.CreateOutbound(route); else bl.UpdateOutbound(route);
        }

        public void DeleteOBRoute(int routeID) { DeleteOBRouteList(new List<int> { routeID }); }

        public void DeleteOBRouteList(List<int> routeList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            routeList.ForEach(bl.DeleteOutbound);
        }

        /// <summary>
        /// Saves a single dialing attempt of an outbound route, creating it when AttemptID is 0.
        /// </summary>
        public void SaveOBRouteAttempt(OBRouteAttempt attempt)
        {
            AdminOnly();
            var bl = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (attempt.AttemptID == 0) bl.CreateOutboundAttempt(attempt); else bl.UpdateOutboundAttempt(attempt);
        }

        /// <summary>
        /// moveCmd is passed through unchanged; how it is read is up to SwapOutboundAttempt.
        /// </summary>
        public void SwapOBRouteAttempt(int attemptID, int moveCmd)
        {
            AdminOnly();
            ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr).SwapOutboundAttempt(attemptID, moveCmd);
        }

        public void DeleteOBRouteAttempt(int attemptID) { DeleteOBRouteAttemptList(new List<int> { attemptID }); }

        /// <summary>
        /// Attempts are deleted in list order on one provider.
        /// </summary>
        public void DeleteOBRouteAttemptList(List<int> attemptList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateRouteRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            attemptList.ForEach(bl.DeleteOutboundAttempt);
        }
        #endregion

        #region Custom dialing rules
        /// <summary>
        /// A new rule is created whole. For an existing rule only its ID and IsActive reach the
        /// provider, so edits to its dial, replace or append strings are not written by this path.
        /// </summary>
        public void SaveDmnCustomDialingRule(DomainCustomRule customRule)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (customRule.CustomID == 0) bl.CreateDomain(customRule); else bl.UpdateDomain(customRule.CustomID, customRule.IsActive);
        }

        /// <summary>
        /// Swaps the rule's position according to moveCmd; MoveDmnCustomDialingRule instead places
        /// it at a given sequence number.
        /// </summary>
        public void SwapDmnCustomDialingRule(int customID, int moveCmd) { AdminOnly(); ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr).SwapDomain(customID, moveCmd); }

        public void MoveDmnCustomDialingRule(int customID, int seq) { AdminOnly(); ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr).MoveDomain(customID, seq); }

        public void DeleteDmnCustomDialingRule(int customID) { DeleteDmnCustomDialingRuleList(new List<int> { customID }); }

        /// <summary>
        /// Rules are deleted in list order through one dial-rule provider.
        /// </summary>
        public void DeleteDmnCustomDialingRuleList(List<int> customList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            customList.ForEach(bl.DeleteDomain);
        }

        /// <summary>
        /// One rule a line: dial string, replace-with, append-with, active (1/0), comma separated.
        /// </summary>
        public void ImportDmnCustomDialingRule(long domainID, string importStr)
        {
            // Every parsed rule has CustomID 0, so each line always creates a new rule, even if an
            // identical rule exists. The role check runs per rule inside SaveDmnCustomDialingRule,
            // and a failure stops the import with earlier lines already saved. Only the exact text
            // "1" counts as active.
            foreach (string[] f in ParseRules(importStr))
                SaveDmnCustomDialingRule(new DomainCustomRule() { DomainID = domainID, DialString = f[0], ReplaceWith = f[1], AppendWith = f[2], IsActive = f[3] == "1" });
        }

        /// <summary>
        /// Writes each rule as dial, replace, append and 1/0 in the order the provider lists them,
        /// which ParseRules reads back.
        /// </summary>
        public byte[] ExportDmnCustomDialingRule(long domainID)
        {
            AdminOnly();
            return ExportRules(ProviderBL.CreateFaxRetrProvider(_ConnStr).GetCustomDRListByDomain(domainID).Select(r => new[] { r.DialString, r.ReplaceWith, r.AppendWith, r.IsActive ? "1" : "0" }));
        }

        /// <summary>
        /// As with domain rules, updating an existing agent rule passes only its ID and active
        /// flag.
        /// </summary>
        public void SaveAgentCustomDialingRule(AgentCustomRule customRule)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (customRule.CustomID == 0) bl.CreateAgent(customRule); else bl.UpdateAgent(customRule.CustomID, customRule.IsActive);
        }

        public void SwapAgentCustomDialingRule(int customRuleID, int moveCmd) { AdminOnly(); ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr).SwapAgent(customRuleID, moveCmd); }

        public void MoveAgentCustomDialingRule(int customRuleID, int seq) { AdminOnly(); ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr).MoveAgent(customRuleID, seq); }

        public void DeleteAgentCustomDialingRule(int customRuleID) { DeleteAgentCustomDialingRuleList(new List<int> { customRuleID }); }

        public void DeleteAgentCustomDialingRuleList(List<int> customRuleList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDialRuleProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            customRuleList.ForEach(bl.DeleteAgent);
        }

        /// <summary>
        /// Follows the same line format and per-rule save as the domain import, but ties each rule
        /// to the agent.
        /// </summary>
        public void ImportAgentCustomDialingRule(int agentID, string importStr)
        {
            foreach (string[] f in ParseRules(importStr))
                SaveAgentCustomDialingRule(new AgentCustomRule() { AgentID = agentID, DialString = f[0], ReplaceWith = f[1], AppendWith = f[2], IsActive = f[3] == "1" });
        }

        /// <summary>
        /// Produces the same four-column text as the domain export, for the rules listed for the
        /// agent.
        /// </summary>
        public byte[] ExportAgentCustomDialingRule(int agentID)
        {
            AdminOnly();
            return ExportRules(ProviderBL.CreateFaxRetrProvider(_ConnStr).GetCustomDRListByAgent(agentID).Select(r => new[] { r.DialString, r.ReplaceWith, r.AppendWith, r.IsActive ? "1" : "0" }));
        }

        /// <summary>
        /// Reads the import format of ExportRules; blank lines are skipped and missing trailing
        /// fields are empty (an absent active flag means active).
        /// </summary>
        internal static List<string[]> ParseRules(string importStr)
        {
            // Always four fields per rule, so callers can index f[0] to f[3] without bounds
            // checks.
            List<string[]> rules = new List<string[]>();
            // Splits on CRLF or LF, so files with either line ending parse alike. Lines that are
            // truly empty are dropped here.
            foreach (string line in (importStr ?? string.Empty).Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Catches lines made only of spaces or tabs, which the split above keeps.
                if (string.IsNullOrWhiteSpace(line)) continue;
                // A plain comma split with no quoting, so a field cannot itself contain a comma.
                // Any fields past the fourth are ignored.
                string[] parts = line.Split(',');
                // "0044,+44" becomes ["0044", "+44", "", "1"], and "9,,,0" becomes ["9", "", "",
                // "0"]. A missing flag defaults to "1", making the rule active on import.
                rules.Add(new[] { parts[0].Trim(), parts.Length > 1 ? parts[1].Trim() : string.Empty, parts.Length > 2 ? parts[2].Trim() : string.Empty, parts.Length > 3 ? parts[3].Trim() : "1" });
            }
            return rules;
        }

        internal static byte[] ExportRules(IEnumerable<string[]> rules)
        {
            // Rules are joined with CRLF and carry no trailing line break. GetBytes writes no
            // byte-order mark. An empty rule list gives an empty array.
            return Encoding.UTF8.GetBytes(string.Join("\r\n", rules.Select(r => string.Join(",", r))));
        }
        #endregion

        #region Directory management
        /// <summary>
        /// Returns the domain key, which is the new one on create.
        /// </summary>
        public long SaveDomain(Domain domain)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDomainProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            // A new domain comes with ID 0 (API) or -1 (the admin screen).
            if (domain.DomainID <= 0) domain.DomainID = bl.Create(domain); else bl.Update(domain);
            return domain.DomainID;
        }

        /// <summary>
        /// Loads the stored domain so that every other field is written back as stored and only the
        /// name changes.
        /// </summary>
        public void RenameDomain(long domainID, string domainName)
        {
            AdminOnly();
            Domain domain = new ObjRetrieval(_ConnStr).GetDomain(domainID);
            domain.DomainName = domainName;
            ProviderBL.CreateDomainProvider(_UserID, _IPAddress, _Culture, _ConnStr).Update(domain);
        }

        /// <summary>
        /// The domain is moved under parentDomainID by the domain provider.
        /// </summary>
        public void MoveDomain(long domainID, long parentDomainID) { AdminOnly(); ProviderBL.CreateDomainProvider(_UserID, _IPAddress, _Culture, _ConnStr).Move(domainID, parentDomainID); }

        public void DeleteDomain(long domainID) { AdminOnly(); ProviderBL.CreateDomainProvider(_UserID, _IPAddress, _Culture, _ConnStr).Delete(domainID); }

        /// <summary>
        /// Each read of this property builds a new provider. Methods below copy it into a local
        /// once so that a whole list runs through a single instance.
        /// </summary>
        private IUserBL UserBL { get { return ProviderBL.CreateUserProvider(_UserID, _IPAddress, _Culture, _ConnStr); } }

        public void DeleteUser(long userID) { DeleteUserList(new List<long> { userID }); }

        /// <summary>
        /// Users are deleted in list order. The first failure stops the loop, leaving the earlier
        /// users deleted.
        /// </summary>
        public void DeleteUserList(List<long> userList) { AdminOnly(); var bl = UserBL; userList.ForEach(bl.Delete); }

        /// <summary>
        /// Every user goes to the same domainID through bl.Move.
        /// </summary>
        public void MoveUserList(List<long> userList, long domainID) { AdminOnly(); var bl = UserBL; userList.ForEach(u => bl.Move(u, domainID)); }

        /// <summary>
        /// Loads each user, lets change set the field and stores it.
        /// </summary>
        private void UpdateUserList(List<long> userList, Action<User> change)
        {
            // Checked once for the whole list rather than once per user.
            AdminOnly();
            var bl = UserBL;
            foreach (long userID in userList)
            {
                // Each user is reloaded so the change touches only one field and everything else
                // is stored as it is.
                User user = Retrieval.GetUserByID(userID, _ConnStr);
                change(user);
                // The false flag marks this as an ordinary edit rather than a directory-sync
                // update, the same flag SaveUsr passes on.
                bl.Update(user, false);
            }
        }

        /// <summary>
        /// Active and inactive are stored as 1 and 0 rather than as a boolean.
        /// </summary>
        public void SetUserListToActive(List<long> userList) { UpdateUserList(userList, u => u.IsUserActive = 1); }

        public void SetUserListToInactive(List<long> userList) { UpdateUserList(userList, u => u.IsUserActive = 0); }

        /// <summary>
        /// External authentication is also stored as an int flag.
        /// </summary>
        public void SetUserListToExtAuth(List<long> userList) { UpdateUserList(userList, u => u.IsExternalAuth = 1); }

        public void SetUserListToIntAuth(List<long> userList) { UpdateUserList(userList, u => u.IsExternalAuth = 0); }

        /// <summary>
        /// These role values come from Entity.Types.Role, which is a separate enum from the Role
        /// that AdminOnly compares against.
        /// </summary>
        public void SetUserListToStandardUser(IIdentityCollaborator collaborator, List<long> userList) { SetUserListRole(collaborator, userList, (int)Entity.Types.Role.StandardUser); }

        public void SetUserListToSuperUser(IIdentityCollaborator collaborator, List<long> userList) { SetUserListRole(collaborator, userList, (int)Entity.Types.Role.SuperUser); }

        public void SetUserListToAdminUser(IIdentityCollaborator collaborator, List<long> userList) { SetUserListRole(collaborator, userList, (int)Entity.Types.Role.DomainAdmin); }

        /// <summary>
        /// The role is stored on the user and on the user's sign-in identity.
        /// </summary>
        private void SetUserListRole(IIdentityCollaborator collaborator, List<long> userList, int roleID)
        {
            // The identity is changed inside the per-user callback, before bl.Update stores the
            // user row. If the identity lookup fails, the identity is skipped and the user row
            // still gets the new role.
            UpdateUserList(userList, u =>
            {
                u.RoleID = roleID;
                var identity = collaborator.GetUserIdentity(u.UserName);
                if (identity.IsSuccess) collaborator.UpdateIdentityPublic(identity.Result, roleID);
            });
        }

        public void ResetUserPwd(long userID, string newPwd) { ResetUserListPwd(new List<long> { userID }, newPwd); }

        /// <summary>
        /// Every listed user gets the same new password, set through ResetPassword.
        /// </summary>
        public void ResetUserListPwd(List<long> userList, string newPwd) { AdminOnly(); var bl = UserBL; userList.ForEach(u => bl.ResetPassword(u, newPwd)); }

        /// <summary>
        /// Creates (ID 0) or updates the user with its sign-in identity, then its addresses and
        /// settings; returns the user ID.
        /// </summary>
        public long SaveUser(IIdentityCollaborator collaborator, User user, List<ContactAddress> addrList, List<UserConfig> configList)
        {
            // The role check runs here and again in any method SaveUser calls that has its own
            // check.
            AdminOnly();
            SaveUsr(user, addrList, false, collaborator);
            // Settings are skipped when the list is null or empty. Otherwise each one is stamped
            // with the user's key, which for a new user exists only after SaveUsr.
            if (configList != null && configList.Count > 0)
            {
                configList.ForEach(c => c.UserID = user.UserID);
                SaveUserConfigList(configList);
            }
            return user.UserID;
        }

        /// <summary>
        /// Creates (ID 0, with its sign-in identity) or updates the user, then its addresses;
        /// isSync marks an update from the directory sync.
        /// </summary>
        private void SaveUsr(User user, List<ContactAddress> addrList, bool isSync, IIdentityCollaborator collaborator)
        {
            // Only this path creates sign-in identities. The update branch never touches the
            // identity.
            var bl = UserBL;
            if (user.UserID == 0)
            {
                // Create is given an empty string as its second argument, and the stored user it
                // returns supplies the new key.
                User created = bl.Create(user, string.Empty);
                user.UserID = created.UserID;
                // Keeps the caller's contact when the created user carries none, so the address
                // step below can still run.
                user.UserContact = created.UserContact ?? user.UserContact;
                // The identity is created after the database row, so it sees the assigned UserID.
                // If it throws, the user row already exists.
                collaborator.CreateIdentity(user);
            }
            else
            {
                bl.Update(user, isSync);
            }
            // Addresses are saved only when there are some and the user has a contact, because
            // they are attached to that contact's ID.
            if (addrList != null && addrList.Count > 0 && user.UserContact != null)
                SaveContactAddress(addrList, user.UserContact.ContactID, ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr), isSync);
        }

        /// <summary>
        /// A group is stored as a User record. Its key is written back before member rows are
        /// created with it and with the group's domain.
        /// </summary>
        public long SaveUserGroup(User group, List<long> entryList)
        {
            AdminOnly();
            var bl = UserBL;
            if (group.UserID == 0) group.UserID = bl.CreateGroup(group); else bl.UpdateGroup(group);
            // Members are only added. IDs already in the group, or missing from the list, are not
            // checked or removed here.
            foreach (long userID in entryList ?? new List<long>())
                bl.CreateEntryGrp(new UserGroupEntry() { GroupID = group.UserID, UserID = userID, DomainID = group.DomainID });
            return group.UserID;
        }

        /// <summary>
        /// Groups go to DeleteGroup, not to the user delete.
        /// </summary>
        public void DeleteUserGroupList(List<long> userGrpList) { AdminOnly(); var bl = UserBL; userGrpList.ForEach(bl.DeleteGroup); }

        /// <summary>
        /// Groups are moved through the same bl.Move as users, role check included.
        /// </summary>
        public void MoveUserGroupList(List<long> groupList, long domainID) { MoveUserList(groupList, domainID); }

        /// <summary>
        /// Creates a user for each row of the import with the defaults of importInfo; returns how
        /// many were created. A row that fails is marked with its error and skipped.
        /// </summary>
        public int ImportUser(ImportUser importInfo, IIdentityCollaborator collaborator)
        {
            AdminOnly();
            // The import type is set before ReadImportData, which receives importInfo with it
            // already in place.
            importInfo.ImportType = ImportTypes.User;
            DataTable rows = Importer.ReadImportData(importInfo, importInfo.DataTable);
            int count = 0;
            foreach (DataRow dr in rows.Rows)
            {
                // A missing column reads as an empty string instead of throwing, so only UserName,
                // DisplayName and Description are read. The password, role and auth flag come from
                // importInfo.
                Func<string, string> cell = name => rows.Columns.Contains(name) ? dr[name].ToString().Trim() : string.Empty;
                try
                {
                    User user = new User()
                    {
                        DomainID = importInfo.DomainID,
                        UserName = cell("UserName"),
                        PasswordX = importInfo.DefaultPwd,
                        RoleID = importInfo.DefaultRole,
                        IsExternalAuth = importInfo.IsExtAuth ? 1 : 0,
                        Name = cell("DisplayName"),
                        Description = cell("Description")
                    };
                    // Passing a null config list skips the settings step. Each row also creates a
                    // sign-in identity through the collaborator.
                    SaveUser(collaborator, user, new List<ContactAddress>(), null);
                    // Writes back into the table ReadImportData returned, so that table must have
                    // Imported and ErrorInfo columns.
                    dr["Imported"] = true;
                    count++;
                }
                catch (Exception ex)
                {
                    // A failed row only records its message and the loop continues. Three rows
                    // with one failure, for example, return 2.
                    dr["Imported"] = false;
                    dr["ErrorInfo"] = ex.Message;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the address-book key, which is the new one when AddrBookID was 0.
        /// </summary>
        public int SaveDomainAddrBook(AddrBook addrBook)
        {
            AdminOnly();
            var bl = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (addrBook.AddrBookID == 0) addrBook.AddrBookID = bl.CreateDomainAddrBook(addrBook); else bl.UpdateDomainAddrBook(addrBook);
            return addrBook.AddrBookID;
        }

        /// <summary>
        /// Books are deleted in order through one provider.
        /// </summary>
        public void DeleteDomainAddrBookList(List<int> addrBookList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            addrBookList.ForEach(bl.DeleteAddrBook);
        }

        /// <summary>
        /// Each book is reloaded, so only its DomainID changes when it is written back. A new
        /// retrieval provider is built for every book.
        /// </summary>
        public void MoveDomainAddrBookList(List<int> addrBookList, long domainID)
        {
            AdminOnly();
            var bl = ProviderBL.CreateAddrBookProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            foreach (int addrBookID in addrBookList)
            {
                AddrBook book = ProviderBL.CreateABRetrProvider(_ConnStr).GetDomainAddrBookByID(addrBookID);
                book.DomainID = domainID;
                bl.UpdateDomainAddrBook(book);
            }
        }

        /// <summary>
        /// Returns the folder key, which is the new one on create.
        /// </summary>
        public int SaveDocFolder(Folder folder)
        {
            AdminOnly();
            var bl = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (folder.FolderID == 0) folder.FolderID = bl.CreateDocument(folder); else bl.UpdateDocument(folder);
            return folder.FolderID;
        }

        /// <summary>
        /// Folders are deleted one by one through DeleteDocument.
        /// </summary>
        public void DeleteDocFolderList(List<int> list)
        {
            AdminOnly();
            var bl = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            list.ForEach(bl.DeleteDocument);
        }

        /// <summary>
        /// A domain folder belongs to the domain through its owner, so a move hands it to the
        /// calling admin's account in the target domain.
        /// </summary>
        public void MoveDocFolderList(List<int> list, long domainID)
        {
            // Each folder is reloaded as a domain folder, and only its owner is replaced with the
            // calling user before it is stored again.
            AdminOnly();
            var bl = ProviderBL.CreateFolderProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            ObjRetrieval objRetr = new ObjRetrieval(_ConnStr);
            foreach (int folderID in list)
            {
                Folder folder = objRetr.GetDmnDocFolder(folderID);
                folder.UserID = _UserID;
                bl.UpdateDocument(folder);
            }
        }

        /// <summary>
        /// The component list is rebuilt before saving, so the business layer always receives a
        /// full set of components.
        /// </summary>
        public long SaveTemplate(Template template, List<TemplateHTTPHeader> httpHeaders)
        {
            AdminOnly();
            var bl = ProviderBL.CreateTemplateProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            // The template screens name the components by their form fields; the business layer
            // finds them by their stored names.
            template.ComponentList.ForEach(c => c.UsageRef = Template.StoredUsageRef(c.UsageRef));
            // It reads every stored component (the names up to printWith): one the screens don't send
            // keeps the stored template's value, or is empty on a new template.
            List<RawComponent> sent = template.ComponentList, stored = template.TemplateID == 0 ? new List<RawComponent>()
                : ProviderBL.CreateCfgRetrProvider(_ConnStr).GetTemplateByID(template.TemplateID, true).ComponentList;
            // Names are taken in enum order up to printWith; anything after it, or any name
            // missing from the enum, is dropped. If the screens send only a header and the stored
            // template has a header and a footer, the header comes from the screens, the footer
            // from storage and the rest are blank. When a name appears twice, Find keeps the first
            // match.
            template.ComponentList = Enum.GetNames(typeof(ComptUsageRef)).Take((int)ComptUsageRef.printWith + 1)
                .Select(u => sent.Find(c => c.UsageRef == u) ?? stored.Find(c => c.UsageRef == u) ?? new RawComponent { UsageRef = u }).ToList();
            // The template is saved before its headers so a new template has a key for them.
            if (template.TemplateID == 0) template.TemplateID = bl.Create(template); else bl.Update(template);
            // A null header list is treated as empty. Headers are created or updated, and stored
            // headers not in the list are left alone.
            foreach (TemplateHTTPHeader header in httpHeaders ?? new List<TemplateHTTPHeader>())
            {
                header.TemplateID = template.TemplateID;
                if (header.ID == 0) bl.CreateHttpHeader(header); else bl.UpdateHttpHeader(header);
            }
            return template.TemplateID;
        }

        /// <summary>
        /// Templates are deleted in list order on one provider.
        /// </summary>
        public void DeleteTemplateList(List<long> templateList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateTemplateProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            templateList.ForEach(bl.Delete);
        }

        /// <summary>
        /// Every template goes to the same domainID.
        /// </summary>
        public void MoveTemplateList(List<long> templateList, long domainID)
        {
            AdminOnly();
            var bl = ProviderBL.CreateTemplateProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            templateList.ForEach(t => bl.Move(t, domainID));
        }

        /// <summary>
        /// Onboarding is always created; no update path exists here.
        /// </summary>
        public void SaveOnboarding(Onboarding onboarding)
        {
            AdminOnly();
            ProviderBL.CreateOnboardingProvider(_UserID, _IPAddress, _Culture, _ConnStr).Create(onboarding);
        }

        /// <summary>
        /// Onboarding entries are keyed by strings, unlike the numeric keys elsewhere.
        /// </summary>
        public void DeleteOnBoardingList(List<string> onboardingList)
        {
            AdminOnly();
            var bl = ProviderBL.CreateOnboardingProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            onboardingList.ForEach(bl.Delete);
        }
        #endregion

        #region Fax numbers, agents, channels
        /// <summary>
        /// Assign and unassign share one helper and differ only in the isAssign flag.
        /// </summary>
        public void AssignFaxNumber(long didPoolId, int assignType, List<long> assignee) { AssignFaxNumber(didPoolId, assignType, assignee, true); }

        public void UnassignFaxNumber(long didPoolId, int assignType, List<long> assignee) { AssignFaxNumber(didPoolId, assignType, assignee, false); }

        /// <summary>
        /// Each assignee gets its own provider call with the same pool and assignType.
        /// </summary>
        private void AssignFaxNumber(long didPoolId, int assignType, List<long> assignee, bool isAssign)
        {
            AdminOnly();
            var bl = ProviderBL.CreateDIDPoolProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            assignee.ForEach(a => bl.AssignFaxNumber(didPoolId, isAssign, assignType, a, 0));
        }

        /// <summary>
        /// Releases the numbers tied to an inbound route in one call.
        /// </summary>
        public void UnassignFaxNumberByIBRouteId(int ibRouteId) { AdminOnly(); ProviderBL.CreateDIDPoolProvider(_UserID, _IPAddress, _Culture, _ConnStr).UnassignFaxNumberByIBRouteID(ibRouteId); }

        /// <summary>
        /// Like UserBL, every read of this property builds a new provider.
        /// </summary>
        private IFaxAgentBL AgentBL { get { return ProviderBL.CreateAgentProvider(_UserID, _IPAddress, _Culture, _ConnStr); } }

        /// <summary>
        /// Each branch reads AgentBL only once, so a single provider serves the save.
        /// </summary>
        public void SaveFaxAgent(FaxAgent agent)
        {
            AdminOnly();
            if (agent.AgentID == 0) AgentBL.CreateAgent(agent); else AgentBL.UpdateAgentNorm(agent);
        }

        public void DeleteFaxAgent(int agentID) { AdminOnly(); AgentBL.DeleteAgent(agentID); }

        /// <summary>
        /// The false flag is passed for every channel.
        /// </summary>
        public void UpdateChannelListPermission(List<FaxChannel> channelList) { AdminOnly(); var bl = AgentBL; channelList.ForEach(c => bl.UpdateChannelPermission(c, false)); }

        /// <summary>
        /// applyAll is passed straight through to the agent provider.
        /// </summary>
        public void UpdateChannelConfig(FaxChannel channel, bool applyAll) { AdminOnly(); AgentBL.UpdateChannelConfig(channel, applyAll); }

        public void SaveDialingRule(DialingRule dialingRule) { AdminOnly(); AgentBL.UpdateDialRule(dialingRule); }

        /// <summary>
        /// The group is saved first so a new one has its key. Each listed channel is then assigned
        /// to it, and a null list assigns nothing. Channels already in the group are not removed.
        /// </summary>
        public void SaveChannelGrp(FaxChannelGroup channelGrp, List<int> channelList)
        {
            AdminOnly();
            var bl = AgentBL;
            if (channelGrp.ChannelGrpID == 0) channelGrp.ChannelGrpID = bl.CreateChannelGroup(channelGrp); else bl.UpdateChannelGroup(channelGrp);
            (channelList ?? new List<int>()).ForEach(c => bl.AssignChannelGroup(channelGrp.ChannelGrpID, c));
        }

        public void DeleteChannelGrp(int channelGrpID) { DeleteChannelGrpList(new List<int> { channelGrpID }); }

        /// <summary>
        /// Groups are deleted in list order on one provider.
        /// </summary>
        public void DeleteChannelGrpList(List<int> channelGrpList) { AdminOnly(); var bl = AgentBL; channelGrpList.ForEach(bl.DeleteChannelGroup); }

        /// <summary>
        /// The licensed channel list goes to the agent provider whole, not one channel at a time.
        /// </summary>
        public void AssignLicChannelList(List<LicChannel> channelList) { AdminOnly(); AgentBL.AssignLicChannelList(channelList); }

        /// <summary>
        /// Passes the agent ID and the list of agents to CreateAgentGroup in a single call.
        /// </summary>
        public void CreateAgentGroup(int agentID, List<int> agentList) { AdminOnly(); AgentBL.CreateAgentGroup(agentID, agentList); }
        #endregion

        #region Monitoring actions
        /// <summary>
        /// Runs a transaction action on the transaction of each queued or scheduled transmission.
        /// </summary>
        private List<string> ExeXmitAction(List<long> xmitList, int addrTypeID, ActionType action)
        {
            // The action works on transactions, so each transmission is first looked up by ID and
            // address type to find its TransactID.
            AdminOnly();
            List<string> result = new List<string>();
            var msgRetr = ProviderBL.CreateMsgRetrProvider(_ConnStr);
            MsgAction msgAction = new MsgAction(_UserID, 0, false, _IPAddress, _Culture, _ConnStr);
            foreach (long xmitID in xmitList)
            {
                // A lookup that finds nothing or an action that throws stops the loop, and the
                // transmissions before it have already been acted on.
                List<string> items = msgAction.ExeActionXsact(action, msgRetr.GetXmitByIDAndAddrType(xmitID, addrTypeID).TransactID);
                // Strings returned per transaction are gathered in order, and a null result adds
                // nothing.
                if (items != null) result.AddRange(items);
            }
            return result;
        }

        /// <summary>
        /// Pause and resume discard the gathered strings; only cancel returns them.
        /// </summary>
        public void PauseMessage(List<long> xmitList, int addrTypeID) { ExeXmitAction(xmitList, addrTypeID, ActionType.Pause); }

        public void ResumeMessage(List<long> xmitList, int addrTypeID) { ExeXmitAction(xmitList, addrTypeID, ActionType.Resume); }

        public List<string> CancelMessage(List<long> xmitList, int addrTypeID) { return ExeXmitAction(xmitList, addrTypeID, ActionType.Cancel); }

        /// <summary>
        /// Purges the whole message of each transmission, permanently.
        /// </summary>
        public void PurgeMessage(List<long> xmitList, int addrTypeID)
        {
            AdminOnly();
            var msgRetr = ProviderBL.CreateMsgRetrProvider(_ConnStr);
            var purgeBL = ProviderBL.CreatePurgeProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            foreach (long xmitID in xmitList)
            {
                // Goes from transmission to transaction to message, because the purge works on the
                // whole message and its owner.
                Transact xsact = msgRetr.GetXsactByID(msgRetr.GetXmitByIDAndAddrType(xmitID, addrTypeID).TransactID);
                // ToList forces the returned sequence to be enumerated, so the purge runs even if
                // it is produced lazily. The result itself is not used.
                purgeBL.ExePurgeByMsg(xsact.UserID, 0, xsact.MessageID, true, false).ToList();
            }
        }

        /// <summary>
        /// Queue items go to ResetQueue and scheduled items to ResetSchedule, each with the reset
        /// type as an int.
        /// </summary>
        private void ResetXmit(List<long> xmitList, int addrTypeID, ResetType resetType, bool isQueue)
        {
            AdminOnly();
            IMessageBL msgBL = ProviderBL.CreateMsgProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            foreach (long xmitID in xmitList)
            {
                if (isQueue) msgBL.ResetQueue(xmitID, (int)resetType, addrTypeID);
                else msgBL.ResetSchedule(xmitID, (int)resetType, addrTypeID);
            }
        }

        /// <summary>
        /// withForce only picks the forced or normal variant of the reschedule.
        /// </summary>
        public void RescheduleQMessage(List<long> xmitList, int addrTypeID, bool withForce) { ResetXmit(xmitList, addrTypeID, withForce ? ResetType.ForceReschedule : ResetType.NormalReschedule, true); }

        public void ResetQMessage(List<long> xmitList, int addrTypeID, bool withForce) { ResetXmit(xmitList, addrTypeID, withForce ? ResetType.ForceReset : ResetType.NormalReset, true); }

        /// <summary>
        /// Scheduled items have no forced variant; they always use the normal reset types.
        /// </summary>
        public void RescheduleSchMessage(List<long> xmitList, int addrTypeID) { ResetXmit(xmitList, addrTypeID, ResetType.NormalReschedule, false); }

        public void ResetSchMessage(List<long> xmitList, int addrTypeID) { ResetXmit(xmitList, addrTypeID, ResetType.NormalReset, false); }
        #endregion

        #region Logging
        /// <summary>
        /// Only the extra comment of an existing log entry is updated.
        /// </summary>
        public void SaveActionLog(ActionLog log) { AdminOnly(); ProviderBL.CreateLogProvider(_UserID, _IPAddress, _Culture, _ConnStr).UpdateAction(log.LogID, log.ExtraComment); }

        public void DeleteActionLog(long logID) { DeleteActionLogList(new List<long> { logID }); }

        /// <summary>
        /// Entries are deleted one by one in list order.
        /// </summary>
        public void DeleteActionLogList(List<long> logList) { AdminOnly(); var bl = ProviderBL.CreateLogProvider(_UserID, _IPAddress, _Culture, _ConnStr); logList.ForEach(bl.DeleteAction); }

        /// <summary>
        /// Clears every action log entry through one provider call.
        /// </summary>
        public void DeleteAllActionLog() { AdminOnly(); ProviderBL.CreateLogProvider(_UserID, _IPAddress, _Culture, _ConnStr).DeleteAllAction(); }

        public void DeleteErrorLog(long logID) { DeleteErrorLogList(new List<long> { logID }); }

        public void DeleteErrorLogList(List<long> logList) { AdminOnly(); var bl = ProviderBL.CreateLogProvider(_UserID, _IPAddress, _Culture, _ConnStr); logList.ForEach(bl.DeleteError); }

        /// <summary>
        /// Clears every error log entry through one provider call.
        /// </summary>
        public void DeleteAllErrorLog() { AdminOnly(); ProviderBL.CreateLogProvider(_UserID, _IPAddress, _Culture, _ConnStr).DeleteAllError(); }

        /// <summary>
        /// Creates the profile when PurgeID is 0, otherwise updates it.
        /// </summary>
        public void SavePurgeProfile(PurgeProfile profile)
        {
            AdminOnly();
            var bl = ProviderBL.CreatePurgeProvider(_UserID, _IPAddress, _Culture, _ConnStr);
            if (profile.PurgeID == 0) bl.CreateProfile(profile); else bl.UpdateProfile(profile);
        }

        /// <summary>
        /// Goes through UpdateProfileInclChild rather than UpdateProfile, and never creates a
        /// profile.
        /// </summary>
        public void ApplyAllPurgeProfile(PurgeProfile profile) { AdminOnly(); ProviderBL.CreatePurgeProvider(_UserID, _IPAddress, _Culture, _ConnStr).UpdateProfileInclChild(profile); }
        #endregion
    }
}
