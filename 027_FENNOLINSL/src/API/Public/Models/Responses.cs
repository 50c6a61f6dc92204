/*
 * Holds the shared paging blocks, the outgoing message shape and the answer models for the public
 * API requests. A paged request sends PubListRequest or PubPaginationRequest. Every model here
 * that carries Records pairs them with one PubPagination block. PubMessage and its part lists are
 * wrapped by the send and delegate requests. Some ids change type between request and answer
 * models, for example long in an answer and int or string in the matching request, so values
 * passed between them must fit both.
 */
using System.Collections.Generic;
using MediatR;
using FENNOLIN.Entity.Sdk;

namespace FENNOLIN.Entity.Api
{
    // Parts and answers of the public API requests (027 API/Public handlers).
    public class PubListRequest
    {
        /// <summary>
        /// Page and MaxResult default to 0 when a caller omits them. Search is the free-text filter
        /// that PubPaginationRequest lacks.
        /// </summary>
        public int Page { get; set; }
        public int MaxResult { get; set; }
        public string Search { get; set; }
    }

    public class PubPaginationRequest
    {
        /// <summary>
        /// The paging block used by PubGetMessageListRequestModel and SearchUsersRequestModel.
        /// </summary>
        public int Page { get; set; }
        public int MaxResult { get; set; }
    }

    public class PubPagination
    {
        /// <summary>
        /// This block is the Pagination of every model here that has Records. It reports the count
        /// of results per page as PerPage, while the requests call it MaxResult.
        /// </summary>
        public int Total { get; set; }
        public bool HasMorePage { get; set; }
        public int Page { get; set; }
        public int PerPage { get; set; }
    }

    /// <summary>
    /// This is the message carried by PubSendMessageRequestModel,
    /// PubSendInternalMessageRequestModel and PubDelegateMessageModel. ScheduleDate is text, not a
    /// DateTime.
    /// </summary>
    public class PubMessage
    {
        public string Username { get; set; }
        public string SenderName { get; set; }
        public string SenderCompName { get; set; }
        public string Subject { get; set; }
        public string Note { get; set; }
        public string BillingCode { get; set; }
        public string ScheduleDate { get; set; }
        public int Priority { get; set; }
        public bool IsOnHold { get; set; }
        public bool MSS { get; set; }
        public bool MSF { get; set; }
        /// <summary>
        /// Each of these four lists is null when the caller leaves it out.
        /// </summary>
        public List<PubMessageTracking> Trackings { get; set; }
        public List<PubMessageRecipient> Recipients { get; set; }
        public List<PubMessageDocument> Documents { get; set; }
        public List<PubMessageAgent> Agents { get; set; }
    }

    public class PubMessageTracking
    {
        public string Label { get; set; }
        public string Value { get; set; }
    }

    public class PubMessageRecipient
    {
        public string Name { get; set; }
        public string Company { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// A bool here, while CreateUserRequestModel.RawFax is a string.
        /// </summary>
        public bool RawFax { get; set; }
        public string NotifyAddress { get; set; }
        public string Username { get; set; }
    }

    public class PubMessageDocument
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public bool IsMerge { get; set; }
    }

    public class PubMessageAgent
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class CreateAddressBookResponseModel
    {
        /// <summary>
        /// An int, like UpdateAddressBookRequestModel.BookID, while AddressBookResponseModel
        /// reports AddressBookID as a long.
        /// </summary>
        public int BookID { get; set; }
    }

    public class CreateContactResponseModel
    {
        public long ContactID { get; set; }
    }

    public class CreateNewDomainResponseModel
    {
        /// <summary>
        /// Holds the value returned by the manager's SaveDomain for the new Domain.
        /// </summary>
        public long DomainID { get; set; }
        /// <summary>
        /// The trimmed name that was saved, not the raw input. For example, " Sales " comes back as
        /// "Sales".
        /// </summary>
        public string DomainName { get; set; }
    }

    public class CreateUserResponseModel
    {
        public string UserId { get; set; }
    }

    public class SendMessageResponseModel
    {
        public string MessageID { get; set; }
        public string ID { get; set; }
        public long MessageNo { get; set; }
    }

    /// <summary>
    /// Has the same three fields as SendMessageResponseModel: two string ids and a long MessageNo.
    /// </summary>
    public class DelegateMessageResponseModel
    {
        public string MessageID { get; set; }
        public string ID { get; set; }
        public long MessageNo { get; set; }
    }

    public class GetMessageFoldersResponseModel
    {
        public int Id { get; set; }
        public string Folder { get; set; }
    }

    public class GetMessageImageResponseModel
    {
        public byte[] FileByte { get; set; }
    }

    public class GetMessageStatusResponseModel
    {
        public string Status { get; set; }
    }

    public class PubMessageDeleteStatus
    {
        /// <summary>
        /// IsDeleted is text, not a bool, and PubMessageReadStatus.IsRead is text in the same way.
        /// </summary>
        public string IsDeleted { get; set; }
    }

    public class PubMessageReadStatus
    {
        public string IsRead { get; set; }
    }

    public class GetTrackRecordsResponseModel
    {
        /// <summary>
        /// A long, while UpdateTrackRecordRequestModel takes TrackID as an int.
        /// </summary>
        public long TrackID { get; set; }
        public string TrackLabel { get; set; }
        public string TrackValue { get; set; }
    }

    public class GetUserListResponseModel
    {
        public string UserID { get; set; }
        public string Username { get; set; }
    }

    public class PrinterResponseModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
    }

    public class InboundRouteRuleResponseModel
    {
        public int RouteID { get; set; }
        public string RouteByString { get; set; }
        public string ForwardAddress { get; set; }
        public int Priority { get; set; }
        public bool IsActive { get; set; }
        public bool IsLoopBack { get; set; }
        public bool IsTimeBasedRouting { get; set; }
    }

    /// <summary>
    /// Serves both as an answer, inside GetUserDetailsResponseModel, and as input, in
    /// UpdateUserProfileRequestModel.Addresses.
    /// </summary>
    public class UserAddressResponseModel
    {
        public long AddressID { get; set; }
        public string Address { get; set; }
        public string AddressType { get; set; }
        public bool IsPrimary { get; set; }
        public bool NOR { get; set; }
        public bool NOS { get; set; }
    }

    public class GetUserDetailsResponseModel
    {
        public long UserID { get; set; }
        public string UserName { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompanyName { get; set; }
        public string Description { get; set; }
        public string Role { get; set; }
        public string PreferAddrType { get; set; }
        public string AuthenticationType { get; set; }
        public bool IsActive { get; set; }
        public List<UserAddressResponseModel> Addresses { get; set; }
    }

    public class GetMessageResponseModel
    {
        public string MessageID { get; set; }
        public string CreatedDate { get; set; }
        /// <summary>
        /// A string in list rows, while SendMessageResponseModel.MessageNo and
        /// SearchMessageResponseModel.MsgNo are longs.
        /// </summary>
        public string MessageNo { get; set; }
        public string Sender { get; set; }
        public string CallerID { get; set; }
    }

    public class ListMessageResponseModel
    {
        public PubPagination Pagination { get; set; }
        public List<GetMessageResponseModel> Records { get; set; }
    }

    public class AddressBookResponseModel
    {
        public long AddressBookID { get; set; }
        public string AddressBookName { get; set; }
    }

    public class ListAddressBookResponseModel
    {
        public PubPagination Pagination { get; set; }
        public List<AddressBookResponseModel> Records { get; set; }
    }

    public class ContactResponseModel
    {
        public long ContactID { get; set; }
        public int AddressBookID { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompName { get; set; }
        public string PreferAddressType { get; set; }
        public string Visibility { get; set; }
        public string Description { get; set; }
        public bool NotifyOnSuccess { get; set; }
        public bool NotifyOnFailed { get; set; }
        /// <summary>
        /// Reuses GetContactResponseModel.AddressDetail, so list rows and single-contact answers
        /// describe addresses the same way.
        /// </summary>
        public List<GetContactResponseModel.AddressDetail> AddressList { get; set; }
    }

    public class ListContactResponseModel
    {
        public PubPagination Pagination { get; set; }
        public List<ContactResponseModel> Records { get; set; }
    }

    public class MfpContact
    {
        /// <summary>
        /// Contact ids are strings here, while ContactResponseModel uses a long.
        /// </summary>
        public string ContactID { get; set; }
        public string DisplayName { get; set; }
        public string CompanyName { get; set; }
        public string Address { get; set; }
        public string AddressType { get; set; }
        public string AddressBookName { get; set; }
    }

    public class MfpAddressBookResponseModel
    {
        public PubPagination Pagination { get; set; }
        /// <summary>
        /// FENNOLIN.Entity.SDK differs in case from the imported FENNOLIN.Entity.Sdk. C# names are
        /// case-sensitive, so these are separate namespaces, and the name is written out in full.
        /// </summary>
        public List<FENNOLIN.Entity.SDK.MfpAddressBook> Records { get; set; }
    }

    public class MfpContactResponseModel
    {
        public PubPagination Pagination { get; set; }
        public List<MfpContact> Records { get; set; }
    }

    public class SearchUser
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string Role { get; set; }
        public bool IsExternalAuth { get; set; }
        public bool IsActive { get; set; }
        public bool IsSync { get; set; }
        public string Domain { get; set; }
        public string PreferredAddress { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }

    public class SearchRecipient
    {
        public string Name { get; set; }
        public string Address { get; set; }
    }

    public class SearchMessageResponseModel
    {
        /// <summary>
        /// The message is identified three ways: MID as text, and MsgId and MsgNo as longs.
        /// </summary>
        public string MID { get; set; }
        public long MsgId { get; set; }
        public long MsgNo { get; set; }
        public string MsgType { get; set; }
        public string Subject { get; set; }
        public string CreateDate { get; set; }
        public string Domain { get; set; }
        public string Owner { get; set; }
        public string Sender { get; set; }
        public string Status { get; set; }
        public int Page { get; set; }
        public string Tracking { get; set; }
        public IEnumerable<SearchRecipient> Recipients { get; set; }
    }

    public class PubSearchMessageResponseModel
    {
        public PubPagination Pagination { get; set; }
        public IEnumerable<SearchMessageResponseModel> Records { get; set; }
    }

    public class SearchUsersResponseModel
    {
        public PubPagination Pagination { get; set; }
        public IEnumerable<SearchUser> Records { get; set; }
    }
}
