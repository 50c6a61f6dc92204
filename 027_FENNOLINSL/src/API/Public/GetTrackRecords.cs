/*
 * Lists the tracking entries of one message for a MediatR request. The handler transforms the
 * caller's MessageID into the numeric form and asks the SDK manager for its MsgTracking records.
 * It copies each record into a GetTrackRecordsResponseModel with the same TrackID, TrackLabel and
 * TrackValue. Every exception is converted into Status "error", with a code or a description in
 * Message, so the caller receives a response model instead of an exception.
 */
using FENNOLIN.Entity.Api;
using FENNOLIN;
using FENNOLIN.Log;
using FENNOLIN.SL.Context;
using log4net;
using MediatR;
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    public sealed class GetTrackRecords : IRequestHandler<GetTrackRecordsRequestModel, ResponseModel<List<GetTrackRecordsResponseModel>>>
    {
        private readonly BP.IF.ISDKManager _manager;
        private readonly IMessageIdTransformer _transformer;

        public GetTrackRecords(BP.IF.ISDKManager manager, IMessageIdTransformer transformer)
        {
            _manager = manager;
            _transformer = transformer;
        }

        public async Task<ResponseModel<List<GetTrackRecordsResponseModel>>> Handle(GetTrackRecordsRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<List<GetTrackRecordsResponseModel>> response = new ResponseModel<List<GetTrackRecordsResponseModel>>();

            try
            {
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The transform is awaited before GetTrackRecords runs. Unlike the cancel and
                // delete handlers, there is no check for 0, so whatever id comes back is passed
                // straight to the manager.
                var trackRecords = _manager.GetTrackRecords(await _transformer.Transform(request.MessageID));

                var trackLst = new List<GetTrackRecordsResponseModel>();
                // The explicit element type makes foreach cast each record, so an element of
                // another type throws InvalidCastException and ends up as INTERNAL_ERROR. Records
                // keep the manager's order, and an empty result gives an empty list with success
                // status.
                foreach (FENNOLIN.Entity.Sdk.MsgTracking track in trackRecords)
                {
                    GetTrackRecordsResponseModel GetTrackRecordsResponse = new GetTrackRecordsResponseModel
                    {
                        TrackID = track.TrackID,
                        TrackLabel = track.TrackLabel,
                        TrackValue = track.TrackValue
                    };

                    trackLst.Add(GetTrackRecordsResponse);
                }

                // Status, Data and Message are set only after every record has been copied, so a
                // failure partway through the loop leaves Data unset.
                response.Status = "success";
                response.Data = trackLst;
                response.Message = "Inbound route disabled.";

            }
            catch (GARTEVIOException fx)
            {
                _log.ErrorFormat("Error: {0}", fx);
                LoggerManager.LogError(fx, ErrorGroup.VoximalApi, ErrorLevel.High);

                response.Status = "error";

                // Codes from three groups get named strings: user and account checks, routing, and
                // the message lookup. InvalidUser and InvalidAccount share INVALID_USER.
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

                    #region TrackRecord Error Code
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

                    // Any other code returns the exception's Description text rather than a fixed
                    // code.
                    default:
                        response.Message = fx.Description;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                // This catch must follow the GARTEVIOException catch. Other failures, such as a
                // null record collection or a failed cast, are always reported as INTERNAL_ERROR.
                _log.ErrorFormat("Error: {0}", ex);
                LoggerManager.LogError(ex, ErrorGroup.VoximalApi, ErrorLevel.High);
                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }

        private static readonly ILog _log = LogManager.GetLogger(typeof(GetTrackRecords));
    }
}
