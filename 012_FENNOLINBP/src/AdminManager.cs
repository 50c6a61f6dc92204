/*
 * Admin and postmaster operations for a directory manager: maintaining DID numbers and their pool
 * settings, saving or deleting directory-sync profiles, testing directory credentials, and reading
 * or running directory synchronisation. Each public method first checks the caller's _RoleID. It
 * then builds a business-layer provider from the shared _UserID, _IPAddress, _Culture and _ConnStr
 * fields. GARTEVIOException failures are logged and rethrown unchanged, and other exceptions are
 * wrapped in a GARTEVIOException that carries an operation-specific error code. The read and sync
 * paths go through GetADUserList, which searches the external directory and merges each found user
 * with the users already stored for the profile's domain.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Text.RegularExpressions;

using FENNOLIN.BP.Identity;

using FENNOLIN.BL;
using FENNOLIN.BL.Data;
using FENNOLIN.BL.IF;
using FENNOLIN.BL.IF.Cfg;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BL.UT;
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.BP.Fax;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.BP.IF.Retr;
using FENNOLIN.BP.Retr;

using FENNOLIN.DL;

using FENNOLIN.DocumentFactory;

using FENNOLIN.EA;
using FENNOLIN.EA.LDAP;

using FENNOLIN.Entity.AD;
using FENNOLIN.Entity.Cfg;
using FENNOLIN.Entity.Dir;
using FENNOLIN.Entity.Fax;
using FENNOLIN;
using FENNOLIN.Log;

using FENNOLIN.Network;

using FENNOLIN.Secure;

namespace FENNOLIN.BP
{
    public partial class AdminManager : DirManager, IAdminManager
    {
        #region Admin Module

        /// <summary>
        /// Creates the DID record when its ID is 0 and updates it otherwise. On update, every
        /// inbound route tied to the pool is rewritten with routing digits derived from the new
        /// number. Only a caller whose role equals Admin exactly is allowed.
        /// </summary>
        public void SaveDIDNumber(DIDPool didNumber)
        {
            // Computed before the try so both catch blocks can choose the create or edit error
            // level, code and message.
            bool isCreate = (didNumber.ID == 0);

            try
            {
                if (_RoleID != (int)Role.Admin)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminRole, "Invalid admin role!");
                }

                // The provider is created only after the role check, so an unauthorised caller
                // never reaches the data layer.
                IDIDPoolBL didNumberBL = ProviderBL.CreateDIDPoolProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                PhoneNumbers.PhoneNumberUtil phoneUtil = PhoneNumbers.PhoneNumberUtil.GetInstance();
                // The number is parsed against the record's CountryCode and stored in E.164 form,
                // so the route digits derived below always start from the same canonical shape. A
                // number that cannot be parsed throws, and the general catch wraps it as a create
                // or edit error.
                PhoneNumbers.PhoneNumber pn = phoneUtil.Parse(didNumber.DIDNumber, didNumber.CountryCode);
                didNumber.DIDNumber = phoneUtil.Format(pn, PhoneNumbers.PhoneNumberFormat.E164);

                if (isCreate)
                {
                    didNumberBL.Create(didNumber);
                }
                else
                {
                    didNumberBL.Update(didNumber);
                    //update ib route
                    List<IBRoute> list = ProviderBL.CreateFaxRetrProvider(_ConnStr).GetIBRouteByDIDPool(didNumber.ID);
                    // An update with no linked routes stops after the pool record itself is saved.
                    if (list != null && list.Count > 0)
                    {
                        //get pool setting
                        DIDPoolSettings prefixRuleSetting = new DIDPoolSettings { DIDPoolID = 0, Key = "PrefixRule" };
                        // All three settings are looked up with DIDPoolID 0, not with the edited
                        // pool's ID.
                        DIDPoolSettings prefixRuleDigitsSetting = new DIDPoolSettings { DIDPoolID = 0, Key = "PrefixRuleDigits" };
                        DIDPoolSettings ibPrioritySetting = new DIDPoolSettings { DIDPoolID = 0, Key = "IBPriority" };

                        ObjRetrieval objRetrieval = new ObjRetrieval(_ConnStr);
                        string prefixRule = objRetrieval.GetDIDPoolSettings(prefixRuleSetting);
                        string prefixRuleDigits = objRetrieval.GetDIDPoolSettings(prefixRuleDigitsSetting);
                        string ibPriority = objRetrieval.GetDIDPoolSettings(ibPrioritySetting);
                        // An empty or missing digit count becomes "0", so no leading digits are
                        // stripped. An empty IBPriority is not defaulted, and int.Parse below
                        // throws, which reaches the general catch.
                        prefixRuleDigits = string.IsNullOrEmpty(prefixRuleDigits) ? "0" : prefixRuleDigits;

                        string val = didNumber.DIDNumber?.TrimStart('+');
                        // Worked example: number "+15551234567", PrefixRule "9", PrefixRuleDigits
                        // "1". Trimming '+' gives "15551234567", Substring(1) gives "5551234567",
                        // and the result is "95551234567". A digit count longer than the number
                        // makes Substring throw, which ends in the EditDIDNumber error.
                        val = prefixRule + val.Substring(Convert.ToInt32(prefixRuleDigits));

                        foreach (IBRoute model in list)
                        {
                            model.RouteByString = "$$MESSAGE.XSACT.XMIT.ROUTE_DIGITS$$ = " + val;
                            model.Priority = int.Parse(ibPriority);
                            // Each route is saved one at a time, so a failure partway leaves the
                            // earlier routes already saved with the new digits.
                            SaveIBRoute(model);
                        }
                    }
                }
            }
            // User already displays the messages
            catch (GARTEVIOException fe)
            {
                // Errors raised as GARTEVIOException, including the role check, are logged at a
                // level that depends on create or edit. The bare throw keeps the original
                // exception and stack.
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_STATION,
                     isCreate ? ErrorLevel.ERROR_LEVEL_1 : ErrorLevel.ERROR_LEVEL_3);
                throw;
            }
            catch (System.Exception e)
            {
                // Non-GARTEVIOException failures are not logged here. They are wrapped with the
                // original as the inner exception.
                throw new GARTEVIOException(isCreate ? (int)DirAPIError.CreateDIDNumber : (int)DirAPIError.EditDIDNumber,
                    isCreate ? "Failed to create new DID number!" : "Failed to update fax number!", e);
            }
        }

        /// <summary>
        /// Deletes DID records by ID, one call per entry, in list order. Admin role only.
        /// </summary>
        public void DeleteDIDNumberList(List<long> didNumberList)
        {
            try
            {
                if (_RoleID != (int)Role.Admin)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminRole, "Invalid admin role!");
                }

                IDIDPoolBL didNumberBL = ProviderBL.CreateDIDPoolProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                // An empty list does nothing. A failure stops the loop, and the IDs handled before
                // it are not revisited.
                foreach (long didNumberID in didNumberList)
                {
                    // The provider takes an int, so each long ID is narrowed before the call.
                    didNumberBL.Delete((int)didNumberID);
                }
            }

            // User already displays the messages
            catch (GARTEVIOException fe)
            {
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_STATION, ErrorLevel.ERROR_LEVEL_2);
                throw;
            }
            catch (System.Exception e)
            {
                throw new GARTEVIOException((int)DirAPIError.DeleteDIDNumber, "Failed to delete list of fax number!", e);
            }
        }


        /// <summary>
        /// Passes a settings record straight to the DID pool provider. This is the write side of
        /// the PrefixRule, PrefixRuleDigits and IBPriority values that SaveDIDNumber reads. Admin
        /// role only.
        /// </summary>
        public void UpdateDIDPoolSettings(DIDPoolSettings settings)
        {
            try
            {
                if (_RoleID != (int)Role.Admin)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminRole, "Invalid admin role!");
                }

                IDIDPoolBL didNumberBL = ProviderBL.CreateDIDPoolProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                didNumberBL.UpdateSettings(settings);
                
            }

            // User already displays the messages
            catch (GARTEVIOException fe)
            {
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_STATION, ErrorLevel.ERROR_LEVEL_3);
                throw;
            }
            catch (System.Exception e)
            {
                // Failures share the EditDIDNumber code and message with DID edits.
                throw new GARTEVIOException((int)DirAPIError.EditDIDNumber, "Failed to update fax number!", e);
            }
        }

        /// <summary>
        /// Creates or updates the external directory profile keyed by DomainID. Any role whose
        /// numeric value is not above Postmaster may call it.
        /// </summary>
        public void SaveDirectorySync(ExtProfile extProfile)
        {
            bool isNew = false;
            // This lookup runs before the try and before the role check, so its exceptions
            // propagate unwrapped and unlogged. A null result selects Create and any other result
            // selects Update.
            var cfgProfile = ProviderBL.CreateCfgRetrProvider(_ConnStr).GetExtProfileByID(extProfile.DomainID);
            if (cfgProfile == null)
            {
                isNew = true;
            }

            try
            {
                //check role
                if (_RoleID > (int)Role.Postmaster)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
                }

                IExtProfileBL extProfileBL = ProviderBL.CreateExtProfileProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                if (isNew)
                {
                    extProfileBL.Create(extProfile);
                }
                else
                {
                    extProfileBL.Update(extProfile);
                }
            }

            // User already displays the messages
            catch (GARTEVIOException fe)
            {
                // The isNew flag picks the log level, error code and message.
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_SYNC,
                    isNew ? ErrorLevel.ERROR_LEVEL_1 : ErrorLevel.ERROR_LEVEL_3);
                throw;
            }
            catch (System.Exception e)
            {
                throw new GARTEVIOException(isNew ? (int)DirAPIError.CreateDirSync : (int)DirAPIError.EditDirSync,
                     isNew ? "Failed to create new directory sync profile!" : "Failed to update directory sync profile!",
                     e);
            }
        }


        /// <summary>
        /// Removes the directory-sync profile for the given domain. Allowed for roles numerically
        /// at or below Postmaster.
        /// </summary>
        public void DeleteDirectorySync(long domainId)
        {
            try
            {
                if (_RoleID > (int)Role.Postmaster)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
                }

                IExtProfileBL extProfileBL = ProviderBL.CreateExtProfileProvider(_UserID, _IPAddress, _Culture, _ConnStr);

                extProfileBL.Delete(domainId);
            }

            // User already displays the messages
            catch (GARTEVIOException fe)
            {
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_SYNC, ErrorLevel.ERROR_LEVEL_2);
                throw;
            }
            catch (System.Exception e)
            {
                throw new GARTEVIOException((int)DirAPIError.DeleteDirSync, "Failed to delete directory sync profile!", e);
            }
        }

        /// <summary>
        /// Opens a connection with the given credentials and reports whether it authenticates. The
        /// provider string is split at its first '.': the text before it is parsed as a
        /// DirectoryHeader member and the text after it as an ADProvider member.
        /// </summary>
        public bool TestSyncAuthentication(string provider, string server, string userName, string password)
        {
            bool isAuthorized = true;

            try
            {
                //check role
                if (_RoleID > (int)Role.Postmaster)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
                }

                // A provider string with no '.' gives IndexOf -1, and Substring(0, -1) throws. An
                // unknown name makes Enum.Parse throw. Both go through the catch below.
                string tempString = provider.Substring(0, provider.IndexOf(".")).Trim();
                DirectoryHeader directoryHeader = (DirectoryHeader)Enum.Parse(typeof(DirectoryHeader), tempString);

                tempString = provider.Substring(provider.IndexOf(".") + 1).Trim();
                ADProvider adProvider = (ADProvider)Enum.Parse(typeof(ADProvider), tempString);

                // The bind type follows the header: OPEN binds with ServerBind, LN with None, and
                // every other header with Secure. GetADUserList uses the same mapping.
                AuthenticationTypes authenticationType = AuthenticationTypes.Secure;
                if (directoryHeader == DirectoryHeader.OPEN)
                {
                    authenticationType = AuthenticationTypes.ServerBind;
                }
                else if (directoryHeader == DirectoryHeader.LN)
                {
                    authenticationType = AuthenticationTypes.None;
                }

                ADConnection adConnection = new ADConnection(directoryHeader, adProvider, server, userName, password,
                    authenticationType);

                isAuthorized = adConnection.Authentication();
                if (!isAuthorized)
                {
                    // A rejected login becomes an exception carrying the connection's AuthError
                    // text. Because of this, the method returns only true and reports failure by
                    // throwing.
                    throw new System.Exception(adConnection.AuthError);
                }
            }

            // User already displays the messages
            catch (System.Exception e)
            {
                // Every failure, including the role check, is logged at level A and rewrapped with
                // the TestSyncAuthentication code. The original is kept as the inner exception.
                LoggerManager.LogError(_ConnStr, e, ErrorGroup.BPOF_SYNC, ErrorLevel.ERROR_LEVEL_A);
                throw new GARTEVIOException((int)DirAPIError.TestSyncAuthentication, "Failed to test authentication!", e);
            }

            return isAuthorized;
        }


        /// <summary>
        /// Previews a directory search without changing stored users. It returns the directory
        /// users, already matched to existing accounts, together with the filter, attribute map and
        /// search paths that were used.
        /// </summary>
        public ReadResult ReadDirectorySync(ExtProfile extProfile, string propToLoad, int sizeLimit)
        {
            ReadResult result = null;

            try
            {
                //check role
                if (_RoleID > (int)Role.Postmaster)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
                }

                List<User> delSyncUserList = new List<User>();

                // Read mode (isRead true) stops each match after identity fields are copied. The
                // list of users to delete is left empty and ignored here.
                ADSearcher adSearcher = this.GetADUserList(extProfile, propToLoad, sizeLimit, true, out delSyncUserList);

                List<string> searchPathList = new List<string>();
                // The search paths are copied into a new list, so the result does not share the
                // searcher's collection.
                searchPathList.AddRange(adSearcher.SearchPaths);

                result = new ReadResult()
                {
                    ADUserList = adSearcher.ADUserList,
                    SearchFilter = adSearcher.SearchFilter,
                    SyncMapList = adSearcher.MappingAttributes,
                    SearchPathList = searchPathList
                };
            }

            // User already displays the messages
            catch (GARTEVIOException fe)
            {
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_SYNC, ErrorLevel.ERROR_LEVEL_4);
                throw;
            }
            catch (System.Exception e)
            {
                throw new GARTEVIOException((int)DirAPIError.ReadDirSync, "Failed to read directory sync!", e);
            }

            return result;
        }





        /// <summary>
        /// Runs ExecuteSync with its third argument true and does not save the profile first. Only
        /// the role check sits inside the try, so only a role failure is logged here, at level D.
        /// </summary>
        public SyncResult SimulateSync(ExtProfile extProfile, IIdentityCollaborator collaborator)
        {
            try
            {
                //check role
                if (_RoleID > (int)Role.Postmaster)
                {
                    throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
                }
            }
            catch (GARTEVIOException fe)
            {
                LoggerManager.LogError(_ConnStr, fe, ErrorGroup.BPOF_SYNC, ErrorLevel.ERROR_LEVEL_D);
                throw;
            }

            return this.ExecuteSync(collaborator, extProfile, true, false);
        }


        /// <summary>
        /// Saves the profile, then runs ExecuteSync with both flags false. The role check here is
        /// outside any try, so a refused caller is not logged. SaveDirectorySync repeats the check.
        /// </summary>
        public SyncResult FullExecution(ExtProfile extProfile, IIdentityCollaborator collaborator)
        {
            //check role
            if (_RoleID > (int)Role.Postmaster)
            {
                throw new GARTEVIOException((int)DirAPIError.InvalidAdminPostmasterRole, "Non admin role!");
            }

            //save directory sync
            this.SaveDirectorySync(extProfile);

            // The profile is saved before execution, so a sync failure still leaves the new
            // settings stored.
            return this.ExecuteSync(collaborator, extProfile, false, false);
        }


        /// <summary>
        /// Runs ExecuteSync with its last argument true. No role check is made here, and the
        /// SyncResult is discarded.
        /// </summary>
        public void AutoExecution(ExtProfile extProfile, IIdentityCollaborator collaborator)
        {
            //ignore method return variable
            this.ExecuteSync(collaborator, extProfile, false, true);
        }

        /// <summary>
        /// Searches the directory described by the profile and merges each directory user with the
        /// stored user that has the same SyncObjectID. In write mode it also merges contact
        /// addresses, and it returns stored users with no directory match through delSyncUserList.
        /// Stored users are modified in place: ExistInAD and UserContact are set on them.
        /// </summary>
        private ADSearcher GetADUserList(ExtProfile extProfile, string propToLoad, int sizeLimit, bool isRead, out List<User> delSyncUserList)
        {
            delSyncUserList = new List<User>();

            string tempString = extProfile.Provider.Substring(0, extProfile.Provider.IndexOf(".")).Trim();
            DirectoryHeader directoryHeader = (DirectoryHeader)Enum.Parse(typeof(DirectoryHeader), tempString);

            tempString = extProfile.Provider.Substring(extProfile.Provider.IndexOf(".") + 1).Trim();
            ADProvider adProvider = (ADProvider)Enum.Parse(typeof(ADProvider), tempString);

            // Secure binding is the default. Open Directory uses ServerBind and Lotus Notes uses None.
            AuthenticationTypes authenticationType = AuthenticationTypes.Secure;
            if (directoryHeader == DirectoryHeader.OPEN)
            {
                authenticationType = AuthenticationTypes.ServerBind;
            }
            else if (directoryHeader == DirectoryHeader.LN)
            {
                authenticationType = AuthenticationTypes.None;
            }

            // The profile's PasswordX value is passed to the connection unchanged.
            ADConnection adConnection = new ADConnection(directoryHeader, adProvider, extProfile.Server, extProfile.UserName,
                extProfile.PasswordX, authenticationType);

            //sync map
            ADSearcher adSearcher = new ADSearcher();
            List<SyncMap> mappingAttributes = DataRetrieval.GetSyncMapList(extProfile.Provider);
            // A custom attribute replaces the value of the routing-digits map entry. Only the
            // first matching entry is changed, and the other entries keep their defaults.
            if (!string.IsNullOrWhiteSpace(extProfile.CustomAttribute))
            {
                foreach (SyncMap syncMap in mappingAttributes)
                {
                    // The ProviderType prefix plus one separator character is cut off before
                    // comparing, case-insensitively. Example: ID "X.SYNC.MAP.ROUTINGDIGITS" with
                    // ProviderType "X" becomes "SYNC.MAP.ROUTINGDIGITS" from index 2.
                    if (syncMap.SyncMapID.Trim().Substring(syncMap.ProviderType.Length + 1).Trim().ToUpperInvariant()
                        .Equals("SYNC.MAP.ROUTINGDIGITS"))
                    {
                        syncMap.SyncMapValue = extProfile.CustomAttribute;
                        break;
                    }
                }
            }

            // get some settings
            string attFormat = Retrieval.GetConfigValue(extProfile.DomainID, "RENDER.EMAIL.ATTACHMENT.FORMAT", _ConnStr);
            // Read mode keeps 4. In write mode TryParse overwrites the value, so a missing or
            // non-numeric setting gives 0, not 4.
            int dummyOptionSetting = 4;
            if (!isRead)
            {
                int.TryParse(Retrieval.GetConfigValue(extProfile.DomainID, "USER.OPTION.SET", _ConnStr), out dummyOptionSetting);
            }

            adSearcher.Search(adConnection, extProfile.Domain, extProfile.OrganizationUnit, extProfile.SecurityGroup,
                    extProfile.Filter, propToLoad, sizeLimit, mappingAttributes, (int)extProfile.UserNameFormat, attFormat,
                    (Int32)extProfile.DefaultPreferAddrTypeID, dummyOptionSetting, extProfile.Provider);

            // On a search error the searcher is returned without matching, and delSyncUserList
            // stays empty.
            if (!adSearcher.HasError)
            {
                List<User> syncUserList = Retrieval.GetSyncUserList(extProfile.DomainID, _ConnStr);
                IABRetrieval abRetrieval = ProviderBL.CreateABRetrProvider(_ConnStr);
                int realUserCount = syncUserList.Count;
                int adUserCouhnt = adSearcher.ADUserList.Count;
                // Nested scan: each stored user is compared with directory users in order, and the
                // break at the end keeps only the first directory user with the same trimmed
                // SyncObjectID.
                for (int i = 0; i < realUserCount; i++)
                {
                    var realUser = syncUserList[i];

                    for (int j = 0; j < adUserCouhnt; j++)
                    {
                        var adUser = adSearcher.ADUserList[j];

                        if (realUser.SyncObjectID.Trim().Equals(adUser.SyncObjectID.Trim()))
                        {
                            adUser.UID = realUser.UID;
                            adUser.UserID = realUser.UserID;
                            adUser.DomainID = realUser.DomainID;
                            // A directory-supplied active flag wins. When the directory gives
                            // none, the stored value is kept.
                            adUser.IsUserActive = adUser.IsADUserActive == null ?
                                realUser.IsUserActive : Convert.ToInt32(adUser.IsADUserActive);
                            adUser.UserName = realUser.UserName;
                            //filter RoutingDigits
                            adUser.RoutingDigits = Regex.Replace(adUser.RoutingDigits, @"[^\s\d,;:iw&]", "");

                            if (isRead)
                            {
                                // Read mode skips ExistInAD, so matched users are not marked, and
                                // it also skips the address merge below.
                                break;
                            }

                            realUser.ExistInAD = true;
                            adUser.IsMultipleLogin = realUser.IsMultipleLogin;
                            adUser.IsExternalAuth = realUser.IsExternalAuth;
                            adUser.RoleID = realUser.RoleID;

                            //more contact address update
                            bool isMakePhoneAddressPrimary = false;
                            bool isMakeEmailAddressPrimary = false;
                            bool isMakeFaxAddressPrimary = false;

                            string userName = Retrieval.GetConfigValue(adUser.UserID, "RENDER.EMAIL.ATTACHMENT.FORMAT", _ConnStr);

                            // The contact is reloaded for each match. Its address list is replaced
                            // from storage only for UserTypeID 1.
                            realUser.UserContact = abRetrieval.GetSelfContactByUser(realUser.UserID);
                            adUser.UserContact.ContactID = realUser.UserContact.ContactID;
                            adUser.UserContact.PreferAddressTypeID = realUser.UserContact.PreferAddressTypeID;
                            if (realUser.UserTypeID == 1)
                            {
                                realUser.UserContact.AddressList = abRetrieval.GetSelfAddrListByUser(realUser.UserID);
                            }
                            if (realUser.UserContact.AddressList != null)
                            {
                                foreach (var realAddress in realUser.UserContact.AddressList)
                                {
                                    bool hasSyncAddress = false;
                                    foreach (var adAddress in adUser.UserContact.AddressList)
                                    {
                                        // Only stored addresses flagged IsSync are paired, with
                                        // the first directory address of the same type. Their IDs,
                                        // primary flag, NOR and NOS are copied, so the directory
                                        // copy updates the existing row.
                                        if (adAddress.AddressTypeID == realAddress.AddressTypeID)
                                        {
                                            if (realAddress.IsSync.Value)
                                            {
                                                hasSyncAddress = true;
                                                adAddress.AddressID = realAddress.AddressID;
                                                adAddress.IsSync = true;
                                                adAddress.IsPrimary = realAddress.IsPrimary;
                                                adAddress.NOR = realAddress.NOR;
                                                adAddress.NOS = realAddress.NOS;

                                                // Each primary match assigns all three flags, so
                                                // only the type of the most recent primary match
                                                // stays set.
                                                if (realAddress.IsPrimary.Value)
                                                {
                                                    isMakePhoneAddressPrimary = realAddress.AddressTypeID == 1;
                                                    isMakeFaxAddressPrimary = realAddress.AddressTypeID == 2;
                                                    isMakeEmailAddressPrimary = realAddress.AddressTypeID == 10;
                                                }
                                                break;
                                            }
                                        }
                                    }

                                    // A synced stored address that has no directory counterpart is
                                    // appended to the directory user's list marked IsRemoved, so
                                    // later processing sees it.
                                    if (!hasSyncAddress && realAddress.IsSync.Value)
                                    {
                                        realAddress.IsRemoved = true;
                                        adUser.UserContact.AddressList.Add(realAddress);
                                    }
                                }
                            }

                            foreach (ContactAddress adAddress in adUser.UserContact.AddressList)
                            {
                                if (adAddress.AddressTypeID == 1)
                                {
                                    // Type 1 addresses get a canonical form from EmailParser,
                                    // built from the display address and the value read into
                                    // userName.
                                    EmailParser parser = new EmailParser(adAddress.DisplayAddress, userName);
                                    adAddress.CanonicalAddress = parser.CanonicalAddr;
                                }

                                // Addresses new to storage (ID 0) start non-primary and become
                                // primary only through the preferred-type rule below.
                                if (adAddress.AddressID == 0L)
                                {
                                    adAddress.IsPrimary = false;
                                }

                                // The first address of the preferred type becomes primary only if
                                // no primary of that type was carried over. Example: preferred
                                // type 2, two new type-2 addresses and no existing primary. The
                                // first becomes primary and sets the fax flag, and the second
                                // stays non-primary.
                                if (adAddress.AddressTypeID == realUser.UserContact.PreferAddressTypeID)
                                {
                                    if (adAddress.AddressTypeID == 1 && !isMakePhoneAddressPrimary)
                                    {
                                        adAddress.IsPrimary = true;
                                        isMakePhoneAddressPrimary = true;
                                    }
                                    else if (adAddress.AddressTypeID == 2 && !isMakeFaxAddressPrimary)
                                    {
                                        adAddress.IsPrimary = true;
                                        isMakeFaxAddressPrimary = true;
                                    }
                                    else if (adAddress.AddressTypeID == 10 && !isMakeEmailAddressPrimary)
                                    {
                                        adAddress.IsPrimary = true;
                                        isMakeEmailAddressPrimary = true;
                                    }
                                }
                            }
                            break;
                        }
                    }
                }

                // Only write mode collects stored users that no directory entry matched. They are
                // returned through delSyncUserList.
                if (!isRead)
                {
                    foreach (var user in syncUserList)
                    {
                        if (!user.ExistInAD)
                        {
                            delSyncUserList.Add(user);
                        }
                    }
                }
            }

            return adSearcher;
        }

        #endregion
    }
}
