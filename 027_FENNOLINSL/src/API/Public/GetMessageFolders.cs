/*
 * Lists the caller's message folders, each paired with a numeric ID. The SDK manager supplies the
 * folder names. Built-in names are matched case-insensitively after trimming and given fixed IDs,
 * and UNROUTED keeps ID 0. Every other name is looked up as a personal folder through the document
 * retrieval service, using the FxUserID taken from the authenticated user context. The list is
 * returned only if every folder resolves; otherwise the whole request ends as an error response.
 */
using FluentValidation;
using FENNOLIN.BL.IF.Data;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Doc;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FENNOLIN.SL.Context;
using WelsaRix.Web.Localization;
using Global = WelsaRix.Web.Localization.Global;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetMessageFolders : IRequestHandler<PubGetMessageFolders, ResponseModel<List<GetMessageFoldersResponseModel>>>
    {
        private readonly ISDKManager _manager;
        private readonly IAuthUserContext _authUserContext;
        private readonly IDocRetrieval _docRetrieval;
        public GetMessageFolders(ISDKManager manager, IAuthUserContext authUserContext, IDocRetrieval docRetrieval)
        {
            _manager = manager;
            _authUserContext = authUserContext;
            _docRetrieval = docRetrieval;
        }

        public async Task<ResponseModel<List<GetMessageFoldersResponseModel>>> Handle(
            PubGetMessageFolders request,
            CancellationToken cancellationToken)
        {
            var response = new ResponseModel<List<GetMessageFoldersResponseModel>>();
            var messageFolders = new List<GetMessageFoldersResponseModel>();
            // FxUserID is read and parsed before the try block. If this parse throws, the
            // handler's catch blocks do not turn it into an error response, and the exception
            // reaches the caller.
            var fxUserId = long.Parse(_authUserContext["FxUserID"]);
            string message;
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                _log.DebugFormat("FxUserId: {0}", _authUserContext["FxUserID"]);
                string[] foldersString = _manager.GetMsgFolders();
                _log.DebugFormat("GetMsgFolders: {0}", foldersString);
                foreach(var existingFolder in foldersString)
                {
                    // 0 is the starting ID. Only the UNROUTED case leaves it unchanged, because
                    // every other branch assigns an ID or throws.
                    var folderId = 0;
                    // Matching uses a trimmed, upper-cased copy of the name. For example, " Inbox
                    // " becomes "INBOX" and gets 1001, while the response keeps the original "
                    // Inbox " string as Folder.
                    var folderName = existingFolder.Trim().ToUpperInvariant();
                    switch (folderName)
                    {
                        case "INBOX":
                            folderId = 1001;
                            break;
                        case "OUTBOX":
                            folderId = 1002;
                            break;
                        case "SENT":
                            folderId = 1003;
                            break;
                        case "FAILED":
                            folderId = 1004;
                            break;
                        case "CANCELLED":
                            folderId = 1005;
                            break;
                        case "HOLD":
                            folderId = 1006;
                            break;
                        case "TRASH":
                            folderId = 1007;
                            break;
                        case "UNASSIGNED":
                            folderId = 1008;
                            break;
                        case "APPROVAL":
                            folderId = 1011;
                            break;
                        case "UNROUTED":
                            break;
                        default:
                            // The personal-folder lookup receives the original untrimmed name, not
                            // the normalised one used by the switch.
                            var folder = _docRetrieval.GetPFolderByUser(fxUserId, existingFolder);
                            if(folder != null)
                            {
                                folderId = folder.FolderID;
                            }
                            else
                            {
                                // A name with no matching personal folder aborts the loop. The
                                // generic catch below turns this into INTERNAL_ERROR, and no
                                // partial list is returned.
                                throw new Exception(Global.Common.FolderNotFound);
                            }
                            break;

                    }

                    messageFolders.Add(new GetMessageFoldersResponseModel()
                    {
                        Id = folderId,
                        Folder = existingFolder
                    });
                }

                response.Status = "success";
                response.Data = messageFolders;
                response.Message = "Get message folders successful.";
            }
            catch (GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.Api, ErrorLevel.Error);
                // Only user and ownership codes are distinguished here. Every other SDK code
                // becomes INTERNAL_ERROR.
                switch (e.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        message = "INVALID_USER";
                        break;
                    case 5001001:
                        message = "NOT_MESSAGE_OWNER";
                        break;
                    default:
                        message = "INTERNAL_ERROR";
                        break;
                }
                response.Status = "error";
                response.Message = message;
            }
            catch(Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                message = "INTERNAL_ERROR";
                response.Status = "error";
                response.Message = message;
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(GetMessageFolders));
    }
}
