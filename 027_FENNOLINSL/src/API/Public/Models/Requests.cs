/*
 * Each class here is a MediatR request, and the generic argument of its IRequest fixes the
 * ResponseModel type its handler returns. Many answer with a plain string or bool; others use a
 * dedicated model, a list, a string array or raw bytes. CreateNewDomainRequestModel and
 * ListDomainRequestModel are handled by Domains, and CreateNewDomainRequestModelValidator checks
 * the former first. Several requests carry lists or arrays of ids, so one call covers many items.
 * Paged requests embed PubListRequest, which has a Search term, or PubPaginationRequest, which has
 * none.
 */
using System.Collections.Generic;
using MediatR;
using FENNOLIN.Entity.Sdk;

namespace FENNOLIN.Entity.Api
{
    // Requests of the public API (027 API/Public handlers and their validators; 008 Areas/API sends them).
    public class ActivateUserRequestModel : IRequest<ResponseModel<string>>
    {
        /// <summary>
        /// User ids are sent as strings, and the list is null if omitted.
        /// DeactivateUserRequestModel has the same shape.
        /// </summary>
        public List<string> UserIDList { get; set; }
    }

    public class DeactivateUserRequestModel : IRequest<ResponseModel<string>>
    {
        public List<string> UserIDList { get; set; }
    }

    public class AssignUserMFPRequestModel : IRequest<ResponseModel<string>>
    {
        public string Username { get; set; }
        public string MFPUserID { get; set; }
    }

    public class MfpAddressBookRequestModel : IRequest<ResponseModel<MfpAddressBookResponseModel>>
    {
        /// <summary>
        /// Same Username and MFPUserID pair as AssignUserMFPRequestModel, plus an address book type
        /// and paging. The answer's Records are MfpAddressBook items.
        /// </summary>
        public string Username { get; set; }
        public string MFPUserID { get; set; }
        public string AddressBookType { get; set; }
        public PubListRequest Pagination { get; set; }
    }

    public class MfpContactRequestModel : IRequest<ResponseModel<MfpContactResponseModel>>
    {
        public string Username { get; set; }
        public string MFPUserID { get; set; }
        public int AddressBookID { get; set; }
        /// <summary>
        /// Takes a single address type, while ListUserContactRequestModel takes an array of them.
        /// </summary>
        public string AddressType { get; set; }
        public PubListRequest Pagination { get; set; }
    }

    public class CancelMessageRequestModel : IRequest<ResponseModel<string>>
    {
        /// <summary>
        /// Message ids are strings throughout these requests, although SendMessageResponseModel
        /// also returns a separate long MessageNo.
        /// </summary>
        public string MessageID { get; set; }
    }

    public class CreateAddressBookRequestModel : IRequest<ResponseModel<CreateAddressBookResponseModel>>
    {
        public string AddressBookName { get; set; }
    }

    public class CreateInboundRouteRequestModel : IRequest<ResponseModel<string>>
    {
        public string ForwardedUserName { get; set; }
        public string Condition1 { get; set; }
        public string ConditionExp1 { get; set; }
        /// <summary>
        /// A single bool joins the first condition pair to the second, so a rule built from this
        /// model holds at most two conditions.
        /// </summary>
        public bool IsAndOperator { get; set; }
        public string Condition2 { get; set; }
        public string ConditionExp2 { get; set; }
        public bool IsActive { get; set; }
        public int Priority { get; set; }
    }

    public class CreateNewDomainRequestModel : IRequest<ResponseModel<CreateNewDomainResponseModel>>
    {
        /// <summary>
        /// The validator rejects a name that is null, empty or only whitespace. The handler trims
        /// it before saving, so " Sales " is stored as "Sales", and that trimmed name is what the
        /// response returns.
        /// </summary>
        public string DomainName { get; set; }
        /// <summary>
        /// A domain name, not an id. The handler resolves it with GetDomainIDByName and throws
        /// GARTEVIOException with ErrorCode.DomainNotExist for any negative result, before a Domain
        /// object is built.
        /// </summary>
        public string ParentDomain { get; set; }
        /// <summary>
        /// Optional. The handler stores null as string.Empty, and the new domain is always saved
        /// with IsActive true and an empty SyncObjectID.
        /// </summary>
        public string Description { get; set; }
    }

    public class CreatePrinterRequestModel : IRequest<ResponseModel<bool>>
    {
        public string PrinterName { get; set; }
        public string Printer { get; set; }
        public string Description { get; set; }
        public string Domain { get; set; }
        public string ServerName { get; set; }
        public string ConnectDomain { get; set; }
        public string ConnectUsername { get; set; }
        public string ConnectPassword { get; set; }
        /// <summary>
        /// The yes/no choices use RequestYesNoOption rather than bool, and visibility, paper and
        /// font use their own types from FENNOLIN.Entity.Sdk.
        /// </summary>
        public RequestYesNoOption SetActive { get; set; }
        public RequestYesNoOption AllowBannerPage { get; set; }
        public string BannerPage { get; set; }
        public Visibility Visibility { get; set; }
        public PaperSize PaperSize { get; set; }
        public FontName FontName { get; set; }
        public int FontSize { get; set; }
        public FontWeight FontWeight { get; set; }
        /// <summary>
        /// The margins are decimals, while FontSize is an int.
        /// </summary>
        public decimal HMargin { get; set; }
        public decimal VMargin { get; set; }
    }

    public class CreateUserRequestModel : IRequest<ResponseModel<CreateUserResponseModel>>
    {
        /// <summary>
        /// The user's domain is named by text, as in MoveUserRequestModel. The answer carries the
        /// new UserId as a string.
        /// </summary>
        public string DomainName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Desc { get; set; }
        public string Email { get; set; }
        public string Fax { get; set; }
        /// <summary>
        /// A string here, while PubMessageRecipient.RawFax is a bool.
        /// </summary>
        public string RawFax { get; set; }
        /// <summary>
        /// NOR and NOS are set once for the user here, while UserAddressResponseModel carries the
        /// same two flags on each address.
        /// </summary>
        public bool NOR { get; set; }
        public bool NOS { get; set; }
        public string CallerID { get; set; }
        public string CSID { get; set; }
        public string PreferAddressType { get; set; }
        public string Role { get; set; }
        public bool IsActive { get; set; }
        public bool IsExternalAuth { get; set; }
        public bool SentEmailConfirmation { get; set; }
        /// <summary>
        /// ASP.NET Identity's UserLoginInfo, a login provider name plus a provider key, embedded
        /// directly in the request.
        /// </summary>
        public Microsoft.AspNet.Identity.UserLoginInfo UserLoginInfo { get; set; }
    }

    public class DeleteAddressBookRequestModel : IRequest<ResponseModel<string>>
    {
        public int AddressBookID { get; set; }
    }

    public class DeleteContactRequestModel : IRequest<ResponseModel<string>>
    {
        public int ContactID { get; set; }
    }

    public class DeleteInboundRouteRequestModel : IRequest<ResponseModel<string>>
    {
        public int RouteID { get; set; }
    }

    public class DisableInboundRouteRequestModel : IRequest<ResponseModel<string>>
    {
        public int RouteID { get; set; }
    }

    public class EnableInboundRouteRequestModel : IRequest<ResponseModel<string>>
    {
        public int RouteID { get; set; }
    }

    public class DeletePrinterRequestModel : IRequest<ResponseModel<bool>>
    {
        /// <summary>
        /// Several printers are handled in one call. The ids are ints, matching
        /// PrinterResponseModel.Id.
        /// </summary>
        public List<int> PrinterIds { get; set; }
    }

    public class DeleteTrashMessageRequestModel : IRequest<ResponseModel<ResponseMessageList>>
    {
        /// <summary>
        /// Despite its singular name, this holds a list of message ids. The answer is a
        /// ResponseMessageList, the same as PubDeleteMessageRequestModel.
        /// </summary>
        public List<string> MessageID { get; set; }
    }

    public class ForgotPasswordRequest : IRequest<ResponseModel<bool>>
    {
        public string Username { get; set; }
    }

    public class GetContactRequestModel : IRequest<ResponseModel<GetContactResponseModel>>
    {
        public int ContactID { get; set; }
    }

    /// <summary>
    /// Has no members. The answer is every PrinterResponseModel the handler returns.
    /// </summary>
    public class GetListPrinterRequestModel : IRequest<ResponseModel<IEnumerable<PrinterResponseModel>>>
    {
    }

    public class GetMessageImageRequestModel : IRequest<ResponseModel<GetMessageImageResponseModel>>
    {
        public string MessageID { get; set; }
        public int XsactSeq { get; set; }
        public int Page { get; set; }
        public int Width { get; set; }
    }

    public class GetTrackRecordsRequestModel : IRequest<ResponseModel<List<GetTrackRecordsResponseModel>>>
    {
        public string MessageID { get; set; }
    }

    public class GetUserDetailsRequestModel : IRequest<ResponseModel<GetUserDetailsResponseModel>>
    {
        public string User { get; set; }
    }

    public class GetUserFaxSettingRequestModel : IRequest<ResponseModel<GetFaxUserSettingResponseModel>>
    {
        public string User { get; set; }
    }

    public class GetUserListRequestModel : IRequest<ResponseModel<List<GetUserListResponseModel>>>
    {
        public string Domain { get; set; }
    }

    /// <summary>
    /// Has no members. Domains answers it through PubApiResponse.Run with the string array from the
    /// manager's GetDomainList.
    /// </summary>
    public class ListDomainRequestModel : IRequest<ResponseModel<string[]>>
    {
    }

    public class ListUserAddressBookRequestModel : IRequest<ResponseModel<ListAddressBookResponseModel>>
    {
        public PubListRequest Pagination { get; set; }
    }

    public class ListUserContactRequestModel : IRequest<ResponseModel<ListContactResponseModel>>
    {
        public int AddressBookID { get; set; }
        /// <summary>
        /// An array, so one call can filter on several address types. Null when omitted.
        /// </summary>
        public string[] AddressType { get; set; }
        public bool IsContactGroup { get; set; }
        public PubListRequest Pagination { get; set; }
    }

    public class MarkMessageAsDownloadedRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
    }

    public class MoveMessageRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
        public string FolderName { get; set; }
    }

    public class MoveUserRequestModel : IRequest<ResponseModel<string>>
    {
        public string User { get; set; }
        public string DomainName { get; set; }
    }

    public class PubAssignMessageRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
        /// <summary>
        /// Several users can be named for one message. Owner is a separate single name.
        /// </summary>
        public string[] Usernames { get; set; }
        public string Owner { get; set; }
    }

    public class PubDelegateMessageModel : IRequest<ResponseModel<DelegateMessageResponseModel>>
    {
        /// <summary>
        /// Wraps the same PubMessage as the two send requests, but answers with
        /// DelegateMessageResponseModel.
        /// </summary>
        public PubMessage Message { get; set; }
    }

    public class PubDeleteMessageRequestModel : IRequest<ResponseModel<ResponseMessageList>>
    {
        public List<string> MessageID { get; set; }
    }

    public class PubDownloadMessageRequestModel : IRequest<ResponseModel<byte[]>>
    {
        public string MessageID { get; set; }
        public string DownloadType { get; set; }
        public int DeliveryNum { get; set; }
        public int StartPageIndex { get; set; }
        /// <summary>
        /// An int array of pages to leave out, next to StartPageIndex. The answer is the file
        /// content as raw bytes.
        /// </summary>
        public int[] ExcludePageList { get; set; }
        public string MsgOwnerID { get; set; }
    }

    public class PubForwardToUserRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
        public string[] Usernames { get; set; }
    }

    public class PubGetMessageDetailsByUserMsgIdRequestModel : IRequest<ResponseModel<MessageDetails2>>
    {
        /// <summary>
        /// Looks a message up by UserMsgId instead of MessageID. It returns the same
        /// MessageDetails2 type as PubGetMessageDetailsRequestModel.
        /// </summary>
        public string UserMsgId { get; set; }
    }

    public class PubGetMessageDetailsRequestModel : IRequest<ResponseModel<MessageDetails2>>
    {
        public string MessageID { get; set; }
        public string MsgOwnerID { get; set; }
    }

    public class PubGetMessageFolders : IRequest<ResponseModel<List<GetMessageFoldersResponseModel>>>
    {
    }

    public class PubGetMessageListRequestModel : IRequest<ResponseModel<ListMessageResponseModel>>
    {
        public string FolderName { get; set; }
        /// <summary>
        /// Read, Downloaded and both dates are all strings, not bool or DateTime values, so any
        /// parsing happens outside this model.
        /// </summary>
        public string Read { get; set; }
        public string Downloaded { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public bool SortDescending { get; set; }
        /// <summary>
        /// Uses PubPaginationRequest, which has no Search field, unlike the PubListRequest used
        /// elsewhere.
        /// </summary>
        public PubPaginationRequest Pagination { get; set; }
    }

    public class PubGetMessageStatusRequestModel : IRequest<ResponseModel<GetMessageStatusResponseModel>>
    {
        public string MessageID { get; set; }
    }

    public class PubIsMessageDeletedRequestModel : IRequest<ResponseModel<PubMessageDeleteStatus>>
    {
        public string MessageID { get; set; }
    }

    public class PubIsMessageReadRequestModel : IRequest<ResponseModel<PubMessageReadStatus>>
    {
        public string MessageID { get; set; }
    }

    public class PubMarkMessageAsReadRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
        public bool IsRead { get; set; }
    }

    public class PubMessageApprovalRequestModel : IRequest<ResponseModel<bool>>
    {
        public string MessageID { get; set; }
        public bool Approve { get; set; }
        public string Notes { get; set; }
    }

    public class PubRetryFailedRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
    }

    public class PubSendInternalMessageRequestModel : IRequest<ResponseModel<SendMessageResponseModel>>
    {
        public PubMessage Message { get; set; }
    }

    public class PubSendMessageRequestModel : IRequest<ResponseModel<SendMessageResponseModel>>
    {
        public PubMessage Message { get; set; }
    }

    public class RemoveUserRequestModel : IRequest<ResponseModel<string>>
    {
        public string User { get; set; }
    }

    public class ResetPasswordRequest : IRequest<ResponseModel<bool>>
    {
        /// <summary>
        /// A single Password travels with an array of user Ids.
        /// </summary>
        public string[] Ids { get; set; }
        public string Password { get; set; }
    }

    public class ResetPasswordWithTokenRequest : IRequest<ResponseModel<bool>>
    {
        public string Username { get; set; }
        public string Code { get; set; }
        public string Password { get; set; }
    }

    public class SearchInboundRouteRequestModel : IRequest<ResponseModel<List<InboundRouteRuleResponseModel>>>
    {
        public string Input { get; set; }
    }

    public class SearchUsersRequestModel : IRequest<ResponseModel<SearchUsersResponseModel>>
    {
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PreferredAddress { get; set; }
        /// <summary>
        /// Active and AllDomain are strings rather than bools.
        /// </summary>
        public string Active { get; set; }
        public string AllDomain { get; set; }
        public PubPaginationRequest Pagination { get; set; }
    }

    public class SentConfirmEmailRequestModel : IRequest<ResponseModel<bool>>
    {
        public string UserId { get; set; }
        public string Username { get; set; }
    }

    public class SentCustomEmailRequestModel : IRequest<ResponseModel<bool>>
    {
        public string UserId { get; set; }
        public string Username { get; set; }
        public string TemplateEmail { get; set; }
    }

    public class UpdateAddressBookRequestModel : IRequest<ResponseModel<bool>>
    {
        public int BookID { get; set; }
        public string AddressBookName { get; set; }
    }

    public class UpdateMessageSubject : IRequest<ResponseModel<bool>>
    {
        public string MessageId { get; set; }
        public string Value { get; set; }
    }

    public class UpdatePasswordRequest : IRequest<ResponseModel<bool>>
    {
        public string CurrentPassword { get; set; }
        public string NewPassword { get; set; }
    }

    public class UpdateTrackRecordRequestModel : IRequest<ResponseModel<string>>
    {
        public string MessageID { get; set; }
        /// <summary>
        /// An int here, while GetTrackRecordsResponseModel returns TrackID as a long.
        /// </summary>
        public int TrackID { get; set; }
        public string TrackValue { get; set; }
    }

    public class UpdateUserConfigRequestModel : IRequest<ResponseModel<string>>
    {
        /// <summary>
        /// Fully qualified, although FENNOLIN.Entity.Sdk is already imported at the top.
        /// </summary>
        public FENNOLIN.Entity.Sdk.UserConfig[] Config { get; set; }
    }

    public class UpdateUserProfileRequestModel : IRequest<ResponseModel<string>>
    {
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Desc { get; set; }
        public string Email { get; set; }
        public string LocalCSID { get; set; }
        public string CallerID { get; set; }
        public string PreferAddressType { get; set; }
        public bool IsActive { get; set; }
        public bool IsExternalAuth { get; set; }
        /// <summary>
        /// Reuses the response type UserAddressResponseModel as input. IsPrimary and Address also
        /// appear as single fields beside this list.
        /// </summary>
        public List<UserAddressResponseModel> Addresses { get; set; }
        public string Role { get; set; }
        public bool IsPrimary { get; set; }
        public string Address { get; set; }
    }
}
