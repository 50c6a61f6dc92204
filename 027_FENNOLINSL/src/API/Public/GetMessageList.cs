/*
 * Returns one page of messages from a named folder, filtered by read state, downloaded state and a
 * date range. The request's text filters are converted into the SDK manager's numeric options. The
 * manager returns dynamic rows, each read as a string-keyed dictionary and turned into a summary
 * record. Pagination metadata is built from the total count carried on the rows. Failures,
 * including invalid filter text, come back as error responses.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Log;
using log4net;
using MediatR;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetMessageList : IRequestHandler<PubGetMessageListRequestModel, ResponseModel<ListMessageResponseModel>>
    {
        private readonly ISDKManager _manager;

        public GetMessageList(ISDKManager manager)
        {
            _manager = manager;
        }

        public async Task<ResponseModel<ListMessageResponseModel>> Handle(PubGetMessageListRequestModel request, CancellationToken cancellationToken)
        {
            var response = new ResponseModel<ListMessageResponseModel>();
            var messages = new List<GetMessageResponseModel>();
            // A missing Pagination object is replaced with a default one before the try block, so
            // later reads of Page and MaxResult do not hit null.
            request.Pagination = request.Pagination ?? new PubPaginationRequest();
            
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The filters are lower-cased first, so "All", "YES" and "no" are all accepted. A
                // null filter stays null, matches no case and throws, and that exception's text
                // becomes the response message through the generic catch.
                int opt = GetReadOptions(request.Read?.ToLower());
                int opt2 = GetDownloadOptions(request.Downloaded?.ToLower());

                var result = _manager.GetMessageList(request.FolderName, opt, request.StartDate, request.EndDate, request.SortDescending, request.Pagination.MaxResult, opt2, request.Pagination.Page);
                var totalRecords = 0;
                
                foreach (dynamic item in result)
                {
                    // Each dynamic row must be castable to IDictionary<string, object>. Columns
                    // such as xMessageID, xCrDate and xTotal are read by key, so a missing key
                    // throws and fails the whole request.
                    IDictionary<string, object> msg = (IDictionary<string, object>)item;
                    
                    messages.Add(new GetMessageResponseModel
                    {
                        MessageID = Convert.ToString(msg["xMessageID"]),
                        CreatedDate = Convert.ToDateTime(msg["xCrDate"]).ToString("yyyy-MM-ddTHH:mm:ss"),
                        MessageNo = Convert.ToString(msg["xMsgNo"]),
                        Sender = Convert.ToString(msg["xSenderName"]),
                        CallerID = Convert.ToString(msg["CallerID"])
                    });

                    // The total comes from the first row whose xTotal is non-zero, which is
                    // normally the first row. With no rows, Total stays 0 and HasMorePage is
                    // false.
                    if(totalRecords == 0)
                    {
                        totalRecords = Convert.ToInt32(msg["xTotal"]);
                    }
                }

                // HasMorePage compares the total with the rows covered so far. For example, Total
                // 45, Page 2 and MaxResult 20 gives 45 > 40, so true; Page 3 gives 45 > 60, so
                // false.
                var pagination = new PubPagination
                {
                    Total = totalRecords,
                    HasMorePage = totalRecords > request.Pagination.Page * request.Pagination.MaxResult,
                    Page = request.Pagination.Page,
                    PerPage = request.Pagination.MaxResult
                };

                response.Status = "success";
                response.Data = new ListMessageResponseModel
                {
                    Pagination = pagination,
                    Records = messages
                };
                response.Message = "Get message list successful.";
            }
            catch (GARTEVIOException e)
            {
                _log.ErrorFormat("Error: {0}", e);
                LoggerManager.LogError(e, ErrorGroup.Api, ErrorLevel.Error);
                response.Status = "error";

                string message;
                // 1001001 and 5000001 both map to INVALID_USER. Codes not listed become
                // INTERNAL_ERROR.
                switch (e.ErrorCode)
                {
                    case 1001001:
                        message = "INVALID_USER";
                        break;
                    case 5000001:
                        message = "INVALID_USER";
                        break;
                    case 5001001:
                        message = "NOT_MESSAGE_OWNER";
                        break;
                    case 5001002:
                        message = "MESSAGE_NOT_FOUND";
                        break;
                    case 5001007:
                        message = "FOLDER_NOT_FOUND";
                        break;
                    case 5001003:
                        message = "MESSAGE_IN_PROCESS";
                        break;
                    default:
                        message = "INTERNAL_ERROR";
                        break;
                }

                response.Message = message;
            }
            catch(Exception ex)
            {
                response.Status = "error";
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.Api, ErrorLevel.Error);
                response.Message = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Maps the lower-cased Read filter to the SDK option: empty or "all" is 2, "yes" is 1,
        /// "no" is 0. Anything else, including null, throws a plain Exception.
        /// </summary>
        public int GetReadOptions(string option) {
            switch (option) {
                case "":
                case "all":
                    return 2;
                case "yes":
                    return 1;
                case "no":
                    return 0;
                default:
                    throw new Exception("Invalid request! Read only accepts: All, Yes, No");
            }
        }

        /// <summary>
        /// Maps the Downloaded filter using a different encoding from GetReadOptions: empty or
        /// "all" is 0, "yes" is 1, "no" is 2. Swapping the two methods would invert the filters.
        /// </summary>
        public int GetDownloadOptions(string option) {
            switch (option) {
                case "":
                case "all":
                    return 0;
                case "yes":
                    return 1;
                case "no":
                    return 2;
                default:
                    throw new Exception("Invalid request! Download only accepts: All, Yes, No");
            }
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof (GetMessageList));
    }
}
