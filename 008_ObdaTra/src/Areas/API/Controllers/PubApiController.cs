/*
 * Exposes the application's public HTTP API as a thin dispatch layer over MediatR. Each action
 * receives a request model bound by Web API, or builds an empty one, and sends it through the
 * injected mediator, which picks the handler by the model's type. ProcessResult then turns the
 * typed ResponseModel into either a 200 or a 400 result. Roles are set by a class-level
 * PubApiAuthorization list, and many actions declare narrower lists. DownloadMessage and
 * RetrieveImage skip ProcessResult and return raw binary HttpResponseMessage objects, with a
 * hand-built JSON body on failure.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading.Tasks;
using System.Web.Http;
using ObdaTra.Areas.API.Authorizations;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL.API.Public;

namespace ObdaTra.Areas.API.Controllers
{
    /// <summary>
    /// Actions with no PubApiAuthorization of their own are covered by this four-role list. The
    /// admin-only actions further down repeat the attribute with a shorter list.
    /// </summary>
    [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN, SUPER USER, STANDARD USER")]
    public class PubApiController : ApiController
    {
        /// <summary>
        /// This is the only dependency, and every action dispatches through it. Which handler runs
        /// is decided by the runtime type of the request object passed to Send.
        /// </summary>
        private readonly MediatR.IMediator _mediator;

        /// <summary>
        /// Web API can only build this controller through a configured dependency resolver that
        /// supplies IMediator, because no parameterless constructor exists.
        /// </summary>
        public PubApiController(MediatR.IMediator mediator)
        {
            _mediator = mediator;
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/create")]
        public async Task<IHttpActionResult> CreateUser(CreateUserRequestModel model)
        {
            // The awaited result's static type comes from the response type the request model
            // declares, so the handler decides the shape of the body.
            var result = await _mediator.Send(model);
            // The two type arguments must match that response type exactly, or this does not
            // compile because of the generic constraint on ProcessResult. The nullable payload
            // allows a response with no created user, for example on error.
            return ProcessResult<ResponseModel<CreateUserResponseModel?>, CreateUserResponseModel?>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/sendConfirmEmail")]
        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        public async Task<IHttpActionResult> SendConfirmEmail(SentConfirmEmailRequestModel model)
        {
            var result = await _mediator.Send(model);
            // The bool payload carries the handler's success flag. The HTTP status still depends
            // only on the Status text.
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/sendCustomEmail")]
        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        public async Task<IHttpActionResult> SendCustomEmail(SentCustomEmailRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        /// <summary>
        /// This PUT on api/user/profile is separate from the PUT on api/update/profile further
        /// down, which takes a different request type and returns bool instead of string.
        /// </summary>
        [HttpPut]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/profile")]
        public async Task<IHttpActionResult> UpdateUserProfile(UpdateUserProfileRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPut]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/config")]
        public async Task<IHttpActionResult> UpdateUserConfig(UpdateUserConfigRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        /// <summary>
        /// Complex parameters bind from the body by default in Web API, even for DELETE, so clients
        /// must send a JSON body here rather than query parameters.
        /// </summary>
        [HttpDelete]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/delete")]
        public async Task<IHttpActionResult> RemoveUser(RemoveUserRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        /// <summary>
        /// Moving, activating and deactivating users are POST actions with the same admin-only role
        /// list, and each returns a plain string payload.
        /// </summary>
        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/move")]
        public async Task<IHttpActionResult> MoveUser(MoveUserRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/activate")]
        public async Task<IHttpActionResult> ActivateUser(ActivateUserRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/deactivate")]
        public async Task<IHttpActionResult> DeactivateUser(DeactivateUserRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        /// <summary>
        /// All inbound-route actions are limited to SYSTEM ADMIN alone, which is narrower than the
        /// user-management actions.
        /// </summary>
        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN")]
        [Route("api/route/inbound")]
        public async Task<IHttpActionResult> CreateInboundRoute(CreateInboundRouteRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN")]
        [Route("api/route/disable")]
        public async Task<IHttpActionResult> DisabledInboudRoute(DisableInboundRouteRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN")]
        [Route("api/route/enable")]
        public async Task<IHttpActionResult> EnableInboudRoute(EnableInboundRouteRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN")]
        [Route("api/route/delete")]
        public async Task<IHttpActionResult> DeleteInboudRoute(DeleteInboundRouteRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        /// <summary>
        /// This route is shared with UpdateTrackRecord further down. POST reads tracking records
        /// and PUT updates one, so the verb alone selects the action.
        /// </summary>
        [HttpPost]
        [Route("api/message/tracking")]
        public async Task<IHttpActionResult> GetTrackRecords(GetTrackRecordsRequestModel model)
        {
            var result = await _mediator.Send(model);
            // The payload is a list of track records, so a successful query with no matches still
            // returns 200 with whatever list the handler supplies.
            return ProcessResult<ResponseModel<System.Collections.Generic.List<GetTrackRecordsResponseModel>>, System.Collections.Generic.List<GetTrackRecordsResponseModel>>(result);
        }

        /// <summary>
        /// This action has no PubApiAuthorization of its own, so all four class-level roles may
        /// call it.
        /// </summary>
        [HttpPost]
        [Route("api/user/details")]
        public async Task<IHttpActionResult> GetUserDetailsByUserName(GetUserDetailsRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<GetUserDetailsResponseModel>, GetUserDetailsResponseModel>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/user/faxsetting")]
        public async Task<IHttpActionResult> GetUserFaxSetting(GetUserFaxSettingRequestModel model)
        {
            var result = await _mediator.Send(model);
            // The fax settings payload is nullable, matching the handler's response type.
            return ProcessResult<ResponseModel<GetFaxUserSettingResponseModel?>, GetFaxUserSettingResponseModel?>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/users/list")]
        public async Task<IHttpActionResult> GetUserList(GetUserListRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<System.Collections.Generic.List<GetUserListResponseModel>>, System.Collections.Generic.List<GetUserListResponseModel>>(result);
        }

        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [HttpPost]
        [Route("api/user/search")]
        public async Task<IHttpActionResult> SearchUsers(SearchUsersRequestModel model)
        {
            var result = await _mediator.Send(model);
            // User search returns one wrapper model rather than a bare list, unlike GetUserList
            // above.
            return ProcessResult<ResponseModel<SearchUsersResponseModel>, SearchUsersResponseModel>(result);
        }

        /// <summary>
        /// This is the PUT half of the shared api/message/tracking route.
        /// </summary>
        [HttpPut]
        [Route("api/message/tracking")]
        public async Task<IHttpActionResult> UpdateTrackRecord(UpdateTrackRecordRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN")]
        [Route("api/route/search")]
        public async Task<IHttpActionResult> SearchInboundRoute(SearchInboundRouteRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<System.Collections.Generic.List<InboundRouteRuleResponseModel>>, System.Collections.Generic.List<InboundRouteRuleResponseModel>>(result);
        }


        /// <summary>
        /// POST and GET on api/domain map to create and list respectively.
        /// </summary>
        [HttpPost]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/domain")]
        public async Task<IHttpActionResult> CreateDomain(CreateNewDomainRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<CreateNewDomainResponseModel>, CreateNewDomainResponseModel>(result);
        }

        [HttpGet]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/domain")]
        public async Task<IHttpActionResult> ListDomain()
        {
            // Listing takes no client input, so a fresh empty request model is sent just to select
            // the handler.
            var result = await _mediator.Send(new ListDomainRequestModel());
            return ProcessResult<ResponseModel<string[]>, string[]>(result);
        }

        /// <summary>
        /// Address book and contact actions carry no role attribute, so any of the four class-level
        /// roles can use them.
        /// </summary>
        [HttpPost]
        [Route("api/addressbook")]
        public async Task<IHttpActionResult> CreateAddressBook(CreateAddressBookRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<CreateAddressBookResponseModel>, CreateAddressBookResponseModel>(result);
        }

        [HttpPost]
        [Route("api/addressbook/update")]
        public async Task<IHttpActionResult> UpdateAddressBook(UpdateAddressBookRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        [HttpPost]
        [Route("api/addressbook/list")]
        public async Task<IHttpActionResult> ListUserAddressBook(ListUserAddressBookRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<ListAddressBookResponseModel>, ListAddressBookResponseModel>(result);
        }

        [HttpDelete]
        [Route("api/addressbook")]
        public async Task<IHttpActionResult> DeleteAddressBook(DeleteAddressBookRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/contact")]
        public async Task<IHttpActionResult> CreateContact(CreateContactRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<CreateContactResponseModel>, CreateContactResponseModel>(result);
        }

        [HttpPost]
        [Route("api/contact/update")]
        public async Task<IHttpActionResult> UpdateContact(UpdateContactRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        /// <summary>
        /// A GET request has no body, so FromUri binds the model's properties from the query string
        /// instead.
        /// </summary>
        [HttpGet]
        [Route("api/contact")]
        public async Task<IHttpActionResult> GetContact([FromUri] GetContactRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<GetContactResponseModel>, GetContactResponseModel>(result);
        }

        [HttpPost]
        [Route("api/contact/list")]
        public async Task<IHttpActionResult> ListUserContact(ListUserContactRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<ListContactResponseModel>, ListContactResponseModel>(result);
        }

        /// <summary>
        /// The DELETE on api/contact reads its model from the body, unlike the GET on the same
        /// path, which reads from the query string.
        /// </summary>
        [HttpDelete]
        [Route("api/contact")]
        public async Task<IHttpActionResult> DeleteContact(DeleteContactRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/message/send")]
        public async Task<IHttpActionResult> SendMessage(PubSendMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<SendMessageResponseModel>, SendMessageResponseModel>(result);
        }

        /// <summary>
        /// The internal send uses its own request type but returns the same
        /// SendMessageResponseModel as the external send.
        /// </summary>
        [HttpPost]
        [Route("api/message/send/internal")]
        public async Task<IHttpActionResult> SendInternalMessage(PubSendInternalMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<SendMessageResponseModel>, SendMessageResponseModel>(result);
        }

        [HttpPost]
        [Route("api/message/cancel")]
        public async Task<IHttpActionResult> CancelMessage(CancelMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpDelete]
        [Route("api/message/delete")]
        public async Task<IHttpActionResult> DeleteMessage(PubDeleteMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            // Both delete actions return a ResponseMessageList rather than a single string.
            return ProcessResult<ResponseModel<ResponseMessageList>, ResponseMessageList>(result);
        }

        [HttpDelete]
        [Route("api/message/delete/trash")]
        public async Task<IHttpActionResult> DeleteTrashMessage(DeleteTrashMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<ResponseMessageList>, ResponseMessageList>(result);
        }

        [HttpPost]
        [Route("api/message/delegate")]
        public async Task<IHttpActionResult> DelegateMessage(PubDelegateMessageModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<DelegateMessageResponseModel>, DelegateMessageResponseModel>(result);
        }

        /// <summary>
        /// The return type is HttpResponseMessage rather than IHttpActionResult, so this action
        /// builds its responses directly and does not use ProcessResult.
        /// </summary>
        [HttpPost]
        [Route("api/message/download")]
        public async Task<HttpResponseMessage> DownloadMessage(PubDownloadMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            // A null Data array is treated as failure, whatever the Status text says.
            if (result.Data == null)
            {
                // Only an exact empty string is replaced by the default text. A null Message
                // passes through unchanged into the error body.
                if (result.Message == "")
                {
                    result.Message = "Download message fail.";
                }
                // The error body is a new ResponseModel<string> with Status fixed to "error",
                // serialized as JSON with a 400 status to match what ProcessResult produces on
                // failure.
                return new HttpResponseMessage()
                {
                    StatusCode = System.Net.HttpStatusCode.BadRequest,
                    Content = new ObjectContent<ResponseModel<string>>(new ResponseModel<string> { Status = "error", Message = result.Message }, new JsonMediaTypeFormatter(), "application/json"),
                };
            }
            using (var client = new HttpClient())
            {
                // The message bytes are wrapped in a MemoryStream so they can be streamed.
                // StreamContent disposes that stream when the response is disposed.
                System.IO.MemoryStream responseStream = new System.IO.MemoryStream(result.Data);
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = new StreamContent(responseStream);
                // DownloadType is compared after ToUpper, so "pdf" and "Pdf" both select PDF.
                // DownloadType must be non-null here because ToUpper is called on it directly.
                if (model.DownloadType.ToUpper() == "PDF")
                {
                    response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/pdf");
                }
                else
                {
                    // Every value other than PDF, including an unknown one, is labeled image/tiff.
                    response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/tiff");
                }
                return response;
            }
        }


        [HttpPost]
        [Route("api/message/forward")]
        public async Task<IHttpActionResult> ForwardToUser(PubForwardToUserRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/message/details")]
        public async Task<IHttpActionResult> MessageDetails(PubGetMessageDetailsRequestModel model)
        {
            var result = await _mediator.Send(model);
            // MessageDetails2 is named with its full namespace because it comes from the Sdk
            // entity namespace rather than the imported Api one.
            return ProcessResult<ResponseModel<FENNOLIN.Entity.Sdk.MessageDetails2>, FENNOLIN.Entity.Sdk.MessageDetails2>(result);
        }

        [HttpPost]
        [Route("api/message/list")]
        public async Task<IHttpActionResult> GetMessageList(PubGetMessageListRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<ListMessageResponseModel>, ListMessageResponseModel>(result);
        }

        [HttpPost]
        [Route("api/message/status")]
        public async Task<IHttpActionResult> GetMessageStatus(PubGetMessageStatusRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<GetMessageStatusResponseModel>, GetMessageStatusResponseModel>(result);
        }

        [HttpPost]
        [Route("api/message/folders")]
        public async Task<IHttpActionResult> GetMessageFolders(PubGetMessageFolders model)
        {
            var result = await _mediator.Send(model);
            // Folders are returned as a list of folder models.
            return ProcessResult<ResponseModel<System.Collections.Generic.List<GetMessageFoldersResponseModel>>, System.Collections.Generic.List<GetMessageFoldersResponseModel>>(result);
        }

        [HttpPost]
        [Route("api/message/delete_state")]
        public async Task<IHttpActionResult> GetMessageDeleteStatus(PubIsMessageDeletedRequestModel model)
        {
            var result = await _mediator.Send(model);
            // The delete-state and read-state checks each return a dedicated status model rather
            // than a bool.
            return ProcessResult<ResponseModel<PubMessageDeleteStatus>, PubMessageDeleteStatus>(result);
        }

        [HttpPost]
        [Route("api/message/read_state")]
        public async Task<IHttpActionResult> GetMessageReadState(PubIsMessageReadRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<PubMessageReadStatus>, PubMessageReadStatus>(result);
        }

        [HttpPost]
        [Route("api/message/read")]
        public async Task<IHttpActionResult> MarkMessageAsRead(PubMarkMessageAsReadRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/message/downloaded")]
        public async Task<IHttpActionResult> MarkMessageAsDownloaded(MarkMessageAsDownloadedRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/message/move")]
        public async Task<IHttpActionResult> MoveMessage(MoveMessageRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/message/retry")]
        public async Task<IHttpActionResult> RetryFailedMessage(PubRetryFailedRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        /// <summary>
        /// The action is marked AllowAnonymous and binds its model from the query string. It
        /// returns raw bytes, so it can be used directly as an image source.
        /// </summary>
        [AllowAnonymous]
        [HttpGet]
        [Route("api/message/image")]
        public async Task<HttpResponseMessage> RetrieveImage([FromUri] GetMessageImageRequestModel model)
        {
            var result = await _mediator.Send(model);

            // Data must be non-null when the handler returns, because FileByte is read from it
            // without a check. Only a null FileByte takes the error branch.
            if (result.Data.FileByte != null)
            {
                var response = Request.CreateResponse(HttpStatusCode.OK);
                response.Content = new ByteArrayContent(result.Data.FileByte);
                // The content type is always image/jpeg here. The bytes are not inspected.
                response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/jpeg");
                return response;
            }
            else
            {
                // The 400 JSON error body built here has the same shape as the one in
                // DownloadMessage.
                return new HttpResponseMessage()
                {
                    StatusCode = System.Net.HttpStatusCode.BadRequest,
                    Content = new ObjectContent<ResponseModel<string>>(new ResponseModel<string> { Status = "error", Message = result.Message }, new JsonMediaTypeFormatter(), "application/json"),
                };
            }
        }

        /// <summary>
        /// This action has no verb attribute and its name has no verb prefix, so by Web API's
        /// convention it accepts POST.
        /// </summary>
        [Route("api/upload")]
        public async Task<IHttpActionResult> FileUpload()
        {
            // An empty request model is sent, so nothing from the request body or query string is
            // passed to the handler through it.
            var result = await _mediator.Send(new UploadFileRequestModel());
            return ProcessResult<ResponseModel<System.Collections.Generic.IEnumerable<FileResult>>, System.Collections.Generic.IEnumerable<FileResult>>(result);
        }

        [HttpGet]
        [Route("api/document/coverpage")]
        public async Task<IHttpActionResult> ListCoverPage()
        {
            // Cover pages are listed with no input, following the same empty-model pattern as
            // ListDomain and ListPrinters.
            var result = await _mediator.Send(new ListCoverPageRequestModel());
            return ProcessResult<ResponseModel<System.Collections.Generic.List<CoverPageResponseModel>>, System.Collections.Generic.List<CoverPageResponseModel>>(result);
        }

        [HttpPost]
        [Route("api/document/folder/list")]
        public async Task<IHttpActionResult> ListDocumentFolders(ListDocumentFolderRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<ListDocumentFolderResponseModel>, ListDocumentFolderResponseModel>(result);
        }

        [HttpPost]
        [Route("api/document/list")]
        public async Task<IHttpActionResult> ListDocuments(ListDocumentRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<ListDocumentResponseModel>, ListDocumentResponseModel>(result);
        }

        [HttpPost]
        [Route("api/document")]
        public async Task<IHttpActionResult> CreateDocument(CreateDocumentRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        /// <summary>
        /// DELETE and POST on api/document are split by verb, and the delete reads its model from
        /// the body.
        /// </summary>
        [HttpDelete]
        [Route("api/document")]
        public async Task<IHttpActionResult> DeleteDocument(DeleteDocumentRequestModel model)
        {
            var result = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(result);
        }

        [HttpPost]
        [Route("api/message/approval")]
        public async Task<IHttpActionResult> Approval(PubMessageApprovalRequestModel model)
        {
            // The variable is named response here, but the flow is the same as the result-based
            // actions above.
            var response = await _mediator.Send(model);
            return ProcessResult<ResponseModel<bool>, bool>(response);
        }

        /// <summary>
        /// Message assignment is the only message action restricted to the admin roles.
        /// </summary>
        [HttpPost]
        [Route("api/message/assign")]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        public async Task<IHttpActionResult> Assign(PubAssignMessageRequestModel model)
        {
            var response = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(response);
        }

        /// <summary>
        /// The MFP assignment action is hidden from ApiExplorer but otherwise follows the standard
        /// dispatch pattern.
        /// </summary>
        [HttpPost]
        [Route("api/mfp")]
        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        public async Task<IHttpActionResult> AssignUserMFP(AssignUserMFPRequestModel model)
        {
            var response = await _mediator.Send(model);
            return ProcessResult<ResponseModel<string>, string>(response);
        }

        [HttpPost]
        [Route("api/message/search")]
        public async Task<IHttpActionResult> SearchMessages([FromBody] SearchMessageRequestModel request)
        {
            var response = await _mediator.Send(request);
            return ProcessResult<ResponseModel<PubSearchMessageResponseModel>, PubSearchMessageResponseModel>(response);
        }

        [HttpPut]
        [Route("api/message/subject")]
        public async Task<IHttpActionResult> UpdateMessageSubject(UpdateMessageSubject request)
        {
            var response = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(response);
        }

        /// <summary>
        /// POST, DELETE and GET all share api/printer, and the verb selects create, delete or list.
        /// </summary>
        [HttpPost]
        [Route("api/printer")]
        public async Task<IHttpActionResult> CreatePrinter([FromBody] CreatePrinterRequestModel request)
        {
            var response = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(response);
        }

        [HttpDelete]
        [Route("api/printer")]
        public async Task<IHttpActionResult> DeletePrinter(DeletePrinterRequestModel request)
        {
            var response = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(response);
        }

        [HttpGet]
        [Route("api/printer")]
        public async Task<IHttpActionResult> ListPrinters()
        {
            var response = await _mediator.Send(new GetListPrinterRequestModel());
            return ProcessResult<ResponseModel<System.Collections.Generic.IEnumerable<PrinterResponseModel>>, System.Collections.Generic.IEnumerable<PrinterResponseModel>>(response);
        }

        [HttpPost]
        [Route("api/mfp/addressbook")]
        public async Task<IHttpActionResult> MfpAddressBook([FromBody] MfpAddressBookRequestModel request)
        {
            var result = await _mediator.Send(request);
            // The MFP address book and contact payloads are nullable, like the create-user
            // payload.
            return ProcessResult<ResponseModel<MfpAddressBookResponseModel?>, MfpAddressBookResponseModel?>(result);
        }

        [HttpPost]
        [Route("api/mfp/contact")]
        public async Task<IHttpActionResult> MfpContacts([FromBody] MfpContactRequestModel request)
        {
            var result = await _mediator.Send(request);
            return ProcessResult<ResponseModel<MfpContactResponseModel?>, MfpContactResponseModel?>(result);
        }

        [HttpPut]
        [PubApiAuthorization(Roles = "SYSTEM ADMIN, DOMAIN ADMIN")]
        [Route("api/update/profile")]
        public async Task<IHttpActionResult> UpdateProfile([FromBody] UpdateUserProfileRequest request)
        {
            var result = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        [HttpPut]
        [Route("api/user/resetpassword")]
        public async Task<IHttpActionResult> ResetPassword([FromBody] ResetPasswordRequest request)
        {
            var result = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        [HttpPut]
        [Route("api/user/password")]
        public async Task<IHttpActionResult> UpdateUserPassword([FromBody] UpdatePasswordRequest request)
        {
            var result = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        [HttpPut]
        [Route("api/forgotpassword")]
        [AllowAnonymous]
        public async Task<IHttpActionResult> ForgotPassword([FromBody] ForgotPasswordRequest request)
        {
            var result = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        [System.Web.Http.Description.ApiExplorerSettings(IgnoreApi = true)]
        [HttpPut]
        [Route("api/resetpassword")]
        [AllowAnonymous]
        public async Task<IHttpActionResult> ResetPassword([FromBody] ResetPasswordWithTokenRequest request)
        {
            var result = await _mediator.Send(request);
            return ProcessResult<ResponseModel<bool>, bool>(result);
        }

        /// <summary>
        /// Converts a handler result into an HTTP result, keyed only on the Status text. The
        /// constraint ties TModel to ResponseModel&lt;TType&gt;, so each call site must name both
        /// the wrapper type and its payload type.
        /// </summary>
        private IHttpActionResult ProcessResult<TModel, TType>(TModel model) where TModel : ResponseModel<TType>
        {
            // The match is case-insensitive and by substring. For example, "Error" becomes "error"
            // and gives 400, "validation_error" also gives 400, and "success" gives 200. A null
            // Status would throw here.
            if (model.Status.ToLower().Contains("error"))
            {
                // The whole model is returned as the 400 body, so the client still receives the
                // handler's Message.
                return ResponseMessage(Request.CreateResponse(HttpStatusCode.BadRequest, model));
            }
            // On success the same model is serialized through content negotiation with status 200.
            return Ok(model);
        }
    }
}
