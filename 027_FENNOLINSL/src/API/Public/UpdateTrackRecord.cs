/*
 * Sets the value of one tracking entry on a message. The validator requires MessageID, TrackID and
 * TrackValue. The handler transforms the message id, passes it with the track id and value to the
 * SDK manager, and reports success with Data "OK". Error codes are mapped the same way as in the
 * GetTrackRecords handler, so both return the same strings for the same exception.
 */
using FluentValidation;
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;
using System;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public class UpdateTrackRecordValidator : AbstractValidator<UpdateTrackRecordRequestModel>
    {
        public UpdateTrackRecordValidator()
        {
            // For each of the three fields, NotEmpty rejects null, empty or whitespace strings and
            // default values such as 0 for numeric types.
            RuleFor(x => x.MessageID).NotEmpty();
            RuleFor(x => x.TrackID).NotEmpty();
            RuleFor(x => x.TrackValue).NotEmpty();
        }
    }

    public sealed class UpdateTrackRecord : IRequestHandler<UpdateTrackRecordRequestModel, ResponseModel<string>>
    {
        private readonly BP.IF.ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public UpdateTrackRecord(BP.IF.ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<string>> Handle(UpdateTrackRecordRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<string> response = new ResponseModel<string>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The transform is awaited first, so the manager is never called if it throws. As
                // in GetTrackRecords, a transformed id of 0 is not filtered out and reaches the
                // manager.
                _manager.UpdateTrackRecord(await _transformer.Transform(request.MessageID), request.TrackID, request.TrackValue);

                // These fields are set only when UpdateTrackRecord returns without throwing. Data
                // is the fixed string OK, not anything returned by the manager.
                response.Status = "success";
                response.Data = "OK";
                response.Message = "Track record updated.";

            }
            catch (GARTEVIOException fx)
            {
                _log.ErrorFormat("Error: {0}", fx);
                LoggerManager.LogError(fx, ErrorGroup.VoximalApi, ErrorLevel.High);

                response.Status = "error";

                // User and account checks, routing codes and message lookup codes get named
                // strings. InvalidUser and InvalidAccount both become INVALID_USER.
                switch (fx.ErrorCode)
                {
                    #region Comman Error Code
                    case ExceptionCode.InvalidUser:
                    case ExceptionCode.InvalidAccount:
                        response.Message = "INVALID_USER";
                        break;
                    case ExceptionCode.NonAdminRole:
                        response.Message = "NON_ADMIN_ROLE";
                        break;
                    case ExceptionCode.InvalidDomain:
                        response.Message = "INVALID_DOMAIN";
                        break;
                    case ExceptionCode.InvalidAdminAcc:
                        response.Message = "INVALID_ADMIN";
                        break;
                    case ExceptionCode.AdminAccNotAllow:
                        response.Message = "ADMIN_NOT_ALLOW";
                        break;
                    case ExceptionCode.InvalidDomainName:
                        response.Message = "INVALID_DOMAIN_NAME";
                        break;
                    #endregion
                    #region Public Call
                    case ExceptionCode.FoundNoRouteString:
                        response.Message = "NO_ROUTE_STRING";
                        break;
                    case ExceptionCode.RouteRuleNotFound:
                        response.Message = "ROUTE_NOT_FOUND";
                        break;
                    case ExceptionCode.InvalidForwardToUser:
                        response.Message = "INVALID_FORWARD_TO_USER";
                        break;
                    #endregion

                    #region GetTrackRecords Error Code
                    case ExceptionCode.UserNotFound:
                        response.Message = "USER_NOT_FOUND";
                        break;
                    case ExceptionCode.MessageNotFound:
                        response.Message = "MESSAGE_NOT_FOUND";
                        break;
                    case ExceptionCode.NotMessageOwner:
                        response.Message = "NOT_MESSAGE_OWNER";
                        break;
                    #endregion

                    // Codes outside the list pass the exception's Description to the caller.
                    default:
                        response.Message = fx.Description;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // This catch is kept after the GARTEVIOException catch, as C# requires. Any other
                // exception type, from the transformer or the manager, is reported only as
                // INTERNAL_ERROR.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.VoximalApi, ErrorLevel.High);
                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(UpdateTrackRecord));
    }
}
