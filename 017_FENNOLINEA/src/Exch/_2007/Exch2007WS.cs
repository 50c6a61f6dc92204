/*
 * Reads contact folders and contacts from an Exchange Web Services endpoint and maps them into the
 * program's ExchFolder and ExchContact entities. The constructor normalizes the endpoint address
 * and configures one shared service binding, which every later request reuses. Folder lookups
 * start from a well-known root (the mailbox contacts folder or the public folders root) and
 * recurse through child folders whose folder class equals "IPF.Contact". A folder's ID is then
 * passed to GetContactList, which fills the shared _ContactList that the public methods return.
 * Failures are either rethrown or recorded in the HasError and ErrorInfo state, depending on which
 * public method was called.
 */
using FENNOLIN.BL.UT.Parser;
using FENNOLIN.Entity.Dir;
using ExchWS = FENNOLIN.EA.ExtSource.Exch2007WS;

using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace FENNOLIN.EA.Exch._2007
{
    /// <summary>
    /// Configured once through its constructor. Each public method then issues one or more
    /// synchronous calls over the same binding, so an instance carries error state and the last
    /// contact list from one call to the next.
    /// </summary>
    public class Exch2007WS
    {
        #region 成員變數

        private readonly string _Url = string.Empty;
        private readonly string _Domain = string.Empty;
        private readonly string _UserName = string.Empty;
        private readonly string _Password = string.Empty;

        /// <summary>
        /// Replaced by a new list at the start of every GetContactList call, so ContactList and the
        /// lists returned earlier by the public methods point to the same instance only until the
        /// next fetch.
        /// </summary>
        private List<ExchContact> _ContactList = new List<ExchContact>();
        public List<ExchContact> ContactList
        {
            get { return _ContactList; }
        }

        /// <summary>
        /// Set to true by IsAuthenticated, GetAddrBookList and GetExchContactListByFolder when they
        /// fail. Only GetExchContactListByFolder clears it again.
        /// </summary>
        private bool _HasError = false;
        public bool HasError
        {
            get { return _HasError; }
        }

        private string _ErrorInfo = string.Empty;
        public string ErrorInfo
        {
            get { return _ErrorInfo; }
        }

        /// <summary>
        /// Fixed at construction. Every FindItem, FindFolder and GetFolder request goes through
        /// this binding with the Exchange 2007 SP1 version header.
        /// </summary>
        private ExchWS.ExchangeServiceBinding _Binding = new ExchWS.ExchangeServiceBinding();
        private ExchWS.ExchangeVersionType _Version = ExchWS.ExchangeVersionType.Exchange2007_SP1;

        #endregion

        #region 物件建構區

        public Exch2007WS(string url, string domain, string username, string password)
        {
            _Url = url.Trim().ToLowerInvariant().EndsWith("exchange.asmx") ? url :
                string.Format("{0}{1}ews/Exchange.asmx", url, url.EndsWith("/") ? "" : "/");
            if (_Url.ToLowerInvariant().StartsWith("http://")) _Url = _Url.Substring("http://".Length);
            if (!_Url.ToLowerInvariant().StartsWith("https")) _Url = string.Format("https://{0}", _Url);
            _Domain = domain;
            _UserName = username;
            _Password = password;
            // Must run after the fields above are assigned, because it copies _Url and the
            // credentials into the binding.
            BindExchWS();
        }
        #endregion

        #region 私有函式

        /// <summary>
        /// Sets the requested server version, endpoint and domain credentials on the shared
        /// binding.
        /// </summary>
        private void BindExchWS()
        {
            _Binding.RequestServerVersionValue = new ExchWS.RequestServerVersion();
            _Binding.RequestServerVersionValue.Version = _Version;
            _Binding.Url = _Url;
            _Binding.Credentials = new NetworkCredential(_UserName, _Password, _Domain);
            // ServicePointManager is process-wide, so this callback replaces any previously
            // installed one for every HTTPS connection in the application. It accepts a server
            // certificate only when the platform reported no policy errors.
            ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(
                (object obj, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) =>
                {
                    return errors == SslPolicyErrors.None;
                }
            );
        }

        /// <summary>
        /// Runs a shallow FindItem in the given folder, requesting all properties sorted ascending
        /// by contact display name. The list is reset before the request, so after a failure it
        /// holds nothing, or only the contacts added before the exception was raised.
        /// </summary>
        private void GetContactList(string folderID)
        {
            _ContactList = new List<ExchContact>();
            try
            {
                #region 實體化方法和參數

                ExchWS.FolderIdType[] folderids = new ExchWS.FolderIdType[1];
                folderids[0] = new ExchWS.FolderIdType();
                folderids[0].Id = folderID;

                ExchWS.FindItemType findItem = new ExchWS.FindItemType()
                {
                    ParentFolderIds = folderids,
                    ItemShape = new ExchWS.ItemResponseShapeType(),
                    Traversal = ExchWS.ItemQueryTraversalType.Shallow
                };
                findItem.ItemShape.BaseShape = ExchWS.DefaultShapeNamesType.AllProperties;

                ExchWS.FieldOrderType sortBy = new ExchWS.FieldOrderType();                             
                ExchWS.PathToUnindexedFieldType fields = new ExchWS.PathToUnindexedFieldType();
                fields.FieldURI = ExchWS.UnindexedFieldURIType.contactsDisplayName;
                sortBy.Item = fields;
                sortBy.Order = ExchWS.SortDirectionType.Ascending;
                findItem.SortOrder = new ExchWS.FieldOrderType[] { sortBy };

                ExchWS.FindItemResponseType findItemResponse = _Binding.FindItem(findItem);
                // Only the first response message is read, matching the single folder ID sent in
                // the request.
                ExchWS.FindItemResponseMessageType findItemResponseMessage = findItemResponse.ResponseMessages.Items[0]
                    as ExchWS.FindItemResponseMessageType;

                #endregion 實體化方法和參數

                if (findItemResponseMessage.ResponseClass == ExchWS.ResponseClassType.Success)
                {
                    // When the view is empty the list stays empty and no item array is read.
                    if (findItemResponseMessage.RootFolder.TotalItemsInView > 0)
                    {
                        ExchWS.ArrayOfRealItemsType realItems = (ExchWS.ArrayOfRealItemsType)findItemResponseMessage.RootFolder.Item;
                        foreach (ExchWS.ItemType item in realItems.Items)
                        {
                            // Items that are not contacts are skipped, so the result can be
                            // shorter than TotalItemsInView.
                            if (item is ExchWS.ContactItemType)
                            {
                                _ContactList.Add(GetContact(item));
                            }
                        }
                    }
                }
                else
                {
                    // A non-success response class becomes an exception carrying the server's
                    // trimmed message text, which callers surface through ErrorInfo or rethrow.
                    throw new System.Exception(findItemResponseMessage.MessageText.Trim());
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies name, company and item ID only when they are non-blank, so blank server values
        /// leave the ExchContact defaults untouched. The address list receives at most one email
        /// entry (type 1) followed by at most one fax entry (type 2).
        /// </summary>
        private ExchContact GetContact(ExchWS.ItemType item)
        {
            ExchContact contact = new ExchContact();

            ExchWS.ContactItemType eContact = item as ExchWS.ContactItemType;
            if (!string.IsNullOrWhiteSpace(eContact.DisplayName)) contact.DisplayName = eContact.DisplayName;
            if (!string.IsNullOrWhiteSpace(eContact.CompanyName)) contact.CompName = eContact.CompanyName;
            if (!string.IsNullOrWhiteSpace(eContact.GivenName)) contact.FirstName = eContact.GivenName;
            if (!string.IsNullOrWhiteSpace(eContact.Surname)) contact.LastName = eContact.Surname;
            if (!string.IsNullOrWhiteSpace(eContact.ItemId.Id)) contact.SyncObjectID = eContact.ItemId.Id;

            contact.AddressList = new List<ContactAddress>();
            if (eContact.EmailAddresses != null)
            {
                if (eContact.EmailAddresses.Length > 0)
                {
                    // Stops at the first entry that EmailParser accepts. For example, with entries
                    // blank, invalid and valid-a, valid-b, only valid-a is stored.
                    foreach (var item2 in eContact.EmailAddresses)
                    {
                        if (string.IsNullOrWhiteSpace(item2.Value)) continue;
                        EmailParser email = new EmailParser(item2.Value.Trim());

                        if (email.IsValid)
                        {
                            ContactAddress addr = new ContactAddress()
                            {
                                AddressTypeID = 1,
                                CanonicalAddress = email.CanonicalAddr,
                                DisplayAddress = email.DisplayAddr
                            };

                            contact.AddressList.Add(addr);
                            break;
                        }
                    }
                }
            }

            bool hasTel = false;
            bool hasWork = false;
            bool hasFax = false;

            if (eContact.PhoneNumbers != null)
            {
                if (eContact.PhoneNumbers.Length > 0)
                {
                    // Only numbers keyed as business, home or other fax are parsed. Once one of
                    // them parses as valid, hasFax blocks every later fax, so at most one
                    // phone-type address is added. Numbers with any other key are never added.
                    foreach (var item2 in eContact.PhoneNumbers)
                    {
                        TelcoParser telco = null;
                        // Every address produced by this loop is stored with type 2.
                        int typeID = 2;
                        if (!string.IsNullOrWhiteSpace(item2.Value))
                        {
                            if (hasTel && hasFax && hasWork) break;

                            if (!hasFax && (item2.Key == ExchWS.PhoneNumberKeyType.BusinessFax ||
                                    item2.Key == ExchWS.PhoneNumberKeyType.HomeFax ||
                                    item2.Key == ExchWS.PhoneNumberKeyType.OtherFax))
                            {
                                telco = new TelcoParser(item2.Value.Trim());
                                if (telco.IsValid) hasFax = true;
                                else telco = null;
                            }
                        }

                        if (telco != null)
                        {
                            if (telco.IsValid)
                            {
                                ContactAddress addr = new ContactAddress()
                                {
                                    AddressTypeID = Convert.ToByte(typeID),
                                    CanonicalAddress = telco.CanonicalAddr,
                                    DisplayAddress = telco.DisplayAddr
                                };

                                contact.AddressList.Add(addr);
                            }
                        }
                    }
                }
            }
            return contact;
        }

        /// <summary>
        /// Builds a FindFolder request with all properties under a single parent. A restriction is
        /// attached only when searchExp is non-null; otherwise every folder at the chosen traversal
        /// depth is returned.
        /// </summary>
        private ExchWS.FindFolderType GetFindFolderType(ExchWS.BaseFolderIdType parent,
                ExchWS.SearchExpressionType searchExp, ExchWS.FolderQueryTraversalType traversal)
        {
            ExchWS.FindFolderType findfolder = new ExchWS.FindFolderType();
            findfolder.FolderShape = new ExchWS.FolderResponseShapeType();
            findfolder.FolderShape.BaseShape = ExchWS.DefaultShapeNamesType.AllProperties;
            findfolder.ParentFolderIds = new ExchWS.BaseFolderIdType[] { parent };
            findfolder.Traversal = traversal;
            if (searchExp != null)
            {
                findfolder.Restriction = new ExchWS.RestrictionType();
                findfolder.Restriction.Item = searchExp;
            }
            return findfolder;
        }

        /// <summary>
        /// Runs a shallow FindFolder and returns the matching folders. It returns null rather than
        /// an empty array when nothing matches, which is why callers test for null. A non-success
        /// response is turned into an exception.
        /// </summary>
        private ExchWS.BaseFolderType[] GetBaseFolderList(ExchWS.BaseFolderIdType parent, ExchWS.SearchExpressionType searchExp)
        {
            ExchWS.BaseFolderType[] basefolderList = null;
            try
            {
                ExchWS.FindFolderType findfolder = GetFindFolderType(parent, searchExp, ExchWS.FolderQueryTraversalType.Shallow);
                ExchWS.FindFolderResponseType findfolderReponse = _Binding.FindFolder(findfolder);
                ExchWS.FindFolderResponseMessageType findfolderResponseMessage = findfolderReponse.ResponseMessages.Items[0]
                        as ExchWS.FindFolderResponseMessageType;
                if (findfolderResponseMessage.ResponseClass == ExchWS.ResponseClassType.Success)
                {
                    if (findfolderResponseMessage.RootFolder.Folders.Length > 0) basefolderList = findfolderResponseMessage.RootFolder.Folders;
                }
                else
                {
                    throw new System.Exception(findfolderResponseMessage.MessageText.Trim());
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return basefolderList;
        }

        /// <summary>
        /// Fetches a well-known root folder: the mailbox contacts folder for FolderType.Contact,
        /// and the public folders root for any other value. It throws with the server's message
        /// when the response is not a success, so a returned value is the first folder in the
        /// response.
        /// </summary>
        private ExchWS.BaseFolderType GetBaseFolder(FolderType folderType)
        {
            ExchWS.BaseFolderType folder = null;
            ExchWS.GetFolderType getfolder = new ExchWS.GetFolderType();
            getfolder.FolderShape = new ExchWS.FolderResponseShapeType();
            getfolder.FolderShape.BaseShape = ExchWS.DefaultShapeNamesType.AllProperties;
            ExchWS.DistinguishedFolderIdType distinguishedFolder = new ExchWS.DistinguishedFolderIdType();
            if (folderType == FolderType.Contact) distinguishedFolder.Id = ExchWS.DistinguishedFolderIdNameType.contacts;
            else distinguishedFolder.Id = ExchWS.DistinguishedFolderIdNameType.publicfoldersroot;
            getfolder.FolderIds = new ExchWS.BaseFolderIdType[] { distinguishedFolder };
            ExchWS.GetFolderResponseType getfolderReponse = _Binding.GetFolder(getfolder);
            ExchWS.FolderInfoResponseMessageType folderResponseMessage = (ExchWS.FolderInfoResponseMessageType)getfolderReponse.ResponseMessages.Items[0];
            if (folderResponseMessage.ResponseClass == ExchWS.ResponseClassType.Success)
            {
                folder = folderResponseMessage.Folders[0];
            }
            else
            {
                throw new System.Exception(folderResponseMessage.MessageText.Trim());
            }
            return folder;
        }

        /// <summary>
        /// Depth-first search for a folder whose display name equals folderName exactly and which
        /// also matches searchExp. The direct children of parent are tried first. If none match,
        /// each child that matches searchExp alone is searched recursively, in server order, and
        /// the first hit wins. It returns null when no folder anywhere below parent matches.
        /// </summary>
        private ExchWS.BaseFolderType GetBaseFolderByName(ExchWS.FolderIdType parent,
                ExchWS.SearchExpressionType searchExp, string folderName)
        {
            ExchWS.BaseFolderType basefolder = null;
            try
            {
                ExchWS.IsEqualToType displayName = new ExchWS.IsEqualToType();
                displayName.FieldURIOrConstant = new ExchWS.FieldURIOrConstantType();

                displayName.FieldURIOrConstant.Item = new ExchWS.ConstantValueType();
                (displayName.FieldURIOrConstant.Item as ExchWS.ConstantValueType).Value = folderName;

                ExchWS.PathToUnindexedFieldType f1 = new ExchWS.PathToUnindexedFieldType();
                f1.FieldURI = ExchWS.UnindexedFieldURIType.folderDisplayName;
                displayName.Item = f1;

                // Combining both conditions lets the server do the name match in one request per
                // level instead of listing and comparing names locally.
                ExchWS.AndType and = new ExchWS.AndType();
                and.Items = new ExchWS.SearchExpressionType[2];
                and.Items[0] = searchExp;
                and.Items[1] = displayName;

                ExchWS.BaseFolderType[] basefolderList = GetBaseFolderList(parent, and);
                if (basefolderList != null)
                {
                    // If several children share the name, only the first one returned by the
                    // server is used.
                    basefolder = basefolderList[0];
                }
                else
                {
                    basefolderList = GetBaseFolderList(parent, searchExp);
                    if (basefolderList != null)
                    {
                        foreach (ExchWS.BaseFolderType folder in basefolderList)
                        {
                            basefolder = GetBaseFolderByName(folder.FolderId, searchExp, folderName);
                            if (basefolder != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return basefolder;
        }

        /// <summary>
        /// Maps a service folder to the entity, keeping only the display name and folder ID.
        /// </summary>
        private ExchFolder GetExchFolder(ExchWS.BaseFolderType folder)
        {
            ExchFolder resultFolder = new ExchFolder();
            resultFolder.DisplayName = folder.DisplayName;
            resultFolder.FolderID = folder.FolderId.Id.ToString();
            return resultFolder;
        }

        /// <summary>
        /// Finds the named contact-class folder below the given root. When no folder matches, the
        /// returned ExchFolder is the one created here and never filled in, so callers check
        /// FolderID to tell whether anything was found.
        /// </summary>
        private ExchFolder GetExchFolderByName(FolderType folderType, string folderName)
        {
            ExchFolder folder = new ExchFolder();
            try
            {
                ExchWS.BaseFolderType topfolder = GetBaseFolder(folderType);

                ExchWS.PathToUnindexedFieldType f1 = new ExchWS.PathToUnindexedFieldType();
                f1.FieldURI = ExchWS.UnindexedFieldURIType.folderFolderClass;
                ExchWS.IsEqualToType filter = new ExchWS.IsEqualToType();
                filter.Item = f1;
                filter.FieldURIOrConstant = new ExchWS.FieldURIOrConstantType();
                filter.FieldURIOrConstant.Item = new ExchWS.ConstantValueType();
                (filter.FieldURIOrConstant.Item as ExchWS.ConstantValueType).Value = "IPF.Contact";

                topfolder = GetBaseFolderByName(topfolder.FolderId, filter, folderName);
                if (topfolder != null)
                {
                    folder = GetExchFolder(topfolder);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return folder;
        }

        /// <summary>
        /// Returns the given folders in order. Each folder is immediately followed by its whole
        /// matching subtree, so the result is a pre-order flattening of the tree.
        /// </summary>
        private List<ExchFolder> GetExchFolderList(ExchWS.BaseFolderType[] baseFolderList, ExchWS.SearchExpressionType searchExp)
        {
            List<ExchFolder> folder = new List<ExchFolder>();
            try
            {
                for (int i = 0; i < baseFolderList.Length; i++)
                {
                    ExchWS.BaseFolderType baseFolder = baseFolderList[i];
                    if (baseFolder != null)
                    {
                        folder.Add(GetExchFolder(baseFolder));
                        // The child count avoids a FindFolder round trip for leaf folders.
                        if (baseFolder.ChildFolderCount > 0)
                        {
                            List<ExchFolder> childFolder = GetChildFolderList(baseFolder.FolderId, searchExp);
                            if (childFolder.Count > 0)
                            {
                                folder.AddRange(childFolder);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return folder;
        }

        /// <summary>
        /// Recursive helper behind the pre-order flattening. Each level issues one shallow
        /// FindFolder filtered by searchExp, so a folder whose class does not match is left out
        /// together with everything below it.
        /// </summary>
        private List<ExchFolder> GetChildFolderList(ExchWS.BaseFolderIdType parent, ExchWS.SearchExpressionType searchExp)
        {
            List<ExchFolder> folder = new List<ExchFolder>();
            try
            {
                ExchWS.BaseFolderType[] baseFolderList = GetBaseFolderList(parent, searchExp);
                if (baseFolderList != null)
                {
                    foreach (ExchWS.BaseFolderType baseFolder in baseFolderList)
                    {
                        if (baseFolder != null)
                        {
                            folder.Add(GetExchFolder(baseFolder));
                            if (baseFolder.ChildFolderCount > 0)
                            {
                                List<ExchFolder> childFolder = GetChildFolderList(baseFolder.FolderId, searchExp);
                                if (childFolder.Count > 0) folder.AddRange(childFolder);
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return folder;
        }

        /// <summary>
        /// For FolderType.Contact the mailbox contacts folder itself comes first, followed by every
        /// "IPF.Contact" folder below it in pre-order. For any other type, only the contact-class
        /// folders under the public folders root are listed, with no root entry.
        /// </summary>
        private List<ExchFolder> GetExchFolderList(FolderType folderType)
        {
            List<ExchFolder> folder = new List<ExchFolder>();
            try
            {
                ExchWS.PathToUnindexedFieldType f1 = new ExchWS.PathToUnindexedFieldType();
                f1.FieldURI = ExchWS.UnindexedFieldURIType.folderFolderClass;
                ExchWS.IsEqualToType filter = new ExchWS.IsEqualToType();
                filter.Item = f1;
                filter.FieldURIOrConstant = new ExchWS.FieldURIOrConstantType();
                filter.FieldURIOrConstant.Item = new ExchWS.ConstantValueType();
                (filter.FieldURIOrConstant.Item as ExchWS.ConstantValueType).Value = "IPF.Contact";

                // A separate distinguished ID is built here because GetBaseFolderList takes a
                // folder ID, while GetBaseFolder above returns a folder object that is used only
                // to add the root entry.
                ExchWS.DistinguishedFolderIdType d = new ExchWS.DistinguishedFolderIdType();
                ExchWS.BaseFolderType[] baseFolderList;
                if (folderType == FolderType.Contact)
                {
                    d.Id = ExchWS.DistinguishedFolderIdNameType.contacts; //IPF.Contact
                    // Costs an extra GetFolder call, used only to put the root contacts folder at
                    // the head of the list.
                    ExchWS.BaseFolderType rootfolder = GetBaseFolder(folderType);
                    if (rootfolder != null) folder.Add(GetExchFolder(rootfolder));
                }
                else
                {
                    d.Id = ExchWS.DistinguishedFolderIdNameType.publicfoldersroot;
                }
                // A null result means there are no matching children, leaving either just the root
                // entry or an empty list.
                baseFolderList = GetBaseFolderList(d, filter);
                if (baseFolderList != null)
                {
                    folder.AddRange(GetExchFolderList(baseFolderList, filter));
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return folder;
        }
        #endregion

        #region 公有函式區

        /// <summary>
        /// 測試認證
        /// </summary>
        public bool IsAuthenticated()
        {
            // Any failure in the GetFolder call, whether a transport error, a rejected
            // certificate, bad credentials or an error response, is reported as false with the
            // message kept in ErrorInfo. A success does not clear state left by earlier failures.
            bool ok = true;
            try
            {
                ExchWS.BaseFolderType folder = GetBaseFolder(FolderType.Contact);
            }
            catch (System.Exception ex)
            {
                _HasError = true;
                _ErrorInfo = ex.Message;
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// 取得共用聯絡人連絡人列表
        /// </summary>
        public List<ExchContact> GetPublicContactList(string folderName)
        {
            // Searches the public folder tree by display name and returns the shared contact list
            // for the first match. When no folder matches it returns a new empty list and leaves
            // _ContactList unchanged. Errors propagate to the caller instead of setting HasError.
            List<ExchContact> contactList = new List<ExchContact>();
            try
            {
                ExchFolder folder = GetExchFolderByName(FolderType.Public, folderName);
                if (!string.IsNullOrWhiteSpace(folder.FolderID))
                {
                    GetContactList(folder.FolderID);
                    contactList = _ContactList;
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
            return contactList;
        }

        /// <summary>
        /// 取得個人連絡人與共用聯絡人列表
        /// </summary>
        public List<ExchFolder> GetAddrBookList()
        {
            // Unlike the other public methods, this one marks HasError and still rethrows, so
            // callers must both catch the exception and inspect the flag.
            List<ExchFolder> folder = new List<ExchFolder>();
            try
            {
                folder = GetExchFolderList(FolderType.Contact);
            }
            catch (System.Exception ex)
            {
                _HasError = true;
                throw ex;
            }
            return folder;
        }

        /// <summary>
        /// Clears the error state before fetching. On failure it returns a new empty list and
        /// records the message instead of throwing; on success the returned list is the same
        /// instance exposed by ContactList.
        /// </summary>
        public List<ExchContact> GetExchContactListByFolder(string folderID)
        {
            List<ExchContact> contactList = new List<ExchContact>();
            _HasError = false;
            _ErrorInfo = string.Empty;
            try
            {
                GetContactList(folderID);
                contactList = _ContactList;
            }
            catch (System.Exception ex)
            {
                _HasError = true;
                _ErrorInfo = ex.Message;
            }
            return contactList;
        }

        /// <summary>
        /// Performs the same probe as IsAuthenticated but only records ErrorInfo and leaves
        /// HasError as it was.
        /// </summary>
        public bool TestConnection()
        {
            bool ok = true;
            try
            {
                ExchWS.BaseFolderType folder = GetBaseFolder(FolderType.Contact);
            }
            catch (System.Exception ex)
            {
                _ErrorInfo = ex.Message;
                ok = false;
            }
            return ok;
        }

        #endregion

    }
}
