/*
 * Handles a paged user search through MediatR. It turns the request's yes/no strings into options
 * and asks ISDKManager.SearchUsersPagination for rows and a total. It then maps each row's
 * dictionary columns into SearchUser records and wraps them with pagination data in a
 * ResponseModel. Exceptions raised while building the response are caught: GARTEVIOException codes
 * become short message keys, anything else becomes INTERNAL_ERROR, and both set status "error".
 */
using FENNOLIN.BP;
using FENNOLIN.Entity.Api;
using FENNOLIN.SL.Extension;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class SearchUsers : IRequestHandler<SearchUsersRequestModel, ResponseModel<SearchUsersResponseModel>>
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(SearchUsers));

        /// <summary>
        /// Injected manager; it supplies the authenticated user id for the debug log and runs the
        /// search.
        /// </summary>
        private readonly BP.IF.ISDKManager _manager;

        public SearchUsers(BP.IF.ISDKManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Contains no await, so it completes synchronously and returns an already-finished task;
        /// the cancellation token is not used.
        /// </summary>
        public async Task<ResponseModel<SearchUsersResponseModel>> Handle(SearchUsersRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<SearchUsersResponseModel> response = new ResponseModel<SearchUsersResponseModel>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // Parsing OrderBy.NONE's own name yields OrderBy.NONE, so this handler always
                // requests an unordered search. searchBy, sKeyWord and sGroupID likewise stay
                // empty.
                OrderBy eOrderBy = (OrderBy)Enum.Parse(typeof(OrderBy), OrderBy.NONE.ToString());
                string searchBy = String.Empty;
                string sKeyWord = String.Empty;
                string sGroupID = String.Empty;
                // AllDomain is true when the text is null or empty, or when it parses to Yes or
                // None; only "no" in any case gives false. Any other text throws 5005001, which
                // ends in the default message branch.
                bool allDomain = string.IsNullOrEmpty(request.AllDomain) || Helper.ConvertYesNoOption("AllDomain", request.AllDomain) != YesNoOption.No;
                // A null Active throws NullReferenceException inside ConvertYesNoOption and ends
                // as INTERNAL_ERROR; SearchUsersRequestModelValidator declares it non-null.
                YesNoOption active = Helper.ConvertYesNoOption("Active", request.Active);
                // Both calls parse the literal "None", so Sync and ExternalAuth are always
                // YesNoOption.None.
                var isSync = Helper.ConvertYesNoOption("Sync", YesNoOption.None.ToString());
                var IsExtAuth = Helper.ConvertYesNoOption("ExternalAuth", YesNoOption.None.ToString());

                // Page and MaxResult are read from request.Pagination with no null check; total
                // comes back as an out value and drives the pagination block.
                var result = _manager.SearchUsersPagination(request.Pagination.Page,
                                                            request.Pagination.MaxResult,
                                                            searchBy,
                                                            eOrderBy,
                                                            sKeyWord.ConvertToInt(),
                                                            allDomain,
                                                            request.UserName,
                                                            request.DisplayName,
                                                            request.FirstName,
                                                            request.LastName,
                                                            request.PreferredAddress,
                                                            sGroupID,
                                                            active,
                                                            isSync,
                                                            IsExtAuth,
                                                            out int total);

                // The returned rows are also windowed here: page 3 with MaxResult 20 skips 40 and
                // takes 20. Skip, Take and Select are deferred, so the mapping runs when Records
                // is enumerated, which can be after Handle returns and outside the catch blocks.
                var data = result.Skip((request.Pagination.Page - 1) * request.Pagination.MaxResult).Take(request.Pagination.MaxResult).Select(x =>
                {
                    // Each row must be a string-keyed dictionary; a missing column throws
                    // KeyNotFoundException when the row is mapped.
                    IDictionary<string, object> user = (IDictionary<string, object>)x;
                    // xUserID is turned into text with a direct ToString, so it needs a non-null
                    // value. The preferred address goes through HidePassword with the key "pwd"
                    // before it leaves the service.
                    return new Entity.Api.SearchUser()
                    {
                        UserID = user["xUserID"].ToString(),
                        UserName = user["xUserName"].ConvertToString(),
                        Role = user["xRoleName"].ConvertToString(),
                        IsExternalAuth = user["xIsExternalAuth"].ToBool(),
                        IsActive = user["xIsUserActive"].ToBool(),
                        IsSync = user["xIsSync"].ToBool(),
                        Domain = user["xDomainName"].ConvertToString(),
                        PreferredAddress = BL.UT.Val.DataManipulate.HidePassword(user["xPreferAddress"].ConvertToString(), "pwd"),
                        DisplayName = user["xDisplayName"].ConvertToString(),
                        FirstName = user["xFirstName"].ConvertToString(),
                        LastName = user["xLastName"].ConvertToString(),
                    };
                });

                response.Status = "success";
                // HasMorePage compares total with the rows covered so far. With total 45 and 20
                // per page, page 2 gives 45 > 40, true, and page 3 gives 45 > 60, false.
                response.Data = new SearchUsersResponseModel
                {
                    Records = data,
                    Pagination = new PubPagination
                    {
                        Total = total,
                        HasMorePage = total > (request.Pagination.Page * request.Pagination.MaxResult),
                        Page = request.Pagination.Page,
                        PerPage = request.Pagination.MaxResult
                    }
                };
                response.Message = "";
            }
            catch (GARTEVIOException fex)
            {
                // The error is written both to log4net and to the application LoggerManager before
                // the message is chosen.
                _log.ErrorFormat("Error: {0}", fex);
                Log.LoggerManager.LogError(fex, Log.ErrorGroup.Error, Log.ErrorLevel.ERROR);
                response.Status = "error";

                // Known codes become fixed message keys, with 1001001 and 5000001 both giving
                // INVALID_USER; any other code returns the exception's own Description.
                switch (fex.ErrorCode)
                {
                    case 1001001:
                        response.Message = "INVALID_USER";
                        break;
                    case 2000002:       // User does not have Administrator role. Cannot manage users.
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case 2012006:       // Unable to view users in other domain(s).
                        response.Message = "INVALID_DOMAIN";
                        break;
                    case 5000001:       // Invalid user in session
                        response.Message = "INVALID_USER";
                        break;
                    case 5000002:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case 5000003:
                        response.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case 5000005:       // Invalid domain name
                        response.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case 9000002:       // No user(s) found.
                        response.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        response.Message = fex.Description;
                        break;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                Log.LoggerManager.LogError(ex, Log.ErrorGroup.Error, Log.ErrorLevel.ERROR);
                response.Status = "error";
                // Unexpected exceptions return a fixed key rather than the exception text.
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }
    }
}
