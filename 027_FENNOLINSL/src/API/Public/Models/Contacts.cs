/*
 * Holds the MediatR message shapes for the public API's contact, fax-setting, user-profile,
 * cover-page and document calls. Each class that implements IRequest<ResponseModel<T>> is a
 * request whose T fixes what its handler must return. Classes without IRequest only travel inside
 * those answers. Contact addresses come in three nested forms: the create form has no id, while
 * the update and read forms carry a long AddressID. Paged requests send a PubListRequest, and
 * their answers pair a PubPagination block with that page's Records.
 */
using System.Collections.Generic;
using MediatR;

namespace FENNOLIN.Entity.Api
{
    // Contacts, documents and user profile models of the public API, with their nested parts.
    public class CreateContactRequestModel : IRequest<ResponseModel<CreateContactResponseModel>>
    {
        public int AddressBookID { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompName { get; set; }
        public string Description { get; set; }
        public string PreferAddressType { get; set; }
        public string Visibility { get; set; }
        public bool NotifyOnFailed { get; set; }
        public bool NotifyOnSuccess { get; set; }
        /// <summary>
        /// Null when the caller sends no addresses, as for any unset reference property. Each entry
        /// holds only a type and an address, with no id.
        /// </summary>
        public List<CreateAddressDetail> AddressList { get; set; }

        public class CreateAddressDetail
        {
            public string AddrType { get; set; }
            public string Address { get; set; }
        }
    }

    /// <summary>
    /// Repeats the create model's fields and adds the ContactID to change. It answers with a bool
    /// rather than with an id.
    /// </summary>
    public class UpdateContactRequestModel : IRequest<ResponseModel<bool>>
    {
        /// <summary>
        /// This is an int, as in the other contact requests, while CreateContactResponseModel and
        /// GetContactResponseModel return ContactID as a long. An id read from those answers fits
        /// here only while it stays within int range.
        /// </summary>
        public int ContactID { get; set; }
        public int AddressBookID { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompName { get; set; }
        public string Description { get; set; }
        public string PreferAddressType { get; set; }
        public string Visibility { get; set; }
        public bool NotifyOnFailed { get; set; }
        public bool NotifyOnSuccess { get; set; }
        public List<UpdateAddressDetail> AddressList { get; set; }

        public class UpdateAddressDetail
        {
            /// <summary>
            /// A long, the same as in GetContactResponseModel.AddressDetail, so an id read from a
            /// contact can be sent back on its entry. An entry that omits it arrives as 0, the
            /// default for long.
            /// </summary>
            public long AddressID { get; set; }
            public string AddrType { get; set; }
            public string Address { get; set; }
        }
    }

    /// <summary>
    /// Its nested AddressDetail is also the address type of ContactResponseModel, so changing it
    /// alters both the single-contact answer and the contact-list answer.
    /// </summary>
    public class GetContactResponseModel
    {
        public long ContactID { get; set; }
        public int AddressBookID { get; set; }
        public string DisplayName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CompName { get; set; }
        public string Description { get; set; }
        public string PreferAddressType { get; set; }
        public string Visibility { get; set; }
        public bool NotifyOnFailed { get; set; }
        public bool NotifyOnSuccess { get; set; }
        public List<AddressDetail> AddressList { get; set; }

        public class AddressDetail
        {
            public long AddressID { get; set; }
            public string AddrType { get; set; }
            public string Address { get; set; }
        }
    }

    /// <summary>
    /// The answer to GetUserFaxSettingRequestModel. Apart from the long UserID, every setting is a
    /// string, including EmailSendAttachMaxSize and PageSendLimit, so a reader that needs a number
    /// must parse it.
    /// </summary>
    public class GetFaxUserSettingResponseModel
    {
        public long UserID { get; set; }
        public string CountryCode { get; set; }
        public string AreaCode { get; set; }
        public string DialPrefix { get; set; }
        public string DialPrefixRule { get; set; }
        public string DialSuffix { get; set; }
        public string DialSuffixRule { get; set; }
        public string LocalCSID { get; set; }
        public string LocalCallerID { get; set; }
        public string LocalNumber { get; set; }
        public string DefaultSendFaxFormat { get; set; }
        public string EmailSendNotificationFormat { get; set; }
        public string EmailSendAttachMaxSize { get; set; }
        public string Resolution { get; set; }
        public string FaxHeader { get; set; }
        public string PageSendLimit { get; set; }
        public string AllowFaxRecvPartially { get; set; }
        public string EmailRecvNotifyFormat { get; set; }
        public string EmailRecvAttachmentMaxSize { get; set; }
        public string UnassignedMessageUser { get; set; }
        public string DefaultSendCoverPage { get; set; }
    }

    /// <summary>
    /// A user's profile change: Id names the user, Profile holds the new values.
    /// </summary>
    public class UpdateUserProfileRequest : IRequest<ResponseModel<bool>>
    {
        public string Id { get; set; }
        /// <summary>
        /// This type is itself a request that answers with a string, while this wrapper answers
        /// with a bool. The wrapper is what pairs the profile with the user Id.
        /// </summary>
        public UpdateUserProfileRequestModel Profile { get; set; }
    }

    /// <summary>
    /// Has no members, so sending it is the whole input. The answer lists only cover-page names.
    /// </summary>
    public class ListCoverPageRequestModel : IRequest<ResponseModel<List<CoverPageResponseModel>>>
    {
    }

    public class CoverPageResponseModel
    {
        public string Name { get; set; }
    }

    public class ListDocumentFolderRequestModel : IRequest<ResponseModel<ListDocumentFolderResponseModel>>
    {
        /// <summary>
        /// Page, MaxResult and Search for the wanted slice. It is null when the caller sends no
        /// paging.
        /// </summary>
        public PubListRequest Pagination { get; set; }
    }

    public class DocumentFolderResponseModel
    {
        public long FolderID { get; set; }
        public string FolderName { get; set; }
    }

    public class ListDocumentFolderResponseModel
    {
        public PubPagination Pagination { get; set; }
        public List<DocumentFolderResponseModel> Records { get; set; }
    }

    public class ListDocumentRequestModel : IRequest<ResponseModel<ListDocumentResponseModel>>
    {
        /// <summary>
        /// A string, though DocumentFolderResponseModel gives FolderID as a long, so the folder id
        /// comes back here as text.
        /// </summary>
        public string FolderID { get; set; }
        public PubListRequest Pagination { get; set; }
    }

    public class DocumentResponseModel
    {
        public long DocumentID { get; set; }
        public string DocumentName { get; set; }
    }

    public class ListDocumentResponseModel
    {
        public PubPagination Pagination { get; set; }
        public List<DocumentResponseModel> Records { get; set; }
    }

    public class CreateDocumentRequestModel : IRequest<ResponseModel<string>>
    {
        public string FolderID { get; set; }
        public string UploadedFileName { get; set; }
        public string DocumentName { get; set; }
        public string Type { get; set; }
        public string Visibility { get; set; }
    }

    public class DeleteDocumentRequestModel : IRequest<ResponseModel<string>>
    {
        /// <summary>
        /// Both ids are text, while DocumentResponseModel returns DocumentID as a long.
        /// </summary>
        public string DocumentID { get; set; }
        public string FolderID { get; set; }
    }
}
