/*
 * Fetches one user's fax settings through the SDK manager and copies them field by field into an
 * API response model, which becomes the response data on success. Errors from the manager or from
 * the copy are caught, logged through log4net and LoggerManager, and turned into an error
 * response. Its Message is either a fixed code string or the exception's description. The handler
 * never rethrows, so every request yields a response model with Status set.
 */
using FENNOLIN.BP.IF;
using FENNOLIN.Entity.Api;
using FENNOLIN.Entity.Sdk;
using FENNOLIN.Log;
using log4net;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FENNOLIN.SL.API.Public
{
    /// <summary>
    /// Data is declared nullable; it is only assigned on success and stays unset after any error.
    /// </summary>
    public sealed class
        GetUserFaxSetting : IRequestHandler<GetUserFaxSettingRequestModel,
            ResponseModel<GetFaxUserSettingResponseModel?>>
    {
        public GetUserFaxSetting(ISDKManager manager)
        {
            _manager = manager;
        }

        private readonly ISDKManager _manager;
        private static readonly ILog _log = LogManager.GetLogger(typeof(GetUserFaxSetting));

        public async Task<ResponseModel<GetFaxUserSettingResponseModel?>> Handle(
            GetUserFaxSettingRequestModel request, CancellationToken cancellationToken)
        {
            ResponseModel<GetFaxUserSettingResponseModel?> response =
                new ResponseModel<GetFaxUserSettingResponseModel?>();

            try
            {
                // Logs the caller's identity from the manager before the lookup, at debug level
                // only.
                _log.DebugFormat("AuthenticatedUID: {0}", _manager.AuthenticatedUID);

                // The user is passed as given; an unknown or disallowed user comes back as a
                // GARTEVIOException that the catch below maps to a code.
                UserFaxSetting setting = _manager.GetUserFaxSetting(request.User);

                // Most names match one to one, but two source fields are renamed:
                // EmailRecvAttachMaxSize becomes EmailRecvAttachmentMaxSize and
                // EmailSendNotifyFormat becomes EmailSendNotificationFormat. A new setting needs a
                // line here under the response model's name.
                GetFaxUserSettingResponseModel userSetting = new GetFaxUserSettingResponseModel
                {
                    AllowFaxRecvPartially = setting.AllowFaxRecvPartially,
                    AreaCode = setting.AreaCode,
                    CountryCode = setting.CountryCode,
                    DefaultSendCoverPage = setting.DefaultSendCoverPage,
                    DefaultSendFaxFormat = setting.DefaultSendFaxFormat,
                    DialPrefix = setting.DialPrefix,
                    DialPrefixRule = setting.DialPrefixRule,
                    DialSuffix = setting.DialSuffix,
                    DialSuffixRule = setting.DialSuffixRule,
                    EmailRecvAttachmentMaxSize = setting.EmailRecvAttachMaxSize,
                    EmailRecvNotifyFormat = setting.EmailRecvNotifyFormat,
                    EmailSendAttachMaxSize = setting.EmailSendAttachMaxSize,
                    EmailSendNotificationFormat = setting.EmailSendNotifyFormat,
                    FaxHeader = setting.FaxHeader,
                    LocalCallerID = setting.LocalCallerID,
                    LocalCSID = setting.LocalCSID,
                    LocalNumber = setting.LocalNumber,
                    PageSendLimit = setting.PageSendLimit,
                    Resolution = setting.Resolution,
                    UnassignedMessageUser = setting.UnassignedMessageUser,
                    UserID = setting.UserID,
                };

                // Status, Data and Message are only set after the full copy succeeds, so a failure
                // partway through leaves Data unset.
                response.Status = "success";
                response.Data = userSetting;
                response.Message = "Get fax setting successful.";
            }
            catch (GARTEVIOException fe)
            {
                _log.ErrorFormat("Error: {0}", fe);

                LoggerManager.LogError(fe, ErrorGroup.Application,
                    ErrorLevel.ServiceLayer);

                response.Status = "error";

                // The same table appears word for word in each handler here, so a change to one
                // mapping has to be made in every copy to keep responses alike.
                switch (fe.ErrorCode)
                {
                    case 1001001:
                    case 5000001:
                        response.Message = "INVALID_USER";
                        break;

                    case 2000002:
                        response.Message = "NON_ADMIN_ROLE";
                        break;

                    case 2012006:
                        response.Message = "INVALID_DOMAIN";
                        break;

                    case 5000002:
                        response.Message = "INVALID_ADMIN";
                        break;

                    case 5000003:
                        response.Message = "ADMIN_NOT_ALLOW";
                        break;

                    case 5000005:
                        response.Message = "INVALID_DOMAIN_NAME";
                        break;

                    case 9000002:
                        response.Message = "USER_NOT_FOUND";
                        break;

                    default:
                        response.Message = fe.Description;
                        break;
                }
            }
            catch (Exception e)
            {
                // Any other failure, including ones not raised by the SDK, is reported only as
                // INTERNAL_ERROR, while the full exception goes to the logs.
                _log.ErrorFormat("Error: {0}", e);

                LoggerManager.LogError(e, ErrorGroup.Application,
                    ErrorLevel.ServiceLayer);

                response.Status = "error";
                response.Message = "INTERNAL_ERROR";
            }

            return response;
        }
    }
}
