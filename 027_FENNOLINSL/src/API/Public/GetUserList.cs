/*
 * Lists the users of one domain as ID and user-name pairs, as a MediatR request handler backed by
 * the SDK manager. A FluentValidation validator requires a Domain value. The handler converts each
 * directory User entity into a small response model. The ResponseModel then reports either success
 * with the list, or an error code with no data.
 */
using FluentValidation;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Dir;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace FENNOLIN.SL.API.Public
{
    using User = FENNOLIN.Entity.Dir.User;

    /// <summary>
    /// NotNull lets an empty Domain string through; only null is rejected.
    /// </summary>
    public class GetUserListRequestModelValidator : AbstractValidator<GetUserListRequestModel>
    {
        public GetUserListRequestModelValidator()
        {
            RuleFor(x => x.Domain).NotNull();
        }
    }

    public sealed class GetUserList : IRequestHandler<GetUserListRequestModel, ResponseModel<List<GetUserListResponseModel>>>
    {
        private readonly FENNOLIN.BP.IF.ISDKManager _manager;
        private static readonly ILog _log = LogManager.GetLogger(typeof(GetUserList));

        public GetUserList(FENNOLIN.BP.IF.ISDKManager manager)
        {
            this._manager = manager;
        }

        public async Task<ResponseModel<List<GetUserListResponseModel>>> Handle(GetUserListRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<List<GetUserListResponseModel>> resp = new ResponseModel<List<GetUserListResponseModel>>();
            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);
                // User here is the directory entity, per the alias declared at the top of the
                // namespace.
                List<User> result = _manager.GetUserList(request.Domain);
                // The list is logged through its ToString, which for List<T> gives the type name
                // rather than the items.
                _log.DebugFormat("[GetUserList]Result: {0}", result);
                List<GetUserListResponseModel> usrLst = new List<GetUserListResponseModel>();
                // A domain with no users gives a success response carrying an empty list. A null
                // result throws NullReferenceException and ends as INTERNAL_ERROR.
                foreach (User r in result)
                {
                    // UserID is converted with ToString, and only the ID and user name are carried
                    // over.
                    GetUserListResponseModel tmp = new GetUserListResponseModel()
                    {
                        UserID = r.UserID.ToString(),
                        Username = r.UserName,
                    };
                    usrLst.Add(tmp);
                }
                resp.Status = "success";
                resp.Data = usrLst;
                resp.Message = "Get user list successful.";
            }
            catch (FENNOLIN.GARTEVIOException dEx)
            {
                _log.ErrorFormat("Error: {0}", dEx);
                FENNOLIN.Log.LoggerManager.LogError(dEx, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // Shared mapping from SDK error codes to message codes; DomainNotExist, for
                // example, reports INVALID_DOMAIN.
                switch (dEx.ErrorCode)
                {
                    case ErrorCode.UserOutOfRange:
                    case ErrorCode.UserNotExist:
                        resp.Message = "INVALID_USER";
                        break;
                    case ErrorCode.NonAdminRoleDefinition:
                        resp.Message = "NON_ADMIN_ROLE";
                        break;
                    case ErrorCode.DomainNotExist:
                        resp.Message = "INVALID_DOMAIN";
                        break;
                    case ErrorCode.AdminNotExist:
                        resp.Message = "INVALID_ADMIN";
                        break;
                    case ErrorCode.AdminAndAllowNameNotMatch:
                        resp.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case ErrorCode.InvalidDomainName:
                        resp.Message = "INVALID_DOMAIN_NAME";
                        break;
                    case ErrorCode.UserNotFound:
                        resp.Message = "USER_NOT_FOUND";
                        break;
                    default:
                        resp.Message = dEx.Description;
                        break;
                }
            }
            catch (Exception ex)
            {
                _log.ErrorFormat("Error: {0}", ex);
                FENNOLIN.Log.LoggerManager.LogError(ex, FENNOLIN.Log.ErrorGroup.Api, FENNOLIN.Log.ErrorLevel.Error);
                resp.Status = "error";
                // Any non-SDK exception is reported only as INTERNAL_ERROR.
                resp.Message = "INTERNAL_ERROR";
            }
            return resp;
        }
    }
}
