/*
 * Saves one user from an admin request. Handle builds a contact and a user entity from the
 * request's profile, keeps only the primary email addresses, and calls the admin manager's
 * SaveUser only when at least one such address remains. Otherwise it returns an invalid model
 * carrying a localized message picked from AddressesCheck's code. A request with an empty ID takes
 * the new-user path (domain and password set), while any other ID sets UserID and, for Action 0,
 * loads config items through GetUserConfigList. The nested Save* classes hold request settings as
 * values paired with _IsSet booleans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EnvUtil = LANBETRA.Base.Utility.EnvUtil;
using FileUtil = LANBETRA.Base.Utility.FileUtil;
using FileExtractor = LANBETRA.Base.Utility.FileExtractor;
using FileCompress = LANBETRA.Base.Utility.FileCompress;
using DTUtil = LANBETRA.Base.Utility.DataTableUtil;
using AppEnum = FENNOLIN.Entity.Constants.ApplicationEnum;
using FENNOLIN.Entity.Constants;
using ModelState = System.Web.Http.ModelBinding.ModelState;
using FENNOLIN.Entity.Dir;
using static FENNOLIN.Entity.Constants.ObjectType;
using DL = FENNOLIN.DL;
using MediatR;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;
using FENNOLIN.SL.Context;
using FENNOLIN.BP.IF.Retr;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using FENNOLIN.SL.Extension;
using UserConfig = FENNOLIN.Entity.Cfg.UserConfig;
using Image = System.Drawing.Image;


using FENNOLIN.BP.Identity;
using FENNOLIN.BP.IF.Dir;
using FENNOLIN.Network;
using System.Net.Sockets;
using System.Drawing.Imaging;
using System.Security.Policy;
using Contact = FENNOLIN.Entity.Dir.Contact;


namespace FENNOLIN.SL.Admin.DomainManagement
{
    using User = FENNOLIN.Entity.Dir.User;
    public partial class ManageUser
    {
        /// <summary>
        /// Settings are carried as strings, and each base setting has a matching _IsSet boolean
        /// further down. Four settings also carry a second string with the _Selected suffix, and
        /// these have no flag of their own.
        /// </summary>
        public class SavePermission
        {
            public string UsrAutoLogon { get; set; }
            public string UsrMsgAssign { get; set; }
            public string UsrMsgDeletePermanentAllow { get; set; }
            public string UsrBroadcastAllow { get; set; }
            public string UsrDelegationAllow { get; set; }
            public string UsrMsgAutoResumeOn { get; set; }
            public string UsrMsgHistoryViewAllow { get; set; }
            public string UsrMsgDownload { get; set; }
            public string UsrMsgPrint { get; set; }
            public string UsrAddrBookEdit { get; set; }
            public string UsrPFolderLevelAllow { get; set; }
            public string UsrPFolderLevelAllow_Selected { get; set; }
            public string UsrMsgRecvSuccess { get; set; }
            public string UsrMsgRecvFail { get; set; }
            public string UsrMsgSendSuccess { get; set; }
            public string UsrMsgSendFail { get; set; }
            public string UsrMsgSendBatch { get; set; }
            public string RecvCtrlUsrFwdOn { get; set; }
            public string RecvCtrlUsrFwdFax { get; set; }
            public string RecvCtrlUsrFwdFaxRaw { get; set; }
            public string RecvCtrlUsrFwdEmail { get; set; }
            public string RecvCtrlUsrFwdAttachEmail { get; set; }
            public string RecvCtrlUsrFwdAttachSizeEmail { get; set; }
            public string RecvCtrlUsrFwdAttachSizeEmail_Selected { get; set; }
            public string RecvCtrlUsrFwdHttp { get; set; }
            public string RecvCtrlUsrFwdFtp { get; set; }
            public string RecvCtrlUsrFwdFile { get; set; }
            public string RecvCtrlUsrFwdPrinter { get; set; }
            public string SendCtrlUsrOn { get; set; }
            public string SendCtrlUsrFax { get; set; }
            public string SendCtrlUsrFaxIntl { get; set; }
            public string SendCtrlUsrFaxColor { get; set; }
            public string SendCtrlUsrFaxRaw { get; set; }
            public string SendCtrlUsrEmail { get; set; }
            public string SendCtrlUsrAttachEmail { get; set; }
            public string SendCtrlUsrAttachSizeEmail { get; set; }
            public string SendCtrlUsrAttachSizeEmail_Selected { get; set; }
            public string SendCtrlUsrHttp { get; set; }
            public string SendCtrlUsrFtp { get; set; }
            public string SendCtrlUsrFile { get; set; }
            public string SendCtrlUsrPrinter { get; set; }
            public string FwdCtrlUsrOn { get; set; }
            public string DocCtrlUsrUploadAllow { get; set; }
            public string DocCtrlUsrUploadQuota { get; set; }
            public string DocCtrlUsrUploadQuota_Selected { get; set; }

            /// <summary>
            /// These flags are stored apart from the string values, so a setting's value and
            /// whether it was set are two separate properties that a caller must fill together.
            /// </summary>
            public bool UsrAutoLogon_IsSet { get; set; }
            public bool UsrMsgAssign_IsSet { get; set; }
            public bool UsrMsgDeletePermanentAllow_IsSet { get; set; }
            public bool UsrBroadcastAllow_IsSet { get; set; }
            public bool UsrDelegationAllow_IsSet { get; set; }
            public bool UsrMsgAutoResumeOn_IsSet { get; set; }
            public bool UsrMsgHistoryViewAllow_IsSet { get; set; }
            public bool UsrMsgDownload_IsSet { get; set; }
            public bool UsrMsgPrint_IsSet { get; set; }
            public bool UsrAddrBookEdit_IsSet { get; set; }
            public bool UsrPFolderLevelAllow_IsSet { get; set; }
            public bool UsrMsgRecvSuccess_IsSet { get; set; }
            public bool UsrMsgRecvFail_IsSet { get; set; }
            public bool UsrMsgSendSuccess_IsSet { get; set; }
            public bool UsrMsgSendFail_IsSet { get; set; }
            public bool UsrMsgSendBatch_IsSet { get; set; }
            public bool RecvCtrlUsrFwdOn_IsSet { get; set; }
            public bool RecvCtrlUsrFwdFax_IsSet { get; set; }
            public bool RecvCtrlUsrFwdFaxRaw_IsSet { get; set; }
            public bool RecvCtrlUsrFwdEmail_IsSet { get; set; }
            public bool RecvCtrlUsrFwdAttachEmail_IsSet { get; set; }
            public bool RecvCtrlUsrFwdAttachSizeEmail_IsSet { get; set; }
            public bool RecvCtrlUsrFwdHttp_IsSet { get; set; }
            public bool RecvCtrlUsrFwdFtp_IsSet { get; set; }
            public bool RecvCtrlUsrFwdFile_IsSet { get; set; }
            public bool RecvCtrlUsrFwdPrinter_IsSet { get; set; }
            public bool SendCtrlUsrOn_IsSet { get; set; }
            public bool SendCtrlUsrFax_IsSet { get; set; }
            public bool SendCtrlUsrFaxIntl_IsSet { get; set; }
            public bool SendCtrlUsrFaxColor_IsSet { get; set; }
            public bool SendCtrlUsrFaxRaw_IsSet { get; set; }
            public bool SendCtrlUsrEmail_IsSet { get; set; }
            public bool SendCtrlUsrAttachEmail_IsSet { get; set; }
            public bool SendCtrlUsrAttachSizeEmail_IsSet { get; set; }
            public bool SendCtrlUsrHttp_IsSet { get; set; }
            public bool SendCtrlUsrFtp_IsSet { get; set; }
            public bool SendCtrlUsrFile_IsSet { get; set; }
            public bool SendCtrlUsrPrinter_IsSet { get; set; }
            public bool FwdCtrlUsrOn_IsSet { get; set; }
            public bool DocCtrlUsrUploadAllow_IsSet { get; set; }
            public bool DocCtrlUsrUploadQuota_IsSet { get; set; }
        }

        public partial class SaveFaxSetting
        {
            /// <summary>
            /// This part of the partial class adds only _IsSet flags for five fax-related settings.
            /// </summary>
            public bool FaxRecvAllowPartial_IsSet { get; set; }
            public bool FaxRecvFwdAttachEmail_IsSet { get; set; }
            public bool FaxRecvFwdAttachSizeEmail_IsSet { get; set; }
            public bool FaxRecvUnassignedUser_IsSet { get; set; }
            public bool UsrDefaultCP_IsSet { get; set; }
        }

        /// <summary>
        /// Holds the integration switch and logon details as four strings, each paired with its own
        /// _IsSet flag. The password is kept here as a plain string property.
        /// </summary>
        public class SaveExchangeIntegration
        {
            public string EnableExchangeIntegration { get; set; }
            public string LogonDomain { get; set; }
            public string LogonUserName { get; set; }
            public string LogonPassword { get; set; }

            public bool EnableExchangeIntegration_IsSet { get; set; }
            public bool LogonDomain_IsSet { get; set; }
            public bool LogonUserName_IsSet { get; set; }
            public bool LogonPassword_IsSet { get; set; }
        }

        public partial class SaveHandler : IRequestHandler<SaveQuery, SaveQueryModel>
        {
            /// <summary>
            /// These dependencies are supplied by the constructor. Of them, only _adminManager and
            /// _identityCollaborator are used by the code below, both in the SaveUser call.
            /// </summary>
            private readonly IGridRetrieval _gridRetrieval;
            private readonly IAuthUserContext _authUserContext;
            private readonly IObjRetrieval _objRetrieval;
            private readonly IAdminManager _adminManager;
            private readonly IIdentityCollaborator _identityCollaborator;

            public SaveHandler(IIdentityCollaborator identityCollaborator
                , IGridRetrieval gridRetrieval
                , IAuthUserContext authUserContext
                , IObjRetrieval objRetrieval
                , IAdminManager adminManager
                , IUserManager userManager
                )
            {
                _identityCollaborator = identityCollaborator;
                _gridRetrieval = gridRetrieval;
                _authUserContext = authUserContext;
                _objRetrieval = objRetrieval;
                _adminManager = adminManager;
            }

            /// <summary>
            /// The address filter decides the outcome. With no primary email address, nothing is
            /// saved, Valid is false and ID stays 0. Otherwise the returned value from SaveUser
            /// becomes model.ID.
            /// </summary>
            public async Task<SaveQueryModel> Handle(SaveQuery request, System.Threading.CancellationToken cancellationToken)
            {
                // This runs before the ID is checked for emptiness. Convert.ToInt64 returns 0 for
                // a null string but throws FormatException for an empty or non-numeric one, so an
                // empty or whitespace ID is mapped to 0 here and a new user reaches the empty-ID branch.
                var userID = string.IsNullOrWhiteSpace(request.ID) ? 0 : System.Convert.ToInt64(request.ID);

                #region UserContact
                // The contact gets the profile's name and description fields and is flagged with
                // IsSelfContact. It reaches SaveUser only as uUser.UserContact, set at the end of
                // the User region.
                var uContact = new Contact();
                uContact.Desc = request.userProfile.Description.NullToString();
                uContact.DisplayName = request.userProfile.DisplayName.NullToString();
                uContact.FirstName = request.userProfile.FirstName.NullToString();
                uContact.MiddleName = request.userProfile.MiddleName.NullToString();
                uContact.LastName = request.userProfile.LastName.NullToString();
                uContact.PreferAddressTypeID = request.userProfile.AddressType.ConvertToInt();
                uContact.IsSelfContact = true;
                #endregion

                #region User
                var uUser = new User();
                uUser.UserName = request.userProfile.UserName;
                // Role, activation and authentication type are turned to text and parsed as Int32.
                // Non-numeric text throws FormatException out of Handle, and a null value fails
                // earlier at ToString, so these three profile fields must be present.
                uUser.RoleID = System.Convert.ToInt32(request.userProfile.UserRole.ToString());
                uUser.IsUserActive = System.Convert.ToInt32(request.userProfile.Activate.ToString());
                uUser.IsExternalAuth = System.Convert.ToInt32(request.userProfile.AuthenticationType.ToString());
                uUser.Description = request.userProfile.Description.NullToString();
                uUser.UserContact = uContact;
                #endregion

                var model = new SaveQueryModel();
                // The check code is computed from the unfiltered array before filtering and is
                // read only in the invalid branch. There it explains why the filtered list came
                // out empty.
                var addressCheck = AddressesCheck(request.userProfile.AddressesList); 

                // contact address
                model.AddressesList = AddressesList(request.userProfile.AddressesList);

                #region User Config
                List<UserConfig> items_uc = new List<UserConfig>();
                // The same emptiness test as the userID line splits new from existing users. Only
                // a new user gets a DomainID and a password. Convert.ToInt64 turns a null DomainID
                // into 0 and throws on non-numeric text.
                if (string.IsNullOrWhiteSpace(request.ID))
                {
                    uUser.DomainID = System.Convert.ToInt64(request.DomainID);
                    uUser.PasswordX = request.userProfile.Password;
                }
                else
                {
                    uUser.UserID = userID;
                    // Config items are loaded only when Action is 0. For any other action,
                    // SaveUser receives the empty list created above.
                    if (request.Action == 0)
                        items_uc = GetUserConfigList(userID, request);
                }
                #endregion

                long result = 0;
                // This tests the filtered list, so the save needs at least one address that is
                // both primary and of the Email type. Addresses of other types alone are not
                // enough.
                if (model.AddressesList.Count() > 0)
                {
                    result = _adminManager.SaveUser(_identityCollaborator, uUser, AddressList(request), items_uc);
                    model.Valid = true;
                }
                else
                {
                    model.Valid = false;
                    // When the filtered list is empty, AddressesCheck can return only 1 or 2, so
                    // both reachable codes set a message. For example, one primary fax address
                    // gives 1 (invalid), and a null or empty array gives 2 (required).
                    switch (addressCheck)
                    {
                        case 1:
                            model.Result = WelsaRix.Web.Localization.Global.ErrorMessage.InvalidContactAddress;
                            break;

                        case 2:
                            model.Result = WelsaRix.Web.Localization.Global.ErrorMessage.RequiredContactAddress;
                            break;
                    }
                }

                // In the invalid branch, result keeps its initial 0, so the caller gets ID 0 along
                // with Valid false.
                model.ID = result;
                return model;
            }


            #region filter ISPrimary
            /// <summary>
            /// Returns the items that are primary and of the Email address type, in input order,
            /// and several matches are all kept. A null array gives an empty list.
            /// Convert.ToBoolean treats a null IsPrimary as false, and Convert.ToInt32 turns a null
            /// AddressTypeID into 0.
            /// </summary>
            public List<userProfileAddresses> AddressesList(ManageUser.userProfileAddresses[] AddressesList)
            {
                List<userProfileAddresses> tempAddressesList;
                tempAddressesList = new List<userProfileAddresses> { };
                if (AddressesList != null)
                {
                    foreach (var item in AddressesList)
                    {
                        if (Convert.ToBoolean(item.IsPrimary) && Convert.ToInt32(item.AddressTypeID) == (int)FENNOLIN.BL.Enum.AddressTypes.Email)
                        {
                            tempAddressesList.Add(item);
                        }
                    }
                }
                return tempAddressesList;
            }
            /// <summary>
            /// Returns 0 when any item is a primary email address, 2 when the array is null or has
            /// no items, and 1 otherwise. For example, with [primary fax, primary email], the first
            /// item sets 1 and the second sets 0 and stops, so the result is 0. The test is the
            /// same one AddressesList uses, so a result of 0 always matches a non-empty filtered
            /// list.
            /// </summary>
            public int AddressesCheck(ManageUser.userProfileAddresses[] AddressesList)
            {
                int addressCheck = 0;
                List<userProfileAddresses> tempAddressesList;
                tempAddressesList = new List<userProfileAddresses> { };

                if (AddressesList != null && AddressesList.Length > 0)
                {
                    foreach (var item in AddressesList)
                    {
                        if (Convert.ToBoolean(item.IsPrimary) && Convert.ToInt32(item.AddressTypeID) == (int)FENNOLIN.BL.Enum.AddressTypes.Email)
                        {
                            // The break is needed because a later non-matching item would
                            // otherwise overwrite the pass with 1. It also means the result
                            // depends only on whether a match exists, not on its position.
                            addressCheck = 0; //Pass
                            break;
                        }
                        else
                        {
                            addressCheck = 1; //Fail
                        }
                    }
                }
                else
                {
                    // Both a null array and a zero-length array land here and are reported as
                    // empty, not as invalid.
                    addressCheck = 2; //Empty
                }
                return addressCheck;
            }
            #endregion
        }
    }
}
